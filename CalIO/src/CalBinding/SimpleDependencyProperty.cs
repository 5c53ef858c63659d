using System;

namespace CalBinding
{
    /// <summary>
    /// A property whose value is stored per object by <see cref="SimpleDependencyObject"/>, with an
    /// optional change callback, coerce callback and default value.
    /// </summary>
    public sealed class SimpleDependencyProperty
    {
        private SimpleDependencyProperty(string name, Type propertyType, Type ownerType, PropertyChangedCallback changedCallback, CoerceValueCallback coerceCallback, object defaultValue)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            ChangedCallback = changedCallback;
            CoerceCallback = coerceCallback;
            // A value type reads as its default until it is set, so getters can unbox it.
            if (defaultValue == null && propertyType != null && propertyType.IsValueType)
                defaultValue = Activator.CreateInstance(propertyType);
            DefaultValue = defaultValue;
        }

        public string Name { get; private set; }

        public Type PropertyType { get; private set; }

        public Type OwnerType { get; private set; }

        public object DefaultValue { get; private set; }

        internal PropertyChangedCallback ChangedCallback { get; private set; }

        internal CoerceValueCallback CoerceCallback { get; private set; }

        public static SimpleDependencyProperty Register(string Name, Type PropertyType, Type OwnerType, PropertyChangedCallback PropertyChangedCallback = null, CoerceValueCallback CoerceValueCallback = null, object DefaultValue = null)
        {
            return new SimpleDependencyProperty(Name, PropertyType, OwnerType, PropertyChangedCallback, CoerceValueCallback, DefaultValue);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
