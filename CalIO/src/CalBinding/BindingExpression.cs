using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace CalBinding
{
    /// <summary>
    /// A live binding: listens to every object along the source path and sets the target property
    /// whenever a step of the path changes.
    /// </summary>
    internal sealed class BindingExpression
    {
        private readonly SimpleDependencyObject target;
        private readonly SimpleDependencyProperty property;
        private readonly Binding binding;
        /// <summary>
        /// Dots split the path, and empty segments are dropped, so "A..B" and " A . B " both give
        /// A, B. A null or empty path gives no steps, and the target then gets the source object
        /// itself.
        /// </summary>
        private readonly string[] steps;
        /// <summary>
        /// levels[i] is the object step i reads from, and levels[steps.Length] is the final value,
        /// so it is one longer than steps.
        /// </summary>
        private readonly object[] levels;
        private readonly object sync = new object();
        private bool attached;

        public BindingExpression(SimpleDependencyObject target, SimpleDependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
            string path = binding.Path ?? string.Empty;
            steps = path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
            levels = new object[steps.Length + 1];
        }

        public void Attach()
        {
            lock (sync)
            {
                attached = true;
                // With no Source, the path is read from the target itself.
                levels[0] = binding.Source ?? target;
            }
            Update(0);
        }

        public void Detach()
        {
            lock (sync)
            {
                attached = false;
                // Only levels below steps.Length carry listeners; the final value is never
                // listened to.
                for (int i = 0; i < steps.Length; i++)
                    Unlisten(i);
            }
        }

        /// <summary>
        /// Reads the path again from the given step on, moves the listeners and sets the target.
        /// </summary>
        private void Update(int fromLevel)
        {
            object value;
            lock (sync)
            {
                if (!attached)
                    return;
                // Listeners come off before the levels are overwritten, or handlers would stay on
                // objects that are no longer on the path. fromLevel is included because Listen
                // adds it again, and a second subscription would make each change update twice.
                for (int i = fromLevel; i < steps.Length; i++)
                    Unlisten(i);
                for (int i = fromLevel; i < steps.Length; i++)
                {
                    Listen(i);
                    // Once a step gives null, every later level is null too, because ReadStep
                    // gives null for a null source.
                    levels[i + 1] = ReadStep(levels[i], steps[i]);
                }
                value = levels[steps.Length];
            }

            // A null value or a broken path sets the property's default, and the converter then
            // gets that default, not null.
            if (value == null)
                value = property.DefaultValue;
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, property.PropertyType, binding.ConverterParameter, CultureInfo.CurrentCulture);
            // Set outside the lock, so the target's change handlers don't run while sync is held.
            target.SetValue(property, FitToTarget(value));
        }

        /// <summary>
        /// Tries an enum or IConvertible conversion. If it doesn't apply or throws, the value
        /// passes through unchanged. For example, 2.7 bound to an int property becomes 3 (rounded,
        /// not cut off), and "x" stays "x".
        /// </summary>
        private object FitToTarget(object value)
        {
            Type type = property.PropertyType;
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value;
            try
            {
                if (type.IsEnum)
                    return Enum.ToObject(type, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }
            return value;
        }

        private static object ReadStep(object source, string name)
        {
            if (source == null)
                return null;
            PropertyInfo info = FindProperty(source.GetType(), name);
            // An indexer can't be read without arguments, so it counts as missing.
            if (info == null || info.GetIndexParameters().Length > 0)
                return null;
            try
            {
                return info.GetValue(source, null);
            }
            catch (TargetInvocationException)
            {
                // A getter that fails reads as no value, as a broken path does.
                return null;
            }
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            // Walks the base types with DeclaredOnly, so the most derived declaration wins. A
            // property hidden with new then gives no AmbiguousMatchException.
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo info = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                    return info;
            }
            // Explicit interface implementations are private on the class, so only the interfaces
            // find them.
            foreach (Type face in type.GetInterfaces())
            {
                PropertyInfo info = face.GetProperty(name);
                if (info != null)
                    return info;
            }
            return null;
        }

        private void Listen(int level)
        {
            INotifyPropertyChanged notifier = levels[level] as INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged += Source_PropertyChanged;
            SimpleDependencyObject owner = levels[level] as SimpleDependencyObject;
            if (owner != null)
                owner.DependencyPropertyChanged += Source_DependencyPropertyChanged;
        }

        private void Unlisten(int level)
        {
            INotifyPropertyChanged notifier = levels[level] as INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged -= Source_PropertyChanged;
            SimpleDependencyObject owner = levels[level] as SimpleDependencyObject;
            if (owner != null)
                owner.DependencyPropertyChanged -= Source_DependencyPropertyChanged;
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnSourceChanged(sender, e.PropertyName);
        }

        private void Source_DependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnSourceChanged(sender, e.Property.Name);
        }

        private void OnSourceChanged(object sender, string propertyName)
        {
            int level = -1;
            lock (sync)
            {
                for (int i = 0; i < steps.Length; i++)
                {
                    // The first (lowest) matching level wins, and updating from it also reads
                    // everything deeper. A null or empty name means all properties changed, as
                    // INotifyPropertyChanged defines.
                    if (ReferenceEquals(levels[i], sender) && (string.IsNullOrEmpty(propertyName) || propertyName == steps[i]))
                    {
                        level = i;
                        break;
                    }
                }
            }
            // Called after the lock is released. Update checks attached again, so an event that
            // arrives after Detach does nothing.
            if (level >= 0)
                Update(level);
        }
    }
}
