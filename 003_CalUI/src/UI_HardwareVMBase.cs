/*
 * Base view model for hardware settings screens, holding the IHardwareConsumer that the screen
 * edits. It starts in global scope on the context's GlobalHardware. Changing ContextScope points
 * the target at GlobalHardware or at the current IO context, through the overridable
 * HardwareTargetSwitch. The serial port lists are read fresh from the config manager on each
 * access, and UpdateComPorts announces them again so bindings reload.
 */
using System;
using System.Collections.Generic;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;

namespace CalUI
{
    public abstract class UI_HardwareVMBase : UI_ViewModelBase
    {
        /// <summary>
        /// Set in the constructor and replaced by HardwareTargetSwitch when the scope changes.
        /// </summary>
        protected IHardwareConsumer hardwareTarget;

        #region Static Properties
        private static Dictionary<string, int> StaticCommPortsWithAuto = new Dictionary<string, int>();

        private static Dictionary<string, int> StaticCommPortsNoAuto = new Dictionary<string, int>();
        #endregion Static Properties
        #region Constructors
        public UI_HardwareVMBase(AppContext appContext)
            : base(appContext)
        {
            // The field is set directly, not through ContextScope, so construction causes no
            // switch and no notification.
            _contextscope = ContextScopes.Global;
            hardwareTarget = appContext.GlobalHardware;
        }
        #endregion Constructors

        #region Protected Properties
        protected ContextScopes _contextscope;
        #endregion Protected Properties

        #region ViewModel Properties
        public void UpdateComPorts()
        {
            OnPropertyChanged("CommPortsWithAuto");
            OnPropertyChanged("CommPortsNoAuto");
        }
        #region IHardwareConsumer

        public IHardwareConsumer HardwareTarget
        {
            get
            {
                return this.hardwareTarget;
            }
        }

        /// <summary>
        /// Each read calls SerialPorts again, with true here and false in CommPortsNoAuto, so no
        /// list is cached.
        /// </summary>
        public Dictionary<string, int> CommPortsWithAuto
        {
            get
            {
                return this.MainAppContext.ConfigManager.SerialPorts(true);
            }
        }

        public Dictionary<string, int> CommPortsNoAuto
        {
            get
            {
                return this.MainAppContext.ConfigManager.SerialPorts(false);
            }
        }

        public virtual ContextScopes ContextScope
        {
            get
            {
                return _contextscope;
            }
            set
            {
                // Any scope other than Global takes CurrentIOContext as the target.
                if (_contextscope != value)
                {
                    _contextscope = value;
                    if (value == ContextScopes.Global)
                    {
                        HardwareTargetSwitch(hardwareTarget, MainAppContext.GlobalHardware);
                    }
                    else
                    {
                        HardwareTargetSwitch(hardwareTarget, MainAppContext.CurrentIOContext);
                    }
                    // Checked after the switch. If the chosen target was null, the scope and
                    // target stay changed when the exception is thrown, and no ContextScope change
                    // is announced.
                    if (hardwareTarget == null)
                    {
                        throw new System.ArgumentNullException("IHardwareConsumer object was null");
                    }
                    // The announced name is "ContextScope", matching the property.
                    OnPropertyChanged("ContextScope");
                }
            }
        }
        #endregion IHardwareConsumer

        public virtual IHardwareConsumer GlobalHardware
        {
            get { return MainAppContext.GlobalHardware; }
        }
        #endregion ViewModel Properties

        #region Private Methods
        /// <summary>
        /// The base version ignores the old target and announces HardwareTarget; overrides receive
        /// both the old and the new target.
        /// </summary>
        virtual protected void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            hardwareTarget = newHardwareTarget;
            OnPropertyChanged("HardwareTarget");
        }
        #endregion Private Methods
    }
}
