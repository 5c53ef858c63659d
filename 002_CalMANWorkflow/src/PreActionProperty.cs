/*
 * Configures the action that runs before a workflow component, wrapping the base class's saved
 * properties as nested entries under the Pre_LogicAction key. Restore prefers that nested form and
 * rebuilds a ChildWindowSaved from its children for the base class; otherwise a plain Pre_Action
 * value is copied into PreLogicAction. The base receives a newly built ChildWindowBaseVM.
 */
using System;
using System.Collections.Generic;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class PreActionProperty : ActionLogicBaseProperty
    {
        public static readonly string ENTRY_ACTION_KEY = "Pre_Action_" + ACTION_KEY;
        public static readonly string ENTRY_LOGIC_ACTION_KEY = "Pre_LogicAction_" + ACTION_KEY;

        public override string ActionTypeName
        {
            get
            {
                return Localizer.LOC("PRE_ACTION");
            }
        }

        public PreActionProperty(AppContext mainAppContext, WorkflowBase parentWorkflow, WorkflowComponent containingComponent)
            : base(new ChildWindowBaseVM(mainAppContext, parentWorkflow, containingComponent), false)
        {
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            ChildWindowSavedProperty prop1, prop2;
            if (restoreData.Properties.TryFindNode(ENTRY_LOGIC_ACTION_KEY, out prop1))
            {
                // The base RestoreData sees only the nested entries, as if they had been saved at
                // top level.
                ChildWindowSaved forInner = new ChildWindowSaved();
                forInner.Properties.AddRange(prop1.NestedProperties);
                base.RestoreData(forInner);
            }
            else if (restoreData.Properties.TryFindNode(ENTRY_ACTION_KEY, out prop2))
            {
                this.PreLogicAction = prop2.Value;
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            ChildWindowSaved forNest = new ChildWindowSaved();
            base.SaveData(forNest);
            // Saving always writes the nested form, so data saved here is restored through the
            // first branch.
            ChildWindowSavedProperty saveProps = new ChildWindowSavedProperty(ENTRY_LOGIC_ACTION_KEY, null);
            saveProps.NestedProperties.AddRange(forNest.Properties);

            saveData.Properties.Add(saveProps);
        }
    }
}
