namespace Cal.CalIO
{
    /// <summary>
    /// The kind of run: which data set a measurement goes to, or how a command is run. Spellings
    /// that callers use for the same run share one value.
    /// </summary>
    public enum RunType
    {
        NONE = 0,
        /// <summary>
        /// Aliases share one value, so they parse to the same member and ToString returns a single
        /// name for all of them. Compare values, not names. A switch cannot list two aliases of one
        /// value.
        /// </summary>
        Default = NONE,

        Grayscale,
        GrayScale = Grayscale,
        GRAYSCALE = Grayscale,
        Greyscale = Grayscale,
        GRAY_RAMP = Grayscale,

        Gamut,
        GAMUT = Gamut,
        RealWorldGamut = Gamut,

        GamutLuminance,
        GAMUT_L = GamutLuminance,
        LuminanceGamut = GamutLuminance,

        GamutSaturation,
        GAMUT_S = GamutSaturation,
        SaturationGamut = GamutSaturation,

        Cube,
        CUBE = Cube,
        Arb = Cube,

        ColorChecker,
        COLORCHECKER = ColorChecker,
        Colorchecker = ColorChecker,
        AutoChecker = ColorChecker,
        PatternRun = ColorChecker,

        Spectrum,
        SPECTRUM = Spectrum,
        SpectrumMeasurement = Spectrum,
        ColorCheck = Spectrum,

        Uniformity,
        Uniformity3X3 = Uniformity,

        /// <summary>
        /// Members from here on take implicit values. Inserting one shifts every later number,
        /// which changes any value stored as a number.
        /// </summary>
        History,

        Darks,
        Gray,
        Primary,
        Secondary,
        Skin_Tones,
        RGB_Triplet,
        Pattern,

        GraySweep,
        ChipLevel,
        NonTest,
        NonMeasurable,
        MEASURED,
        AUTO,
        Calibration,
        Manual,
        Global,

        sync,
        syncronous = sync,
        async,
        ASYNCHRONOUS = async,
        automated,

        PlayRun,
        AdvRun,
        MeterPattern,

        Adjust,
        Verify3x3,
        OneX5,
        Verify10Pt,
        Verify13Pt,
        Verify17Pt,
        Verify21Pt,
        Verify33Pt
    }
}
