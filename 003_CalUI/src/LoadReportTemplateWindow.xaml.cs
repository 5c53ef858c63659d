/*
 * Dialog that picks a report workflow and loads it into the AppContext. The constructor builds a
 * MainMenuControlVM from the context and preselects the report entry whose path matches the last
 * workflow path in the UI preferences, falling back to the first entry. Load takes the path from
 * the browse text box or from the entry itself, checks that the file exists, and then calls
 * LoadReportFromFile. WorkflowBrowse fills the text box from a file prompt, and Cancel closes the
 * dialog.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using Cal.CalIO;
using System.Linq;
using CalAppPlatform;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Microsoft.Win32;
using System.ServiceModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LoadReportTemplateWindow.xaml
    /// </summary>
    public partial class LoadReportTemplateWindow : Window, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region MenuVM
        public MainMenuControlVM MenuVM { get; private set; }
        #endregion

        WorkflowMenuItemInfo _SelectedWorkflow;

        public LoadReportTemplateWindow(AppContext context) : base()
        {

            // Owning the dialog by the main window keeps it above that window and minimizes it
            // along with that window.
            Owner = Application.Current.MainWindow;

            InitializeComponent();
            // The click handlers read the context back from DataContext, so with a null context
            // Load only closes the dialog and Browse does nothing.
            DataContext = context;

            if (context != null)
            {

                MenuVM = new MainMenuControlVM(context);
                if (SelectedWorkflow == null)
                {
                    WorkflowMenuItemInfo wmii;
                    // Entries with a null Info are filtered out first, so the path comparison
                    // never dereferences null. With an empty menu the fallback below also yields
                    // null.
                    wmii = MenuVM.ReportMenuItems.Where(workflow => workflow.Info != null)
                        .FirstOrDefault(
                        workflow => workflow.Info.Path == context.CurrentAppSettings.UI_Preferences.LastWorkflowPath);
                    if (wmii == null)
                    {
                        wmii = MenuVM.ReportMenuItems.FirstOrDefault();
                    }
                    SelectedWorkflow = wmii;
                }
                // MenuVM and LicensedFeatures have plain private setters that raise nothing, so
                // bindings are notified explicitly after each is assigned.
                OnPropertyChanged("MenuVM");

                LicensedFeatures = context.LicensedFeatures;
                OnPropertyChanged("LicensedFeatures");

            }
        }

        private void NewEditSessionControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public ApplicationLicensing LicensedFeatures { get; private set; }

        /// <summary>
        /// Raises PropertyChanged only when the reference changes, so assigning the same entry
        /// again does not refresh bindings.
        /// </summary>
        public WorkflowMenuItemInfo SelectedWorkflow
        {
            get { return _SelectedWorkflow; }
            set { 
                    if (value != _SelectedWorkflow)
                    { 
                        _SelectedWorkflow = value;
                        OnPropertyChanged("SelectedWorkflow");
                    } 
                }
        }

        private void LoadReportClick(object sender, RoutedEventArgs e)
        {            
            // Without an AppContext or a selected workflow, nothing is loaded and the dialog just
            // closes.
            AppContext context = this.DataContext as AppContext;
            if (context != null)
            {
                if (SelectedWorkflow != null)
                {
                    string filepathName = "";
                    try
                    {
                        // Browse entries take whatever path sits in browsePathBox; other entries
                        // use their stored Info.Path.
                        if (SelectedWorkflow.IsBrowse == true)
                        {
                            filepathName = browsePathBox.Text;
                        }
                        else
                        {
                            filepathName = SelectedWorkflow.Info.Path;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while reading the path, such as a null Info, is logged and
                        // becomes an empty path, which then fails the existence check.
                        AppLogger.WriteExceptionMessage(ex);
                        filepathName = "";
                    }
                    // A missing file shows the not-found message with the path put in place of
                    // {0}, then returns without closing so the user can choose again.
                    if (File.Exists(filepathName) == false)
                    {
                        UI_IUserInteraction.ShowUserMessage(Util.LOC("WORKFLOW_NOT_FOUND").Replace("{0}", filepathName), "", System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return;
                    }
                    else
                    {
                        context.LoadReportFromFile(filepathName, WorkflowSaveRestoreTypes.VALUES);
                    }
                }
            }
            // Reached after a load or when there was nothing to load; only the missing-file case
            // keeps the dialog open.
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void WorkflowBrowse(object sender, System.Windows.RoutedEventArgs e)
        {
            var context = this.DataContext as AppContext;
            if (context != null)
            {
                String filename = null;
                var loadSave = context.WFLoadSave;
                // The text box changes only when the prompt reports a chosen file; cancelling the
                // prompt keeps the previous path.
                if (loadSave.PromptLoadReportFileName(out filename))
                {
                    browsePathBox.Text = filename;
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local before the null check avoids a race with a handler
            // being removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
         }
    }
}
