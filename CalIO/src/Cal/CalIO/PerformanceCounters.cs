using System.Collections.Generic;
using System.Diagnostics;

namespace Cal.CalIO
{
    /// <summary>
    /// Named stopwatches the application keeps for its start-up timings.
    /// </summary>
    public static class PerformanceCounters
    {
        public static readonly Dictionary<string, Stopwatch> AllTimers = new Dictionary<string, Stopwatch>();
    }
}
