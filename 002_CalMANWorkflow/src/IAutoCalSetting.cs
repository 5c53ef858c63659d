/*
 * Auto-calibration setting with cancel and hardware-validity flags that builds an ICalCommand.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public interface IAutoCalSetting
    {
        Boolean IsCancled { get; set; }
        Boolean IsValidHardware {get;}
        ICalCommand GetCommand(AppContext theAppContext, CalContext IO_Context);
    }
}
