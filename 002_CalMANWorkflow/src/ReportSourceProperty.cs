/*
 * Tracks which report source of the current workflow a window reads data from, and exposes that
 * source's data as the window's current and selected contexts. The constructor binds three
 * dependency properties: the reports manager to the application's current workflow, and the two
 * context properties to paths through CurrentReportSource. When the manager changes, the selection
 * carries over by index into the new manager's sources. A handler on the sources collection resets
 * the selection to the first source once the chosen one is removed. The saved state is the index
 * of the chosen source.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    public class ReportSourceProperty : DataSourcePropertyBase
    {
        AppContext MainAppContext;
        ReportSource _CurrentReportSource;

        /// <summary>
        /// Its change callback moves both the collection subscription and the selection to the new
        /// manager.
        /// </summary>
        public static readonly SimpleDependencyProperty ReportsManagerProperty =
                    SimpleDependencyProperty.Register("ReportsManager", typeof(ReportSourcesManager), typeof(ReportSourceProperty),
                        new PropertyChangedCallback(UpdateIndex));

        /// <summary>
        /// This is bound to CurrentReportSource.ReportData, so it follows the chosen source instead
        /// of being set directly.
        /// </summary>
        protected static readonly SimpleDependencyProperty CurrentContextProperty =
                    SimpleDependencyProperty.Register("CurrentContext", typeof(IContextInfo), typeof(ReportSourceProperty),
                        new PropertyChangedCallback(swapCheck));

        protected static readonly SimpleDependencyProperty SelectedContextsProperty =
                    SimpleDependencyProperty.Register("SelectedContexts", typeof(ReadOnlyObservableCollection<IContextInfo>), typeof(ReportSourceProperty));

        public ReportSourceProperty(AppContext mainAppContext)
        {
            this.MainAppContext = mainAppContext;
            // The source is the application context, so switching the current workflow updates
            // ReportsManager and runs UpdateIndex.
            BindingOperations.SetBinding(this, ReportsManagerProperty, new Binding("CurrentWorkflow.ReportsManager") { Source = this.MainAppContext });
            // These two bindings use this object as their source, and their paths start at
            // CurrentReportSource, whose setter raises a change notification under that name.
            BindingOperations.SetBinding(this, CurrentContextProperty, new Binding("CurrentReportSource.ReportData") { Source = this });
            BindingOperations.SetBinding(this, SelectedContextsProperty, new Binding("CurrentReportSource.SelectedReportData") { Source = this });
        }

        #region ReportManager Events
        public ReportSourcesManager ReportsManager
        {
            get { return (ReportSourcesManager)this.GetValue(ReportsManagerProperty); }
            set { this.SetValue(ReportsManagerProperty, value); }
        }
        static void UpdateIndex(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            // The callback is static and shared by all instances, so it casts the sender back
            // before forwarding the old and new managers.
            ReportSourceProperty sourceProp = obj as ReportSourceProperty;
            if (sourceProp != null)
            {
                ReportSourcesManager oldReportsManager = e.OldValue as ReportSourcesManager;
                ReportSourcesManager newReportsManager = e.NewValue as ReportSourcesManager;

                sourceProp.UpdateCurrentReportSourceFromNewWorkflow(oldReportsManager, newReportsManager);
            }
        }

        #endregion

        #region DataSourceProperty overrides
        public override IContextInfo CurrentContext
        {
            get
            {
                return (IContextInfo)this.GetValue(CurrentContextProperty);
            }
            set
            {
                this.SetValue(CurrentContextProperty, value);
            }
        }
        static void swapCheck(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        public override ReadOnlyObservableCollection<IContextInfo> SelectedContexts
        {
            get
            {
                return (ReadOnlyObservableCollection<IContextInfo>)this.GetValue(SelectedContextsProperty);
            }
            protected set
            {
                this.SetValue(SelectedContextsProperty, value);
            }
        }

        public override bool MultiModeEnabled
        {
            get
            {
                // Reads and writes go straight through to the current source's data-source
                // property; nothing is stored here.
                return this.CurrentReportSource.DataSourceProp.MultiModeEnabled;
            }
            set
            {
                this.CurrentReportSource.DataSourceProp.MultiModeEnabled = value;
            }
        }
        #endregion

        #region Hidden Methods
        void UpdateCurrentReportSourceFromNewWorkflow(ReportSourcesManager oldManager, ReportSourcesManager newManager)
        {
            // The index is taken from the old manager before unsubscribing, so the same position
            // can be chosen in the new one.
            int oldIndex = -1;
            if (oldManager != null)
            {
                oldIndex = oldManager.AvailableReportSources.IndexOf(this._CurrentReportSource);
                ((System.Collections.Specialized.INotifyCollectionChanged)oldManager.AvailableReportSources).CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ReportSourceProperty_CollectionChanged);
            }

            if (newManager != null)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)newManager.AvailableReportSources).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ReportSourceProperty_CollectionChanged);
                // Example: if the old selection was at index 2 and the new manager has 5 sources,
                // the third source is selected. With only 2 sources, or with no old manager, the
                // first source is selected.
                if (oldIndex >= 0 && oldIndex < newManager.AvailableReportSources.Count)
                {
                    this.CurrentReportSource = newManager.AvailableReportSources[oldIndex];
                }
                else
                {
                    this.CurrentReportSource = newManager.AvailableReportSources[0];
                }
            }
        }
        void ReportSourceProperty_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int currentReportIndex = -1;
            if (this.ReportsManager != null && this.ReportsManager.AvailableReportSources != null)
            {
                // IndexOf returns -1 when the chosen source is gone or was never set, and only
                // that case falls through to the reset.
                currentReportIndex = this.ReportsManager.AvailableReportSources.IndexOf(this._CurrentReportSource);
                if (currentReportIndex >= 0 && currentReportIndex < this.ReportsManager.AvailableReportSources.Count)
                    return;

                this.CurrentReportSource = this.ReportsManager.AvailableReportSources[0];
            }
        }
        #endregion

        #region Save/Restore
        public const string SaveKey = "ReportSourceIndex";
        public override void SaveData(ChildWindowSaved saveData)
        {
            if (saveData != null)
            {
                // IndexOf yields -1 when the current source is not in the list, and restore maps
                // that value back to the first source.
                saveData.Properties.Add(new ChildWindowSavedProperty(SaveKey, this.ReportsManager.AvailableReportSources.IndexOf(this.CurrentReportSource).ToString()));
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty savedIndex = restoreData.Properties.FindNode(SaveKey);
                if (savedIndex != null)
                {
                    // Convert.ToInt32 throws on non-numeric text. Only out-of-range numbers are
                    // replaced with 0; for example, "7" with three sources selects the first
                    // source.
                    int index = Convert.ToInt32(savedIndex.Value);
                    if (index < 0 || index >= this.ReportsManager.AvailableReportSources.Count)
                        index = 0;
                    
                    this.CurrentReportSource = this.ReportsManager.AvailableReportSources[index];
                }
            }
        }
        #endregion

        public ReportSource CurrentReportSource
        {
            get { return this._CurrentReportSource; }
            set
            {
                // Null and unchanged values are ignored, so once a source is set, this setter
                // can't clear the selection.
                if (value != _CurrentReportSource && value != null)
                {
                    this._CurrentReportSource = value;
                    this.OnPropertyChanged("CurrentReportSource");
                }
            }
        }

        public void ShowSourcesEditor()
        {
            // This uses the bound manager, so the editor shows the sources of the application's
            // current workflow.
            IReportSourcesEditor sourceWindow = UI_Provider.NewReportSourcesEditor(this.ReportsManager);

            sourceWindow.ShowDialog();
        }

        public override void PromptNewContext()
        {
        }

        public override string PathString
        {
            get
            {
                return "";
            }
            set
            { }
        }
    }
}
