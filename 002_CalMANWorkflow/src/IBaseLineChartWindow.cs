namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes members of a base window that can become bar, line, or column format
    /// </summary>
    public interface IBaseLineChartWindow
    {
        /// <summary>
        /// Gets the <see cref="AxisProperty"/>
        /// </summary>
        AxisProperty AxisProp { get; }

        /// <summary>
        /// Gets the <see cref="ChartStyleProperty"/>
        /// </summary>
        ChartStyleProperty ChartStyleProp { get; }
    }
}
