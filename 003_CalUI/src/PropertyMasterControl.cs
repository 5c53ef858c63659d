using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The properties panel: for each property view model of the active element (the AppContext's
    /// ActiveElement unless bound otherwise) it shows the property controls whose ViewModelType is that view
    /// model's type, or its nearest base type that has any, with the view model as their DataContext. Where
    /// several controls edit one type (a data field's source and its format string), each is shown, in the
    /// order of their names.
    /// </summary>
    public class PropertyMasterControl : UserControl
    {
        public static readonly DependencyProperty ActiveElementProperty = DependencyProperty.Register("ActiveElement", typeof(IActivate),
            typeof(PropertyMasterControl), new PropertyMetadata(null, ActiveElementChanged));

        private static Dictionary<Type, List<Type>> ControlTypes;

        private readonly StackPanel PropertyStack = new StackPanel();

        public PropertyMasterControl()
        {
            Content = PropertyStack;
            SetBinding(ActiveElementProperty, new Binding("ActiveElement"));
        }

        public IActivate ActiveElement
        {
            get { return (IActivate)GetValue(ActiveElementProperty); }
            set { SetValue(ActiveElementProperty, value); }
        }

        private static void ActiveElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyMasterControl master = (PropertyMasterControl)d;
            IActivate oldElement = e.OldValue as IActivate;
            IActivate newElement = e.NewValue as IActivate;
            if (oldElement != null && oldElement.Properties != null)
                ((INotifyCollectionChanged)oldElement.Properties).CollectionChanged -= master.Properties_CollectionChanged;
            if (newElement != null && newElement.Properties != null)
                ((INotifyCollectionChanged)newElement.Properties).CollectionChanged += master.Properties_CollectionChanged;
            master.ShowProperties();
        }

        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowProperties();
        }

        private void ShowProperties()
        {
            PropertyStack.Children.Clear();
            if (ActiveElement == null || ActiveElement.Properties == null)
                return;

            foreach (PropertiesControlVM property in ActiveElement.Properties)
            {
                foreach (Type controlType in FindControlTypes(property.GetType()))
                {
                    FrameworkElement control = (FrameworkElement)Activator.CreateInstance(controlType);
                    control.DataContext = property;
                    PropertyStack.Children.Add(control);
                }
            }
        }

        private static List<Type> FindControlTypes(Type viewModelType)
        {
            if (ControlTypes == null)
            {
                // Each property control names its view model type on an instance, so each is made once.
                ControlTypes = new Dictionary<Type, List<Type>>();
                foreach (Type type in typeof(PropertyMasterControl).Assembly.GetTypes()
                    .Where(t => typeof(IPropertyControl).IsAssignableFrom(t) && typeof(FrameworkElement).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    .OrderBy(t => t.Name, StringComparer.Ordinal))
                {
                    IPropertyControl sample = (IPropertyControl)Activator.CreateInstance(type);
                    if (sample.ViewModelType != null)
                    {
                        List<Type> controlTypes;
                        if (!ControlTypes.TryGetValue(sample.ViewModelType, out controlTypes))
                        {
                            controlTypes = new List<Type>();
                            ControlTypes[sample.ViewModelType] = controlTypes;
                        }
                        controlTypes.Add(type);
                    }
                }
            }

            for (Type type = viewModelType; type != null; type = type.BaseType)
            {
                List<Type> controlTypes;
                if (ControlTypes.TryGetValue(type, out controlTypes))
                    return controlTypes;
            }
            return new List<Type>();
        }
    }
}
