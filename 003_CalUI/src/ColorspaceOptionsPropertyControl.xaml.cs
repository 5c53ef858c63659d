/*
 * Supplies the view for ColorspaceOptionsProperty values and reports that type through
 * ViewModelType. It opens the gamut target editor when the main app context behind the bound
 * property is a Window1VM.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI {
    /// <summary>
    /// Interaction logic for ColorspaceOptionsPropertyControl.xaml
    /// </summary>
    public partial class ColorspaceOptionsPropertyControl : UserControl, IPropertyControl {

        public Type ViewModelType {
            get { return typeof(ColorspaceOptionsProperty); }
        }

        public ColorspaceOptionsPropertyControl() {
            InitializeComponent();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Does nothing unless the DataContext is a ColorspaceOptionsProperty whose MainAppContext
        /// is a Window1VM; the editor is then shown through that view model.
        /// </summary>
        private void OpenGamutEditor(object sender, RoutedEventArgs e) {
            ColorspaceOptionsProperty colorSpaceOptions = DataContext as ColorspaceOptionsProperty;
            if (colorSpaceOptions != null) {
                Window1VM w1vm = colorSpaceOptions.MainAppContext as Window1VM;
                if (w1vm != null) {
                    w1vm.ShowGamutTargetEditor();
                }
            }
        }
    }
}
