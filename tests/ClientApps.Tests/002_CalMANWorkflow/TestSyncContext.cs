using System;
using System.Collections.Generic;
using System.Threading;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests' UI thread: work sent or posted to it runs at once on the caller's thread, and
    /// what it throws is kept in Errors instead of ending the test run.
    /// </summary>
    public class TestSyncContext : SynchronizationContext
    {
        public readonly List<Exception> Errors = new List<Exception>();

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                lock (Errors)
                {
                    Errors.Add(ex);
                }
            }
        }
    }
}
