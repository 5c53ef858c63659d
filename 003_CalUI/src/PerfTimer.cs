/*
 * Holds a single process-wide Stopwatch for timing startup. It is reached through a lazily created
 * instance guarded by double-checked locking.
 */
using System.Diagnostics;


namespace CalUI
{
    public class PerfTimer
    {

        /// <summary>
        /// Created stopped; callers start and read it, and readonly stops the field from being
        /// replaced though the Stopwatch itself can still be started or reset.
        /// </summary>
        public readonly Stopwatch StartupTimer = new Stopwatch();

        private static volatile PerfTimer _Instance;
        private static object instanceLocker = new object();
        private PerfTimer()
        {}

        public static PerfTimer Instance
        {
            get
            {
                // The unlocked check skips the lock once the instance exists, volatile makes that
                // read see a fully created object, and the second check inside the lock stops two
                // threads from each creating one.
                if (_Instance == null)
                { 
                    lock(instanceLocker)
                    {
                        if (_Instance == null)
                        {
                            _Instance = new PerfTimer();                      
                        }
                    }
                }
                return _Instance;
            }
        }

    }
}
