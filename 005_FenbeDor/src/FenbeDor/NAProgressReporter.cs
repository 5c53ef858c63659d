using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// The reporter that the document library's export calls take; a subclass receives the
    /// progress through setProgress.
    /// </summary>
    internal class NAProgressReporter : NProgressReporter
    {
    }
}
