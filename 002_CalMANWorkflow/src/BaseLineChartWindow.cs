/*
 * Adds chart-style selection (column, line or bar) and a y-axis scaling rule to the base chart
 * window. The subclass supplies an IBarLineColumnVM through GetLineChartVM; it is kept as
 * LineChartVM and passed to the base as its chart view model. Changing the style re-evaluates the
 * interactive state, enables the single-point box unless the style is line, and rescales. SetScale
 * takes the dependent range from the view model, repairs NaN or inverted bounds, and passes them
 * to the axis's YAxisLogic.
 */
using Cal.CalIO;
using System;

namespace CalMAN_Workflow
{
    public abstract class BaseLineChartWindow : BaseChartWindow, IHasChartStyle, IBaseLineChartWindow
    {
        #region Protected Fields
        protected bool supportsInteractive;

        #endregion

        public IBarLineColumnVM LineChartVM { get; private set; }

        private readonly ChartStyleProperty _ChartStyelProp = new ChartStyleProperty(new ChartStyle[] { ChartStyle.COLUMN, ChartStyle.LINE, ChartStyle.BAR });
        public ChartStyleProperty ChartStyleProp
        {
            get
            {
                return _ChartStyelProp;
            }
        }

        #region Constructors

        public BaseLineChartWindow(ChildWindowBaseVM newContext, ChildWindowTypes ItemType, DataHistoryReportPageBase parent, AxisProperty axisProp, ChildWindowSaved restoreData, ChartSubType[] chartSubTypes, RunType[] chartRunTypes, RunType[] interactiveRunTypes, ChartSubType[] interactiveSubTypes)
            : base(newContext, ItemType, parent, restoreData, axisProp, chartSubTypes, chartRunTypes, interactiveRunTypes, interactiveSubTypes)
        {
            // Restoring before subscribing keeps the restored style from triggering the handler;
            // the initial style and scale are applied explicitly below.
            ChartStyleProp.RestoreData(restoreData);
            ChartStyleProp.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChartStyleProp_PropertyChanged);
            _Properties.Add(ChartStyleProp);
                        
                                        
            SetChartStyle();
            SetScale();
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Sealed so that subclasses supply the model only through GetLineChartVM; it runs inside
        /// the base constructor.
        /// </summary>
        protected sealed override BaseChartVM GetChartVMObj()
        {
            LineChartVM = GetLineChartVM();
            return LineChartVM as BaseChartVM;
        }

        protected abstract IBarLineColumnVM GetLineChartVM();

        #endregion Overrides

        #region Private Event Methods

        private void ChartStyleProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedChartStyle")
            {
                SetChartStyle();
                SetScale();
            }
        }

        #endregion Private Event Methods

        #region Private Methods

        private void SetChartStyle()
        {
            SetInteractiveState();
            // Single-point mode is available for column and bar styles and disabled for line.
            SinglePoint.IsBoxEnabled = ((ChartStyle.LINE != ChartStyleProp.SelectedChartStyle));            
        }


        protected virtual void InteractiveValueChanged(object sender, ChartValueChangedEventArgs e)
        {
            
        }

        protected override void SetScale()
        {
            double theMinVal = double.MaxValue;
            double theMaxVal = double.MinValue;
            // Without y-axis logic there is nothing to scale, so the call does nothing.
            if (AxisProp.YAxisLogic == null)
            {
                return;
            }
                                              
            this.CalculateMinMax(ref theMinVal, ref theMaxVal);                      
            AxisProp.YAxisLogic.SetMeasuredMinMax(theMinVal, theMaxVal);            
        }
                
        /// <summary>
        /// The initial values are overwritten by the view model's out parameters. NaN bounds become
        /// 0 (minimum) and 1 (maximum). An inverted pair is swapped, so 5 and 2 become 2 and 5. If
        /// an inverted pair still holds the double.MaxValue or double.MinValue sentinel, both
        /// bounds are set to 0 instead.
        /// </summary>
        private void CalculateMinMax(ref double newMin, ref double newMax)
        {
            this.CurrentChartVM.GetDependentMinMax(out newMin, out newMax, true);
                     
            if (double.IsNaN(newMin)) 
                newMin = 0;
            
            if (double.IsNaN(newMax)) 
                newMax = 1;           
            
            if (newMin > newMax)
            {                
                if ((newMin == Double.MaxValue || newMax == Double.MinValue))
                {
                    newMin = 0;
                    newMax = 0;
                    return;
                }
                
                double temp = newMin;
                newMin = newMax;
                newMax = temp;
            }
        }

        #endregion Private Methods
        protected override void DisposeManaged()
        {
            
            base.DisposeManaged();
        }
    }
}
