/*
 * Abstract view-model contract exposing a current context, a read-only selected-context
 * collection, a multi-mode switch, a path string and a method to prompt for a new context.
 */
using System.Collections.ObjectModel;

namespace CalMAN_Workflow
{
    public abstract class DataSourcePropertyBase : PropertiesControlVM
    {
        public abstract Cal.CalIO.IContextInfo CurrentContext { get; set; }
        public abstract ReadOnlyObservableCollection<Cal.CalIO.IContextInfo> SelectedContexts { get; protected set; }
		public abstract bool MultiModeEnabled { get; set; }
        public abstract void PromptNewContext();
		public abstract string PathString { get; set; }
    }
}
