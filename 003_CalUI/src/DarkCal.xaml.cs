/*
 * Hosts the dark calibration view. The constructor builds a DarkCalVM from the given child-window
 * context and makes it the data context, and the handlers forward to it. The contextscope property
 * reads and writes the view model's scope, and Dispose releases the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;
using System.ComponentModel;
using System.Windows.Input;

namespace CalUI
{
	public partial class DarkCal : UserControl, INotifyPropertyChanged, IDisposable
	{
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion

		protected DarkCalVM darkCalVM;
		
		public DarkCal(ChildWindowBaseVM appContext)
		{
			InitializeComponent();
			darkCalVM = new DarkCalVM(appContext);
			this.DataContext = darkCalVM;
		}

		/// <summary>
		/// On load the scope is set to Local. The calibrate button is bound to this control instead
		/// of the view model, so its bindings resolve against members here, such as contextscope.
		/// </summary>
		private void DarkCal_Loaded(object sender, RoutedEventArgs e)
		{
			this.contextscope = ContextScopes.Local;
			btnCalibrate.DataContext = this;
		}

		public ContextScopes contextscope
		{
			get
			{
				return darkCalVM.contextscope;
			}
			set
			{
				if (darkCalVM.contextscope != value)
				{
					darkCalVM.contextscope = value;
				}
			}
		}

		private void Calibrate_Click(object sender, RoutedEventArgs e)
		{
			darkCalVM.Calibrate();
			this.InvalidateVisual();
		}

		/// <summary>
		/// Enter moves focus to the next control, and marking the key handled stops it from being
		/// processed any further.
		/// </summary>
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			FrameworkElement editControl = (e.OriginalSource as FrameworkElement);
			if (e.Key == Key.Return)
			{
				e.Handled = true;
				editControl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			}
		}

		#region IDisposable Members

		// Track whether Dispose has been called.

		#region TemplateHelpers
		private bool disposedValue = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					darkCalVM.Dispose();
				}
			}
			this.disposedValue = true;
		}

		#endregion

		#endregion

		~DarkCal()
		{
			Dispose(false);
		}
	}
}
