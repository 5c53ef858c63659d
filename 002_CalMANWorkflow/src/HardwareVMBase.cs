namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using Cal.CalIO;
    using CalBinding;
    using System.Windows;

    /// <summary>
    /// A dervied context manager for selecting the active hardware in every possible combination
    /// </summary>
    public abstract class HardwareVMBase : ViewModelBase
    {
        /// <summary>
        /// The current hardware target as pointed by the object depending on the scope
        /// </summary>
        private IHardwareConsumer hardwareTarget;

        /// <summary>
        /// The context scope backing field
        /// </summary>
        private ContextScopes _contextscope;

        /// <summary>
        /// Constructor for the object
        /// </summary>
        /// <param name="childWindowVM">the context vm responsible for this object</param>
        public HardwareVMBase(ChildWindowBaseVM childWindowVM)
            : base(childWindowVM)
        {
            // A new instance always starts with global scope, so the target matches GlobalHardware
            // until a caller switches scope.
            this._contextscope = ContextScopes.Global;
            this.hardwareTarget = this.childWindowContext.TheAppContext.GlobalHardware;
        }

        /// <summary>
        /// A method to refresh the well known information for the available comports
        /// </summary>
        public void UpdateComPorts() 
        {
            // The port lists are computed on each read, so raising change events is enough to make
            // bindings fetch fresh lists.
            this.OnPropertyChange("CommPortsWithAuto");
            this.OnPropertyChange("CommPortsNoAuto");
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
                // Each read asks the configuration manager again, and true requests the list that
                // includes the automatic port entry.
                return this.childWindowContext.TheConfigurationManager.SerialPorts(true);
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
                return this.childWindowContext.TheConfigurationManager.SerialPorts(false);
            }
        }

        /// <summary>
        /// The context scope for this tab
        /// </summary>
        public virtual ContextScopes contextscope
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
                    // The new scope is stored before the switch, so if the exception below is
                    // thrown the scope stays changed anyway.
                    this._contextscope = value;

                    // Global is the only value that picks the application hardware; every other
                    // scope uses the child window's calibration context.
                    switch (value)
                    {
                        case ContextScopes.Global:    
                            this.HardwareTargetSwitch(this.hardwareTarget, this.childWindowContext.TheAppContext.GlobalHardware);
                            break;
                        default:
                            this.HardwareTargetSwitch(this.hardwareTarget, this.childWindowContext.ChildCalContext);
                            break;
                    }

                    // A null target is only detected after HardwareTargetSwitch has already stored
                    // it and raised HardwareTarget.
                    if (this.hardwareTarget == null)
                        throw new ArgumentNullException("IHardwareConsumer object was null");

                    // The raised name is the property name, so bindings on
                    // contextscope are refreshed by it.
                    this.OnPropertyChange("contextscope");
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
                return this.childWindowContext.TheAppContext.GlobalHardware;
            }
        }

        /// <summary>
        /// The handler function to notify the derived objects that the underlying hardware target has changed to the passed in new info
        /// </summary>
        /// <param name="oldHardwareTarget">the previous hardware target</param>
        /// <param name="newHardwareTarget">the new hardware target</param>
        protected virtual void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            // Overrides that replace this method must still assign the field, because the null
            // check in the scope setter reads it.
            this.hardwareTarget = newHardwareTarget;
            this.OnPropertyChange("HardwareTarget");
        }
    }
}
