/*
 * Hosts a meter profiler control in a window owned by the main window.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for MeterProfileAppWindow.xaml
	/// </summary>
	public partial class MeterProfileAppWindow : Window
	{
		public MeterProfileAppWindow()
		{
			this.InitializeComponent();
            Owner = Application.Current.MainWindow;
		}

		public MeterProfiler GetProfiler()
		{
			MeterProfiler profiler = (MeterProfiler)this.FindName("theMeterProfiler");
			return profiler;
		}

		private void CloseWindow(object sender, RoutedEventArgs e)
		{
			MeterProfiler theMeterProfiler = GetProfiler();
			// Clearing the data context unbinds the profiler from its data before the window
			// closes.
			theMeterProfiler.DataContext = null;
			this.Close();
		}
	}
}
