using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for PageCountPropControl.xaml
    /// </summary>
    public partial class PageCountPropControl : UserControl, IPropertyControl
    {
        public PageCountPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(PageCountProperty); } }

        private void AddPage_Click(object sender, RoutedEventArgs e)
        {
            PageCountProperty vm = this.DataContext as PageCountProperty;
            if (vm != null)
            {
                vm.AddReportPage();
            }
        }

        /// <summary>
        /// Removes the report's selected page; the view model asks first and keeps the last page.
        /// </summary>
        private void RemovePage_Click(object sender, RoutedEventArgs e)
        {
            PageCountProperty vm = this.DataContext as PageCountProperty;
            if (vm != null)
            {
                vm.RemoveReportPage();
            }
        }
    }
}
