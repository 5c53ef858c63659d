using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A string property of its owner, editable in the field.
    /// </summary>
    public class BoundStringFieldValue : BaseBoundDataFieldValue
    {
        public BoundStringFieldValue(object owner, PropertyInfo property)
            : base(owner, property)
        {
        }
    }
}
