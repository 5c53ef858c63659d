namespace Cal.CalIO
{
    /// <summary>
    /// A meter as its driver offers it.
    /// </summary>
    public interface IMeterDevice
    {
        string Name { get; }

        string Serial { get; }

        bool IsSimulated { get; }

        bool IsSpectrometer { get; }

        /// <summary>
        /// One reading: X, Y, Z in cd/m².
        /// </summary>
        double[] ReadXYZ();
    }
}
