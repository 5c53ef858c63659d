/*
 * Code-behind for the source settings panel, following the same pattern as the display panel. Each
 * handler checks that DataContext is a UI_SourceSettingsVM and forwards to it or to its contexts.
 * Resync only applies when the view model's IO context is a CalContext. The pattern window only
 * opens when MainAppContext is a Window1VM. Find-source is called on any AppContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO.Ports;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    public partial class UI_SourceSettings : UserControl
    {
        public UI_SourceSettings()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return this.headerLabel.Text; }
        }

        /// <summary>
        /// With no UI_SourceSettingsVM, reads return Global and writes are ignored.
        /// </summary>
        public ContextScopes contextscope
        {
            get
            {
                if (this.DataContext is UI_SourceSettingsVM)
                {
                    return (this.DataContext as UI_SourceSettingsVM).ContextScope;
                }
                else return ContextScopes.Global;
            }
            set
            {
                if (this.DataContext is UI_SourceSettingsVM)
                {
                    (this.DataContext as UI_SourceSettingsVM).ContextScope = value;
                }
            }
        }

        #region handlersSensor

        /// <summary>
        /// Disconnects the current source device through the view model.
        /// </summary>
        private void DisconnectMeter(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UI_SourceSettingsVM)
            {
                (this.DataContext as UI_SourceSettingsVM).DisconnectCurrent();
            }
        }

        /// <summary>
        /// Rebuilds the COM port list each time the drop-down opens.
        /// </summary>
        private void ComportSelector_DropDownOpened(object sender, EventArgs e)
        {
            if (this.DataContext is UI_SourceSettingsVM)
            {
                (this.DataContext as UI_SourceSettingsVM).UpdateComPorts();
            }
        }



        #endregion


        /// <summary>
        /// The resync is skipped when the IO context is not a CalContext.
        /// </summary>
        private void ResyncSource_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is UI_SourceSettingsVM)
            {
                if ((DataContext as UI_SourceSettingsVM).CurrentIOContext is CalContext)
                {
                    ((DataContext as UI_SourceSettingsVM).CurrentIOContext as CalContext).SyncSource();
                }
            }
        }

        /// <summary>
        /// Shows the pattern window held by the Window1VM; other AppContext types are ignored.
        /// </summary>
        void OpenPatternWindow(object sender, RoutedEventArgs e)
        {
            if (DataContext is UI_SourceSettingsVM)
            {
                AppContext appContext = (DataContext as UI_SourceSettingsVM).MainAppContext;
                if (appContext is Window1VM)
                {
                   (appContext as Window1VM).AppPatternWindow.Show();
                }
            }
        }

        /// <summary>
        /// Opens the find-source window through the main app context.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is UI_SourceSettingsVM)
            {
                AppContext appContext = (DataContext as UI_SourceSettingsVM).MainAppContext;
                appContext.ShowFindSource();
            }
        }
    }
}
