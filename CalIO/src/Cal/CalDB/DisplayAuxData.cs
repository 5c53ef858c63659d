using Cal.CalIO;

namespace Cal.CalDB
{
    /// <summary>
    /// What a display keeps besides its fields: the luminance range and primaries measured on it.
    /// </summary>
    public class DisplayAuxData
    {
        public DisplayAuxData()
        {
            RedTarget = new SingleColorTarget() { Color = GamutColor.R };
            GreenTarget = new SingleColorTarget() { Color = GamutColor.G };
            BlueTarget = new SingleColorTarget() { Color = GamutColor.B };
        }

        public double MinY { get; set; }
        public double MaxY { get; set; }
        public SingleColorTarget RedTarget { get; set; }
        public SingleColorTarget GreenTarget { get; set; }
        public SingleColorTarget BlueTarget { get; set; }
    }
}
