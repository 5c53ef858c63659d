/*
 * Abstract base that wraps a DynamicControl so a view can bind to it, exposing the control's
 * fields as properties and relaying its change notifications. The control's Value and IsDirty
 * changes come out as ControlValue and ValueIsDirty. Any other change name is relayed only when
 * this object's runtime type has a public property of that exact name. Subclasses provide the
 * visuals through GetVisuals, and Dispose detaches the handler from the control.
 */
using System;
using System.Linq;
using System.Reflection;
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public abstract class BaseInteractiveDisplayControl : INotifyPropertyChanged, IDisposable
    {
        #region Protected Properties
        protected DynamicControl displayControl;
        /// <summary>
        /// Updated on every Value change from the control, but the ControlValue getter reads the
        /// control directly.
        /// </summary>
        protected double _ControlValue;
        #endregion

        public abstract object GetVisuals();

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors
        public BaseInteractiveDisplayControl(DynamicControl control)
        {
            displayControl = control;

            this._ControlValue = displayControl.Value;
            // OnPropertyChanged is virtual, so a subclass override runs here before that
            // subclass's own constructor body has run.
            OnPropertyChanged("ControlValue");

            control.PropertyChanged += new PropertyChangedEventHandler(ControlPropertyChanged);
        }
        #endregion

        #region Private Methods
        protected virtual void ControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Value":
                    _ControlValue = displayControl.Value;
                    OnPropertyChanged("ControlValue");
                    break;
                case "IsDirty":
                    OnPropertyChanged("ValueIsDirty");
                    break;
                default:
                    // GetType returns the runtime type, so properties declared on a subclass also
                    // count as matches when this filters relayed names.
                    PropertyInfo[] properties = this.GetType().GetProperties();

                    // Example: if the control raises "IsEnabled", it is relayed because this class
                    // has an IsEnabled property; a name with no matching property here is dropped.
                    if (properties.FirstOrDefault(prop => prop.Name == e.PropertyName) != null)
                    {
                        OnPropertyChanged(e.PropertyName);
                    }
                    break;
            }
        }
        #endregion

        #region Visual Properties

        public DisplayControlTypes ControlType
        {
            get { return displayControl.Type; }
            set
            {
                if (displayControl.Type != value)
                {
                    OnPropertyChanged("ControlType");
                }
            }
        }

        public string Key
        {
            get { return displayControl.Key; }
        }
        public bool IsEnabled
        {
            get { return displayControl.IsEnabled; }
        }

        public bool IsReadOnly
        {
            get { return displayControl.IsReadOnly; }
        }

        public string DisplayName
        {
            get { return displayControl.DisplayName; }
        }

        public double ControlValue
        {
            get
            {
                var value = displayControl.Value;
                return value;
            }
            set
            {
                // The control is written only when the value differs, so setting an equal value
                // raises no change from the control.
                if (displayControl.Value != value)
                {
                    displayControl.Value = value;
                }
            }
        }

        public double DefaultValue
        {
            // The control's DefaultValue is cast to double, so it must hold a double when read.
            get { return (double)displayControl.DefaultValue; }
        }

        public bool ValueIsDirty
        {
            get { return (bool)displayControl.IsDirty; }
        }

        public bool IsFastUpdate
        {
            get { return displayControl.IsFastUpdate; }
        }
        #endregion

        #region OnPropertyChanged
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// On the finalizer path (disposing false) the handler is not removed and only the
        /// reference is dropped; after the first call, later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    displayControl.PropertyChanged -= this.ControlPropertyChanged;
                }
                displayControl = null;
            }
            disposedValue = true;
        }

        ~BaseInteractiveDisplayControl()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Disposal has already detached the handler, so the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
