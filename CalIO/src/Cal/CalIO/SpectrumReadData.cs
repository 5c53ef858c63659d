using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A measured spectrum, with each reading's X, Y, Z contributions and the observer curve at
    /// the same wavelengths.
    /// </summary>
    public class SpectrumReadData
    {
        /// <summary>
        /// Without an observer, the 2004 colorimetry matching function is used.
        /// </summary>
        public SpectrumReadData(ISpectrumDataSource source)
            : this(source, Formulas.GetColorMatchingFunction(ColorMatchingFunction.Colorimetry_2004))
        {
        }

        public SpectrumReadData(ISpectrumDataSource source, IColorMatchingFunction observer)
        {
            Observer = observer;
            // With no illuminant, E is used, the equal-energy illuminant whose relative power is
            // flat.
            MeasurementIlluminant = source.MeasurementIlluminant ?? Illuminants.E;
            // Missing spectrum data gives empty Readings and ObserverCurve.
            Readings = source.SpectrumData ?? new List<WaveLengthData>();
            ObserverCurve = new List<SpectrumXYZ>();
            foreach (WaveLengthData reading in Readings)
            {
                double xBar, yBar, zBar;
                observer.GetValues(reading.NM, out xBar, out yBar, out zBar);
                // Intensity weighted by the illuminant at that wavelength, e.g. intensity 0.5 with
                // relative power 2 gives 1.0, and then X equals xBar.
                double power = reading.Intensity * MeasurementIlluminant.RelativePower(reading.NM);
                reading.X = power * xBar;
                reading.Y = power * yBar;
                reading.Z = power * zBar;
                // One curve entry per reading, in the same order and at the same wavelength.
                ObserverCurve.Add(new SpectrumXYZ(reading.NM, xBar, yBar, zBar));
            }
        }

        public IColorMatchingFunction Observer { get; private set; }

        public Illuminant MeasurementIlluminant { get; private set; }

        public List<WaveLengthData> Readings { get; private set; }

        /// <summary>
        /// The same list as Readings, not a copy.
        /// </summary>
        public List<WaveLengthData> ChartingReads { get { return Readings; } }

        public List<SpectrumXYZ> ObserverCurve { get; private set; }
    }
}
