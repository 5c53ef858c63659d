namespace Cal.CalIO
{
    /// <summary>
    /// One point of a 3D LUT: its red, green and blue input indexes and the output it gives.
    /// </summary>
    public class CubeLUT_Point
    {
        public CubeLUT_Point(ushort redIndex, ushort greenIndex, ushort blueIndex)
        {
            RedIndex = redIndex;
            GreenIndex = greenIndex;
            BlueIndex = blueIndex;
            Red = redIndex;
            Green = greenIndex;
            Blue = blueIndex;
        }

        public ushort RedIndex { get; private set; }

        public ushort GreenIndex { get; private set; }

        public ushort BlueIndex { get; private set; }

        public double Red { get; set; }

        public double Green { get; set; }

        public double Blue { get; set; }

        /// <summary>
        /// Whether the output was set by hand rather than by a calibration.
        /// </summary>
        public bool IsManualSet { get; set; }
    }
}
