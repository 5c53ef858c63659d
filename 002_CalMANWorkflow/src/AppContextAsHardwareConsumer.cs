namespace CalMAN_Workflow
{
    using System;
    using System.Linq;
    using Cal.CalIO;
    using CalBinding;
    using System.Windows;
    using System.ComponentModel;

    /// <summary>
    /// This class is used as a dependency aware IHardwareConsumer to allow pass thru of hardware responses as DependencyProperties
    /// </summary>
    public class AppContextAsHardwareConsumer : SimpleDependencyObject, IHardwareConsumer, INotifyPropertyChanged
    {

        /// <summary>
        /// This Hardware consumer is our AppContext, so we need to keep a reference to it so we know what to pass up to it
        /// </summary>
        private AppContext appContext;

        #region Hardware Consumer Functions/Properties
        
        /// <summary>
        /// An interop constructor to be used to set up the dependency relationships for this object
        /// </summary>
        /// <param name="appContext">the appcontext to use as the target for our context scoping</param>
        public AppContextAsHardwareConsumer(AppContext appContext)
        {
            // The appContext argument must not be null, since every binding below reads from it or
            // from its TheContextManager.
            this.appContext = appContext;
            // The meter, source, display and in-IO properties follow the same-named properties on
            // TheContextManager through bindings.
            this.SetBinding(MeterResponseProperty, new Binding(nameof(this.MeterResponse))
                                                            {
                                                                Source = appContext.TheContextManager
                                                            });

            this.SetBinding(SourceResponseProperty, new Binding(nameof(this.SourceResponse))
                                                            {
                                                                Source = appContext.TheContextManager
                                                            });

            this.SetBinding(DisplayResponseProperty, new Binding(nameof(this.DisplayResponse))
                                                            {
                                                                Source = appContext.TheContextManager
                                                            });

            this.SetBinding(HardwareInIOProperty, new Binding(nameof(this.HardwareInIO))
                                                            {
                                                                Source = appContext.TheContextManager
                                                            });

            // Options is bound to a nested path, so a change to CurrentWorkflow or to its
            // ColorspaceOptions both reach this property.
            this.SetBinding(AppContextAsHardwareConsumer.OptionsProperty, new Binding("CurrentWorkflow.ColorspaceOptions")
                                                                            {
                                                                                Source = appContext
                                                                            });
        }

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Meter Reponse object from the Context Object
        /// </summary>
        public static readonly SimpleDependencyProperty MeterResponseProperty = SimpleDependencyProperty.Register("MeterResponse", typeof(MeterHardwareResponse), typeof(AppContextAsHardwareConsumer), null, null, null);

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Meter Reponse object from the Context Object
        /// </summary>
        public MeterHardwareResponse MeterResponse 
        {
            get
            {
                return (MeterHardwareResponse)this.GetValue(MeterResponseProperty);
            }
            set
            {
                // A local set may override the binding to TheContextManager, depending on how
                // SimpleDependencyObject handles local values.
                this.SetValue(MeterResponseProperty, value);
            }
        }

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Source Reponse object from the Context Object
        /// </summary>
        public static readonly SimpleDependencyProperty SourceResponseProperty = SimpleDependencyProperty.Register("SourceResponse", typeof(SourceHardwareResponse), typeof(AppContextAsHardwareConsumer), null, null, null);

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Source Reponse object from the Context Object
        /// </summary>
        public SourceHardwareResponse SourceResponse
        {
            get
            {
                return (SourceHardwareResponse)this.GetValue(SourceResponseProperty);
            }
            set
            {
                this.SetValue(SourceResponseProperty, value);
            }
        }

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Display Reponse object from the Context Object
        /// </summary>
        public static readonly SimpleDependencyProperty DisplayResponseProperty = SimpleDependencyProperty.Register("DisplayResponse", typeof(DisplayHardwareResponse), typeof(AppContextAsHardwareConsumer), null, null, null);

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current Display Reponse object from the Context Object
        /// </summary>
        public DisplayHardwareResponse DisplayResponse
        {
            get
            {
                return (DisplayHardwareResponse)this.GetValue(DisplayResponseProperty);
            }
            set
            {
                this.SetValue(DisplayResponseProperty, value);
            }
        }

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current workflow options
        /// </summary>
        public static readonly SimpleDependencyProperty OptionsProperty = SimpleDependencyProperty.Register("Options", typeof(MeterHardwareResponse), typeof(AppContextAsHardwareConsumer), null, null, null);

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return the current workflow options
        /// </summary>
        public IOptions Options
        {
            get
            {
                // OptionsProperty is registered with MeterHardwareResponse as its type while this
                // getter casts to IOptions.
                return (IOptions)this.GetValue(OptionsProperty);
            }
            set
            {
                this.SetValue(OptionsProperty, value);
            }
        }

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return whether the hardware is in IO from the Context Object
        /// </summary>
        public static readonly SimpleDependencyProperty HardwareInIOProperty = SimpleDependencyProperty.Register("HardwareInIO", typeof(Boolean), typeof(AppContextAsHardwareConsumer), null, null, false);

        /// <summary>
        /// An interface property that is backed by a Dependency Property to return whether the hardware is in IO from the Context Object
        /// </summary>
        public Boolean HardwareInIO
        {
            get
            {
                // The cast is valid even before the binding resolves, because the property is
                // registered with false as its default value.
                return (Boolean)this.GetValue(HardwareInIOProperty);
            }
            set
            {
                this.SetValue(HardwareInIOProperty, value);
            }
        }
        #endregion Hardware Consumer Functions/Properties

        
    }
}
