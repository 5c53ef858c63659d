/*
 * Gives a bindable view of the active grayscale LUT of a hardware consumer, with one
 * InteractiveLUTPoint for each point whose bit is set in ActiveLUTPoints, keyed by bit index. The
 * set is built once in the constructor and rebuilt whenever the active LUT raises a "LUT" change.
 * Each rebuild disposes the points it replaces and raises LUT, IsLumaOnly and IsLumaActive.
 * Disposal detaches from the LUT and disposes the current points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Cal.CalIO;
using System.Collections;

namespace CalMAN_Workflow
{
    public class InteractiveLUT : INotifyPropertyChanged, IDisposable
    {
        IHardwareConsumer currenthardware;

        public event PropertyChangedEventHandler PropertyChanged;

        private Dictionary<int, InteractiveLUTPoint> currentLut = new Dictionary<int, InteractiveLUTPoint>();

        public InteractiveLUT(IHardwareConsumer hardware)
        {
            if (hardware == null)
            {
                throw new ArgumentNullException("hardware", "hardware cannot be null");
            }

            currenthardware = hardware;

            // The first build runs before subscribing, so a "LUT" change cannot arrive while the
            // first set is being built.
            UpdateLUT();

            currenthardware.DisplayResponse.ActiveGrayscaleLUT.PropertyChanged += new PropertyChangedEventHandler(ActiveGrayscaleLUT_PropertyChanged);
        }

        void ActiveGrayscaleLUT_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "LUT":
                    UpdateLUT();
                    break;
            }
        }

        private void UpdateLUT()
        {
            BitArray activeLUTPoints;
            try
            {
                // If any link in this chain is null, the method returns and keeps the current set
                // of points and raises nothing.
                activeLUTPoints = currenthardware.DisplayResponse.ActiveGrayscaleLUT.ActiveLUTPoints;
            }
            catch (NullReferenceException)
            {
                return;
            }
            
            var newLUT = new Dictionary<int, InteractiveLUTPoint>();
            // Example: active bits [true, false, true] create points keyed 0 and 2, and the bit at
            // index 1 gets no point.
            for (var i = 0; i < activeLUTPoints.Count; i++)
            {
                if (activeLUTPoints[i])
                {
                    newLUT.Add(i, new InteractiveLUTPoint(currenthardware, i));
                }
            }

            // Points from the previous set are disposed so they release their own subscriptions.
            foreach (var oldPoint in currentLut.Values)
            {
                oldPoint.Dispose();
            }
            // The new set is swapped in only after the old points are disposed, so readers of LUT
            // never see disposed points.
            currentLut = newLUT;

            NotifyPropertyChanged("LUT");
            NotifyPropertyChanged("IsLumaOnly");
            NotifyPropertyChanged("IsLumaActive");
        }

        public List<InteractiveLUTPoint> LUT
        {
            get
            {
                // Each read returns a new list copied from the dictionary values.
                return currentLut.Values.ToList();
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsLumaOnly { get { return currenthardware.DisplayResponse.ActiveGrayscaleLUT.IsLumaOnly; } }

        public bool IsLumaActive { get { return currenthardware.DisplayResponse.ActiveGrayscaleLUT.IsLumaActive; } }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The handler is removed and the points disposed only when disposing and when the
                // hardware, its DisplayResponse and the active LUT are all non-null; otherwise the
                // references are just dropped.
                if ((disposing) && currenthardware != null && currenthardware.DisplayResponse != null && currenthardware.DisplayResponse.ActiveGrayscaleLUT != null)
                {
                    currenthardware.DisplayResponse.ActiveGrayscaleLUT.PropertyChanged -= this.ActiveGrayscaleLUT_PropertyChanged;
                    foreach (var interactiveLut in currentLut.Values)
                    {
                        interactiveLut.Dispose();
                    }
                }
                this.currentLut = null;
                this.currenthardware = null;
            }
            disposedValue = true;
        }

        ~InteractiveLUT()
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
