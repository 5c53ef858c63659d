/*
 * Property editor whose button asks the bound view model to open its statement editor; the view
 * model type it reports comes from the virtual ViewModelType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for GenericBoolLogicPropControl.xaml
    /// </summary>
    public partial class GenericBoolLogicPropControl : UserControl, IPropertyControl
    {
        public GenericBoolLogicPropControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Virtual so a subclass can report another view model type while keeping this control's
        /// layout and click handler.
        /// </summary>
        public virtual Type ViewModelType { get { return typeof(GenericBoolLogicProperty); } }
        void Add_Page_Click(object sender, RoutedEventArgs e)
        {
            // A DataContext that is not a BoolLogicProperty turns the click into a no-op.
            var vm = this.DataContext as BoolLogicProperty;
            if (vm != null)
            {
                vm.OpenStatementEditor();
            }
        }
    }
}
