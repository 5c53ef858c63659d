/*
 * View model for the options settings, scoped globally rather than per window. It offers three
 * start-up window modes and passes through the configuration manager and application context held
 * by its window context.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow {
    public class OptionsSettingsVM : HardwareVMBase {
        public OptionsSettingsVM(ChildWindowBaseVM appContext)
            : base(appContext) {
            this.contextscope= ContextScopes.Global;
        }
        /// <summary>
        /// Only these three modes are offered as start-up choices; the same array instance is
        /// returned on every read.
        /// </summary>
        private WindowDisplayModes[] _StartUpWindowModes=new WindowDisplayModes[] { WindowDisplayModes.Workflow, WindowDisplayModes.CustomerDB, WindowDisplayModes.Report };
        public WindowDisplayModes[] StartUpWindowModes{
            get{return _StartUpWindowModes;}
        }
        public ConfigurationManager ConfigManager {
            get { return childWindowContext.TheConfigurationManager; }
        }
        public AppContext MainAppContext {
            get { return childWindowContext.TheAppContext; }
            }

    }
}
