using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A connected meter: readings through the current profile, its modes and its profiles.
    /// </summary>
    public class CalMeter : INotifyPropertyChanged
    {
        private readonly IMeterDevice device;
        private readonly List<MeterProfile> profiles = new List<MeterProfile>();
        private MeterProfile currentProfile;
        private MeterMode meterMode;

        public CalMeter(IMeterDevice device)
        {
            this.device = device;
            SupportedMeterModes = new MeterMode[] { new MeterMode() { Value = 0, Key = "DEFAULT", Name = "Default" } };
            meterMode = SupportedMeterModes[0];
            currentProfile = new MeterProfile("Passive", meterMode, true);
            profiles.Add(currentProfile);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string MeterSerial
        {
            get { return device.Serial; }
        }

        public bool IsSimulated
        {
            get { return device.IsSimulated; }
        }

        public bool IsSpectrometer
        {
            get { return device.IsSpectrometer; }
        }

        /// <summary>
        /// Ready once a reading can be taken.
        /// </summary>
        public bool IsReady
        {
            get { return true; }
        }

        public MeterMode[] SupportedMeterModes { get; private set; }

        public MeterMode MeterMode
        {
            get { return meterMode; }
            set
            {
                meterMode = value;
                OnPropertyChanged("MeterMode");
            }
        }

        public MeterProfile[] AvailableProfiles
        {
            get { return profiles.ToArray(); }
        }

        public MeterProfile CurrentProfile
        {
            get { return currentProfile; }
            set
            {
                if (currentProfile != value)
                {
                    currentProfile = value;
                    OnPropertyChanged("CurrentProfile");
                }
            }
        }

        public MeterProfile AddProfile(string name)
        {
            MeterProfile profile = new MeterProfile(name, MeterMode, false);
            profiles.Add(profile);
            OnPropertyChanged("AvailableProfiles");
            return profile;
        }

        /// <summary>
        /// The passive profile stays; the current one falls back to it.
        /// </summary>
        public void RemoveCurrentProfile()
        {
            if (!currentProfile.IsPassive)
            {
                profiles.Remove(currentProfile);
                OnPropertyChanged("AvailableProfiles");
                CurrentProfile = profiles.First(profile => profile.IsPassive);
            }
        }

        /// <summary>
        /// The meter's own offset read; a meter that needs none keeps its readings.
        /// </summary>
        public void DoDarkCalibration(bool prompt, bool wait)
        {
            if (DarkReadingTaken != null)
            {
                DarkReadingTaken(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts the meter again: its dark reading.
        /// </summary>
        public void Initialize(bool prompt, bool wait)
        {
            DoDarkCalibration(prompt, wait);
        }

        public event EventHandler DarkReadingTaken;

        /// <summary>
        /// The meter's picture, in the images folder the loader names.
        /// </summary>
        public string ImagePath
        {
            get { return "Meter.png"; }
        }

        /// <summary>
        /// Minutes between dark readings; 0 takes none on a timer.
        /// </summary>
        public double ReCalibration { get; set; }

        /// <summary>
        /// One reading, X, Y and Z, through the current profile.
        /// </summary>
        public double[] Read()
        {
            OnRead(ReadStarting);
            try
            {
                double[] xyz = device.ReadXYZ();
                return currentProfile.IsPassive ? xyz : currentProfile.Matrix.Apply(xyz);
            }
            finally
            {
                OnRead(ReadEnded);
            }
        }

        public event EventHandler ReadStarting;

        public event EventHandler ReadEnded;

        private void OnRead(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
