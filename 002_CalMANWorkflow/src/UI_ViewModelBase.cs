namespace CalMAN_Workflow
{
    using System;
    using Cal.CalIO;
    using CalBinding;

    /// <summary>
    /// This abstract class is used as a ViewModel base to have a backing IContextInfo object to bind to
    /// </summary>
    public abstract class UI_ViewModelBase : SimpleDependencyObject
    {
        /// <summary>
        /// Constructor to set up the appContext and bind the child IContextInfo to the context manager of the app context
        /// </summary>
        /// <param name="appContext">the parent app context for this view</param>
        public UI_ViewModelBase(AppContext appContext)
        {
            // The application context is required because the binding below uses it as its source.
            if (appContext == null)
                throw new ArgumentNullException("theChildContext");

            this.MainAppContext = appContext;

            // CurrentIOContext follows the application context's own CurrentIOContext through a
            // binding, so no manual refresh is needed.
            this.SetBinding(UI_ViewModelBase.CurrentIOCOntextProperty, new Binding(nameof(this.CurrentIOContext)) 
                                                                                        { 
                                                                                            Source = this.MainAppContext 
                                                                                        });
        }

        /// <summary>
        /// A dependency property to return the context manager responsible for this IContextInfo object
        /// </summary>
        public static readonly SimpleDependencyProperty CurrentIOCOntextProperty =
            SimpleDependencyProperty.Register("CurrentIOContext", typeof(IContextInfo), typeof(UI_ViewModelBase), null, null, null);

        /// <summary>
        /// A property to return the context manager responsible for this IContextInfo object
        /// </summary>
        public virtual IContextInfo CurrentIOContext
        {
            get
            {
                return  (IContextInfo)this.GetValue(UI_ViewModelBase.CurrentIOCOntextProperty);
            }

            set
            {
                // A local set may replace the binding above, depending on how
                // SimpleDependencyObject handles local values.
                this.SetValue(UI_ViewModelBase.CurrentIOCOntextProperty, value);
            }
        }

        /// <summary>
        /// A getter only property to pass up the passed in parameter to our derived objects as the app context.
        /// </summary>
        public AppContext MainAppContext { get; private set; }
    }
}
