/*
 * Shows a data grid of controls for the view model found in DataContext and cycles its DDC mode.
 * Whenever DataContext changes, the grid gets the model's controls list, a visible title and a
 * SubType bound to DDC_Mode. The two command handlers step DDC_Mode through the DDC_Modes array
 * with wraparound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UI_DDC.xaml
    /// </summary>
    public partial class UI_DDC : UserControl
    {
        public UI_DDC()
        {
            InitializeComponent();

            // Covers a DataContext already present at construction; later changes come through
            // UserControl_DataContextChanged, and a value that is not a UI_DDC_VM leaves the grid
            // as it was.
            UpdateDataContext(DataContext as UI_DDC_VM);
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateDataContext(DataContext as UI_DDC_VM);    
        }

        void UpdateDataContext(UI_DDC_VM ddcVM)
        {
            if (ddcVM != null)
            {
                ddcControls.ControlsList = ddcVM.ControlsList;
                ddcControls.ShowTitle = true;
                ddcControls.SetBinding(DisplayDatagridControl.SubTypeProperty, new Binding("DDC_Mode") { Source = ddcVM } );
            }
        }

        #region Commands
        private void Prev_DDC_Mode(object sender, RoutedEventArgs e)
        {
            UI_DDC_VM window = DataContext as UI_DDC_VM;
            if (window != null)
            {
                int curIndex = Array.IndexOf(window.DDC_Modes, window.DDC_Mode);
                // Wraps backward: with three modes at index 0, curIndex becomes 3 and the
                // decrement below yields 2, the last mode.
                if (curIndex == 0)
                {
                    curIndex = window.DDC_Modes.Length;
                }
                curIndex--;

                window.DDC_Mode = window.DDC_Modes[curIndex];
             }
        }

        private void Next_DDC_Mode(object sender, RoutedEventArgs e)
        {
            UI_DDC_VM window = DataContext as UI_DDC_VM;
            if (window != null)
            {
                int curIndex = Array.IndexOf(window.DDC_Modes, window.DDC_Mode);
                curIndex++;
                // Wraps forward: index 2 of three becomes 3, which resets to 0; a mode missing
                // from the array gives -1 from IndexOf and so lands on index 0.
                if (curIndex == window.DDC_Modes.Length)
                {
                    curIndex = 0;
                }

                window.DDC_Mode = window.DDC_Modes[curIndex];
            }
        }
        #endregion

    }
}
