/*
 * Wraps a SourceSettingsVM in a user control and sets it as the DataContext; the view model is
 * built from the ChildWindowBaseVM passed to the constructor. The control forwards its button and
 * drop-down events to that view model or to the main app context. Disposing the control disposes
 * the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for SourceSettings.xaml
    /// </summary>
    public partial class SourceSettings : UserControl, IDisposable
    {
        private SourceSettingsVM sourceVM;
        
        public SourceSettings(ChildWindowBaseVM appContext)
        {
            this.InitializeComponent();
            this.sourceVM = new SourceSettingsVM(appContext);
            this.DataContext = this.sourceVM;
        }

        public string Title
        {
            get
            {
                return this.headerLabel.Text;
            }
        }

        public ContextScopes contextscope
        {
            get
            {
                return this.sourceVM.contextscope;
            }
            set
            {
                this.sourceVM.contextscope = value;
            }
        }


        private void DisconnectMeter(object sender, RoutedEventArgs e)
        {
            this.sourceVM.DisconnectCurrent();
        }

        /// <summary>
        /// Re-reads the port list each time the drop-down opens, so the list shows the ports
        /// present at that moment.
        /// </summary>
        private void ComportSelector_DropDownOpened(object sender, EventArgs e)
        {
            sourceVM.UpdateComPorts();
        }

        private void ResyncSource_Click(object sender, RoutedEventArgs e)
        {
            // Only a CalContext can be resynced; for any other current context, or none, the click
            // does nothing.
            if (this.sourceVM.CurrentIOContext is CalContext)
            {
                ((CalContext)this.sourceVM.CurrentIOContext).SyncSource();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AppContext appContext = this.sourceVM.MainAppContext;
            appContext.ShowFindSource();
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // Only an explicit Dispose call disposes the view model; the finalizer passes
                // false and leaves it alone, because managed objects may already have been
                // finalized by then.
                if (disposing)
                {
                    this.sourceVM.Dispose();
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
            // Stops the finalizer from running a second Dispose pass.
            GC.SuppressFinalize(this);
        }

        ~SourceSettings()
        {
            this.Dispose(false);
        }

        private bool disposedValue = false;

        #endregion
    }
}
