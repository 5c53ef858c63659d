/*
 * Specializes BoolLogicProperty for visibility logic by supplying its own save key and a localized
 * default title.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class VisibilityBoolLogicProperty : BoolLogicProperty
    {
        public VisibilityBoolLogicProperty(ChildWindowBaseVM parentContext, ChildWindowSaved restoreData)
            : base(parentContext, restoreData)
        {

        }

        /// <summary>
        /// Builds a new ChildWindowBaseVM from the app context, workflow and component. It passes
        /// no saved data, so nothing is restored.
        /// </summary>
        public VisibilityBoolLogicProperty(AppContext mainAppContext, WorkflowBase parentWorkflow, WorkflowComponent containingComponent) :
            base(new ChildWindowBaseVM(mainAppContext, parentWorkflow, containingComponent), null)
        {

        }

        private static readonly string genericKey = "VisibilityStatement_Key";
        protected override string GetPropSaveKey()
        {
            return genericKey;
        }

        protected override string GetDefaultTitle()
        {
            return Localizer.LOC("VISIBILITY_LOGIC");
        }

    }
}
