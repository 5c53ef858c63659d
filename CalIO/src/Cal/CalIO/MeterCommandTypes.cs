namespace Cal.CalIO
{
    /// <summary>
    /// What a meter command reads.
    /// </summary>
    public enum MeterCommandTypes
    {
        /// <summary>
        /// Read, GrayscalePoints and measureGrayscale read many points; IndividualFunction and
        /// MeterCalibrate only dark-calibrate.
        /// </summary>
        Read,
        ReadOneMeasure,
        ReadContinuous,
        Reading,
        GrayscalePoints,
        measureGrayscale,
        ReadAmbient,
        ReadAmbientYOnly,
        ReadNativeWhitePoint,
        ReadLuminance,
        ReadRGB,
        ReadWRGB,
        ReadCMY,
        ReadWCMY,
        IndividualFunction,
        MeterCalibrate
    }
}
