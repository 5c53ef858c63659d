using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A bool property of its owner, editable in the field.
    /// </summary>
    public class BoundBoolFieldValue : BaseBoundDataFieldValue
    {
        public BoundBoolFieldValue(object owner, PropertyInfo property)
            : base(owner, property)
        {
        }
    }
}
