/*
 * Binds to one entry of the active grayscale LUT, found by its bit level, and exposes that entry's
 * channel values, dirty flags, enabled flags and point info. Each property indexes
 * ActiveGrayscaleLUT.LUT again on every access instead of holding the entry, so it always uses
 * whatever entry is stored under that key. Change names raised by the entry are passed on
 * unchanged, so a binding updates only when its property name here matches the name the entry
 * raises. Changes to Is8Bit or IsVideoLevels in the hardware options raise BitLevelString, because
 * its text depends on them. Dispose removes both subscriptions.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class InteractiveLUTPoint : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Fixed in the constructor; this is the key into the active LUT for every property.
        /// </summary>
        int _BitLevel;
        IHardwareConsumer currentHardware;

        public event PropertyChangedEventHandler PropertyChanged;

        public InteractiveLUTPoint(IHardwareConsumer hardware, int bitLevel)
        {
            // The cast requires the hardware's Options to implement INotifyPropertyChanged;
            // otherwise the constructor throws.
            this.currentHardware = hardware;
            ((INotifyPropertyChanged)currentHardware.Options).PropertyChanged += new PropertyChangedEventHandler(OptionsVM_PropertyChanged);
            // Must be set before the next line, which looks up the LUT entry through BitLevel.
            _BitLevel = bitLevel;
            currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].PropertyChanged += new PropertyChangedEventHandler(InteractiveLUTPoint_PropertyChanged);
            // These notifications are raised from inside the constructor, before a caller could
            // have attached a handler.
            NotifyPropertyChanged("Red");
            NotifyPropertyChanged("Green");
            NotifyPropertyChanged("Blue");
        }

        private void OptionsVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two option changes affect the percent text, so any other option change is
            // ignored.
            if (e.PropertyName == "Is8Bit" || e.PropertyName == "IsVideoLevels")
            {
                NotifyPropertyChanged("BitLevelString");
            }
        }

        private void InteractiveLUTPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The entry's change name is raised as-is from this object, with no mapping.
            NotifyPropertyChanged(e.PropertyName);
        }

        public int BitLevel { get { return _BitLevel; } }

        /// <summary>
        /// The percent is computed from the bit level and the current 8-bit and video-levels
        /// options, then formatted with the default ToString.
        /// </summary>
        public string BitLevelString { get { return Utility.GetPercentRoundedFromBit(BitLevel, currentHardware.Options.Is8Bit, currentHardware.Options.IsVideoLevels).ToString(); } }


        public ILUT_PointInfo RGB_Info
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].RGB_Info;
            }
        }

        public ILUT_PointInfo Luma_Info
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Luma_Info;
            }
        }

        #region Red Related Properties
        public double Red
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Red;
            }
            set
            {
                // Writes on every set with no equality check; any notification the entry raises
                // comes back through InteractiveLUTPoint_PropertyChanged.
                currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Red = value;
            }
        }

        public bool IsRedDirty { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].IsRedDirty; } }

        public bool IsRedEnabled { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].RedEnabled; } }
        #endregion
        #region Green Related Properties
        public double Green
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Green;
            }
            set
            {
                currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Green = value;
            }
        }

        public bool IsGreenDirty { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].IsGreenDirty; } }

        public bool IsGreenEnabled { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].GreenEnabled; } }
        #endregion
        #region Blue Related Properties
        public double Blue
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Blue;
            }
            set
            {
                currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Blue = value;
            }
        }

        public bool IsBlueDirty { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].IsBlueDirty; } }
        
        public bool IsBlueEnabled { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].BlueEnabled; } }
        #endregion
        #region Luma Related Properties
        public double Luma
        {
            get
            {
                return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Luma;
            }
            set
            {
                currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].Luma = value;
            }
        }

        public bool IsLumaDirty { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].IsLumaDirty; } }

        public bool IsLumaEnabled { get { return currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].LumaEnabled; } }
        #endregion

        #region Helper Functions

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ((INotifyPropertyChanged)currentHardware.Options).PropertyChanged -= this.OptionsVM_PropertyChanged;
                    // The entry may have been removed from the LUT since construction, so the key
                    // is checked before the indexer is used to detach the handler.
                    if (currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT.Keys.Contains(BitLevel))
                    {
                        currentHardware.DisplayResponse.ActiveGrayscaleLUT.LUT[BitLevel].PropertyChanged -= this.InteractiveLUTPoint_PropertyChanged;
                    }
                }
                // Dropping the hardware reference makes any later property read throw, so a
                // disposed point must not be read.
                this.currentHardware = null;
            }
            disposedValue = true;
        }

        ~InteractiveLUTPoint()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
