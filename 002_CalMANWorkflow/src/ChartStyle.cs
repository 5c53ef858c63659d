/*
 * Lists the chart drawing styles, from LINE through three LineChart layout variants; LINE is zero
 * and so the default.
 */
namespace CalMAN_Workflow
{
    public enum ChartStyle
    {
        LINE,
        BAR,
        COLUMN,
        SCATTER,
        HISTOGRAM,
        BULLSEYE,
        LOG,
        CCT,
        LINE_XYZ,
        LINE_FILL,
        AREA,
        INTERACTIVE_LINE,
        LineChart_Hidden,
        LineChart_LeftToRight,
        LineChart_TopToBottom
    }
}
