/*
 * Bundles an application context, a calibration context and the app's active calibration session
 * into one data-provider property source. All three are fixed when the object is built. IsInReport
 * is always false, and PropertyChanged is raised only through OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using Cal.CalIO;
using Cal.CalDB;

namespace CalMAN_Workflow
{
    public class BasicDataFieldProviderSource : IDataProviderPropSource, INotifyPropertyChanged
    {
        public BasicDataFieldProviderSource(AppContext appContext, CalContext calData)
        {
            TheAppContext = appContext;
            ChildCalContext = calData;
            // The session is read once here, so a later change to the app's active session does
            // not show through this object.
            CalibrationSessionInfo = appContext.ActiveCalibrationSession;
        }

        public AppContext TheAppContext
        {
            get;
            private set;
        }

        public bool IsInReport
        {
            get
            {
                return false;
            }
        }

        public IContextInfo ChildCalContext
        {
            get;
            private set;
        }

        public TemporaryCalibration CalibrationSessionInfo
        {
            get;
            private set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first so that a subscriber removed between the null check and
            // the call cannot make the call throw.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
           
        }
    }
}
