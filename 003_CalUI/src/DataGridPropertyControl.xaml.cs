/*
 * Code-behind for the WPF editor of a DataGridProperty, reached through DataContext. It lists that
 * property's rows sorted by RowIndex, and lets the user reorder them and switch their filter
 * flags. The Up and Down buttons each carry a DataTableRowState as their own DataContext. Their
 * handlers call ReOrder, then SetFilterAndOrder, then refresh the list so the sort is applied
 * again, and finally shift the view by 20 units so it follows the row. Select all and clear all
 * set the Filtered flag on every row in CurrentRowsAndPositions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalMAN_Workflow;
using System.Windows.Media.Effects;

namespace CalUI
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using CalMAN_Workflow;

    /// <summary>
    /// PropertyControl Interaction logic
    /// </summary>
    public partial class DataGridPropertyControl : UserControl, IPropertyControl
    {
        public DataGridPropertyControl()
        {
            InitializeComponent();
            // The rows are listed in their RowIndex order, which Up and Down change.
            RowsList.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("RowIndex", System.ComponentModel.ListSortDirection.Ascending));
        }


        private void Move_Down(object sender, RoutedEventArgs e)
        {
            // The handler does nothing unless the control is bound to a DataGridProperty and the
            // event came from a button whose DataContext is a row state.
            DataGridProperty itsProp = DataContext as DataGridProperty;
            if (itsProp == null) return;
            if (!(e.Source is Button)) return;
            if (!((e.Source as Button).DataContext is DataTableRowState)) return;

            DataTableRowState rowState = (e.Source as Button).DataContext as DataTableRowState;
            int currIndex = rowState.RowIndex;
            // The last row stays where it is.
            if (currIndex < itsProp.CurrentRowsAndPositions.Count - 1)
            {
                // Moves the row from its index to the next one, e.g. from 2 to 3. With 5 rows,
                // index 4 is the last one, and the guard above keeps it in place.
                itsProp.ReOrder(currIndex, currIndex + 1);
                itsProp.SetFilterAndOrder();
                // Refresh makes the view apply the RowIndex sort again, because a sorted view does
                // not reorder itself when RowIndex changes on an item.
                RowsList.Items.Refresh();

                double currPos = GridItemScroller.VerticalOffset;

                // Subtracting -20 adds 20, so the list scrolls down 20 units along with the row
                // that moved down.
                GridItemScroller.ScrollToVerticalOffset(currPos - -20);
            }
        }

        private void Move_Up(object sender, RoutedEventArgs e)
        {
            DataGridProperty itsProp = DataContext as DataGridProperty;
            if (itsProp == null) return;
            if (!(e.Source is Button)) return;
            if (!((e.Source as Button).DataContext is DataTableRowState)) return;

            DataTableRowState rowState = (e.Source as Button).DataContext as DataTableRowState;
            int currIndex = rowState.RowIndex;
            // Index 0 is the first row and cannot move up.
            if (currIndex > 0)
            {
                itsProp.ReOrder(currIndex, currIndex - 1);
                itsProp.SetFilterAndOrder();
                RowsList.Items.Refresh();

                double currPos = GridItemScroller.VerticalOffset;
                // At the top the list cannot scroll up. In that case the mouse pointer itself is
                // moved 20 pixels up, using the Windows Forms cursor in screen coordinates.
                if (currPos != 0)
                {
                    GridItemScroller.ScrollToVerticalOffset(currPos - 20);
                }
                else
                {
                    System.Drawing.Point lPoint = System.Windows.Forms.Cursor.Position;
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(lPoint.X, lPoint.Y - 20);
                }

            }
        }

        #region IPropertyControl Members

        /// <summary>
        /// Reports DataGridProperty as the view model type this control is paired with.
        /// </summary>
        public Type ViewModelType
        {
            get { return typeof(DataGridProperty); }
        }

        #endregion

        private void SelectAllClick(object sender, RoutedEventArgs e)
        {
            DataGridProperty itsProp = DataContext as DataGridProperty;
            if (itsProp != null)
            {
                // Select all clears Filtered on every row, and clear all below sets it on every
                // row. Neither one changes the row order.
                foreach (var item in itsProp.CurrentRowsAndPositions)
                    item.Filtered = false;
            }
        }

        private void ClearAllClick(object sender, RoutedEventArgs e)
        {


            DataGridProperty itsProp = DataContext as DataGridProperty;
            if (itsProp != null)
            {
                foreach (var item in itsProp.CurrentRowsAndPositions)
                    item.Filtered = true;
            }
        }

    }
}
