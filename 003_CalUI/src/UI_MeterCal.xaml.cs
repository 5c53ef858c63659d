using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using System.ComponentModel;
using System.Windows.Input;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UI_MeterCal.xaml
    /// </summary>
    public partial class UI_MeterCal : UserControl, INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion INotifyPropertyChanged Members

        public UI_MeterCal()
        {
            InitializeComponent();
        }

        private void DarkCal_Loaded(object sender, RoutedEventArgs e)
        {
            // The button binds to this control itself rather than to the view model held in
            // DataContext.
            btnCalibrate.DataContext = this;

        }

        #region UI Events
        private void Calibrate_Click(object sender, RoutedEventArgs e)
        {
            // Calibrate runs only when DataContext is a UI_MeterCalVM; otherwise the click only
            // redraws.
            if (DataContext is UI_MeterCalVM)
            {
                UI_MeterCalVM calVM = DataContext as UI_MeterCalVM;
                calVM.Calibrate();
            }
            
            InvalidateVisual();
        }
        #endregion

        #region Keyboard Management
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next element instead of reaching the text box, so tabbing
            // order decides where input goes next.
            FrameworkElement OriginalElement = e.OriginalSource as FrameworkElement; //Get the UI Object from the KeyEventArgs
            if (e.Key == Key.Return) //If the Object is pressed Enter Key
            {
                e.Handled = true;//Set Handled to true to prevent the existing bubble event to fire
                OriginalElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                //Now the MoveFocus will take care of the moving off the focus to next UI element.
            }
        }
        #endregion
    } // END class definition
} //END namespace def
