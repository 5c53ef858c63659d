using System;

namespace CalUI
{
    /// <summary>
    /// Asks the calibration database window for another mode (the control it shows), in a New or Edit state,
    /// with the object the control is to show and the result of the control that asks.
    /// </summary>
    public class CalibrationModeChangeEventArgs : EventArgs
    {
        public CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode mode)
            : this(mode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage)
        {
        }

        public CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode mode, CalibrationDB_Control_State state, CalibrationDB_Result_Message message)
        {
            NewMode = mode;
            NewState = state;
            ResultMessage = message;
        }

        public CalibrationDB_Window_Mode NewMode { get; set; }

        public CalibrationDB_Control_State NewState { get; set; }

        public CalibrationDB_Result_Message ResultMessage { get; set; }

        /// <summary>
        /// The object the control of the new mode is set to (SetTargetToState), or the one a control hands back
        /// to the mode before it.
        /// </summary>
        public object TargetStateObj { get; set; }
    }
}
