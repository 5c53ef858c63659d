namespace CalAppPlatform
{
    /// <summary>
    /// Identify external device driver for interaction, logging, and
    /// monitoring support.
    /// </summary>
    public enum UI_IO_DebugDevice
    {
        /// <summary>
        /// Automated calibration control (also called Gen).
        /// </summary>
        AutoCal,

        /// <summary>
        /// Generic UI interaction.
        /// </summary>
        UI,

        /// <summary>
        /// Communications driver for source.
        /// </summary>
        IO_Source,

        /// <summary>
        /// Buttons needed to handle startup. Thus only startup screen will
        /// have the buttons visible.
        /// </summary>
        Startup,

        /// <summary>
        /// A .NET exception occured.
        /// </summary>
        DotNetException,

        /// <summary>
        /// Loading and saving of files.
        /// </summary>
        File,

        /// <summary>
        /// Memory and object life-time diagnostics.
        /// </summary>
        Memory
    }
}
