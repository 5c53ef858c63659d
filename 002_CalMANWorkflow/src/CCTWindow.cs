/*
 * CCT chart window: a grayscale-only line chart with no subtype and an auto-ranging y axis. Its
 * interactive lists are empty, so no interactive handlers are registered, and CCT_VM supplies its
 * data.
 */
using System.Xml.Serialization;
using Cal.CalIO;



namespace CalMAN_Workflow
{
    public class CCTWindow : BaseLineChartWindow        
    {                          
        public CCTWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.CCT, parent, new AxisProperty(false, true, new AutoRangeAxis()), restoreData,
                new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.GRAYSCALE }, new RunType[0], new ChartSubType[0])
        {
        }

        protected override IBarLineColumnVM GetLineChartVM()
        {
            return new CCT_VM(this, childWindowContext);
        }
    }
}
