/*
 * Declares XMLException as an empty class with only a parameterless constructor.
 */
namespace RalleRio
{
    class XMLException
    {
        public XMLException()
        {
        }
    }
}
