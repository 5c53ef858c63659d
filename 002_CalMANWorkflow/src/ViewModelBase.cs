namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using Cal.CalIO;

    /// <summary>
    /// This object is intended to be used as a base class to the context objects you'd add for each tab in the main window
    /// This allows the context info to properly tie stuff back to the main app context
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        
        #region INotifyPropertyChanged
        /// <summary>
        /// The interop event handler for notifying property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged

        /// <summary>
        /// The protected context object
        /// </summary>
        protected ChildWindowBaseVM childWindowContext;

        /// <summary>
        /// Constructor to set our context object
        /// </summary>
        /// <param name="theChildContext">The context in which this item is constructed</param>
        public ViewModelBase(ChildWindowBaseVM appContext)
        {
            // The context is required because the constructor subscribes to its PropertyChanged
            // event straight away.
            if (appContext == null)
                throw new ArgumentNullException("theChildContext");

            this.childWindowContext = appContext;
            // This subscription keeps this view model reachable from the child context until
            // Dispose removes it.
            this.childWindowContext.PropertyChanged += new PropertyChangedEventHandler(childWindowContextPropertyChanged);
        }

        /// <summary>
        /// Watch for changes of the passed in ChildContextBase object to see if the MainAppContext has changed or the underlying IOInfoData has changed
        /// </summary>
        /// <param name="sender">the sender of this event</param>
        /// <param name="e">the event args containing the property change data</param>
        private void childWindowContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of ChildCalContext is forwarded; every other property name on the
            // child context is ignored.
            switch (e.PropertyName)
            {
                case "ChildCalContext":
                    // CurrentIOContext reads straight through to ChildCalContext, so bindings must
                    // be told to re-read it when that changes.
                    this.OnPropertyChange("CurrentIOContext");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A property getter to return the IO Context for whatever childcontext that is controlling this object
        /// </summary>
        public virtual IContextInfo CurrentIOContext
        {
            get
            {
                // This throws once Dispose has cleared the context field.
                return this.childWindowContext.ChildCalContext;
            }
        }

        /// <summary>
        /// The property changed interop
        /// </summary>
        /// <param name="propertyName">the property being notified</param>
        protected void OnPropertyChange(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Gratuitous IDisposable implementation

        /// <summary>
        /// An immediate cleanup method for this object - usually called by the GC
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because the unsubscribe has already happened and the
            // finalizer would have nothing left to do.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Worker dispose method to perform the actual cleanup of this object</summary>
        /// <param name="disposing">A flag indicating cleanup has been done once already</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless; the handler is removed once and the
            // field is cleared once.
            if (!this.disposedValue)
            {
                // release unmanaged resources
                if (childWindowContext != null)
                    childWindowContext.PropertyChanged -= new PropertyChangedEventHandler(childWindowContextPropertyChanged);

                // Clearing the field lets the child context and this object be collected
                // independently of each other.
                this.childWindowContext = null;
            }
            this.disposedValue = true;
        }

        /// <summary>Destructor to clean up unused memory</summary>
        ~ViewModelBase()
        {
            // Dispose runs on the finalizer path too, and there it may touch a child context that
            // is also being finalized.
            this.Dispose(false);
        }

        /// <summary>Did we perform cleanup already?</summary>
        protected bool disposedValue = false;

        #endregion

    }
}
