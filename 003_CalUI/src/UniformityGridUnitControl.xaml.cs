/*
 * Draws one cell of the uniformity grid. It takes its row and column from a UniformityCollection
 * DataContext and its position state from a ParentDataSet property. Clicking a cell moves the data
 * set's current row and column to it. The data set's PatternCursor changes re-outline the cell.
 * Stacking order and the outline both depend on DataContext and ParentDataSet together, so they
 * are recomputed whenever either one changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalMAN_Workflow;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UniformityGridUnitControl.xaml
    /// </summary>
    public partial class UniformityGridUnitControl : UserControl
    {

        /// <summary>
        /// GridWidth, GridHeight and CurrentDE_Formula are registered with no metadata, so setting
        /// them runs no code here.
        /// </summary>
        public static readonly DependencyProperty GridWidthProperty =
            DependencyProperty.Register("GridWidth", typeof(double), typeof(UniformityGridUnitControl));

        public static readonly DependencyProperty GridHeightProperty =
            DependencyProperty.Register("GridHeight", typeof(double), typeof(UniformityGridUnitControl));


        public double GridWidth
        {
            get { return (double)GetValue(GridWidthProperty); }
            set { SetValue(GridWidthProperty, value); }
        }

        public double GridHeight
        {
            get { return (double)GetValue(GridHeightProperty); }
            set { SetValue(GridHeightProperty, value); }
        }

        public static readonly DependencyProperty ParentDataSetProperty =
            DependencyProperty.Register(
                "ParentDataSet",
                typeof(UniformityDataSet),
                typeof(UniformityGridUnitControl), new PropertyMetadata(ParentDataSetChanged));

        public UniformityDataSet ParentDataSet
        {
            get { return (UniformityDataSet)GetValue(ParentDataSetProperty); }
            set { SetValue(ParentDataSetProperty, value); }
        }

        private static void ParentDataSetChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            UniformityGridUnitControl owner = propertyOwner as UniformityGridUnitControl;
            if (owner != null)
            {
                // Z-order is set before the subscription moves, and the outline after it, so both
                // reflect the new data set right away.
                owner.Update_ZIndex();

                UniformityDataSet oldSet = e.OldValue as UniformityDataSet;
                if (oldSet != null)
                {
                    // Dropping the handler from the old set stops it from re-outlining a cell that
                    // no longer belongs to it.
                    oldSet.PropertyChanged -= owner.ParentDataSet_PropertyChanged;
                }
                UniformityDataSet newSet = e.NewValue as UniformityDataSet;
                if (newSet != null)
                {
                    newSet.PropertyChanged += owner.ParentDataSet_PropertyChanged;
                }
                owner.UpdateCurrentCell();
            }
        }

        private void ParentDataSet_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PatternCursor")
            {
                // Outline updates are queued on this control's dispatcher, so the model's event
                // may come from any code path.
                Dispatcher.BeginInvoke(new System.Action(UpdateCurrentCell));
            }
        }

        /// <summary>
        /// Outlines the cell while it is the data set's current position.
        /// </summary>
        private void UpdateCurrentCell()
        {
            UniformityCollection collection = DataContext as UniformityCollection;
            // A missing collection or data set counts as not current, so the cell stays gray.
            bool isCurrent = collection != null && ParentDataSet != null
                && ParentDataSet.CurrentRow == collection.Row && ParentDataSet.CurrentCol == collection.Col;
            CellBorder.BorderBrush = isCurrent ? Brushes.Orange : Brushes.Gray;
        }

        public void Update_ZIndex()
        {
            UniformityCollection collection = DataContext as UniformityCollection;
            if (collection != null && ParentDataSet != null)
            {
                // Earlier cells get higher Z-index values, so they draw over later ones where they
                // overlap. With 2 by 3 totals, cell (0,0) has index 0 and Z-index 6, and cell
                // (1,2) has index 5 and Z-index 1.
                int maxCount = ParentDataSet.TotalRows * ParentDataSet.TotalCols;
                int myIndex = (collection.Row * ParentDataSet.TotalCols) + collection.Col;
                Panel.SetZIndex(this, maxCount - myIndex);
            }
        }

        public ChartSubType CurrentDE_Formula
        {
            get { return (ChartSubType)GetValue(CurrentDE_FormulaProperty); }
            set { SetValue(CurrentDE_FormulaProperty, value); }
        }

        public static readonly DependencyProperty CurrentDE_FormulaProperty =
             DependencyProperty.Register("CurrentDE_Formula", typeof(ChartSubType), typeof(UniformityGridUnitControl));

        public UniformityGridUnitControl()
        {
            InitializeComponent();
        }

        private void ControlClicked(object sender, MouseButtonEventArgs e)
        {
            UniformityCollection uniCollection = this.DataContext as UniformityCollection;
            if (uniCollection != null)
            {
                // The row is written before the column. The outline changes only through the data
                // set's PatternCursor notification, not directly from this click.
                if (ParentDataSet != null)
                {
                    ParentDataSet.CurrentRow = uniCollection.Row;
                    ParentDataSet.CurrentCol = uniCollection.Col;
                }
            }
        }

        private void UniformityCollectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Both derived values are recomputed here, as in ParentDataSetChanged, because either
            // input may have changed.
            Update_ZIndex();
            UpdateCurrentCell();
        }
    }
}
