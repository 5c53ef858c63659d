/*
 * Shows a row of slider buttons whose data context is expected to be a SliderWindow, and writes
 * user clicks back to that context. Clicking a button sets the context's SliderValue to the
 * clicked item's PatternIndex. Clicking a tagged grid sets RunValue from the grid's tag. Button
 * width is recalculated whenever the grid size, the item source or the layout changes. The new
 * width is published through PropertyChanged so that bindings follow it.
 */
using CalMAN_Workflow;
using System.Windows;
using System;
using Cal.CalIO;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalUI
{
	public partial class SuperSlider
		:
		UserControl,
		INotifyPropertyChanged
	{
		#region Events
		/// <summary>
		/// Registers a bubbling routed event named ValueChanged; the SliderValueChanged CLR event
		/// adds and removes its handlers through AddHandler and RemoveHandler.
		/// </summary>
		public static readonly RoutedEvent SliderValueChangedEventHandler =
			EventManager.RegisterRoutedEvent("ValueChanged",
			RoutingStrategy.Bubble,
			typeof(SliderValueChangedEvent),
			typeof(SuperSlider));
		public event PropertyChangedEventHandler PropertyChanged;
		public event SliderValueChangedEvent SliderValueChanged
		{
			add { this.AddHandler(SliderValueChangedEventHandler, value); }
			remove { this.RemoveHandler(SliderValueChangedEventHandler, value); }
		}
		#endregion


		#region Vars
		private List<Grid> items = new List<Grid>();
		private SliderWindow lastContext;
		/// <summary>
		/// Starts at 50, the same lower bound that CalculateButtonWidth clamps to.
		/// </summary>
		private double _ButtonWidth = 50;
		#endregion

		#region Methods

		public SuperSlider()
		{
			this.InitializeComponent();
		}

		private void Value_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			SliderButton button = sender as SliderButton;

			if (button != null)
			{
				IMeasureDataPointInfo patch = button.DataContext as IMeasureDataPointInfo;

				// Clicks are ignored unless both the button's item and the control's context have
				// the expected types.
				if (patch != null
					&& this.DataContext is SliderWindow)
				{
					(this.DataContext as SliderWindow).SliderValue = patch.PatternIndex;
				}
			}
		}

		private void Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Grid grid = sender as Grid;

			int index;

			// The grid's Tag must hold integer text; when it does not parse, RunValue is left
			// unchanged.
			if(grid != null
			&& int.TryParse(grid.Tag.ToString(),out index)
			&& this.DataContext is SliderWindow)
			{
				(this.DataContext as SliderWindow).RunValue = index;
			}
		}

		//i do not like handling scrolling events. sacrifices made.
		private void TabsPanelScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
		}

		#region Button Sizing
		private void ButtonGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			CalculateButtonWidth();
		}

		private void SliderItemsControl_SourceUpdated(object sender, DataTransferEventArgs e)
		{
			CalculateButtonWidth();
		}

		private void CalculateButtonWidth()
		{
			double parentWidth = ButtonGrid.ActualWidth;

			int itemCount = 0;

			// Items are counted by enumerating the source, since ItemsSource exposes no count.
			if (SliderItemsControl.ItemsSource != null)
			{
				foreach (object o in SliderItemsControl.ItemsSource)
				{
					itemCount++;
				}
			}

			// Reserves 2 units per item for spacing and splits the rest evenly: a width of 620
			// with 3 items gives (620 - 6) / 3 = 204.67, which the clamp below cuts to 150.
			double width = ((parentWidth - (itemCount * 2)) / itemCount);

			// Keeps every button between 50 and 150 wide, whatever the available width.
			width = Math.Max(50, width);
			width = Math.Min(150, width);

			ButtonWidth = width;
		}

		public double ButtonWidth
		{
			get
			{
				return _ButtonWidth;
			}
			set
			{
				// Notifying only on a real change keeps the frequent recalculation from
				// LayoutUpdated from re-notifying bindings when the width stays the same.
				if (value != _ButtonWidth)
				{
					_ButtonWidth = value;
					OnPropertyChanged("ButtonWidth");
				}
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local so that a subscriber removed between the null check
			// and the call cannot leave it null.
			PropertyChangedEventHandler handler = this.PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		private void SliderItemsControl_LayoutUpdated(object sender, EventArgs e)
		{
			CalculateButtonWidth();
		}

		private void UserControl_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
		{
			SliderWindow win = this.DataContext as SliderWindow;

			// Becomes null when the new data context is not a SliderWindow.
			lastContext = win;
		}

		private void UserControl_DataContextChanged_2(object sender, DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion
	}

	/// <summary>
	/// Carries the integer slider value for the routed event registered by SuperSlider.
	/// </summary>
	public class SliderValueChangedEventArgs : RoutedEventArgs
	{
		public int value;

		public SliderValueChangedEventArgs(RoutedEvent evt, int v)
			: base(evt)
		{
			value = v;
		}
	}
}
