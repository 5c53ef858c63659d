using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalBinding
{
    /// <summary>
    /// Holds the values of its <see cref="SimpleDependencyProperty"/> properties and the bindings
    /// that keep them in step with their sources.
    /// </summary>
    public class SimpleDependencyObject : INotifyPropertyChanged, IDisposable
    {
        private readonly Dictionary<SimpleDependencyProperty, object> values = new Dictionary<SimpleDependencyProperty, object>();
        private readonly Dictionary<SimpleDependencyProperty, BindingExpression> bindings = new Dictionary<SimpleDependencyProperty, BindingExpression>();
        private bool disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after any dependency property of this object changed; bindings listen to it.
        /// </summary>
        internal event EventHandler<DependencyPropertyChangedEventArgs> DependencyPropertyChanged;

        public object GetValue(SimpleDependencyProperty property)
        {
            lock (values)
            {
                object value;
                return values.TryGetValue(property, out value) ? value : property.DefaultValue;
            }
        }

        public void SetValue(SimpleDependencyProperty property, object value)
        {
            if (property.CoerceCallback != null)
                value = property.CoerceCallback(this, value);

            object oldValue = GetValue(property);
            if (Equals(oldValue, value))
                return;

            OnPropertyChanging(property.Name);
            lock (values)
            {
                values[property] = value;
            }

            DependencyPropertyChangedEventArgs args = new DependencyPropertyChangedEventArgs(property, oldValue, value);
            if (property.ChangedCallback != null)
                property.ChangedCallback(this, args);
            EventHandler<DependencyPropertyChangedEventArgs> handler = DependencyPropertyChanged;
            if (handler != null)
                handler(this, args);
            // Views bind these properties through INotifyPropertyChanged.
            OnPropertyChanged(property.Name);
        }

        /// <summary>
        /// Keeps the property in step with the binding's source path until the binding is cleared
        /// or replaced.
        /// </summary>
        public void SetBinding(SimpleDependencyProperty property, Binding binding)
        {
            ClearBinding(property);
            BindingExpression expression = new BindingExpression(this, property, binding);
            lock (bindings)
            {
                bindings[property] = expression;
            }
            expression.Attach();
        }

        /// <summary>
        /// Stops the property following its binding; the property keeps its last value.
        /// </summary>
        public void ClearBinding(SimpleDependencyProperty property)
        {
            BindingExpression expression;
            lock (bindings)
            {
                if (!bindings.TryGetValue(property, out expression))
                    return;
                bindings.Remove(property);
            }
            expression.Detach();
        }

        protected virtual void OnPropertyChanging(string propertyName)
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;

            List<BindingExpression> allBindings;
            lock (bindings)
            {
                allBindings = new List<BindingExpression>(bindings.Values);
                bindings.Clear();
            }
            foreach (BindingExpression expression in allBindings)
                expression.Detach();

            DisposeManaged();
            DisposeNative();
            PropertyChanged = null;
            DependencyPropertyChanged = null;
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeManaged()
        {
        }

        protected virtual void DisposeNative()
        {
        }
    }
}
