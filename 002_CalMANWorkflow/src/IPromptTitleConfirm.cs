using System;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes methods and properties for initial naming of a workflow prior to first save
    /// </summary>
    public interface IPromptTitleConfirm
    {
        /// <summary>
        /// Supplies the data context before the prompt is shown.
        /// </summary>
        Object DataContext { get; set; }

        /// <summary>
        /// Shows the prompt modally.
        /// </summary>
        DialogResult ShowDialog();

    }
}
