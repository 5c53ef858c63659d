/*
 * Sets up the color comparator chart window. It registers its window type, a single chart subtype
 * and the colorchecker, gamut and grayscale run types with the base chart window. It also adds
 * three check boxes, each restored from saved window data: maximize visual difference, show RGB
 * difference numbers, and dark background.
 */
using Cal.CalIO;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalMAN_Workflow {
    public class ColorComparatorWindow : BaseChartWindow {
        public ColorComparatorWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.COLOR_COMPARATOR, parent, restoreData, new AxisProperty(false, false, new AutoRangeAxis()),
                new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.COLORCHECKER, RunType.GAMUT, RunType.GRAYSCALE }, new RunType[0], new ChartSubType[0])
        {
            // Each check box takes its starting state from restoreData; adding it to CheckBoxProps
            // places it in the base window's check box collection.
            MaximizeDifference = new CheckBoxProperty(CheckBoxTypes.MAXAMIZE_VISUAL_DIFFERENCE, restoreData);
            ShowDifferenceNumbers = new CheckBoxProperty(CheckBoxTypes.SHOW_RGB_DIFFERENCE, restoreData);
            UseDarkBackground = new CheckBoxProperty(CheckBoxTypes.DARK_BACKGROUND, restoreData);
            CheckBoxProps.CheckBoxes.Add(MaximizeDifference);
            CheckBoxProps.CheckBoxes.Add(ShowDifferenceNumbers);
            CheckBoxProps.CheckBoxes.Add(UseDarkBackground);
        }

        protected override BaseChartVM GetChartVMObj() {
            return new SimpleChartVM(this, childWindowContext);
        }
        protected override void SetScale() {
        }
        public CheckBoxProperty MaximizeDifference { get; private set; }
        public CheckBoxProperty ShowDifferenceNumbers { get; private set; }
        public CheckBoxProperty UseDarkBackground { get; private set; }

        /// <summary>
        /// Chart view model for this window; its x axis treats values as categories rather than
        /// numbers.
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
