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
        /// A dotted name (Address.City) follows the path: the value is the last property of the
        /// object the names before it lead to. An empty text value when the object has no such
        /// property or the path passes through null.
        /// </summary>
        public static IFieldValue GetPropertyValue(object source, string propertyName)
        {
            string[] names = propertyName == null ? new string[0] : propertyName.Split('.');
            for (int i = 0; i < names.Length - 1 && source != null; i++)
            {
                PropertyInfo step = source.GetType().GetProperty(names[i]);
                source = step == null ? null : step.GetValue(source, null);
            }
            PropertyInfo property = source == null || propertyName == null ? null : source.GetType().GetProperty(names[names.Length - 1]);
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
