/*
 * Brightness chart window: a grayscale-only line chart with the BRIGHTNESS subtype and a
 * zero-rooted y axis. Its interactive lists are empty, so no Interactive box is added, and
 * BrightnessVM supplies the chart data.
 */
using System.Xml.Serialization;
using Cal.CalIO;
using System.Xml.XPath;
using System.Windows;


namespace CalMAN_Workflow
{
    public class BrightnessWindow : BaseLineChartWindow        
    {
        public BrightnessWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.BRIGHTNESS, parent, new AxisProperty(false, true, new ZeroRootedAxis(1d)), restoreData,
                new ChartSubType[] { ChartSubType.BRIGHTNESS }, new RunType[] { RunType.GRAYSCALE }, new RunType[0], new ChartSubType[0])
        {
        }

        protected override IBarLineColumnVM GetLineChartVM()
        {
            return new BrightnessVM(this, childWindowContext);
        }
    }  
    
}
