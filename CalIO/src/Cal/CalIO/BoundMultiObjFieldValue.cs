using System.Collections;
using System.Linq;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A property of its owner picked from a list of values.
    /// </summary>
    public class BoundMultiObjFieldValue : BaseBoundDataFieldValue
    {
        public BoundMultiObjFieldValue(object owner, PropertyInfo property, IEnumerable availableValues)
            : base(owner, property)
        {
            AvailableValues = availableValues.Cast<object>().ToArray();
        }

        /// <summary>
        /// The values to pick from are themselves a property of another object.
        /// </summary>
        public BoundMultiObjFieldValue(object owner, PropertyInfo property, object optionsOwner, PropertyInfo optionsProperty)
            : this(owner, property, (IEnumerable)optionsProperty.GetValue(optionsOwner, null) ?? new object[0])
        {
        }

        public object[] AvailableValues { get; private set; }
    }
}
