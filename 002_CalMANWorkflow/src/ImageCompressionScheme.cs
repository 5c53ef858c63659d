/*
 * Image compression choices: None, which is zero and the default, or PNG.
 */
namespace CalMAN_Workflow
{
    public enum ImageCompressionScheme
    {
        None,
        PNG
    }
}
