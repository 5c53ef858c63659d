/*
 * Disposable modal editor for a pass/fail statement, returning the edited ILogicComponent.
 */
using System;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IPassFailStatementEditor: IDisposable
    {
        DialogResult ShowDialog();

        ILogicComponent RetrieveFinalStatement();
    }
}
