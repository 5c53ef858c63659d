/*
 * Gamut target editor whose buttons and combo boxes pass their actions to a GamutTargetEditorVM.
 * The view model is not kept in a field; it is read on each use from the DataContext when that
 * implements IGamutTargetDataContext. That context is either supplied by the host or built as a
 * SimpleGamutEditorContext through the TheAppContext setter. Handlers that check for a view model
 * do nothing while none is present. When a SimpleGamutEditorContext is replaced, the data-context
 * handler disposes its view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using CalBinding;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for GamutTargetEditor.xaml
	/// </summary>
	public partial class GamutTargetEditor : UserControl
	{
        public GamutTargetEditor()
		{ 
			this.InitializeComponent();
		}

		/// <summary>
		/// The setter acts only while no view model is reachable, so once any
		/// IGamutTargetDataContext is the DataContext, later assignments are ignored. The getter
		/// returns the view model's ChildWindowContext, not the value last assigned.
		/// </summary>
		public ChildWindowBaseVM TheAppContext 
		{
			get
			{
				if (gamutVM == null)
					return null;
				return gamutVM.ChildWindowContext;
			}
			set
			{
				if (gamutVM == null)
				{
					GamutTargetEditorVM targetVM = new GamutTargetEditorVM(value);
					DataContext = new SimpleGamutEditorContext(targetVM);
				}
			}
		}

		private GamutTargetEditorVM gamutVM
		{
			get
			{
				// The canvas frame gives its GamutTargetEditorWindow, the app window a SimpleGamutEditorContext.
				IGamutTargetDataContext context = DataContext as IGamutTargetDataContext;
				if (context != null)
					return context.GamutVM;
				return null;
			}
		}


        /// <summary>
        /// A minimal data context that only carries the view model. This control creates it, which
        /// lets the data-context handler tell it apart from contexts supplied by a host.
        /// </summary>
        private class SimpleGamutEditorContext : IGamutTargetDataContext
        {
            public GamutTargetEditorVM GamutVM { get; private set; }

            public SimpleGamutEditorContext(GamutTargetEditorVM vm)
            {
                GamutVM = vm;
            }
        }

        private void CopyGamutClick(object sender, RoutedEventArgs e)
        {
            if (gamutVM != null)
                gamutVM.CopyGamut();
        }

        private void RemoveGamutClick(object sender, RoutedEventArgs e)
        {
            if (gamutVM != null)
                gamutVM.RemoveCurrentGamut();
        }

        private void Sorting_NoSort(object sender, System.Windows.Controls.DataGridSortingEventArgs e)
        {
            // Turn off sorting.
            e.Handled = true;
        }

        private void ReadInFullGamut(object sender, RoutedEventArgs e)
        {
            if (gamutVM != null)
            {
                // In quick mode the gamut is set up first, with gamma measured when the checkbox
                // is ticked; then every color is read.
                if (gamutVM.IsQuickMode)
                {
                    gamutVM.SetupQuickGamut(measureGammaCheck.IsChecked.Value && measureGammaCheck.IsChecked.HasValue);
                }
                gamutVM.ReadAllGamutData();
            }
        }

        private void ReadColor(object sender, RoutedEventArgs e)
        {
            // Each read button carries a GamutColor member name in its Tag. Enum.Parse throws if
            // the Tag names no member.
            Cal.CalIO.GamutColor itemColor = (GamutColor)Enum.Parse(typeof(Cal.CalIO.GamutColor), (sender as Button).Tag.ToString());
            gamutVM.ReadSingle(itemColor);
        }

        private void WhitePointSelected(object sender, SelectionChangedEventArgs e)
        {
            WhitePoints whitePoint = (sender as ComboBox).SelectedItem as WhitePoints;
            // Only an editable current gamut is changed. The white point is marked Standard before
            // its x and y are set from the chosen preset.
            if (gamutVM != null && gamutVM.CurrentGamut != null && gamutVM.CurrentGamut.Editable && whitePoint != null)
            {
                gamutVM.CurrentGamut.White.WhitePointType = WhitePointTargets.Standard;
                gamutVM.CurrentGamut.White.SetAll(whitePoint.x, whitePoint.y);
            }
        }

        private void PrimariesSelected(object sender, SelectionChangedEventArgs e)
        {
            GamutPrimarySet primaries = (sender as ComboBox).SelectedItem as GamutPrimarySet;
            // Copies the chosen set's red, green and blue coordinates. A null selection or a
            // read-only gamut leaves the current values unchanged.
            if (gamutVM != null && gamutVM.CurrentGamut != null && gamutVM.CurrentGamut.Editable && primaries != null)
            {
                gamutVM.CurrentGamut.Red.SetAll(primaries.Red.X, primaries.Red.Y);
                gamutVM.CurrentGamut.Green.SetAll(primaries.Green.X, primaries.Green.Y);
                gamutVM.CurrentGamut.Blue.SetAll(primaries.Blue.X, primaries.Blue.Y);
            }
        }

        private void ReadInGamma(object sender, RoutedEventArgs e)
        {
            if (gamutVM != null)
                gamutVM.ReadAndSetCustomGamma();
        }

        private void CreateNewGamut(object sender, RoutedEventArgs e)
        {
            if (gamutVM != null)
                gamutVM.AdNewGamut();
        }

        private void colorEditor_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only contexts of this control's own nested type are disposed; a context supplied by
            // a host is left alone.
            SimpleGamutEditorContext oldContext = e.OldValue as SimpleGamutEditorContext;
            if (oldContext != null)
            {
                ((SimpleDependencyObject)oldContext.GamutVM).Dispose();
            }
       }

	}
}
