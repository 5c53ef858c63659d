/*
 * Lays out one cell per row and column of the uniformity window bound as DataContext. It tracks
 * that window's PropertyChanged so the cell list is rebuilt when Rows or Cols change. Each rebuild
 * makes a new list of UniformityCollection objects and assigns it as the items source, so existing
 * cells are regenerated rather than edited.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UniformityChartControl.xaml
    /// </summary>
    public partial class UniformityChartControl : UserControl
    {
        public UniformityChartControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Follows the window's grid size: its Rows and Cols give the cells.
        /// </summary>
        private void UniformityTopControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UniformityWindow oldWindow = e.OldValue as UniformityWindow;
            if (oldWindow != null)
            {
                // Unsubscribing the old window stops a window no longer shown from rebuilding this
                // control's cells.
                oldWindow.PropertyChanged -= Window_PropertyChanged;
            }
            UniformityWindow newWindow = e.NewValue as UniformityWindow;
            if (newWindow != null)
            {
                newWindow.PropertyChanged += Window_PropertyChanged;
            }
            UpdateCells();
        }

        private void Window_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Rows" || e.PropertyName == "Cols")
            {
                // The rebuild is queued on this control's dispatcher instead of running inside the
                // model's event.
                Dispatcher.BeginInvoke(new System.Action(UpdateCells));
            }
        }

        /// <summary>
        /// One cell per grid position, row by row, as the uniformity runs are ordered.
        /// </summary>
        private void UpdateCells()
        {
            List<UniformityCollection> cells = new List<UniformityCollection>();
            UniformityWindow window = DataContext as UniformityWindow;
            if (window != null)
            {
                // For example, 2 rows by 3 columns give six cells in the order (0,0), (0,1),
                // (0,2), (1,0), (1,1), (1,2). Zero rows or columns, or no window, give an empty
                // list.
                for (int row = 0; row < window.Rows; row++)
                {
                    for (int col = 0; col < window.Cols; col++)
                    {
                        cells.Add(new UniformityCollection(row, col));
                    }
                }
            }
            UniformityItemsControl.ItemsSource = cells;
        }
    }
}
