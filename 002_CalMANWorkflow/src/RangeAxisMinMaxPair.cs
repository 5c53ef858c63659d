namespace CalMAN_Workflow
{
    /// <summary>
    /// Lower and upper bound of an axis range, set together.
    /// </summary>
    public class RangeAxisMinMaxPair
    {
        public RangeAxisMinMaxPair(double? min, double? max)
        {
            Min = min;
            Max = max;
        }

        public double? Min { get; private set; }

        public double? Max { get; private set; }
    }
}
