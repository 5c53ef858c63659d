/*
 * Loader files: brand info, print info and connections.
 */
namespace CalMAN_Workflow
{
    public enum LoaderFiles
    {
        BRANDINFO,
        PRINTINFO,
        CONNECTIONS
    }
}
