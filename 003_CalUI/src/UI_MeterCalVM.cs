/*
 * View model for the meter calibration screen. At construction it finds the folder of the images
 * XML. It shows the image of the current target's meter from that folder, and runs an asynchronous
 * meter calibration on the current IO context, keeping NotCalibrating false while a command is
 * pending.
 */
using System;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;
using System.Windows.Media.Imaging;
using System.IO;

namespace CalUI
{
    public class UI_MeterCalVM : UI_HardwareVMBase
    {
        /// <summary>
        /// Folder that holds the images XML; empty if it could not be found.
        /// </summary>
        protected string imagesFolderPath;

       public UI_MeterCalVM(AppContext appContext)
            : base(appContext)
        {
            // Any failure reading ImagesXmlPath or building the FileInfo, including a null or
            // invalid path, leaves the folder empty instead of failing construction.
            try
            {
                FileInfo theImagesFilePath = new FileInfo(MainAppContext.ConfigManager.LoaderFileInfo.ImagesXmlPath);
                this.imagesFolderPath = theImagesFilePath.DirectoryName;
            }
            catch
            {
                this.imagesFolderPath = "";
            }
        }
        public BitmapImage InitImage
        {
            get
            {
                // Builds a new bitmap on each read, from the folder joined with the meter's
                // ImagePath. With an empty folder, Path.Combine returns ImagePath alone, which
                // must then be an absolute URI for the Uri constructor. Uses the HardwareTarget
                // property, so it follows the scope.
                BitmapImage bitmap = new BitmapImage(new Uri(System.IO.Path.Combine(this.imagesFolderPath, this.HardwareTarget.MeterResponse.Meter.ImagePath)));
                return (bitmap);
            }
        }
        #region Protected Properties
        /// <summary>
        /// Starts true, meaning no calibration is running.
        /// </summary>
        private bool _NotCalibrating=true;
        #endregion Protected Properties
        #region ViewModel Properties
        public bool NotCalibrating
        {
            get
            {
                return _NotCalibrating;
            }
            set
            {
                if (_NotCalibrating != value)
                {
                    _NotCalibrating = value;
                    OnPropertyChanged("NotCalibrating");
                }
            }
        }
        #endregion ViewModel Properties

        #region UI Methods
        /// <summary>
        /// Clears NotCalibrating before the command is sent. CalibrationComplete sets it back, or
        /// it is set back at once when no command is sent.
        /// </summary>
        public void Calibrate()
        {
            this.NotCalibrating = false;
            
            MeterCommand meterCal = new MeterCommand(RunType.ASYNCHRONOUS, MeterCommandTypes.MeterCalibrate);
            // This local hides the HardwareTarget property. The meter comes from CurrentIOContext
            // whatever the ContextScope, and only when that context is a CalContext.
            MeterHardwareResponse HardwareTarget = null;
            CalContext calFlow = CurrentIOContext as CalContext;
            if (calFlow != null)
            {
                HardwareTarget = calFlow.MeterResponse;
            }

            if (HardwareTarget != null)
            {
                // The callback passed to the command ignores its argument and calls
                // CalibrationComplete.
                ContextIOCommand calComm = new ContextIOCommand(meterCal, calFlow, (new System.Threading.SendOrPostCallback(param0 => { CalibrationComplete(); })), null);
                IOManager.Instance.ExecuteAsyncCommand(calComm);
            }
            else
            {
                this.NotCalibrating = true;
            }
        }
        #endregion UI Methods

        #region Private Methods
        private void CalibrationComplete()
        {
            this.NotCalibrating = true;
        }
        #endregion Private Methods
    }
}
