/*
 * Modal report import window holding a report list, the selected report, and an ImportReport flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IReportImportWindow
    {
        List<XML_Layout> Reports { get; set; }

        XML_Layout SelectedReport { get; set; }

        Boolean ImportReport { get; }

        DialogResult ShowDialog();
    }
}
