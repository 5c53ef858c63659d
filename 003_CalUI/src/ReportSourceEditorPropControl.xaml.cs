/*
 * Property editor whose one action asks the bound ReportSourceEditorProperty to show its sources
 * editor.
 */
using System.Windows;
using System.Windows.Controls;
using System;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ReportSourceEditorPropControl.xaml
    /// </summary>
    public partial class ReportSourceEditorPropControl : UserControl, IPropertyControl
    {
        public ReportSourceEditorPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(CalMAN_Workflow.ReportSourceEditorProperty); } }
        private void EditSources(object sender, RoutedEventArgs e)
        {
            // When the DataContext is not a ReportSourceEditorProperty, the click has no effect.
            var vm = this.DataContext as CalMAN_Workflow.ReportSourceEditorProperty;
            if (vm != null)
            {
                vm.ShowSourcesEditor();
            }
        }
    }
}
