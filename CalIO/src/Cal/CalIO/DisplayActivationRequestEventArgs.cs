using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Carries the display that is asked to be activated.
    /// </summary>
    public class DisplayActivationRequestEventArgs : EventArgs
    {
        public DisplayActivationRequestEventArgs(CalDisplay display)
        {
            Display = display;
        }

        public CalDisplay Display { get; private set; }
    }
}
