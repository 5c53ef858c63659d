namespace Cal.CalIO
{
    /// <summary>
    /// A standard observer: the colour matching functions over a wavelength range.
    /// </summary>
    public interface IColorMatchingFunction
    {
        /// <summary>
        /// Min_nm to Max_nm: the wavelengths whose chromaticities trace the spectral locus.
        /// </summary>
        double Min_nm { get; }

        double Max_nm { get; }

        /// <summary>
        /// The x-bar, y-bar and z-bar values at a wavelength (zero where the observer has none).
        /// </summary>
        void GetValues(double nm, out double xBar, out double yBar, out double zBar);
    }
}
