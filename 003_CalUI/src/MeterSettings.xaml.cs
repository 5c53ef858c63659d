/*
 * Code-behind for the meter settings panel. It binds to a MeterSettingsVM built from the
 * child-window context and starts it in Local scope. Button handlers forward to the view model,
 * or, for finding and profiling meters, to the application context viewed as a Window1VM. The
 * contextscope property mirrors the view model's scope and raises PropertyChanged only when the
 * value changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.ComponentModel;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for MeterSettings.xaml
	/// </summary>
	public partial class MeterSettings : UserControl, INotifyPropertyChanged, IDisposable
	{
		private MeterSettingsVM settingsVM;
		private ChildWindowBaseVM childWindowContext;

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		/// <summary>
		/// The context is kept because the find-meter and profiler handlers reach the application
		/// context through it.
		/// </summary>
		public MeterSettings(ChildWindowBaseVM theAppContext)
		{
			InitializeComponent();
			settingsVM = new MeterSettingsVM(theAppContext);
			childWindowContext = theAppContext;
			this.DataContext = settingsVM;
			
			this.contextscope = ContextScopes.Local;
		}

		public string Title
		{
			get
			{
				return headerLabel.Text;
			}
		}

		public ContextScopes contextscope
		{
			get
			{
				return settingsVM.contextscope;
			}
			set
			{
				if (settingsVM.contextscope != value)
				{
					settingsVM.contextscope = value;
					// The name raised is the property name contextscope, so bindings to it are
					// notified.
					OnPropertyChange("contextscope");
				}
			}
		}

		/// <summary>
		/// Gives the panel's header text wherever the control is turned into a string.
		/// </summary>
		public override string ToString()
		{
			return headerLabel.Text;
		}

		private void FindMeter_Click(object sender, RoutedEventArgs e)
		{
			(childWindowContext.TheAppContext as Window1VM).ShowFindMeter();
		}

		private void Calibrate_Click(object sender, RoutedEventArgs e)
		{
			// Re-init to reset meter state after any patch reading failures
			MeterHardwareResponse selectedMeter = this.MeterListCB.SelectedItem as MeterHardwareResponse;
			// Nothing happens when no meter is selected or when the selection is not a
			// MeterHardwareResponse.
			if (selectedMeter == null)
			{
				return;
			}
			selectedMeter.Meter.Initialize(true, true);
		}

		protected void OnPropertyChange(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void RemoveMeter(object sender, RoutedEventArgs e)
		{
			settingsVM.RemoverCurrentMeter();
		}

		private void ShowMeterProfileWindow(object sender, RoutedEventArgs e)
		{
			(childWindowContext.TheAppContext as Window1VM).ShowMeterProfiler();
		}

		private void SearchForCalTable(object sender, RoutedEventArgs e)
		{
			settingsVM.SearchForCalTable();
		}

		#region IDisposable Members

		private bool disposedValue = false;

		/// <summary>
		/// The view model is released only on an explicit Dispose, and the flag skips repeated
		/// calls.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					settingsVM.Dispose();
				}
			}
			this.disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		~MeterSettings()
		{
			Dispose(false);
		}
	}
}
