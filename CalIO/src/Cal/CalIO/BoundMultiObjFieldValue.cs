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

        public object[] AvailableValues { get; private set; }
    }
}
