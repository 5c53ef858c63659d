namespace Cal.CalIO
{
    /// <summary>
    /// The colour difference between two normalised colours under a white point.
    /// </summary>
    public class DeltaEs
    {
        public DeltaEs(XnYnZn first, XnYnZn second, SingleColorTarget white)
        {
            double Xw, Zw;
            Formulas.xyYToXYZ(white.x, white.y, 1.0, out Xw, out Zw);
            double L1, a1, b1, L2, a2, b2;
            Formulas.Lab(first.Xn, first.Yn, first.Zn, Xw, 1.0, Zw, out L1, out a1, out b1);
            Formulas.Lab(second.Xn, second.Yn, second.Zn, Xw, 1.0, Zw, out L2, out a2, out b2);
            dE76_Lab = Formulas.DeltaE76(L1, a1, b1, L2, a2, b2);
        }

        public double dE76_Lab { get; private set; }
    }
}
