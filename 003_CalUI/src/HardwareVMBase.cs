using System.Collections.Generic;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Base class that allows our hardware VMs to share commonly used code
    /// </summary>
    public abstract class HardwareVMBase : ViewModelBase
    {
        public HardwareVMBase(ChildWindowBaseVM childWindowVM)
            : base(childWindowVM)
        {
            // The scope starts as Global, which matches the initial target of GlobalHardware.
            _contextscope = ContextScopes.Global;
            hardwareTarget = childWindowContext.TheAppContext.GlobalHardware;
        }

        /// <summary>
        /// Updates combo boxes based on COM port availability
        /// </summary>
        public void UpdateComPorts()
        {
            OnPropertyChange("CommPortsWithAuto");
            OnPropertyChange("CommPortsNoAuto");
        }

        private IHardwareConsumer hardwareTarget;
        /// <summary>
        /// This is the object that consumes the Comm config. 
        /// If Global is selected in the UI, this is AppContext.  
        /// If Local is selected, this is CalContext
        /// </summary>
        public IHardwareConsumer HardwareTarget
        {
            get { return hardwareTarget; }
        }

        private static Dictionary<string, int> StaticCommPortsWithAuto = new Dictionary<string, int>();
        public Dictionary<string, int> CommPortsWithAuto
        {
            get
            {
                // Ports are queried from the configuration manager on every read; call
                // UpdateComPorts to make combo boxes read them again. The argument true includes
                // the auto entry.
                return childWindowContext.TheConfigurationManager.SerialPorts(true); 
            }
        }

        private static Dictionary<string, int> StaticCommPortsNoAuto = new Dictionary<string, int>();
        public Dictionary<string, int> CommPortsNoAuto
        {
            get
            {
              return  childWindowContext.TheConfigurationManager.SerialPorts(false);
            }
        }

        private ContextScopes _contextscope;
        public virtual ContextScopes contextscope
        {
            get { return _contextscope; }
            set
            {
                if (_contextscope != value)
                {
                    _contextscope = value;
                    if (value == ContextScopes.Global)
                    {
                        // The switch runs before the null check, so the target is already replaced
                        // by the time the exception is thrown.
                        HardwareTargetSwitch(hardwareTarget, childWindowContext.TheAppContext.GlobalHardware);
                    }
                    else
                    {
                        // In local scope the child context is cast to IHardwareConsumer, and the
                        // cast throws if the context does not implement it.
                        HardwareTargetSwitch(hardwareTarget, (IHardwareConsumer)childWindowContext.ChildCalContext);
                    }
                    if (hardwareTarget == null)
                    {
                        throw new System.ArgumentNullException("IHardwareConsumer object was null");
                    }
                    // The notification name matches the property name "contextscope".
                    this.OnPropertyChange("contextscope");
                }
            }
        }

        public virtual IHardwareConsumer GlobalHardware
        {
            get
            {
                return childWindowContext.TheAppContext.GlobalHardware;
            }
        }

        /// <summary>
        /// Subclasses override this to move their event subscriptions from the old target to the
        /// new one before calling the base.
        /// </summary>
        protected virtual void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            hardwareTarget = newHardwareTarget;
            OnPropertyChange("HardwareTarget");
        }
    }
}
