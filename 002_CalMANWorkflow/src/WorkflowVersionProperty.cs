using System.Linq;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class WorkflowVersionProperty : PropertiesControlVM
    {
        public WorkflowBase WorkflowBase { get; private set; }
        public WorkflowVersionProperty(WorkflowBase workflow)
        {
            this.WorkflowBase = workflow;
        }

        #region PropertyControl 
        /// <summary>
        /// The version comes from WorkflowBase, so nothing is stored per window.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            //nothing to do here since this is pulled from the workflowBase
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            //nothing to do here since this is pulled from the workflowBase
        }

        #endregion
    }
}
