using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Shows an ECIDS check: PASS or FAIL (or nothing while not all points are read), the deltaE,
    /// luminance and cross check ranges it checks, and the deltaE table of the cross check.
    /// </summary>
    public class ECIDS_CheckVisuals : DeltaE_CrossCheckVisuals
    {
        private TextBlock Result;
        private TextBlock Ranges;

        protected override UIElement Layout(UIElement table)
        {
            Result = new TextBlock { FontWeight = FontWeights.Bold, FontSize = 16, Margin = new Thickness(2) };
            Ranges = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(2) };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(Result, Dock.Top);
            DockPanel.SetDock(Ranges, Dock.Top);
            panel.Children.Add(Result);
            panel.Children.Add(Ranges);
            panel.Children.Add(table);
            return panel;
        }

        protected override void Refresh()
        {
            base.Refresh();
            ECIDS_CheckWindow check = DataContext as ECIDS_CheckWindow;
            if (check == null)
            {
                Result.Text = "";
                Ranges.Text = "";
                return;
            }
            Result.Text = !check.AllSet ? "" : check.Passed ? "PASS" : "FAIL";
            Result.Foreground = check.Passed ? Brushes.ForestGreen : Brushes.Firebrick;
            Ranges.Text = Join(check.DeRangeList) + "\n" + Join(check.LuminanceRangeList) + "\n" + Join(check.CrossCheckList);
        }

        private static string Join(IEnumerable<string> list)
        {
            return list == null ? "" : string.Join("  ", list);
        }
    }
}
