namespace Cal.CalIO
{
    /// <summary>
    /// Tristimulus values normalised to a reference white of luminance 1.
    /// </summary>
    public class XnYnZn
    {
        public XnYnZn(double xn, double yn, double zn)
        {
            Xn = xn;
            Yn = yn;
            Zn = zn;
        }

        public double Xn { get; private set; }

        public double Yn { get; private set; }

        public double Zn { get; private set; }
    }
}
