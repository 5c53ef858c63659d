using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A double property of its owner, editable in the field.
    /// </summary>
    public class BoundDoubleFieldValue : BaseBoundDataFieldValue
    {
        public BoundDoubleFieldValue(object owner, PropertyInfo property)
            : base(owner, property)
        {
        }
    }
}
