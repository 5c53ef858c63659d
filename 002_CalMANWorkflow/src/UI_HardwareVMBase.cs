namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using Cal.CalIO;
    using CalBinding;
    using System.Windows;

    /// <summary>
    /// This class is used to allow binding between the UI and hardware interface class in the newest most target bound version
    /// </summary>
    public abstract class UI_HardwareVMBase : UI_ViewModelBase
    {

        /// <summary>
        /// The current hardware target as pointed by the object depending on the scope
        /// </summary>
        protected IHardwareConsumer hardwareTarget;

        /// <summary>
        /// The context scope backing field
        /// </summary>
        protected ContextScopes _contextscope;

        /// <summary>
        /// Constructor for the object
        /// </summary>
        /// <param name="appContext">the app context responsible for this object</param>
        public UI_HardwareVMBase(AppContext appContext)
            : base(appContext)
        {
            // A new instance always starts with global scope, so the target matches GlobalHardware
            // until a caller switches scope.
            this._contextscope = ContextScopes.Global;
            this.hardwareTarget = appContext.GlobalHardware;
        }

        /// <summary>
        /// A method to refresh the well known information for the available comports
        /// </summary>
        public void UpdateComPorts()
        {
            // The port lists are computed on each read, so raising change events is enough to make
            // bindings fetch fresh lists.
            this.OnPropertyChanged("CommPortsWithAuto");
            this.OnPropertyChanged("CommPortsNoAuto");
        }

        /// <summary>
        /// A getter only property to return the selected hardware target as pointed by the Context scope
        /// </summary>
        public IHardwareConsumer HardwareTarget
        {
            get
            {
                return this.hardwareTarget;
            }
        }

        /// <summary>
        /// A place holder for the comm ports since we currently do not utilize a profile
        /// </summary>
        /// <value>The comm ports.</value>
        private static Dictionary<String, Int32> StaticCommPortsWithAuto = new Dictionary<string, int>();

        /// <summary>
        /// A property to return the available comm ports with the auto port option as an availalble port.
        /// </summary>
        public Dictionary<String, Int32> CommPortsWithAuto
        {
            get
            {
                // Each read asks ConfigManager again, and true requests the list that includes the
                // automatic port entry.
                return this.MainAppContext.ConfigManager.SerialPorts(true);
            }
        }

        /// <summary>
        /// A place holder for the comm ports since we currently do not utilize a profile
        /// </summary>
        /// <value>The comm ports.</value>
        private static Dictionary<String, Int32> StaticCommPortsNoAuto = new Dictionary<string, int>();

        /// <summary>
        /// A property to return the available comm ports without the auto port option.
        /// </summary>
        public Dictionary<String, Int32> CommPortsNoAuto
        {
            get
            {
                return this.MainAppContext.ConfigManager.SerialPorts(false);
            }
        }

        /// <summary>
        /// The context scope for this tab
        /// </summary>
        public virtual ContextScopes ContextScope
        {
            get
            {
                return this._contextscope;
            }
            set
            {
                // Assigning the current scope again does nothing, so no switch happens and no
                // event is raised.
                if (this._contextscope != value)
                {
                    this._contextscope = value;

                    // Global is the only value that picks the application hardware; every other
                    // scope uses the application's CurrentIOContext.
                    switch (value)
                    {
                        case ContextScopes.Global:
                            this.HardwareTargetSwitch(this.hardwareTarget, this.MainAppContext.GlobalHardware);
                            break;
                        default:
                            this.HardwareTargetSwitch(this.hardwareTarget, this.MainAppContext.CurrentIOContext);
                            break;
                    }

                    // This check runs after HardwareTargetSwitch, so the null target has already
                    // been stored and announced when it throws.
                    if (this.hardwareTarget == null)
                        throw new ArgumentNullException("IHardwareConsumer object was null");

                    // The raised name is "ContextScope", so bindings on
                    // ContextScope are refreshed by it.
                    this.OnPropertyChanged("ContextScope");
                }
            }
        }

        /// <summary>
        /// a property to return the top most accessible hardware.
        /// </summary>
        public virtual IHardwareConsumer GlobalHardware
        {
            get
            {
                return this.MainAppContext.GlobalHardware;
            }
        }

        /// <summary>
        /// The handler function to notify the derived objects that the underlying hardware target has changed to the passed in new info
        /// </summary>
        /// <param name="oldHardwareTarget">the previous hardware target</param>
        /// <param name="newHardwareTarget">the new hardware target</param>
        protected virtual void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            // Overrides must still assign the protected field, because the setter's null check
            // reads it.
            this.hardwareTarget = newHardwareTarget;
            this.OnPropertyChanged("HardwareTarget");
        }
    }
}
