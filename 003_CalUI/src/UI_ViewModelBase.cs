/*
 * Abstract base for the UI view models. It holds the shared AppContext and raises property changes
 * on the UI thread. It listens to the context through PropertyChangedEventManager, a weak event,
 * so the context does not keep the view model alive. A change of CurrentIOContext on the context
 * is passed on as this object's own change of the same name.
 */
using System;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.ComponentModel;
using System.Windows;
using Cal.CalIO;

namespace CalUI
{
    public abstract class UI_ViewModelBase : INotifyPropertyChanged, IWeakEventListener
    {
        #region Private Fields
        public event PropertyChangedEventHandler PropertyChanged;
        public AppContext MainAppContext { get; private set; }
        #endregion Private Fields
        #region Constructors

        public UI_ViewModelBase(AppContext appContext)
        {
            if (appContext == null)
            {
                // A null context is refused at once; every other member reads it without checking.
                throw new System.ArgumentNullException("theChildContext");
            }

            this.MainAppContext = appContext;
            // String.Empty subscribes to changes of every property; AppContextPropChanged then
            // picks out the ones it handles.
            PropertyChangedEventManager.AddListener(appContext, this, String.Empty);
        }
        #endregion Constructors

        #region IWeakEventListener implementation
        /// <summary>
        /// Returns true only for property changes from this view model's own context; any other
        /// event throws.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if ((managerType == typeof(PropertyChangedEventManager)) 
                && (sender == MainAppContext))
            {
                this.AppContextPropChanged(e as PropertyChangedEventArgs);
                return (true);
            }

            throw new Exception("Unhandled weak event in type '" + this.GetType() + "'");
        }
        #endregion IWeakEventListener implementation

        private void AppContextPropChanged(PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentIOContext":
                    {
                        this.OnPropertyChanged("CurrentIOContext");
                        break;
                    }
            }
        }

        public virtual IContextInfo CurrentIOContext
        {
            get
            {
                return MainAppContext.CurrentIOContext;
            }
        }

        #region Private Methods
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so a handler removed on another thread between the
            // check and the call cannot leave it null.
            PropertyChangedEventHandler tempEvent = PropertyChanged;
            if (tempEvent != null)
            {
                // Invoke is synchronous: a caller off the UI thread waits until the handlers have
                // run there. Application.Current must exist.
                Application.Current.Dispatcher.Invoke(new Action(() => tempEvent(this, new PropertyChangedEventArgs(propertyName))));
            }
        }
        #endregion Private Methods
    }
}
