/*
 * Wraps a CMS_ControlNode so a view can bind to it, exposing hue, saturation and luminance with
 * their enabled and dirty flags, the node's color and HSL description. Every change name the node
 * raises is passed on unchanged. Step sizes come from the hardware context's display response and
 * fall back to 1 when reading them throws. Dispose detaches from the node and drops both
 * references.
 */
using System;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class Interactive_HSL_CMS_ControlNode : IDisposable, INotifyPropertyChanged
    {
        IHardwareConsumer context;
        CMS_ControlNode _Node;
        public Interactive_HSL_CMS_ControlNode(CMS_ControlNode node, IHardwareConsumer ioContext)
        {
            _Node = node;
            context = ioContext;
            // The handler subscribed here is the one Dispose removes; until then the node keeps a
            // reference to this wrapper.
            _Node.PropertyChanged += new PropertyChangedEventHandler(_Node_PropertyChanged);
        }

        void _Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        #region Public Properties
        public CMS_HSL_Description HSL_Info
        {
            get
            {
                return _Node.CMS_Info.HSL_CMS;
            }
        }
        public bool IsHueEnabled
        {
            get { return _Node.HueEnabled; }
        }
        public double Hue
        {
            get
            {
                return _Node.Hue;
            }
            set
            {
                // The node is written only when the value differs, so an equal value raises no
                // change from the node.
                if (_Node.Hue != value)
                {
                    _Node.Hue = value;
                }
            }
        }

        public bool IsSaturationEnabled
        {
            get { return _Node.SaturationEnabled; }
        }
        public double Saturation
        {
            get
            {
                return _Node.Saturation;
            }
            set
            {
                if (_Node.Saturation != value)
                {
                    _Node.Saturation = value;
                }
            }
        }

        public bool IsLuminanceEnabled
        {
            get { return _Node.LuminanceEnabled; }
        }
        public double Luminance
        {
            get
            {
                return _Node.Luminance;
            }
            set
            {
                if (value != _Node.Luminance)
                {
                    _Node.Luminance = value;
                }
            }
        }

        public bool IsHueDirty
        {
            get { return _Node.IsHueDirty; }
        }

        public bool IsLuminanceDirty
        {
            get { return _Node.IsLuminanceDirty; }
        }

        public bool IsSaturationDirty
        {
            get { return _Node.IsSaturationDirty; }
        }

        public GamutColor Color { get { return _Node.Color; } }

        public double StepSize
        {
            get
            {
                // Any exception while reading, including a null context or DisplayResponse,
                // returns a step of 1.
                try { return context.DisplayResponse.CMS_StepSize; }
                catch { return 1; }
            }
        }

        public double NativeStepSize
        {
            get
            {
                // Uses the same fallback of 1 as StepSize when reading fails.
                try { return context.DisplayResponse.CMS_NativeStepSize; }
                catch { return 1; }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(name));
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
                    // Only explicit disposal detaches from the node; the finalizer path just
                    // clears the references.
                    _Node.PropertyChanged -= _Node_PropertyChanged;
                }
                // After this, every property throws because the node reference is null.
                _Node = null;
                context = null;
            }
            disposedValue = true;
        }

        ~Interactive_HSL_CMS_ControlNode()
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
