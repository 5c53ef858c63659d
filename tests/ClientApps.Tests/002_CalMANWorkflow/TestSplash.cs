using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalMAN_Workflow;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests' load splash: ShowDialog runs the work at once on the calling thread, as the
    /// app's splash does on its background worker, and keeps its result.
    /// </summary>
    public class TestSplash : IWorkflowStatusSplash
    {
        private DoWorkEventHandler work;
        private readonly WorkflowStatusSplashArg workArg = new WorkflowStatusSplashArg();

        public string Status { get; set; }

        public bool? CompletedSuccessfully { get; private set; }

        public bool ClearedPreviousWorkflow { get; set; }

        public void SetWork(DoWorkEventHandler workHandler, object arg, WorkflowSaveRestoreTypes restoreType)
        {
            work = workHandler;
            workArg.sender = this;
            workArg.arg = arg;
            workArg.restoreType = restoreType;
        }

        public DialogResult ShowDialog()
        {
            DoWorkEventArgs e = new DoWorkEventArgs(workArg);
            work(this, e);
            CompletedSuccessfully = (bool)e.Result;
            return DialogResult.OK;
        }
    }
}
