namespace Cal.CalIO
{
    /// <summary>
    /// One wavelength of a measured spectrum: its intensity and its X, Y, Z contributions.
    /// </summary>
    public class WaveLengthData
    {
        public WaveLengthData(int nm, double intensity)
        {
            NM = nm;
            Intensity = intensity;
        }

        public int NM { get; private set; }

        public double Intensity { get; private set; }

        public double X { get; internal set; }

        public double Y { get; internal set; }

        public double Z { get; internal set; }
    }
}
