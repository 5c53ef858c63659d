/*
 * Wraps an application context and a calibration context for a data-field provider, and captures
 * the application's active calibration session when constructed. All three properties are set only
 * by the constructor, and IsInReport always reports false.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using Cal.CalIO;

    public class BasicDataFieldProviderSource : IDataProviderPropSource, INotifyPropertyChanged
    {
        public BasicDataFieldProviderSource(AppContext appContext, CalContext calData)
        {
            TheAppContext = appContext;
            ChildCalContext = calData;
            // Read once here, so a session that becomes active later is not reflected in
            // CalibrationSessionInfo.
            CalibrationSessionInfo = appContext.ActiveCalibrationSession;
        }

        #region Properties
        public AppContext TheAppContext { get; private set; }
        public Boolean IsInReport { get { return false; } }
        public IContextInfo ChildCalContext { get; private set; }
        public Cal.CalDB.TemporaryCalibration CalibrationSessionInfo { get; private set; }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
