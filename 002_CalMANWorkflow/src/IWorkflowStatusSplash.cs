/*
 * Modal status splash: SetWork supplies a DoWorkEventHandler, its argument and a save or restore
 * type, Status holds the text shown, and CompletedSuccessfully is nullable, so it can hold no
 * result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public interface IWorkflowStatusSplash
    {
        String Status { get; set; }
        void SetWork(DoWorkEventHandler workHandler, Object arg, WorkflowSaveRestoreTypes restoreType);
        DialogResult ShowDialog();
        Boolean? CompletedSuccessfully { get; }
        Boolean ClearedPreviousWorkflow { get; set; }
    }
}
