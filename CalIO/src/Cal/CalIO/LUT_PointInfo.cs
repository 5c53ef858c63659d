namespace Cal.CalIO
{
    /// <summary>
    /// Range and step of LUT points, fixed at construction.
    /// </summary>
    public class LUT_PointInfo : ILUT_PointInfo
    {
        public LUT_PointInfo(double minimum, double maximum, double step)
        {
            Minimum = minimum;
            Maximum = maximum;
            Step = step;
        }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public double Step { get; private set; }
    }
}
