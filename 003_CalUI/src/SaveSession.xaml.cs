/*
 * Offers the end-of-session choices: save and view the report, save and start a new session, save
 * and exit, edit the session, or cancel. Each save path calls SaveActiveCal and moves on only when
 * it returns true, and navigation is requested through ModeChangeRequest.
 */
using Cal.CalDB;

using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

using System;

using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for SaveSession.xaml
  /// </summary>
  public partial class SaveSession : UserControl, IDB_Control
  {

    public event CalibrationModeChangeHandler ModeChangeRequest;

    public SaveSession()
    {
      this.InitializeComponent();
    }

    private void Save_And_View_Report(object sender, RoutedEventArgs e)
    {
      // This handler expects a Window1VM data context, while the other save handlers expect an
      // AppContext. With any other context it does nothing.
      if (this.DataContext is Window1VM pv)
      {
          if (pv.SaveActiveCal())
          {
            // The report mode is set before the close request, so the main window shows the report
            // when it regains focus.
            pv.CurrentWindowMode = WindowDisplayModes.Report;

            // close this, returning focus to main app window which shows report
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage);
          }
      }
    }

    private void Save_And_Start_NewSession(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is AppContext pv)
        {
            if (pv.SaveActiveCal())
            {
                this.OnModeChangeRequest(CalibrationDB_Window_Mode.StartSession, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage);
            }
        }
    }

    private void Cancel(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage);
    }
    
    /// <summary>
    /// This control is always in the New state, and assigned values are ignored.
    /// </summary>
    public CalibrationDB_Control_State ControlState
    {
      get
      { 
        return CalibrationDB_Control_State.New;
      }
      set
      {
      }
    }

    private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Control_State newState, CalibrationDB_Result_Message message)
    {
      if(this.ModeChangeRequest != null)
      {
        this.ModeChangeRequest(this, new CalibrationModeChangeEventArgs(newMode, newState, message));
      }
    }

    private void EditSession(object sender, RoutedEventArgs e)
    {
      // Asks for the session screen in the Edit state rather than New.
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.StartSession, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage);
    }

    /// <summary>
    /// This control takes no state from sub-screens.
    /// </summary>
    public void SetTargetToState(object state)
    {
    }

    private void Save_And_Exit(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is AppContext pv)
      {
        if (pv.SaveActiveCal())
        {
          // The application shuts down only after the save succeeds.
          Application.Current.Shutdown();
        }
      }
    }
  }
}
