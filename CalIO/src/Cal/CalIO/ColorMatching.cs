namespace Cal.CalIO
{
    /// <summary>
    /// Tristimulus values of a spectrum through an observer.
    /// </summary>
    public static class ColorMatching
    {
        /// <summary>
        /// X, Y, Z = 683 * sum(S * xbar, ybar, zbar * d-lambda): with a spectral radiance in
        /// W/(sr m^2 nm), Y is the luminance in cd/m^2.
        /// </summary>
        public static void CalculateXYZ(IColorMatchingFunction cmf, SpectrumReadData spectrum, out double X, out double Y, out double Z)
        {
            X = Y = Z = 0;
            var readings = spectrum.Readings;
            for (int i = 0; i < readings.Count; i++)
            {
                double step = 1;
                if (readings.Count > 1)
                    step = i + 1 < readings.Count ? readings[i + 1].NM - readings[i].NM : readings[i].NM - readings[i - 1].NM;
                double xBar, yBar, zBar;
                cmf.GetValues(readings[i].NM, out xBar, out yBar, out zBar);
                double power = readings[i].Intensity * spectrum.MeasurementIlluminant.RelativePower(readings[i].NM) * step;
                X += power * xBar;
                Y += power * yBar;
                Z += power * zBar;
            }
            X *= 683;
            Y *= 683;
            Z *= 683;
        }
    }
}
