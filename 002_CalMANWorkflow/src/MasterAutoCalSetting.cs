/*
 * Groups the seven auto-calibration settings built for one display and runs the ones that are
 * switched on, in a fixed order. The constructor creates each setting from the same display and
 * options, builds a gamut description, and switches on the settings named by the requested
 * actions. ExecuteAutoCals asks each active, valid setting for a command, enqueues all the
 * commands and marks the final one. It then blocks until that final command signals its wait
 * handle. ActiveCount reports how many settings are switched on.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class MasterAutoCalSetting : INotifyPropertyChanged
    {
        #region Property Methods
        /// <summary>
        /// When true, the final queued command is not marked Last.
        /// </summary>
        public bool SupressFinalMessage
        {
            get; set;
        }

        /// <summary>
        /// Built only in the constructor, from the display's CMS type and point count.
        /// </summary>
        public String GamutDescription
        {
            get;
            private set;
        }

        public CubeAutoCalSetup CubeSetup
        {
            get;
            private set;
        }

        public GrayscaleAutoCalSettings GS_Setup
        {
            get;
            private set;
        }

        public CMS_BasicAutoCalSettings CMS_Basic_Setup
        {
            get;
            private set;
        }

        public CMS_SaturationAutoCalSettings CMS_Saturation_Setup
        {
            get;
            private set;
        }

        public TwoPointAutoCalSettings TwoPoint_Setup
        {
            get;
            private set;
        }

        public CreateICC_Settings ICC_Setup
        {
            get;
            private set;
        }

        public LuminanceAutoCalSettings Luminance_Setup
        {
            get;
            private set;
        }

        public DisplayHardwareResponse Display
        {
            get;
            private set;
        }

        #endregion

        #region Backing Members


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Construcor
        /// <summary>
        /// Throws on a null display or null options. Each action switches its setting on by
        /// clearing IsCancled, and settings without a matching action keep their starting state.
        /// </summary>
        public MasterAutoCalSetting(DisplayActions[] actions, DisplayHardwareResponse display, IOptions options)
        {
            if (display == null)
            {
                throw new ArgumentNullException("display");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            Display = display;

            // The same options instance goes to every setting, so values one setting writes into
            // it, such as cube or grayscale selections, are seen by the others.
            CubeSetup = new CubeAutoCalSetup(display, options);

            GS_Setup = new GrayscaleAutoCalSettings(display, options);

            CMS_Basic_Setup = new CMS_BasicAutoCalSettings(display, options);

            CMS_Saturation_Setup = new CMS_SaturationAutoCalSettings(display, options);

            TwoPoint_Setup = new TwoPointAutoCalSettings(display, options);

            ICC_Setup = new CreateICC_Settings(display, options);

            Luminance_Setup = new LuminanceAutoCalSettings(display, options);

            // The result is the localized style label, the CMS type name, the localized points
            // label and the point count; with no CMS, only the type name is used.
            if (Display.CMS.CMS_Type != CMS_ControlTypes.None)
            {
                GamutDescription = Localizer.LOC("CMS_STYLE") + ": " + Display.CMS.CMS_Type.ToString() + ", " +
                           Localizer.LOC("CMS_POINTS") + ": " + Display.CMS.CMS_Points.ToString();
            }
            else
            {
                GamutDescription = Display.CMS.CMS_Type.ToString();
            }

            actions.ForEach(delegate(DisplayActions setting) { ActivateSettings(setting); });
        }
        #endregion
      /// <summary>
      /// Action values not listed here are ignored.
      /// </summary>
      private void ActivateSettings(DisplayActions request)
        {

            switch (request)
            {
                case DisplayActions.SET_CUTS_AND_GAINS:
                    TwoPoint_Setup.IsCancled = false;
                    break;


                case DisplayActions.SETALLGRAYSCALE:
                    GS_Setup.IsCancled = false;
                    break;

                case DisplayActions.SETALLGAMUT:
                    CMS_Basic_Setup.IsCancled = false;
                    break;

                case DisplayActions.SETALLGAMUT_SAT:
                    CMS_Saturation_Setup.IsCancled = false;
                    break;

                case DisplayActions.SETALLCUBE:
                    CubeSetup.IsCancled = false;
                    break;

                case DisplayActions.SET_LUMINANCE:
                    Luminance_Setup.IsCancled = false;
                    break;

                case DisplayActions.CREATE_ICC:
                    ICC_Setup.IsCancled = false;
                    break;
            }
        }


        /// <summary>
        /// Builds commands in this order: two-point, luminance, grayscale, luminance again when
        /// needed, basic CMS, saturation CMS, cube, then ICC. A setting contributes only when it is
        /// switched on and reports valid hardware, and null commands are dropped. Returns true at
        /// once when nothing was queued; otherwise it waits for the last queued command and returns
        /// false only if that command was cancelled.
        /// </summary>
        public bool ExecuteAutoCals(AppContext theAppContext, CalContext IO_Context)
        {
            if (theAppContext == null)
            {
                throw new ArgumentNullException("theAppContext");
            }

            if (IO_Context == null)
            {
                throw new ArgumentNullException("IO_Context");
            }

            bool shouldReReadLum = false;

            if (!TwoPoint_Setup.IsValidHardware && !GS_Setup.IsCancled)
            {
                //This tells the app to re-read luminance aftet the GS, it was not known at the point where
                //we decide if luminance should be read.
                shouldReReadLum = true;
            }

            ICalCommand commandToQueue = null;

            List<ICalCommand> commandsToQueue = new List<ICalCommand>();

            // build all the commands
            if (!TwoPoint_Setup.IsCancled && TwoPoint_Setup.IsValidHardware)
            {
                commandToQueue = TwoPoint_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }

            if (!Luminance_Setup.IsCancled && Luminance_Setup.IsValidHardware)
            {
                commandToQueue = Luminance_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }

            if (!GS_Setup.IsCancled && GS_Setup.IsValidHardware)
            {
                commandToQueue = GS_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }


            if (!Luminance_Setup.IsCancled && Luminance_Setup.IsValidHardware)
            {
                //If we were capturing Lum after the GS, we built the command above, and are ignoring any existing luminace targets.
                //Now, here we're improving the grayscale target, but since we can't alter the Luminance Command, we need to recreate it
                //with the new settings.
                if (shouldReReadLum)
                {
                    // In this case two luminance commands are queued, one before grayscale and one
                    // after it.
                    commandToQueue = Luminance_Setup.GetCommand(theAppContext, IO_Context);
                    if (commandToQueue != null)
                    {
                        commandsToQueue.Add(commandToQueue);
                    }
                }
            }


            if (!CMS_Basic_Setup.IsCancled && CMS_Basic_Setup.IsValidHardware)
            {
                commandToQueue = CMS_Basic_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }

            if (!CMS_Saturation_Setup.IsCancled && CMS_Saturation_Setup.IsValidHardware)
            {
                commandToQueue = CMS_Saturation_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }
            
            if (!CubeSetup.IsCancled && CubeSetup.IsValidHardware)
            {
                // A simulated cube runs only when its output path is valid.
                if (!Display.IsSimulated_Cube || Display.OutputPathIsValid)
                {
                    commandToQueue = CubeSetup.GetCommand(theAppContext, IO_Context);
                    if (commandToQueue != null)
                    {
                        commandsToQueue.Add(commandToQueue);
                    }
                }
            }
            
            if (!ICC_Setup.IsCancled && ICC_Setup.IsValidHardware)
            {
                commandToQueue = ICC_Setup.GetCommand(theAppContext, IO_Context);
                if (commandToQueue != null)
                {
                    commandsToQueue.Add(commandToQueue);
                }
            }

            // queue up the commands
            foreach(var command in commandsToQueue)
            {
                if (command != null)
                {
                    commandToQueue = command;
                    commandToQueue.IsLastCommand = CalCommandOrderPosition.First;
                    IOManager.Instance.EnqueueSyncCommand(command);
                }
            }

            // Last is set after that command has already been enqueued, so the change is made on
            // the queued object itself.
            if (commandToQueue != null && !SupressFinalMessage)
            {
                commandToQueue.IsLastCommand = CalCommandOrderPosition.Last;
            }

            if (commandToQueue != null)
            {
                // Blocks the calling thread until the last command signals; earlier commands are
                // not waited on one by one.
                commandToQueue.WaitHandle.WaitOne();
                if (commandToQueue.WasCancled)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Counts the settings that are switched on, whatever their IsValidHardware, so the count
        /// can exceed the number of commands ExecuteAutoCals queues.
        /// </summary>
        public Int32 ActiveCount
        {
            get
            {
                Int32 count = 0;
                if (!CubeSetup.IsCancled)
                {
                    count++;
                }
                if (!GS_Setup.IsCancled)
                {
                    count++;
                }
                if (!CMS_Basic_Setup.IsCancled)
                {
                    count++;
                }
                if (!CMS_Saturation_Setup.IsCancled)
                {
                    count++;
                }
                if (!TwoPoint_Setup.IsCancled)
                {
                    count++;
                }
                if (!ICC_Setup.IsCancled)
                {
                    count++;
                }
                if (!Luminance_Setup.IsCancled)
                {
                    count++;
                }

                return count;
            }
        }


        #region Utility Methods

        protected void OnPropertyChanged(string propertyName){
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
