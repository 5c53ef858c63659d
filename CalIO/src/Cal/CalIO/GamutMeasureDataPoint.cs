namespace Cal.CalIO
{
    /// <summary>
    /// A measured colour of a gamut (primary, secondary or white).
    /// </summary>
    public class GamutMeasureDataPoint : MeasureDataPoint
    {
        public GamutMeasureDataPoint(GamutColor color, ulong index, int patternIndex, string label, double redStimulus, double greenStimulus, double blueStimulus)
            : base(index, patternIndex, label, redStimulus, greenStimulus, blueStimulus)
        {
            Color = color;
        }

        public GamutColor Color { get; private set; }
    }
}
