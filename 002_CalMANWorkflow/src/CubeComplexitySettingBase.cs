#region Using Directives
using System.ComponentModel;
using Cal.CalIO;
#endregion

namespace CalMAN_Workflow
{
    /// <summary>
    /// Defines a cube calibration setting (Using varrius levels, in luminance, and cube detail)
    /// </summary>
    public abstract class CubeComplexitySettingBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the title for UI display
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly { get; protected set; }


        /// <summary>
        /// Assignments of null or of the current value are ignored; a read-only setting still
        /// raises the notification but keeps its description.
        /// </summary>
        private CubeDescription_XML _SelectedCubeDescription;
        /// <summary>
        /// Gets or sets the selected cube description.
        /// </summary>
        /// <value>The selected cube description.</value>
        public CubeDescription_XML SelectedCubeDescription 
        {
            get { return _SelectedCubeDescription; }
            set
            {
                if (value != _SelectedCubeDescription && value != null)
                {
                    if (!this.IsReadOnly)
                    {
                        this._SelectedCubeDescription = value;
                        // The controller is rebuilt from each accepted description, so the two
                        // stay in step only when set through this property.
                        this.SelectedCubeController = CubeDescriptionFactory.CreateDescription(value);
                    }
                    this.OnPropertyChanged("SelectedCubeDescription");
                }
            }
        }

        private ICubeDescription _SelectedCubeController;
        /// <summary>
        /// Gets or sets the selected cube controller.
        /// </summary>
        /// <value>The selected cube controller.</value>
        public ICubeDescription SelectedCubeController
        {
            get { return _SelectedCubeController; }
            set 
            {
                if (value != _SelectedCubeController)
                {
                    _SelectedCubeController = value;
                    this.OnPropertyChanged("SelectedCubeController");
                }
            }
        }

        private double _dEThreshold;
        /// <summary>
        /// Gets or sets the dE threshold.
        /// </summary>
        /// <value>The d E threshold.</value>
        public double dEThreshold 
        {
            get { return _dEThreshold; }
            set
            {
                // Read-only settings ignore the value unless Custom_dE is set, yet still notify so
                // bound controls revert to the held threshold.
                if (value != _dEThreshold)
                {
                    if (!IsReadOnly || Custom_dE)
                    {
                        _dEThreshold = value;
                    }
                    this.OnPropertyChanged("dEThreshold");
                }
            }
        }

        private bool _IsCancled = true;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancled.
        /// </summary>
        /// <value><c>true</c> if this instance is cancled; otherwise, <c>false</c>.</value>
        public bool IsCancled
        {
            get { return _IsCancled; }
            set
            {
                if (value != _IsCancled)
                {
                    _IsCancled = value;
                    this.OnPropertyChanged("IsCancled");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _Custom_dE = false;
        /// <summary>
        /// Gets a value indicating whether the d E threshold is customized
        /// </summary>
        /// <value><c>true</c> if [custom_d E]; otherwise, <c>false</c>.</value>
        public bool Custom_dE
        {
            get { return _Custom_dE; }
            protected set
            {
                if (value != _Custom_dE)
                {
                    _Custom_dE = value;
                    this.OnPropertyChanged("Custom_dE");
                }
            }
        }

        /// <summary>
        /// Lets a read-only preset accept a user threshold from now on; there is no way back to
        /// false through this class.
        /// </summary>
        public void SetCustomDe()
        {
            this.Custom_dE = true;
        }
    }
}
