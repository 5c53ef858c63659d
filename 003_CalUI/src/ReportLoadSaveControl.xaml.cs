/*
 * Gives a report toolbar its behaviour. The constructor binds the control's DataContext to its own
 * CurrentAppContext property. Each click handler then reads the app context back from DataContext
 * and forwards a print, load, save, raw save or new-report request to it. When no AppContext is
 * set, every handler does nothing. Hovering a file button copies its icon name into a status text,
 * and leaving the button clears it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.Windows.Input;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ReportLoadSaveControl.xaml
    /// </summary>
    public partial class ReportLoadSaveControl : UserControl
    {
        public ReportLoadSaveControl()
        {
            InitializeComponent();

            // Source is the control itself, so whatever the host assigns to CurrentAppContext
            // becomes the DataContext that the XAML bindings and the handlers below see.
            Binding workflowContextBinding = new Binding("CurrentAppContext") { Source = this };
            SetBinding(DataContextProperty, workflowContextBinding);
        }

        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; only
        /// the DataContext binding reacts to new values.
        /// </summary>
        public static readonly DependencyProperty CurrentAppContextProperty = DependencyProperty.Register("CurrentAppContext",
            typeof(AppContext), typeof(ReportLoadSaveControl));

        public AppContext CurrentAppContext
        {
            get
            {
                return (AppContext)GetValue(CurrentAppContextProperty);
            }
            set
            {
                SetValue(CurrentAppContextProperty, value);
            }
        }

       #region UI Events
                private void Print_Report(object sender, RoutedEventArgs e)
                {
                    AppContext mainContext = DataContext as AppContext;
                    if (mainContext != null)
                    {
                        mainContext.MakeReportRequest(ReportRequestType.Print);
                    }
                }

        private void Load_Report(object sender, RoutedEventArgs e)
        {
            AppContext mainContext = DataContext as AppContext;
            if (mainContext != null)
            {
                mainContext.LoadReport();
            }
        }

        private void Save_Report(object sender, RoutedEventArgs e)
        {
            AppContext mainContext = DataContext as AppContext;
            if (mainContext != null)
            {
                // The raw save handler below differs only in passing false here.
                mainContext.SaveReport(true);
            }
        }

        private void Save_Report_Raw(object sender, RoutedEventArgs e)
        {
            AppContext mainContext = DataContext as AppContext;
            if (mainContext != null)
            {
                mainContext.SaveReport(false);
            }
        }

        private void New_Report(object sender, RoutedEventArgs e)
        {
            AppContext mainContext = DataContext as AppContext;
            if (mainContext != null)
            {
                // Replaces the current report with a new ReportWorkflow built on the same context,
                // dropping the previous one from this property.
                mainContext.CurrentReport = new ReportWorkflow(mainContext);
            }
        }

        private void FileOpIcon_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            // The label comes from the ToolIcon.IconName attached property set on each button;
            // MouseLeave resets the status text to empty.
            string iconName = (string)button.GetValue(ToolIcon.IconNameProperty);
            FileOperationStatus.Text = iconName;
        }

        private void FileOpIcon_MouseLeave(object sender, MouseEventArgs e)
        {
            FileOperationStatus.Text = "";
        }
        #endregion
    }
}
