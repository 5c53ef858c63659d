/*
 * Contract for database controls: mode-change request event, New/Edit state, and setting target
 * state.
 */
using System.Windows.Controls;
using System.Windows;

namespace CalUI
{
    interface IDB_Control
    {
        event CalibrationModeChangeHandler ModeChangeRequest;
        CalibrationDB_Control_State ControlState { get; set; }
        void SetTargetToState(object state);
        
    }
}
