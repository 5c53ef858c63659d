/*
 * Dialog that searches for meters on a BackgroundWorker so the window stays responsive. The search
 * starts on OK, or at load when USB_Only or CustomSerialFlags is set. DoWork builds a serial
 * search mask and calls FinderVM.FindMeters, and the window closes when the work completes.
 * FinderVM.Searching ties the parts together: while it is true, closing the window becomes a
 * cancel request.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for MeterFinder.xaml
	/// </summary>
	public partial class MeterFinder : Window, IDisposable
	{
		public MeterFinderVM FinderVM { get; private set; }

		public bool USB_Only { get; set; }

		/// <summary>
		/// -1 means no custom mask, and the search mask is then summed from the enabled serial
		/// meter entries.
		/// </summary>
		public int CustomSerialFlags { get; set; }

		private BackgroundWorker findMetersWorker = new BackgroundWorker();

		public MeterFinder(AppContext mainAppContext)
		{
			this.CustomSerialFlags = -1;
			this.Owner = App.Current.MainWindow;
			InitializeComponent();

			FinderVM = new MeterFinderVM(mainAppContext);
			this.DataContext = FinderVM;

			findMetersWorker.DoWork += new DoWorkEventHandler(findMetersWorker_DoWork);
			findMetersWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(findMetersWorker_RunWorkerCompleted);
		}

		/// <summary>
		/// Searching is cleared before Close so OnClosing lets the window close instead of turning
		/// the close into another cancel.
		/// </summary>
		void findMetersWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FinderVM.Searching = false;
			this.Close();
			this.findMetersWorker.Dispose();
		}

		void findMetersWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			FinderVM.Searching = true;
			int searchFlag = 0;
			// For example, enabled entries with values "1" and "4" give a mask of 5. Disabled
			// entries and values that do not parse as integers add nothing.
			if (CustomSerialFlags == -1)
			{
				foreach (SerialMeterManufacturer swma in FinderVM.SerialMeters)
				{
					int ithFlag;
					if (swma.Enabled && int.TryParse(swma.Value, out ithFlag))
						searchFlag += ithFlag;
				}
			}
			else
				searchFlag = CustomSerialFlags;

			if (USB_Only)
				FinderVM.FindMeters();
			else
				FinderVM.FindMeters(searchFlag);

			FinderVM.Searching = false;
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			if (!this.findMetersWorker.IsBusy)
				this.findMetersWorker.RunWorkerAsync();
		}

		private void ComportSelector_DropDownOpened(object sender, EventArgs e)
		{
			FinderVM.UpdateComPorts();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (USB_Only || CustomSerialFlags != -1)
				this.findMetersWorker.RunWorkerAsync();
		}

		/// <summary>
		/// A close during a search is refused and turned into a cancel request, and the window then
		/// closes when the worker completes.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (FinderVM.Searching)
			{
				e.Cancel = true;
				CancelConnect(null, new RoutedEventArgs());
			}
			base.OnClosing(e);
		}

		private bool cancled = false;
		/// <summary>
		/// The flag is checked again inside the lock, so the cancel request and the text change
		/// happen at most once even when two calls overlap.
		/// </summary>
		private void CancelConnect(object sender, RoutedEventArgs e)
		{
			if (!cancled)
			{
				lock (this)
				{
					if (!cancled)
					{
						FinderVM.MainAppContext.TheContextManager.CancelMeterConnect();
						SearchingText.Text = Util.LOC("CANCELING");
						cancled = true;
					}
				}
			}
		}

		#region Dispose

		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					this.findMetersWorker.Dispose();
				}
			}
			this.disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~MeterFinder()
		{
			Dispose(false); 
		}
		#endregion
	}
}
