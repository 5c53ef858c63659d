using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// Where a spectrum comes from: the intensities per wavelength and the illuminant of the
    /// measurement.
    /// </summary>
    public interface ISpectrumDataSource
    {
        Illuminant MeasurementIlluminant { get; }

        List<WaveLengthData> SpectrumData { get; }
    }
}
