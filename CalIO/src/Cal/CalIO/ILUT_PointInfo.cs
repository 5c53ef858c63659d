namespace Cal.CalIO
{
    /// <summary>
    /// The range and step of a LUT or CMS adjustment.
    /// </summary>
    public interface ILUT_PointInfo
    {
        double Minimum { get; }

        double Maximum { get; }

        double Step { get; }
    }
}
