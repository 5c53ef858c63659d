using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ReportSourcePropControl.xaml
    /// </summary>
    public partial class ReportSourcePropControl : UserControl, IPropertyControl
    {
        public ReportSourcePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(ReportSourceProperty); } }

        /// <summary>
        /// Opens the editor of the workflow's report sources, where sources are added and named.
        /// </summary>
        private void EditSources_Click(object sender, RoutedEventArgs e)
        {
            ReportSourceProperty vm = this.DataContext as ReportSourceProperty;
            if (vm != null)
            {
                vm.ShowSourcesEditor();
            }
        }
    }
}
