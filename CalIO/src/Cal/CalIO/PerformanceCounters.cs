using System.Collections.Generic;
using System.Diagnostics;

namespace Cal.CalIO
{
    /// <summary>
    /// Named stopwatches the application keeps for its start-up timings.
    /// </summary>
    public static class PerformanceCounters
    {
        /// <summary>
        /// Must be declared before the fields below. Static initializers run in text order, so
        /// otherwise Add would find it null.
        /// </summary>
        public static readonly Dictionary<string, Stopwatch> AllTimers = new Dictionary<string, Stopwatch>();

        public static readonly Stopwatch AppContextCreate = Add("AppContextCreate");
        public static readonly Stopwatch WindowNew = Add("WindowNew");
        public static readonly Stopwatch MeterConnect = Add("MeterConnect");
        public static readonly Stopwatch SourceConnect = Add("SourceConnect");
        public static readonly Stopwatch DisplayConnect = Add("DisplayConnect");

        /// <summary>
        /// Each watch starts stopped. A repeated name makes Dictionary.Add throw during type
        /// initialization.
        /// </summary>
        private static Stopwatch Add(string name)
        {
            Stopwatch watch = new Stopwatch();
            AllTimers.Add(name, watch);
            return watch;
        }
    }
}
