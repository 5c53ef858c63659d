using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// The action of a button window, with its button visuals. Older saves hold the button's
    /// action as a plain string under ACTION_KEY, which becomes the pre-action.
    /// </summary>
    public class ButtonProperty : ActionLogicBaseProperty
    {
        public ButtonProperty(ChildWindowBaseVM childContext)
            : base(childContext, true)
        {
        }

        public override string ActionTypeName
        {
            get
            {
                return Localizer.LOC("BUTTON_ACTION");
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            base.RestoreData(restoreData);
            ChildWindowSavedProperty actionNode;
            if (restoreData != null && restoreData.Properties.TryFindNode(ACTION_KEY, out actionNode))
            {
                this.PreLogicAction = actionNode.Value;
            }
        }
    }
}
