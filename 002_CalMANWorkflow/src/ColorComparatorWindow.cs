using Cal.CalIO;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalMAN_Workflow {
    public class ColorComparatorWindow : BaseChartWindow {
        /// <summary>
        /// The chart is a SimpleChartVM, a category-axis chart whose targets and measured series
        /// are never filled.
        /// </summary>
        protected override BaseChartVM GetChartVMObj() {
            return new SimpleChartVM(this, childWindowContext);
        }
        /// <summary>
        /// Left empty, so no scaling is applied to this chart.
        /// </summary>
        protected override void SetScale() {
        }
        public CheckBoxProperty MaximizeDifference { get; private set; }
        public CheckBoxProperty ShowDifferenceNumbers { get; private set; }
        public CheckBoxProperty UseDarkBackground { get; private set; }

        /// <summary>
        /// Minimal chart model. Its X axis is a category axis, and SetTargets and SetMeasured add
        /// no data.
        /// </summary>
        private class SimpleChartVM : BaseChartVM {
            public SimpleChartVM(IBaseChartWindow chartWindow, CalMAN_Workflow.ChildWindowBaseVM windowContext)
                : base(chartWindow, windowContext) {
            }
            protected override AxisType GetXAxisType() { return AxisType.Category; }
            public override void SetTargets() {
            }
            public override void SetMeasured() {

            }
        }
    }
}
