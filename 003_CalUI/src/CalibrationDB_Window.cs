using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// The session database window: it shows the control of the mode asked for (session, save, find, identity,
    /// calibrator, client, location, workstation, display) with the application as its DataContext, and
    /// follows the mode changes the controls ask for. LastMode goes back to the mode before, handing it the
    /// object the control gives; CloseMainWindow, or going back from the first mode, closes the window. It is
    /// made once and shown again, so closing only hides it.
    /// </summary>
    public class CalibrationDB_Window : Window
    {
        private readonly Dictionary<CalibrationDB_Window_Mode, IDB_Control> Controls = new Dictionary<CalibrationDB_Window_Mode, IDB_Control>();
        private readonly Stack<CalibrationDB_Window_Mode> Modes = new Stack<CalibrationDB_Window_Mode>();
        private readonly ContentControl ModeContent = new ContentControl();
        private CalMAN_Workflow.AppContext _MainAppContext;

        public CalibrationDB_Window()
        {
            Width = 640;
            Height = 560;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = ModeContent;
        }

        public bool IsOpen { get; private set; }

        public CalMAN_Workflow.AppContext MainAppContext
        {
            get { return _MainAppContext; }
            set
            {
                _MainAppContext = value;
                DataContext = value;
            }
        }

        /// <summary>
        /// Each showing starts with an empty mode stack, so LastMode can never go back into an
        /// earlier run. When the asked mode pushes nothing (UnSet, CloseMainWindow, LastMode, or a
        /// mode with no control), the window is not shown and false is returned.
        /// </summary>
        public bool? ShowDialog(CalibrationModeChangeEventArgs args)
        {
            Modes.Clear();
            ChangeMode(args);
            if (Modes.Count == 0)
                return false;
            // IsOpen is set before the modal call, so a close during the dialog becomes a hide. It
            // is cleared in finally, even if ShowDialog throws, so later closes go through.
            IsOpen = true;
            try
            {
                return ShowDialog();
            }
            finally
            {
                IsOpen = false;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // A close another handler already cancelled is left alone. Outside ShowDialog(args),
            // IsOpen is false and the window really closes.
            if (!e.Cancel && IsOpen)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void ChangeMode(CalibrationModeChangeEventArgs args)
        {
            switch (args.NewMode)
            {
                // UnSet leaves the stack and the shown control as they are.
                case CalibrationDB_Window_Mode.UnSet:
                    return;
                case CalibrationDB_Window_Mode.CloseMainWindow:
                    Modes.Clear();
                    CloseWindow();
                    return;
                case CalibrationDB_Window_Mode.LastMode:
                    // Pops the current mode. The guard keeps Pop from throwing on an empty stack.
                    if (Modes.Count > 0)
                        Modes.Pop();
                    if (Modes.Count == 0)
                    {
                        CloseWindow();
                        return;
                    }
                    // The earlier control is shown again with its own state. It only gets a new
                    // target when the leaving control handed one back.
                    IDB_Control previous = Show(Modes.Peek());
                    if (args.TargetStateObj != null)
                        previous.SetTargetToState(args.TargetStateObj);
                    return;
            }

            IDB_Control control = GetControl(args.NewMode);
            // A mode with no control of its own leaves the current one shown.
            if (control == null)
                return;
            // Controls are cached one per mode, so pushing a mode already on the stack reuses the
            // same instance. Going back to it shows whatever state was set last.
            Modes.Push(args.NewMode);
            Show(args.NewMode);
            control.ControlState = args.NewState;
            control.SetTargetToState(args.TargetStateObj);
        }

        private IDB_Control Show(CalibrationDB_Window_Mode mode)
        {
            IDB_Control control = GetControl(mode);
            ModeContent.Content = control;
            return control;
        }

        private IDB_Control GetControl(CalibrationDB_Window_Mode mode)
        {
            IDB_Control control;
            // The ModeChangeRequest handler is attached only when a control is created, so each
            // control has exactly one subscription.
            if (!Controls.TryGetValue(mode, out control))
            {
                control = CreateControl(mode);
                // A null is not cached, so modes without a control ask CreateControl again each
                // time.
                if (control == null)
                    return null;
                control.ModeChangeRequest += Control_ModeChangeRequest;
                Controls[mode] = control;
            }
            return control;
        }

        private static IDB_Control CreateControl(CalibrationDB_Window_Mode mode)
        {
            switch (mode)
            {
                case CalibrationDB_Window_Mode.StartSession:
                    return new NewEditSession();
                case CalibrationDB_Window_Mode.SaveSession:
                    return new SaveSession();
                case CalibrationDB_Window_Mode.FindSession:
                    return new FindSession();
                case CalibrationDB_Window_Mode.IdentityMode:
                    return new NewEditIdentity();
                case CalibrationDB_Window_Mode.CalibratorMode:
                    return new NewEditCalibrator();
                case CalibrationDB_Window_Mode.ClientMode:
                    return new NewEditClient();
                case CalibrationDB_Window_Mode.LocationMode:
                    return new NewEditClientLocation();
                case CalibrationDB_Window_Mode.WorkstationMode:
                    return new NewEditWorkstation();
                case CalibrationDB_Window_Mode.DisplayMode:
                    return new NewEditDisplays();
            }
            return null;
        }

        private void Control_ModeChangeRequest(object sender, CalibrationModeChangeEventArgs e)
        {
            ChangeMode(e);
        }

        private void CloseWindow()
        {
            // Before the dialog starts, or after it ends, this does nothing; ShowDialog(args) then
            // sees the empty stack and returns false.
            if (IsOpen)
                Hide();
        }
    }
}
