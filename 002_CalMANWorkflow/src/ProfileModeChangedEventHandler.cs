/*
 * Handler signature for profile mode changes, carrying ProfileModeChangedEventArgs.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public delegate void ProfileModeChangedEventHandler(Object sender, ProfileModeChangedEventArgs e);
}
