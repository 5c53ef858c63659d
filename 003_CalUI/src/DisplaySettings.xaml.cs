/*
 * Code-behind for the display settings panel. It creates a DisplaySettingsVM from the child-window
 * context, binds to it and routes button and drop-down events to it. The port and memory lists are
 * refreshed each time their drop-downs open, and disposing the control disposes the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for DisplaySettings.xaml
	/// </summary>
	public partial class DisplaySettings : UserControl, IDisposable
	{
		private DisplaySettingsVM displayVM;
		
		public DisplaySettings(ChildWindowBaseVM appContext)
		{
			InitializeComponent();
			displayVM = new DisplaySettingsVM(appContext);
			DataContext = displayVM;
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
				return displayVM.contextscope;
			}
			set
			{
				displayVM.contextscope = value;
			}
		}

		private void DisconnectDisplay(object sender, RoutedEventArgs e)
		{
			displayVM.DisconnectCurrent();
		}

		private void ComportSelector_DropDownOpened(object sender, EventArgs e)
		{
			displayVM.UpdateComPorts();
		}

		private void ReInitDisplay(object sender, RoutedEventArgs e)
		{
			displayVM.ReInitDisplay();
		}

		/// <summary>
		/// Memories can only be refreshed for a selected device, so with no selection, opening the
		/// list does nothing.
		/// </summary>
		private void MemoriesSelector_DropDownOpened(object sender, EventArgs e)
		{
			if (displayVM.SelectedDeviceInfo != null)
			{
				displayVM.SelectedDeviceInfo.UpdateMemoriesAvailable();
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			displayVM.CurrentAppContext.ShowFindDisplay();
		}

		#region IDisposable Members

		private bool disposedValue = false;

		/// <summary>
		/// Cleanup runs once. The finalizer passes false, so the view model is disposed only on an
		/// explicit Dispose call.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					displayVM.Dispose();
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

		~DisplaySettings()
		{
			Dispose(false);
		}
	}
}
