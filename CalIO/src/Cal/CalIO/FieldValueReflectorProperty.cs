using System;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// Field values for the public properties of an object, by the property's type.
    /// </summary>
    public static class FieldValueReflectorProperty
    {
        /// <summary>
        /// An empty text value when the object has no such property.
        /// </summary>
        public static IFieldValue GetPropertyValue(object source, string propertyName)
        {
            PropertyInfo property = source == null || propertyName == null ? null : source.GetType().GetProperty(propertyName);
            if (property == null)
            {
                return new StringFieldValue(string.Empty);
            }
            Type type = property.PropertyType;
            if (type == typeof(bool))
            {
                return new BoundBoolFieldValue(source, property);
            }
            if (type == typeof(double) || type == typeof(float) || type == typeof(int))
            {
                return new BoundDoubleFieldValue(source, property);
            }
            if (type.IsEnum)
            {
                return new BoundMultiObjFieldValue(source, property, Enum.GetValues(type));
            }
            return new BoundStringFieldValue(source, property);
        }
    }
}
