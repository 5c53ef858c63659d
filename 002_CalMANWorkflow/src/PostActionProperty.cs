/*
 * Configures the action that runs after a workflow component, building its own ChildWindowBaseVM
 * for the base class. The base class's saved properties are wrapped as nested entries under the
 * Post_LogicAction key. Restore unwraps them into a fresh ChildWindowSaved for the base; when only
 * the plain Post_Action key exists, it copies that value into PreLogicAction.
 */
using System;
using System.Collections.Generic;
using CalAppPlatform;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class PostActionProperty : ActionLogicBaseProperty
    {
        public static readonly string EXIT_ACTION_KEY = "Post_Action_" + ACTION_KEY;
        public static readonly string EXIT_LOGIC_ACTION_KEY = "Post_LogicAction_" + ACTION_KEY;

        public PostActionProperty(AppContext mainAppContext, WorkflowBase parentWorkflow, WorkflowComponent containingComponent)
            : base(new ChildWindowBaseVM(mainAppContext, parentWorkflow, containingComponent), false)
        {
        }

        public override string ActionTypeName
        {
            get
            {
                return Localizer.LOC("POST_ACTION");
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            ChildWindowSavedProperty prop1, prop2;
            // The nested logic key wins when both keys are present, and with neither key nothing
            // changes.
            if (restoreData.Properties.TryFindNode(EXIT_LOGIC_ACTION_KEY, out prop1))
            {
                ChildWindowSaved childData = new ChildWindowSaved();
                childData.Properties.AddRange(prop1.NestedProperties);
                base.RestoreData(childData);
            }
            else if (restoreData.Properties.TryFindNode(EXIT_ACTION_KEY, out prop2))
            {
                this.PreLogicAction = prop2.Value;
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            ChildWindowSaved forNest = new ChildWindowSaved();
            base.SaveData(forNest);
            // The base writes into a scratch container first so that its entries can be moved
            // under one parent entry whose value is null.
            ChildWindowSavedProperty saveProps = new ChildWindowSavedProperty(EXIT_LOGIC_ACTION_KEY, null);
            saveProps.NestedProperties.AddRange(forNest.Properties);

            saveData.Properties.Add(saveProps);
        }
    }
}
