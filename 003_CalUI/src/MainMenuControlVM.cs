/*
 * View model for the main menu, built over the shared AppContext. It turns the licensed workflows
 * and reports into menu item lists, and exposes the window mode as three bool flags. The
 * constructor subscribes to the context and to both trackers, then builds both lists. Every
 * tracker change rebuilds the matching list from scratch, ending with a separator and a localized
 * Browse entry, and assigns a new list so the change is announced. The mode flags read and write
 * CurrentWindowMode on the context as a Window1VM, and a change of that mode announces all three
 * flags again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using CalBinding;
using Cal.CalIO;
using System.Windows;

namespace CalUI
{
    /// <summary>
    /// One menu entry: a licensed workflow or report when Info is set, otherwise a separator or the
    /// Browse entry.
    /// </summary>
    public class WorkflowMenuItemInfo
    {
        private string _Name;

        public WorkflowInfo Info { get; set; }
        public bool IsSeparator { get; set; }
        public bool IsBrowse { get; set; }
        public string Name
        {
            // With Info set, the shown name always comes from Info. A Name assigned earlier is
            // kept but ignored.
            get { return (Info == null) ? _Name : Info.Name;  }
            set { _Name = value; }
        }

        /// <summary>
        /// Equality compares Info, IsSeparator and IsBrowse but not Name, so two Browse items with
        /// different names are equal. The object casts keep the null checks from calling this
        /// operator again. Two nulls are equal; a null and a non-null are not.
        /// </summary>
        public static bool operator ==(WorkflowMenuItemInfo lhObj, WorkflowMenuItemInfo rhObj)
        {
            if ((object)lhObj == null || (object)rhObj == null)
            {
                return ((object)lhObj == (object)rhObj);
            }
            return (lhObj.Info == rhObj.Info) && (lhObj.IsSeparator == rhObj.IsSeparator) && (lhObj.IsBrowse == rhObj.IsBrowse);
        }
        public static bool operator !=(WorkflowMenuItemInfo lhObj, WorkflowMenuItemInfo rhObj)
        {
            return !(lhObj == rhObj);
        }
        public override bool Equals(object obj)
        {
            return this == obj as WorkflowMenuItemInfo;
        }
        /// <summary>
        /// Combines the same three fields that equality uses, so equal items hash alike. Bools hash
        /// to 1 or 0, so a separator and a Browse item with no Info both hash to 1, yet they still
        /// differ under Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hashValue = 0;
            if (Info != null)
            {
                hashValue = Info.GetHashCode();
            }
            return hashValue ^ IsSeparator.GetHashCode() ^ IsBrowse.GetHashCode();
        }
        /// <summary>
        /// Info takes precedence over the flags. An item with no Info and neither flag falls back
        /// to the type name.
        /// </summary>
        public override string ToString()
        {
            if (Info != null)
            {
                return Name;
            }
            else if (IsSeparator)
            {
                return "Seperator";
            }
            else if (IsBrowse)
            {
                return "Browse";
            }
            else
            {
                return base.ToString();
            }
        }
    }

    public class MainMenuControlVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public AppContext MainAppContext { get; private set; }
        /// <summary>
        /// Backing field of MenuVisibility; the menu starts collapsed.
        /// </summary>
        private Visibility _SettingsFlyoutVisibility = System.Windows.Visibility.Collapsed;

        public MainMenuControlVM(AppContext mainAppContext)
        {
            MainAppContext = mainAppContext;
            // These subscriptions are strong and are not removed here, so the context and both
            // trackers keep this view model reachable for as long as they live.
            MainAppContext.PropertyChanged += MainAppContext_PropertyChanged;
            MainAppContext.AvailableWorkflows.PropertyChanged += AvailableWorkflows_PropertyChanged;
            MainAppContext.AvailableReports.PropertyChanged += AvailableReports_PropertyChanged;
            UpdateWorkflowMenuItems();
            UpdateReportMenuItems();
        }

        /// <summary>
        /// Any property change on a tracker, whatever its name, rebuilds the list.
        /// </summary>
        void AvailableReports_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateReportMenuItems();
        }

        void AvailableWorkflows_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateWorkflowMenuItems();
        }

        void MainAppContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only the window mode matters here. All three flags are announced, because one
                // mode turning on turns another off.
                case "CurrentWindowMode":
                    {
                        OnPropertyChanged("IsWorkflowMode");
                        OnPropertyChanged("IsReportMode");
                        OnPropertyChanged("IsDB_Mode");
                        break;
                    }
            }
        }

        /// <summary>
        /// Built from LicensedList, so unlicensed workflows do not appear. For example, three
        /// licensed workflows give five items: the three, then a separator, then Browse.
        /// </summary>
        private void UpdateWorkflowMenuItems()
        {
            List<WorkflowMenuItemInfo> newreports = new List<WorkflowMenuItemInfo>();

            foreach (WorkflowInfo info in MainAppContext.AvailableWorkflows.LicensedList)
            {
                newreports.Add(new WorkflowMenuItemInfo() { Info = info });
            }

            newreports.Add(new WorkflowMenuItemInfo() { IsSeparator = true });
            // Name is set only for Browse; the separator has neither Info nor Name.
            newreports.Add(new WorkflowMenuItemInfo() { Name = Util.LOC("BROWSE"), IsBrowse = true });

            WorkflowMenuItems = newreports;
        }

        /// <summary>
        /// Same shape as the workflow list, fed from AvailableReports.
        /// </summary>
        private void UpdateReportMenuItems()
        {
            List<WorkflowMenuItemInfo> newreports = new List<WorkflowMenuItemInfo>();

            foreach (WorkflowInfo info in MainAppContext.AvailableReports.LicensedList)
            {
                newreports.Add(new WorkflowMenuItemInfo() { Info = info });
            }

            newreports.Add(new WorkflowMenuItemInfo() { IsSeparator = true });
            newreports.Add(new WorkflowMenuItemInfo() { Name = Util.LOC("BROWSE"), IsBrowse = true });

            ReportMenuItems = newreports;
        }

        private List<WorkflowMenuItemInfo> _WorkflowMenuItems;
        private List<WorkflowMenuItemInfo> _ReportMenuItems;
        public List<WorkflowMenuItemInfo> WorkflowMenuItems
        {
            get
            {
                return _WorkflowMenuItems;
            }
            set
            {
                // Lists are compared by reference here. The update methods always assign a new
                // list, so every rebuild raises the notification, even when the contents are the
                // same.
                if (value != _WorkflowMenuItems)
                {
                    _WorkflowMenuItems = value;
                    OnPropertyChanged("WorkflowMenuItems");
                }
            }
        }

        public List<WorkflowMenuItemInfo> ReportMenuItems
        {
            get
            {
                return _ReportMenuItems;
            }
            set
            {
                if (value != _ReportMenuItems)
                {
                    _ReportMenuItems = value;
                    OnPropertyChanged("ReportMenuItems");
                }
            }
        }

        public LicensedWorkflowTracker WorkflowTracker
        {
            get { return MainAppContext.AvailableWorkflows; }
        }

        public LicensedWorkflowTracker ReportTracker
        {
            get { return MainAppContext.AvailableReports; }
        }

        public ApplicationLicensing CurrentLicensing
        {
            get
            {
                return MainAppContext.LicensedFeatures;
            }
        }

        /// <summary>
        /// The cast requires MainAppContext to be a Window1VM. For any other AppContext it gives
        /// null and the access throws.
        /// </summary>
        public bool IsWorkflowMode
        {
            get
            {
                return (MainAppContext as Window1VM).CurrentWindowMode == WindowDisplayModes.Workflow;
            }
            // Setting false does nothing. A mode is left only by setting another mode's flag to
            // true, after which the context's change event updates all three flags.
            set
            {
                if (value)
                {
                    (MainAppContext as Window1VM).CurrentWindowMode = WindowDisplayModes.Workflow;
                }
            }
        }

        public bool IsReportMode
        {
            get
            {
                return (MainAppContext as Window1VM).CurrentWindowMode == WindowDisplayModes.Report;
            }
            set
            {
                if (value)
                {
                    (MainAppContext as Window1VM).CurrentWindowMode = WindowDisplayModes.Report;
                }
            }
        }

        public bool IsDB_Mode
        {
            get
            {
                return (MainAppContext as Window1VM).CurrentWindowMode == WindowDisplayModes.CustomerDB;
            }
            set
            {
                if (value)
                {
                    (MainAppContext as Window1VM).CurrentWindowMode = WindowDisplayModes.CustomerDB;
                }
            }
        }

        /// <summary>
        /// Stored in _SettingsFlyoutVisibility and announced only on an actual change.
        /// </summary>
        public Visibility MenuVisibility
        {
            get
            {
                return _SettingsFlyoutVisibility;
            }
            set
            {
                if (_SettingsFlyoutVisibility != value)
                {
                    _SettingsFlyoutVisibility = value;
                    OnPropertyChanged("MenuVisibility");
                }
            }
        }

        /// <summary>
        /// Raises the event on the calling thread, unlike UI_ViewModelBase, which sends it to the
        /// UI thread.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
