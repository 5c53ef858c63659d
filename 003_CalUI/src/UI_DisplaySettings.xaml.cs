/*
 * Code-behind for the display settings panel. Every button and drop-down handler forwards to the
 * UI_DisplaySettingsVM in DataContext and does nothing if DataContext holds anything else. The
 * view model handles disconnecting, re-initialising, refreshing COM ports, loading a LUT from a
 * log and opening the find-display or DDC windows through its MainAppContext. The only logic kept
 * locally is choosing the output path for a generated cube file. The chosen path is written back
 * onto the display's hardware response.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using Microsoft.Win32;
using System.IO.Ports;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    public partial class UI_DisplaySettings : UserControl
    {
        public UI_DisplaySettings()
        {
            this.InitializeComponent();
        }

        public string Title
        {
            get { return this.headerLabel.Text; }
        }

        /// <summary>
        /// Reads and writes the view model's scope. With no UI_DisplaySettingsVM, reads return
        /// Global and writes are dropped.
        /// </summary>
        public ContextScopes contextscope
        {
            get 
            {
                if (this.DataContext is UI_DisplaySettingsVM)
                {
                    return (this.DataContext as UI_DisplaySettingsVM).ContextScope;
                }
                else return ContextScopes.Global;
            }
            set
            {
                if (this.DataContext is UI_DisplaySettingsVM)
                {
                    (this.DataContext as UI_DisplaySettingsVM).ContextScope = value;
                }
            }
        }

        private void DisconnectDisplay(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).DisconnectCurrent();
            }
        }

        /// <summary>
        /// Refreshes the port list each time the drop-down opens, so newly attached serial devices
        /// appear.
        /// </summary>
        private void ComportSelector_DropDownOpened(object sender, EventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).UpdateComPorts();
            }
        }

        private void ReInitDisplay(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).ReInitDisplay();
            }
        }

        /// <summary>
        /// Forces the display's available memories to be fetched again before the list is shown.
        /// </summary>
        private void MemoriesSelector_DropDownOpened(object sender, EventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).HardwareTarget.DisplayResponse.ForceMemoriesAvailableGet();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).MainAppContext.ShowFindDisplay();
            }
        }

        private void OpenDDC_Window(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).MainAppContext.ShowDDC_Window();
            }
        }

        private void LoadLUT_FromLog(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_DisplaySettingsVM)
            {
                (this.DataContext as UI_DisplaySettingsVM).LoadLUT_FromLog();
            }
        }

        /// <summary>
        /// Lets the user choose where the display's cube output is written.
        /// </summary>
        private void WorkflowBrowse(object sender, RoutedEventArgs e){
			UI_DisplaySettingsVM vm = this.DataContext as UI_DisplaySettingsVM;
            if (vm != null)
            {
                setPath(vm.HardwareTarget.DisplayResponse);
            }
        }

        /// <summary>
        /// Writes the chosen file's directory and base name, without extension, to
        /// Display.OutputPath. Nothing changes if the dialog is cancelled.
        /// </summary>
        private void setPath(DisplayHardwareResponse Display)
        {
            Microsoft.Win32.SaveFileDialog sdialog = new Microsoft.Win32.SaveFileDialog();
            // Opens in the application's target-settings folder.
            sdialog.InitialDirectory = Bootstrapper.GetSpecialPath(CalMAN_Directories.TARGET_SETTINGS);
            // The filter comes from the selected cube format, so only that format's files are
            // listed.
            sdialog.Filter = Display.SelectedCubeFormat.FileSearchFilter;
            bool? filenametest = sdialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true means the user
            // confirmed a file.
            if (filenametest.HasValue && filenametest.Value == true)
            {
                string fileExtension = Path.GetExtension(sdialog.FileName).Replace(".", "");

                string directory = Path.GetDirectoryName(sdialog.FileName);
                string basename = Path.GetFileNameWithoutExtension(sdialog.FileName);

                // For example, choosing C:\Cubes\panel.cube stores C:\Cubes\panel; the extension
                // is dropped.
                Display.OutputPath = Path.Combine(directory, basename);

            }
        }



    }
}
