/*
 * Base for view models tied to a child window context. It subscribes to that context's changes,
 * turns a ChildCalContext change into a CurrentIOContext notification, and removes the
 * subscription on dispose.
 */
using System;
using System.ComponentModel;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Base class for many of the application's viewmodels
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        protected ChildWindowBaseVM childWindowContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase(ChildWindowBaseVM appContext)
        {
            // A null context is rejected at once, because the subscription below dereferences it.
            if (appContext == null) { throw new ArgumentNullException("theChildContext"); }
            childWindowContext = appContext;
            this.childWindowContext.PropertyChanged += new PropertyChangedEventHandler(childWindowContextPropertyChanged);

        }

        void childWindowContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            switch (e.PropertyName)
            {
                case "ChildCalContext":
                    OnPropertyChange("CurrentIOContext"); break;
            }
        }

        public virtual IContextInfo CurrentIOContext
        {
            get { return childWindowContext.ChildCalContext; }
        }

        /// <summary>
        /// Derived classes pass the exact property name the view binds to.
        /// </summary>
        protected void OnPropertyChange(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // To detect redundant calls
        protected bool disposedValue = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (childWindowContext != null)
                {
                    // A new delegate for the same instance method compares equal to the one added
                    // in the constructor, so this removes it.
                    this.childWindowContext.PropertyChanged -= new PropertyChangedEventHandler(childWindowContextPropertyChanged);
                }
                // After disposal, derived classes see a null context and must not use it.
                childWindowContext = null;
            }
            // Set even when already true, so every later call skips the cleanup.
            this.disposedValue = true;
        }


        #region "IDisposable Support"
        ~ViewModelBase()
        {
            Dispose(false);
        }
        #endregion
    }
}
