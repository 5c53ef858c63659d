/*
 * Hosts a DataGrid whose rows come from a DatagridWindow view model, which is captured whenever
 * the DataContext changes. Drag-and-drop, the Delete key, the remove menu and the move up/down
 * handlers all collect the selected DataRowViews. They pass them to ViewModel.DataGridProp one row
 * at a time and then call SetFilterAndOrder once. Dragging spans two handlers: the drop handler
 * records the target row while DoDragDrop blocks, and the mouse-move handler does the reorder once
 * that call returns. Columns are rebuilt from the pivot table after each auto-generation.
 * PrintMode swaps the grid styles and the BrandInfo XML document between the brand and print
 * versions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for DatagridControl.xaml
    /// </summary>
    public partial class DatagridControl : UserControl, IPrintable_UI
    {
        /// <summary>
        /// Written by DataGrid_Drop during the blocking DoDragDrop call, then read and cleared in
        /// DataGrid_MouseMove after that call returns.
        /// </summary>
        private DataRowView _targetRow;

        public DatagridControl()
        {
            // Added before InitializeComponent so the entry is already in Resources when the XAML
            // loads; SetBrandProvider later casts this same entry and replaces only its Document.
            this.Resources["BrandInfo"] = new System.Windows.Data.XmlDataProvider
            {
                Document = AppContext.BrandInfo
            };
            this.InitializeComponent();
        }


        public event EventHandler DataGridResize;

        /// <summary>
        /// Set only by UpdateDataContext; it stays null until the DataContext is a DatagridWindow,
        /// and every row handler dereferences it.
        /// </summary>
        private CalMAN_Workflow.DatagridWindow ViewModel;

       
        private void OnDataGridResize()
        {
            if (DataGridResize!=null)
            {
                this.DataGridResize(this, new EventArgs());
            }
        }


        public double GridWidth
        {
            // ActualWidth and ActualHeight are 0 until the grid has been laid out.
            get { return theDataGrid.ActualWidth; }
        }


        public double GridHeight
        {
            get { return theDataGrid.ActualHeight; }
        }

        private void DataGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held over a row that is already
            // selected, so the click that first selects a row does not begin one.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DataGridRow dgRow = FindVisualParent<DataGridRow>(e.OriginalSource as FrameworkElement);

                if (dgRow != null && dgRow.IsSelected)
                {
                    DataRowView rv = (DataRowView)dgRow.Item;

                    // DoDragDrop returns Move only when DataGrid_Drop accepted a DataRowView row;
                    // cancelled or rejected drops return None, and no reorder happens.
                    DragDropEffects dde = DragDrop.DoDragDrop(dgRow,
                                         rv,
                                         DragDropEffects.Move);

                    if (dde == DragDropEffects.Move && _targetRow!=null)
                    {
                        // Both positions come from the view model's own ordering; dropping a row
                        // on itself gives equal indices and skips ReOrder.
                        int oldIndex = ViewModel.DataGridProp.FindIndex(rv);
                        int newIndex = ViewModel.DataGridProp.FindIndex(_targetRow);
                        if (oldIndex != newIndex)
                        {
                             ViewModel.DataGridProp.ReOrder(oldIndex, newIndex);
                        }
                        // Clearing the target stops a later drag that ends without a valid drop
                        // from reusing this row.
                        _targetRow = null;
                        theDataGrid.SelectedItems.Clear();
                       
                    }
                }
            }

        }

        private void DataGrid_CheckDropTarget(object sender, DragEventArgs e)
        {
            DataGridRow dgRow = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);

            // Over a header, empty space or a non-DataRowView item the cursor shows no-drop;
            // marking the event handled stops the grid's default drag handling.
            if (dgRow == null || !(dgRow.Item is DataRowView))
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void DataGrid_Drop(object sender, DragEventArgs e)
        {
            // Starting from None means a drop outside any row reports no move; Move is granted
            // only once a DataRowView row is found.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            DataGridRow dgr = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);

            if (dgr != null)
            {
                _targetRow = dgr.Item as DataRowView;
                if (_targetRow != null)
                {
                    e.Effects = DragDropEffects.Move;

                }
            }
        }

        private void RemoveRow_Click(object sender, RoutedEventArgs e)
        {
            // Each row is deleted separately with the flag false, and the filter and order are
            // reapplied once afterwards rather than after every row.
            DataRowView[] rowsToRemove = AllSelectedRows();
            if (rowsToRemove.Length > 0)
            {
                foreach (DataRowView rowToRemove in rowsToRemove)
                {
                    ViewModel.DataGridProp.DeleteRow(rowToRemove, false);
                }
                ViewModel.DataGridProp.SetFilterAndOrder();
                e.Handled = true;
            }
        }

        private void theDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown sees Delete before the grid does; the event is marked handled only
            // when rows were removed, so with nothing selected the key passes on.
            if (e.Key == Key.Delete)
            {
                DataRowView[] rowsToRemove = AllSelectedRows();
                if (rowsToRemove.Length > 0)
                {
                    foreach (DataRowView rowToRemove in rowsToRemove)
                    {
                        ViewModel.DataGridProp.DeleteRow(rowToRemove, false);   
                    }
                    ViewModel.DataGridProp.SetFilterAndOrder();
                    e.Handled = true;
                }
            }
        }

        private bool inPrintMode;
        public bool PrintMode
        {
            get
            {
                return inPrintMode;
            }
            set
            {
                // Acting only on a real change avoids resource lookups on repeated sets;
                // FindResource throws if a key is missing from the resource scope.
                if (this.inPrintMode != value)
                {
                    this.inPrintMode = value;
                    this.SetBrandProvider(this.inPrintMode);
                    string resourceId;
                    string rowsStyleId;
                    string cellRowHeaderId;
                    // The three style keys are chosen together so the grid, column headers and row
                    // headers always match the same mode.
                    if (value)
                    {
                        resourceId = "DatGridPrintStyle";
                        rowsStyleId = "DataGridColumnHeaderPrintStyle";
                        cellRowHeaderId = "DataGridRowHeaderPrintStyle";
                    }
                    else
                    {
                        resourceId = "GridControlStyle";
                        rowsStyleId = "GridControlHeaderStyle";
                        cellRowHeaderId = "DataGridRowHeaderStyle";
                    }
                    this.theDataGrid.Style = this.FindResource(resourceId) as Style;
                    this.theDataGrid.ColumnHeaderStyle = this.FindResource(rowsStyleId) as Style;
                    this.theDataGrid.RowHeaderStyle = this.FindResource(cellRowHeaderId) as Style;
                }
            }
        }

        private void MoveRowUp(object sender, RoutedEventArgs e)
        {
          
            // Rows move up in the order AllSelectedRows returns them, and that same order is
            // reversed for moving down.
            List<DataRowView> rowsToMoveUp = AllSelectedRows().ToList();
            if (rowsToMoveUp.Count > 0)
            {

                foreach (DataRowView rowToMoveUp in rowsToMoveUp)
                {
           

                    ViewModel.DataGridProp.MoveRow(rowToMoveUp,true);
                }
                ViewModel.DataGridProp.SetFilterAndOrder();
                e.Handled = true;
                // The selection is cleared after moving so stale selected items do not carry into
                // the next operation.
                theDataGrid.SelectedItems.Clear();
            }
        }

        private void MoveRowDown(object sender, RoutedEventArgs e)
        {
           
            DataRowView[] rowsToMoveDown = AllSelectedRows();
            if (rowsToMoveDown.Length > 0)
            {
             
    
                foreach (DataRowView rowToMoveDown in rowsToMoveDown.Reverse())
                {                  
                    ViewModel.DataGridProp.MoveRow(rowToMoveDown,false);

                }
                ViewModel.DataGridProp.SetFilterAndOrder();
                e.Handled = true;
                theDataGrid.SelectedItems.Clear();

            }
        }

        private DataRowView[] AllSelectedRows()
        {
            // Joins full-row selection and cell selection, so a row counts whether it was selected
            // whole or through one of its cells, and each row appears once in first-seen order;
            // the exact type check skips items that are not DataRowView, such as the new-item
            // placeholder.
            List<DataRowView> rowsToProcess = new List<DataRowView>();
            foreach (object selectedItem in this.theDataGrid.SelectedItems)
            {
                if (selectedItem.GetType() == typeof(DataRowView) && !rowsToProcess.Contains((DataRowView)selectedItem))
                    rowsToProcess.Add((DataRowView)selectedItem);
            }
            for (int rowIndex = 0; rowIndex < this.theDataGrid.SelectedCells.Count; rowIndex++)
            {
                DataGridCellInfo cellInfo = this.theDataGrid.SelectedCells[rowIndex];
                if (cellInfo.Item.GetType() == typeof(DataRowView) && !rowsToProcess.Contains((DataRowView)cellInfo.Item))
                    rowsToProcess.Add((DataRowView)cellInfo.Item);
            }
            return rowsToProcess.ToArray();
        }

        public DataGridCell GetCell(int row, int column)
        {
            // Finds the row container, then its cells presenter, then the cell by column index; a
            // cell not yet generated is scrolled into view and looked up again.
            DataGridRow rowContainer = GetRow(row);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    theDataGrid.ScrollIntoView(rowContainer, theDataGrid.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        public DataGridRow GetRow(int index)
        {
            // ContainerFromIndex gives null for rows that have not been generated, so the item is
            // scrolled into view and the lookup is retried; an index past Items throws.
            DataGridRow row = (DataGridRow)theDataGrid.ItemContainerGenerator.
                ContainerFromIndex(index);
            if (row == null)
            {
                theDataGrid.ScrollIntoView(theDataGrid.Items[index]);
                row = (DataGridRow)theDataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // Checks the element itself first and then each visual parent; a start value that is
            // not a UIElement arrives here as null and yields null.
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            // Depth-first, pre-order search that returns the first descendant of type T, or null
            // when there is none.
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual) VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }


        private void PropertiesMnu_Click(object sender, RoutedEventArgs e)
        {
        }

        private void GenerateColumnsInDataGrid()
        {
            this.theDataGrid.Columns.Clear();

            DataGridTextColumn dgc = new DataGridTextColumn();
            // Pivot column 0 gets no grid column; column 1 becomes the unlabeled, read-only name
            // column shown through DataNameConverter and sized to its cells.
            dgc.Binding = new Binding(this.ViewModel.DataGridProp.TableManager.PivotTable.Columns[1].ColumnName) { Converter = new DataNameConverter() };
            dgc.Header = "";
            dgc.CanUserReorder = false;
            dgc.CanUserSort = false;
            dgc.CanUserResize = false;
            dgc.IsReadOnly = true;
            dgc.Width = DataGridLength.SizeToCells;
            this.theDataGrid.Columns.Add(dgc);
            for (int i = 2; i < this.ViewModel.DataGridProp.TableManager.PivotTable.Columns.Count; i++)
            {
                dgc = new DataGridTextColumn();
                // The bracket path binds through the DataRowView indexer, so a column name
                // containing spaces or dots still resolves; with pivot columns A,B,C,D, C and D
                // become data columns headed "C" and "D".
                dgc.Binding = new Binding("[" + this.ViewModel.DataGridProp.TableManager.PivotTable.Columns[i].ColumnName + "]");
                dgc.Header = this.ViewModel.DataGridProp.TableManager.PivotTable.Columns[i].ColumnName;
                dgc.CanUserReorder = false;
                dgc.CanUserSort = false;
                dgc.CanUserResize = false;
                dgc.IsReadOnly = true;
                this.theDataGrid.Columns.Add(dgc);
            }
        }

        // This will generate the columns for the pivotted data grid depending on our setting from the data object.
        private void theDataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            // Every time the grid auto-generates columns, for example for a new item source, they
            // are replaced by the pivot-based set.
            GenerateColumnsInDataGrid();
        }


        private void SetBrandProvider(bool isPrint)
        {
            // Relies on the XmlDataProvider the constructor stored under this key; changing its
            // Document refreshes bindings to it without replacing the resource.
            XmlDataProvider xProvider = (XmlDataProvider)this.Resources["BrandInfo"];
            if (isPrint)
            {                
                xProvider.Document = AppContext.PrintInfo;
            }
            else
            {
                xProvider.Document = AppContext.BrandInfo;
            }
        }

        // Update the data context for viewmodel when datagrid is created
        private void UpdateDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other DataContext type, or null, leaves ViewModel null.
            this.ViewModel = e.NewValue as CalMAN_Workflow.DatagridWindow;
        }
    }
}
