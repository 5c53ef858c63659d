/*
 * Shows one display-control panel inside CurrentDDC_Controls, chosen by chart subtype and by
 * vertical or horizontal orientation, and titles it with the localized subtype name. SubType
 * follows the data context's SubTypeProps.SelectedSubType through a binding. When the data context
 * is a DisplayDatagridWindow, the control listens to that window's title and orientation settings.
 * Changes of subtype or orientation, and UpdateDataContext, run UpdateContent, which picks a panel
 * from eight cached fields. A panel is built only the first time it is needed, so later switches
 * reuse the same instance and its state.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalMAN_Workflow;
using Orientation = CalMAN_Workflow.Orientation;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for DisplayDatagridControl.xaml
    /// </summary>
    public partial class DisplayDatagridControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Panel cache: at most one instance per subtype and orientation, created lazily in
        /// InitDisplayType and never released by this control.
        /// </summary>
        private RGB_ControlsVertical RGB_Vertical;
        private RGB_ControlsHorizontal RGB_Horizontal;
        private CMS_ControlsVertical CMS_Vertical;
        private CMS_ControlsHorizontal CMS_Horizontal;
        private DDC_ControlsVertical DDC_Vertical;
        private DDC_ControlsHorizontal DDC_Horizontal;
        private CubeLUT_ControlsVertical Cube_Vertical;
        private CubeLUT_ControlsHorizontal Cube_Horizontal;

        public DDC_FilteredList ControlsList { get; set; }

        private Orientation _Orientation = Orientation.Vertical;
        /// <summary>
        /// Defaults to RGB_ADJUST. UpdateSubType swaps the shown panel whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty SubTypeProperty = DependencyProperty.Register("SubType", typeof(ChartSubType), typeof(DisplayDatagridControl), new PropertyMetadata(ChartSubType.RGB_ADJUST, UpdateSubType));

        public DisplayDatagridControl()
        {
            InitializeComponent();
            // The path starts at this control's own DataContext, so the binding re-evaluates when
            // the data context is replaced as well as when the selected subtype changes.
            this.SetBinding(SubTypeProperty, new System.Windows.Data.Binding("DataContext.SubTypeProps.SelectedSubType") { Source = this });
            // On the canvas the list is edited in design mode only; a host without that flag keeps
            // the default.
            this.SetBinding(AllowListEditProperty, new System.Windows.Data.Binding("DataContext.IsInDesignMode") { Source = this, FallbackValue = true });
        }

        /// <summary>
        /// On the canvas the window's show-title box and orientation property drive ShowTitle and
        /// Orientation; other hosts set them themselves.
        /// </summary>
        private void UpdateDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handlers come off the previous window first. Otherwise an old window would keep
            // changing ShowTitle and Orientation, and a window attached twice would get duplicate
            // handlers.
            if (lastWindow != null)
            {
                lastWindow.ShowTitle.PropertyChanged -= WindowSettings_PropertyChanged;
                lastWindow.OrientationProp.PropertyChanged -= WindowSettings_PropertyChanged;
            }
            lastWindow = DataContext as DisplayDatagridWindow;
            if (lastWindow != null)
            {
                lastWindow.ShowTitle.PropertyChanged += WindowSettings_PropertyChanged;
                lastWindow.OrientationProp.PropertyChanged += WindowSettings_PropertyChanged;
                // Applied at once so the control matches the new window without waiting for that
                // window's next change.
                ApplyWindowSettings();
            }
            // Runs for every data context: a null one empties the host, and any other rebuilds the
            // panel for the current subtype.
            UpdateContent();
        }

        private DisplayDatagridWindow lastWindow;

        private void WindowSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the effective title flag and the selected orientation matter; other property
            // changes on these objects are ignored.
            if (e.PropertyName == "EffectiveCheck" || e.PropertyName == "SelectedOrientation")
            {
                ApplyWindowSettings();
            }
        }

        private void ApplyWindowSettings()
        {
            ShowTitle = lastWindow.ShowTitle.EffectiveCheck;
            // The Orientation setter always rebuilds the content, so it is called only when the
            // window's orientation differs.
            if (Orientation != lastWindow.OrientationProp.SelectedOrientation)
            {
                Orientation = lastWindow.OrientationProp.SelectedOrientation;
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises the change notification and
        /// re-runs UpdateContent, which reselects the same cached panel for a repeated value.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return _Orientation;
            }
            set
            {
                _Orientation = value;
                NotifyPropertyChanged("Orientation");
                UpdateContent();
            }
        }


        private bool _ShowTitle;

        public bool ShowTitle
        {
            get
            {
                return _ShowTitle;
            }
            set
            {
                if (_ShowTitle != value)
                {
                    _ShowTitle = value;
                    NotifyPropertyChanged("ShowTitle");
                }
            }
        }

        public ChartSubType SubType
        {
            get => (ChartSubType)GetValue(SubTypeProperty);
            set => SetValue(SubTypeProperty, value);
        }

        /// <summary>
        /// The dependency property system calls this after SubType changes, including changes that
        /// arrive through the binding set in the constructor.
        /// </summary>
        private static void UpdateSubType(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is DisplayDatagridControl theControl)
            {
                theControl.UpdateContent();
            }
        }

        /// <summary>
        /// Defaults to true. The display-controls panels bind their own AllowListEdit to this
        /// property, so changes reach them through that binding.
        /// </summary>
        public static readonly DependencyProperty AllowListEditProperty = DependencyProperty.Register("AllowListEdit", typeof(bool), typeof(DisplayDatagridControl), new PropertyMetadata(true, UpdateAllowList));

        public bool AllowListEdit
        {
            get => (bool)GetValue(AllowListEditProperty);
            set => SetValue(AllowListEditProperty, value);
        }

        private static void UpdateAllowList(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            bool isEditable = (bool)e.NewValue;
        }

        private bool _InitAllUITypes;

        /// <summary>
        /// Setting true builds the horizontal panel for every subtype at once. Setting false only
        /// records the flag and keeps any panels already built.
        /// </summary>
        public bool InitAllUITypes
        {
            get
            {
                return _InitAllUITypes;
            }
            set
            {
                _InitAllUITypes = value;
                if (InitAllUITypes)
                {
                    DoInitAllUITypes();
                }
            }
        }

        private void UpdateContent()
        {
            if (DataContext != null)
            {
                // The content is replaced, not disposed; the previous panel stays cached in its
                // field and can be shown again.
                CurrentDDC_Controls.Content = InitDisplayType(SubType);
            }
            else
            {
                CurrentDDC_Controls.Content = null;
            }
        }

        /// <summary>
        /// Besides returning the cached or newly built panel, this sets ControlsTitle, so even a
        /// call whose result is discarded changes the visible title. An unknown subtype returns
        /// null, leaving the host empty, and leaves the old title in place.
        /// </summary>
        private UserControl InitDisplayType(ChartSubType chartToSwith)
        {
            switch (chartToSwith)
            {
                case ChartSubType.RGB_ADJUST:
                    ControlsTitle.Text = Util.LOC("RGB_ADJUST");
                    if (Orientation == Orientation.Vertical)
                    {
                        if (RGB_Vertical == null)
                        {
                            RGB_Vertical = new RGB_ControlsVertical();
                        }
                        return RGB_Vertical;
                    }
                    else
                    {
                        if (RGB_Horizontal == null)
                        {
                            RGB_Horizontal = new RGB_ControlsHorizontal();
                        }
                        return RGB_Horizontal;
                    }
                case ChartSubType.CMS:
                    ControlsTitle.Text = Util.LOC("CMS");
                    if (Orientation == Orientation.Vertical)
                    {
                        if (CMS_Vertical == null)
                        {
                            CMS_Vertical = new CMS_ControlsVertical();
                        }
                        return CMS_Vertical;
                    }
                    else
                    {
                        if (CMS_Horizontal == null)
                        {
                            CMS_Horizontal = new CMS_ControlsHorizontal();
                        }
                        return CMS_Horizontal;
                    }
                case ChartSubType.DISPLAYCONTROLS:
                    ControlsTitle.Text = Util.LOC("DISPLAYCONTROLS");
                    if (Orientation == Orientation.Vertical)
                    {
                        if (DDC_Vertical == null)
                        {
                            DDC_Vertical = new DDC_ControlsVertical();
                            // The binding keeps the new panel's AllowListEdit in step with this
                            // control's value from then on.
                            DDC_Vertical.AllowListEdit = AllowListEdit;
                            DDC_Vertical.SetBinding(DDC_ControlsBase.AllowListEditProperty, new Binding("AllowListEdit") { Source = this });
                        }

                        return DDC_Vertical;
                    }
                    else
                    {
                        if (DDC_Horizontal == null)
                        {
                            DDC_Horizontal = new DDC_ControlsHorizontal();
                            DDC_Horizontal.AllowListEdit = AllowListEdit;
                            DDC_Horizontal.SetBinding(DDC_ControlsBase.AllowListEditProperty, new Binding("AllowListEdit") { Source = this });
                        }

                        return DDC_Horizontal;
                    }
                case ChartSubType.CUBE_LUT:
                    ControlsTitle.Text = Util.LOC("CUBE_LUT_CONTROLS");
                    if (Orientation == Orientation.Vertical)
                    {
                        if (Cube_Vertical == null)
                        {
                            Cube_Vertical = new CubeLUT_ControlsVertical();
                        }
                        return Cube_Vertical;
                    }
                    else
                    {
                        if (Cube_Horizontal == null)
                        {
                            Cube_Horizontal = new CubeLUT_ControlsHorizontal();
                        }
                        return Cube_Horizontal;
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Leaves Orientation set to horizontal. Setting it first runs UpdateContent for the
        /// current subtype when a data context is set, and it makes each call below take the
        /// horizontal branch.
        /// </summary>
        private void DoInitAllUITypes()
        {
            //*-For initializing the UI types manully so the UI can be smoothly switch at run time-*//
            Orientation = Orientation.Horizontal;
            // Only the horizontal panels are built here; vertical panels are still created on
            // first use.
            InitDisplayType(ChartSubType.RGB_ADJUST);
            InitDisplayType(ChartSubType.CMS);
            InitDisplayType(ChartSubType.DISPLAYCONTROLS);
            InitDisplayType(ChartSubType.CUBE_LUT);
            //*-----------------------------------------------------------------------------------//*
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for Orientation and ShowTitle. SubType and AllowListEdit are
        /// dependency properties and notify through WPF instead.
        /// </summary>
        protected void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
