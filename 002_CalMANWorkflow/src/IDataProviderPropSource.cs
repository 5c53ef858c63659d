/*
 * Supplies data providers with app context, report flag, child calibration context and session
 * info, with change notification.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Cal.CalIO;
using Cal.CalDB;

namespace CalMAN_Workflow
{
    public interface IDataProviderPropSource: INotifyPropertyChanged
    {
        AppContext TheAppContext { get; }
        Boolean IsInReport { get; }
        IContextInfo ChildCalContext { get; }

        TemporaryCalibration CalibrationSessionInfo { get; }
    }
}
