/*
 * Holds only enumerations: button description source, action agents, chart axis mode, axis type,
 * axis range end, and the commands the application shell can carry out. None has explicit values,
 * so each member's number is its position in the declaration.
 */
using System;
using System.Drawing.Design;
using System.Windows;
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public enum ButtonDescriptionSource
    {
        Static,
        Dynamic
    }

    public enum ActionAgents
    {
        NOAGENT,
        DATASET,
        METER,
        SOURCE,
        DISPLAYACTION,
        WORKFLOW,
        OPTIONS,
        APPLICATION_SHELL,
        LINK,
        Directory
    }

    public enum AxisMode
    {
        Fixed,
        Auto,
        Manual
    }
    public enum AxisType
    {
        Range,
        Category,
        Log
    }
    public enum AxisRangeType
    {
        MinVal,
        MaxVal,
    }

    /// <summary>
    /// Inserting or reordering members here shifts the underlying value of every later member; for
    /// example, moving ExitApplication to the top would give it 0 and push CloseLeftPanel to 1.
    /// </summary>
    public enum ApplicationShellActions
    {
        CloseLeftPanel,
        CloseRightPanel,
        OpenLeftPanel,
        OpenRightPanel,
        OpenPatternWindow,
        OpenMeterPanel,
        OpenMeterInitPanel,
        OpenSourcePanel,
        OpenDisplayPanel,
        OpenDisplayDDCPanel,
        EditCalibration,
        EditCurrentIdentity,
        EditCurrentCalibrator,
        EditCurrentClient,
        EditCurrentLocation,
        EditCurrentDisplaySystem,
        EditCurrentDisplay,
        NewDisplaySystem,
        ShowHelp,
        OpenHelpTopic,
        ShowConfig,
        SET_APP_MODE,
        Set_App_Start_Mode,
        Start_Calibration_Session,
        FindMeter,
        FindMeterUSB,
        FindSource,
        FindDisplay,
        FindClient,
        ExitApplication
    }
}
