namespace Cal.CalIO
{
    /// <summary>
    /// The target gamma when it is a plain power law.
    /// </summary>
    public class GammaExponentController : IGammaExponent
    {
        public GammaExponentController(double exponent)
        {
            Exponent = exponent;
        }

        public double Exponent { get; private set; }
    }
}
