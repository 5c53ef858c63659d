using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Carries the meter response that a meter event reports.
    /// </summary>
    public class MeterIOEventArgs : EventArgs
    {
        public MeterIOEventArgs(MeterHardwareResponse meter)
        {
            Meter = meter;
        }

        public MeterHardwareResponse Meter { get; private set; }
    }
}
