/*
 * Turns a semicolon-separated action string into queued app actions, and picks a button image for
 * a single command string. PerfomButtonAction splits the string and wraps each part in a
 * DecodedAppAction; all parts share one container and context. It hands them in order to
 * AppActionQueue, with first and last callbacks that set and clear the button's InAction flag.
 * PerformAction takes the same path with a fresh container and no button. GetDefaultImagePath
 * decodes a command without contexts and maps its agent and command enum to one of the workflow's
 * named images, falling back to the default button image.
 */
using System;
using System.Threading;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class AppActions : ActionBase
    {
        /// <summary>
        /// Enque AppAction from string (no callback or context object for actions of these type)
        /// </summary>
        /// <param name="actionString"></param>
        /// <param name="theAppContext"></param>
        /// <param name="IO_Context"></param>
        public static void PerformAction(string actionString, AppContext theAppContext, CalContext IO_Context)
        {
            // A fresh container per call means a cancel among one string's actions never skips the
            // actions of another call.
            AppActionContainer container = new AppActionContainer();

            // With no button, both bracketing callbacks do nothing.
            PerfomButtonAction(actionString, container, theAppContext, IO_Context, null);
        }

        /// <summary>
        /// Build app action command collection from given action command string
        /// </summary>
        /// <param name="actionString"></param>
        /// <param name="actionContainer"></param>
        /// <param name="theAppContext"></param>
        /// <param name="IO_Context"></param>
        /// <param name="button"></param>
        public static void PerfomButtonAction(string actionString, AppActionContainer actionContainer, AppContext theAppContext, CalContext IO_Context, ActionButtonWindow button)
        {
            string[] del = new string[] { ";" };

            if (!string.IsNullOrEmpty(actionString))
            {
                // Empty pieces are dropped, so "A;;B;" gives [A, B] and lastIndex 1; a string of
                // only semicolons gives no pieces, and nothing is queued.
                string[] actions = actionString.Split(del, StringSplitOptions.RemoveEmptyEntries);
                int lastIndex = actions.Length - 1;
                DecodedAppAction working = null;

                if (actions.Length > 0)
                {
                    // A leading no-op meter action carries the callback that marks the button
                    // busy, so the flag is set when the queue runs that action, not when the
                    // string is split.
                    working = new DecodedAppAction("METER.NOACTION", actionContainer, theAppContext, IO_Context, delegate
                    {
                        if (button != null)
                        {
                            button.InAction = true;
                        }
                    });

                    AppActionQueue.Instance.EnqueueSyncCommand(working);

                    // Middle actions get no callback; the loop stops before lastIndex so that the
                    // last action can carry its own. With one action, the loop body never runs.
                    for (int i = 0; i < lastIndex; i++)
                    {
                        working = new DecodedAppAction(actions[i], actionContainer, theAppContext, IO_Context, null);
                        AppActionQueue.Instance.EnqueueSyncCommand(working);
                    }

                    // The callback of the last action clears the busy flag. Callbacks also run for
                    // actions that are skipped, failed, dropped or cleared from the queue, so the
                    // flag is reset in those cases too.
                    working = new DecodedAppAction(actions[lastIndex], actionContainer, theAppContext, IO_Context, delegate
                    {
                        if (button != null)
                        {
                            button.InAction = false;
                        }
                    });

                    AppActionQueue.Instance.EnqueueSyncCommand(working);
                }
            }
        }

        public static WorkflowImage GetDefaultImagePath(string commandString, WorkflowBase currentWorkflow)
        {
            // Any command that does not decode to one of the listed agents and commands keeps this
            // image.
            WorkflowImage defaultImage = currentWorkflow.NamedImages.BUTTON_DEFAULT;
            // Only Agent and Command are read here, so decoding needs no contexts or callback.
            DecodedAppAction decoded = new DecodedAppAction(commandString, (AppContext)null, (CalContext)null, (SendOrPostCallback)null);

            switch (decoded.Agent)
            {
                case ActionAgents.METER:
                    MeterActions meterAction;

                    // Command text that is not a MeterActions name leaves the default image.
                    if (Utility.EnumTryParse<MeterActions>(decoded.Command, out meterAction))
                    {
                        switch (meterAction)
                        {
                            // These three meter commands keep the default button image, as do any
                            // meter commands not listed here.
                            case MeterActions.READGAMUTLUMINANCE:
                                break;

                            case MeterActions.READGAMUTSATURATION:
                                break;

                            case MeterActions.READCOLORCHECKER:
                                break;

                            case MeterActions.READALL:
                                defaultImage = currentWorkflow.NamedImages.METER_READALL;
                                break;

                            case MeterActions.READGAMUT:
                                defaultImage = currentWorkflow.NamedImages.METER_READGAMUT;
                                break;

                            case MeterActions.READGRAYSCALE:
                                defaultImage = currentWorkflow.NamedImages.METER_READGRAYSCALE;
                                break;

                            case MeterActions.READSPECTRUM:
                                defaultImage = currentWorkflow.NamedImages.METER_READGRAYSCALE;
                                break;

                            case MeterActions.READCONTINUOUS:
                                defaultImage = currentWorkflow.NamedImages.METER_READCONTINUOUS;
                                break;

                            case MeterActions.READSINGLE:
                                defaultImage = currentWorkflow.NamedImages.METER_READSINGLE;
                                break;

                            case MeterActions.READSINGLEGRAYSCALE:
                                defaultImage = currentWorkflow.NamedImages.METER_READSINGLEGRAYSCALE;
                                break;

                            case MeterActions.READSINGLEGAMUT:
                                defaultImage = currentWorkflow.NamedImages.METER_READSINGLEGAMUT;
                                break;

                            case MeterActions.READSINGLESPECTRUM:
                                defaultImage = currentWorkflow.NamedImages.METER_READSINGLEGAMUT;
                                break;

                            case MeterActions.STOP:
                                defaultImage = currentWorkflow.NamedImages.METER_STOP;
                                break;
                        }
                    }
                    
                    break;
                // Only next, previous and layout help get their own images; all other workflow
                // commands keep the default.
                case ActionAgents.WORKFLOW:
                    WorkflowActions workflowAction;

                    if (Utility.EnumTryParse<WorkflowActions>(decoded.Command, out workflowAction))
                    {
                        switch (workflowAction)
                        {
                            case WorkflowActions.NEXT:
                                defaultImage = currentWorkflow.NamedImages.WORKFLOW_NEXT;
                                break;
                            case WorkflowActions.PREVIOUS:
                                defaultImage = currentWorkflow.NamedImages.WORKFLOW_PREVIOUS;
                                break;
                            case WorkflowActions.GET_LAYOUT_HELP:
                                defaultImage = currentWorkflow.NamedImages.HELP;
                                break;
                        }
                    }

                    break;
                case ActionAgents.DISPLAYACTION:
                    DisplayActions displayAction;

                    if (Utility.EnumTryParse<DisplayActions>(decoded.Command, out displayAction))
                    {
                        switch (displayAction)
                        {
                            case DisplayActions.COMMITDISPLAYCONTROLS:
                                defaultImage = currentWorkflow.NamedImages.DISPLAY_COMMIT;
                                break;
                            // These bulk set, send and auto-calibrate commands all share the
                            // auto-cal image.
                            case DisplayActions.SETALLGRAYSCALE:
                            case DisplayActions.SETALLGAMUT:
                            case DisplayActions.SETALLCUBE:
                            case DisplayActions.AUTO_CAL_CURRENT:
                            case DisplayActions.SENDGRAYSCALEDATA:
                            case DisplayActions.SENDGAMUTDATA:
                                defaultImage = currentWorkflow.NamedImages.DISPLAY_AUTOCAL;
                                break;
                        }
                    }
                    break;
            }

            // Agents other than meter, workflow and display always get the default image.
            return defaultImage;
        }
    }
}
