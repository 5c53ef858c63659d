/*
 * Base for view models that hold a private context. It stores the app context and listens for its
 * CurrentWorkflow changes, which raise MasterOptionsChanged and a MasterOptions property change.
 * DisposeManaged removes that listener.
 */
using System;
using System.ComponentModel;
using CalBinding;
using Cal.CalDB;
using Cal.CalIO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class PrivateContextVM_Base : SimpleDependencyObject
    {
        protected readonly AppContext appContext;

        public event EventHandler MasterOptionsChanged;

        public PrivateContextVM_Base(AppContext appContext)
        {
            this.appContext = appContext;
            this.appContext.PropertyChanged += this.appContext_PropertyChanged;
        }

        void appContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentWorkflow":
                    OnMasterOptionsChanged();
                    break;
            }
        }

        /// <summary>
        /// Not cached: each read goes through the current workflow, so after a workflow switch it
        /// returns the new options.
        /// </summary>
        public Cal.CalIO.OptionsMaster MasterOptions
        {
            get { return appContext.CurrentWorkflow.ColorspaceOptions; }
        }

        private void OnMasterOptionsChanged()
        {
            EventHandler handler = MasterOptionsChanged;
            if (handler != null) handler(this, new EventArgs());
            OnPropertyChanged("MasterOptions");
        }

        protected override void DisposeManaged()
        {
            this.appContext.PropertyChanged -= this.appContext_PropertyChanged;
            base.DisposeManaged();
        }
    }
}
