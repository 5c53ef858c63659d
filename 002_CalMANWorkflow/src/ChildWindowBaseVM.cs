using CalBinding;
using Cal.CalDB;
using Cal.CalIO;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace CalMAN_Workflow
{
	/// <summary>
	/// View model shared by every child window; the window's contexts and session come from
	/// bindings to ChartSourceProp and the app context, so they follow the source rather than being
	/// set directly.
	/// </summary>
	public class ChildWindowBaseVM : SimpleDependencyObject, INotifyPropertyChanging,IDataProviderPropSource
	{
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Its change callback raises ChildCalContext notifications, so listeners that bind by name
		/// see bound updates.
		/// </summary>
		private static readonly SimpleDependencyProperty ChildCalContextProperty =
			SimpleDependencyProperty.Register("ChildCalContext", typeof(IContextInfo), typeof(ChildWindowBaseVM), new PropertyChangedCallback(swapCheck));

		private static readonly SimpleDependencyProperty CalibrationSessionInfoProperty =
			SimpleDependencyProperty.Register("CalibrationSessionInfo", typeof(TemporaryCalibration), typeof(ChildWindowBaseVM), null);
		
		

		/// <summary>
		/// Shares swapCheck with ChildCalContextProperty; the callback tells the two apart by the
		/// type of the new value.
		/// </summary>
		protected static readonly SimpleDependencyProperty SelectedContextsProperty =
			SimpleDependencyProperty.Register("SelectedContexts", typeof(ReadOnlyObservableCollection<IContextInfo>), typeof(ChildWindowBaseVM), new PropertyChangedCallback(swapCheck));


		/// <summary>
		/// Sets the source of the channel, normally the "ALL" channel for cumulative reports, the W channel for
		/// grayscale, and the individual channel for tint-specfic (GraphPackages specific) contexts
		/// </summary>
		public DataSourcePropertyBase ChartSourceProp { get; private set; }
		public WorkflowComponent ContainingComponent { get; private set; }

		/// <summary>
		/// Static, so one lock object is shared by all instances.
		/// </summary>
		private static object connectionsLocker = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildWindowBaseVM"/> class.
		/// This version is called when a chart type is added from the toolbar, in which case the ParentHistory
		/// is the currently selected history (regular workflow, not in report).
		/// </summary>
		public ChildWindowBaseVM(AppContext mainAppContext)
		{
			// Throws NullReferenceException, not ArgumentNullException, when mainAppContext is
			// null, because it is dereferenced before InitObject checks it.
			InitObject(mainAppContext, mainAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ChildWindowBaseVM"/> class.
		/// This version is called when a chart type is added from the SettingsVM (for the Report Formatting heading),
		/// in which case the source is always the ReporPage (AppContext.CurrentWorkflow.ReportsManager.SelectedReport).
		/// </summary>
		/// <param name="mainAppContext">The main app context.</param>
		/// <param name="specifiedDataHistory">The parent history.</param>
		public ChildWindowBaseVM(AppContext mainAppContext, DataHistoryReportPageBase specifiedDataHistory)
		{
			InitObject(mainAppContext, specifiedDataHistory);
			// Set after InitObject, so the report page or history also serves as the containing
			// component.
			this.ContainingComponent = specifiedDataHistory;
		}
		/// <summary>
		/// Constructor for a window hosted by a known workflow component; it sets no ParentHistory,
		/// and IsInReport stays false.
		/// </summary>
		public ChildWindowBaseVM(AppContext mainAppContext, WorkflowBase parentWorkflow, WorkflowComponent containingComponent)
		{
			if (mainAppContext == null)
			{
				throw new ArgumentNullException("mainAppContext");
			}
			this.ContainingComponent = containingComponent;
			theAppContext = mainAppContext;
			IsInReport = false;

			this.ParentWorkflow = parentWorkflow;
			// If parentWorkflow is not a Workflow, the cast yields null and the data source gets
			// no workflow.
			ChartSourceProp = new DataSourceProperty(ParentWorkflow as Workflow, containingComponent);

			// Hook the correct source to the app context's calibration session info.
			BindingOperations.SetBinding(this, CalibrationSessionInfoProperty, new Binding("ActiveCalibrationSession") { Source = mainAppContext });

			// Binding order does not matter here; each binding only pulls from ChartSourceProp or
			// the app context.
			BindingOperations.SetBinding(this, SelectedContextsProperty, new Binding("SelectedContexts") { Source = ChartSourceProp });
			BindingOperations.SetBinding(this, ChildCalContextProperty, new Binding("CurrentContext") { Source = ChartSourceProp });
		}
		/// <summary>
		/// Constructor for a window pinned to one context; ParentWorkflow and ParentHistory stay
		/// null.
		/// </summary>
		public ChildWindowBaseVM(AppContext mainAppContext, CalContext context)
		{
			theAppContext = mainAppContext;
			IsInReport = false;
			ChartSourceProp = new SingleContextOnlyDataSource(context);

			// Hook up bindings to the source
			BindingOperations.SetBinding(this, ChildCalContextProperty, new Binding("CurrentContext") { Source = ChartSourceProp });
			BindingOperations.SetBinding(this, SelectedContextsProperty, new Binding("SelectedContexts") { Source = ChartSourceProp });

			// Hook the correct source to the app context's calibration session info.
			BindingOperations.SetBinding(this, CalibrationSessionInfoProperty, new Binding("ActiveCalibrationSession") { Source = mainAppContext });
		}
		/// <summary>
		/// Initializes the object information.
		/// </summary>
		/// <param name="mainAppContext">The main application context.</param>
		/// <param name="specifiedDataHistory">The specified parent history.</param>
		/// <exception cref="System.ArgumentNullException">mainAppContext</exception>
		private void InitObject(AppContext mainAppContext, DataHistoryReportPageBase specifiedDataHistory)
		{
			if (mainAppContext == null)
			{
				throw new ArgumentNullException("mainAppContext");
			}
			theAppContext = mainAppContext;
			// With a null history, IsInReport stays false and ParentWorkflow stays null, so the
			// non-report branch builds a DataSourceProperty with no workflow.
			if (specifiedDataHistory != null)
			{
				// The parent workflow is the parent of the dhistory or the parent of the report parent.
				// This only works as long as there are no intermediate workflows.
				this._ParentHistory = specifiedDataHistory;
				// Exact type match: subclasses of ReportPage are not treated as reports.
				this.IsInReport = specifiedDataHistory.GetType() == typeof(ReportPage);
				WorkflowComponent wc = this._ParentHistory;
				// Walks to the root component. If the root is not a WorkflowBase, ParentWorkflow
				// becomes null.
				while (wc.Parent != null)
				{
					wc = wc.Parent;
				}
				this.ParentWorkflow = wc as WorkflowBase;
			}

			if (this.IsInReport)
			{
				// Report windows read from the selected report, and their session binding targets
				// the report session data, not the active calibration.
				this.ChartSourceProp = new ReportSourceProperty(mainAppContext);

				// Hook the correct source to the app context's calibration session info
				BindingOperations.SetBinding(this, CalibrationSessionInfoProperty, new Binding("CurrentWorkflow.ReportsManager.ReportSessionData") { Source = mainAppContext });
			}
			else
			{
				this.ChartSourceProp = new DataSourceProperty(this.ParentWorkflow as Workflow, specifiedDataHistory);

				// Hook the correct source to the app context's calibration session info
				BindingOperations.SetBinding(this, CalibrationSessionInfoProperty, new Binding("ActiveCalibrationSession") { Source = mainAppContext });
			}

			// These two bindings come last, because ChartSourceProp must already be chosen by the
			// branch above.
			BindingOperations.SetBinding(this, SelectedContextsProperty, new Binding("SelectedContexts") { Source = ChartSourceProp });
			BindingOperations.SetBinding(this, ChildCalContextProperty, new Binding("CurrentContext") { Source = ChartSourceProp });
		}
		#region IDataProviderPropSource Members

		public Bootstrapper Loader
		{
			get { return theAppContext.Loader; }
		}

		public ContextManager TheContextManager
		{
			get { return theAppContext.TheContextManager; }
		}

		public ConfigurationManager TheConfigurationManager
		{
			get { return theAppContext.Loader.ConfigManager; }
		}

		/// <summary>
		/// Gets the contextual viewmodel for this window. For settings windows, the source
		/// will be the preferences context or the meter settings context.
		/// </summary>
		/// <value>The meter context.</value>
		public IContextInfo ChildCalContext
		{
			get { return (IContextInfo)GetValue(ChildCalContextProperty); }
			set { SetValue(ChildCalContextProperty, value); }
		}
		/// <summary>
		/// Swaps the check. Raises the appropiate property changed notification when a new context
		/// or a new set of selected contexts is assigned.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="e">The <see cref="CalBinding.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		private static void swapCheck(CalBinding.SimpleDependencyObject obj, CalBinding.DependencyPropertyChangedEventArgs e)
		{
			// The callback also fires for other SimpleDependencyObject types on shared
			// registrations; anything else is ignored.
			ChildWindowBaseVM ourObj = obj as ChildWindowBaseVM;
			if (ourObj != null)
			{
				// A null new value matches neither test, so clearing either property raises no
				// notification.
				if (e.NewValue is IContextInfo)
				{
					ourObj.OnPropertyChanged("ChildCalContext");
				}
				else if (e.NewValue is ReadOnlyObservableCollection<IContextInfo>)
				{
					ourObj.OnPropertyChanged("SelectedContexts");
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the calibration session information object.
		/// This is used for both measurements and settings changees.
		/// Typically bound to teh existing session.
		/// </summary>
		/// <value>The calibration session information.</value>
		public TemporaryCalibration CalibrationSessionInfo
		{
			get { return (TemporaryCalibration)this.GetValue(CalibrationSessionInfoProperty); }
			set { this.SetValue(CalibrationSessionInfoProperty, value); }
		}

		/// <summary>
		/// Gets the selected contexts for this window.
		/// </summary>
		/// <value>The selected contexts.</value>
		public ReadOnlyObservableCollection<IContextInfo> SelectedContexts
		{
			get { return (ReadOnlyObservableCollection<IContextInfo>)this.GetValue(SelectedContextsProperty); }
			set { this.SetValue(SelectedContextsProperty, value); }
		}
		/// <summary>
		/// Gets the parent workflow.
		/// </summary>
		/// <value>The parent workflow.</value>
		public WorkflowBase ParentWorkflow { get; private set; }
		/// <summary>
		///				The dataHistory that is the parent of this dechart
		///				It will be plugged into the even handler when dechart is created and it will be
		///				unplugged when this instance is called. This is how the dechart will know to update.
		///			</summary>
		private DataHistoryReportPageBase _ParentHistory;
		/// <summary>
		/// Gets the parent dataHistory that is the parent of this dechart
		/// It will be plugged into the even handler when dechart is created and it will be
		/// unplugged when this instance is called. This is how the dechart will know to update.
		/// </summary>
		/// <value>The parent history.</value>
		public DataHistoryReportPageBase ParentHistory
		{
			get
			{
				return _ParentHistory;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance may be in a report.
		/// </summary>
		/// <value><c>true</c> if this instance is in report; otherwise, <c>false</c>.</value>
		public bool IsInReport
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the application context which contains a great deal of the catalog of settings.
		/// </summary>
		/// <value>The application context.</value>
		public AppContext TheAppContext
		{
			get { return theAppContext; }
		}
		/// <summary>
		/// Gets the management of licensed features on this machine.
		/// </summary>
		public ApplicationLicensing AppLicensing
		{
			get { return theAppContext.LicensedFeatures; }
		}
		AppContext theAppContext;

		/// <summary>
		/// Called when [property changing].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected override void OnPropertyChanging(string propertyName)
		{
			// Copying to a local keeps the null check and the call on the same delegate if a
			// handler detaches in between.
			System.ComponentModel.PropertyChangingEventHandler localHandler = PropertyChanging;
			if (localHandler != null)
			{
				localHandler(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		/// <summary>
		/// This class is critical to be properly disposed, so we add our disposal code here.
		/// </summary>
		protected override void DisposeNative()
		{
			base.DisposeNative();
			// Disposal order: the bindings' source is disposed before the references are dropped.
			// Calling this twice would dispose ChartSourceProp again.
			ChartSourceProp.Dispose();
			_ParentHistory = null;
			theAppContext = null;
			// Release the event handlers.
			PropertyChanging = null;
			ParentWorkflow = null;
		}
	}
}
