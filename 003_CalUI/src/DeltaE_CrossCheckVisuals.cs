using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Shows a deltaE cross check as a table: the deltaE (76, Lab) between each pair of points of the
    /// comparison array, with the points' labels along the top and the side.
    /// </summary>
    public class DeltaE_CrossCheckVisuals : UserControl
    {
        private readonly Grid Table = new Grid();
        private DeltaE_CrossCheckWindow CheckWindow;

        public DeltaE_CrossCheckVisuals()
        {
            Content = Layout(new ScrollViewer { Content = Table, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            DataContextChanged += DeltaE_CrossCheckVisuals_DataContextChanged;
        }

        /// <summary>
        /// Places the table in the control; a deriving view can put more round it.
        /// </summary>
        protected virtual UIElement Layout(UIElement table)
        {
            return table;
        }

        /// <summary>
        /// Everything is cleared first, so a null window or array leaves an empty table.
        /// </summary>
        protected virtual void Refresh()
        {
            Table.Children.Clear();
            Table.RowDefinitions.Clear();
            Table.ColumnDefinitions.Clear();
            PointComparision[,] comparisons = CheckWindow == null ? null : CheckWindow.ComparisionArray;
            if (comparisons == null)
                return;

            int rows = comparisons.GetLength(0), cols = comparisons.GetLength(1);
            // The "<=" adds one extra row and column: row 0 and column 0 hold the labels, and
            // values sit at r + 1, c + 1.
            for (int r = 0; r <= rows; r++)
                Table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int c = 0; c <= cols; c++)
                Table.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    PointComparision pair = comparisons[r, c];
                    if (pair == null)
                        continue;
                    // Column labels come from the first row's Point2 and row labels from the first
                    // column's Point1. A null pair there leaves that label out.
                    if (r == 0)
                        Cell(pair.Point2 == null ? "" : pair.Point2.Label, 0, c + 1, FontWeights.Bold);
                    if (c == 0)
                        Cell(pair.Point1 == null ? "" : pair.Point1.Label, r + 1, 0, FontWeights.Bold);
                    // Values use two decimals in the current culture; a missing deltaE shows as an
                    // empty cell.
                    Cell(pair.dE == null ? "" : pair.dE.dE76_Lab.ToString("F2"), r + 1, c + 1, FontWeights.Normal);
                }
            }
        }

        private void Cell(string text, int row, int column, FontWeight weight)
        {
            TextBlock cell = new TextBlock { Text = text, Margin = new Thickness(4, 1, 4, 1), FontWeight = weight, HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            Table.Children.Add(cell);
        }

        private void DeltaE_CrossCheckVisuals_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CheckWindow != null)
                CheckWindow.PropertyChanged -= CheckWindow_PropertyChanged;
            CheckWindow = e.NewValue as DeltaE_CrossCheckWindow;
            if (CheckWindow != null)
                CheckWindow.PropertyChanged += CheckWindow_PropertyChanged;
            // A new context is drawn at once; later property changes are posted.
            Refresh();
        }

        private void CheckWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change rebuilds the whole table.
            Dispatcher.BeginInvoke(new System.Action(Refresh));
        }
    }
}
