namespace CalMAN_Workflow
{
    using System;
    using Cal.CalIO;
    using CalBinding;
    using System.Windows;

    /// <summary>
    /// This class is used to send interop event info about the ProfileMode being changed to Auto/Manual - triggered by the "AllowedComPortChanged" Change Event
    /// </summary>
    public class ProfileModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The New mode setting for the profile
        /// </summary>
        public MeterMode NewMode { get; private set; }

        /// <summary>
        /// The mode is fixed at construction and only exposed through a private setter, so handlers
        /// see the value as it was when the event was raised.
        /// </summary>
        public ProfileModeChangedEventArgs(MeterMode newMode)
        {
            this.NewMode = newMode;
        }
    }
}
