/*
 * Holds a 3D camera position, X, Y and Z, and an orientation for a gamut chart, and saves them
 * with the window. The three coordinates are dependency properties whose shared change callback
 * rebuilds CameraPoint, so values arriving by binding or by direct assignment end up in the same
 * point. In the automatic modes SetCameraMode binds the coordinates to the current measurement's
 * measured or target values on the chart, and in Manual mode it clears those bindings. Axis labels
 * follow the chart's CIE information and are refreshed whenever the chart reports a CIE_Type
 * change.
 */
using System;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Defines a Property that assists in Defining a Camera location in 3d relative to a chart.
    /// </summary>
		public class Gamut_3D_CameraProperty : PropertiesControlVM
{
        /// <summary>
        /// Keys shared by SaveData and RestoreData. Renaming any of them makes previously saved
        /// windows restore with defaults.
        /// </summary>
        private static readonly String _3D_CameraMode_Key = "3D_CameraMode_Key";
        private static readonly String _3D_Camera_X_Key = "3D_Camera_X_Key";
        private static readonly String _3D_Camera_Y_Key = "3D_Camera_Y_Key";
        private static readonly String _3D_Camera_Z_Key = "3D_Camera_Z_Key";
        private static readonly String _3D_Camera_Yaw_Key = "3D_Camera_Yaw_Key";
        private static readonly String _3D_Camera_Pitch_Key = "3D_Camera_Pitch_Key";
        private static readonly String _3D_Camera_Zoom_Key = "3D_Camera_Zoom_Key";

        /// <summary>
        /// Each registration passes UpdatePoint as its change callback, so a change to any one
        /// coordinate rebuilds CameraPoint.
        /// </summary>
        public static SimpleDependencyProperty X_Property = SimpleDependencyProperty.Register("X", typeof(double), typeof(Gamut_3D_CameraProperty), UpdatePoint);
        public static SimpleDependencyProperty Y_Property = SimpleDependencyProperty.Register("Y", typeof(double), typeof(Gamut_3D_CameraProperty), UpdatePoint);
        public static SimpleDependencyProperty Z_Property = SimpleDependencyProperty.Register("Z", typeof(double), typeof(Gamut_3D_CameraProperty), UpdatePoint);
        public BaseChartWindow ChartForCamera { get; private set; }
        public I3D_PropProvider ChartForBindings { get; private set; }

        public CameraOrientation Orientation { get; private set; }
        /// <summary>
        /// The default of Auto_Target means the constructor binds the coordinates to the target
        /// values.
        /// </summary>
        private CameraLocationType _CameraMode = CameraLocationType.Auto_Target;

       

        private String _X_Label = "x";

        public String X_Label
        {
            get { return _X_Label; }
            set {
                if (_X_Label != value)
                {
                    _X_Label = value;
                    this.OnPropertyChanged("X_Label");
                }
            }
        }
        private String _Y_Label = "y";

        public String Y_Label
        {
            get { return _Y_Label; }
            set
            {
                if (_Y_Label != value)
                {
                    _Y_Label = value;
                    this.OnPropertyChanged("Y_Label");
                }
            }
        }
        public String _Z_Label = "Yn";

        public String Z_Label
        {
            get { return _Z_Label; }
            set
            {
                if (_Z_Label != value)
                {
                    _Z_Label = value;
				    this.OnPropertyChanged("Z_Label");
                }
            }
        }
        /// <summary>
        /// Starting point, used until the first coordinate change replaces it through UpdatePoint.
        /// </summary>
        Point3D _CameraPoint = new Point3D(0, 0, 1);

        public Gamut_3D_CameraProperty(BaseChartWindow chartForCamera, I3D_PropProvider chartForBindings)
        {




            // ChartForBindings must be set before SetCameraMode runs, because that method reads
            // its CIE labels and property names. Orientation starts at yaw 180, pitch 90 and zoom
            // 4.
            this.ChartForCamera = chartForCamera;
            this.ChartForBindings = chartForBindings;
            this.ChartForBindings.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChartForBindings_PropertyChanged);
            this.Orientation = new CameraOrientation();
            this.SetCameraMode();
        }

        void ChartForBindings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a CIE_Type change reruns SetCameraMode, so the labels and, outside Manual mode,
            // the bound property names are read again from the chart.
            if (e.PropertyName == "CIE_Type")
            {
                this.SetCameraMode();
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null) return;
            ChildWindowSavedProperty prop;
            prop = restoreData.Properties.FindNode(_3D_CameraMode_Key);
            if (prop != null)
            {
                try
                {
                    // An unknown mode name makes Enum.Parse throw, and the empty catch keeps the
                    // current mode. A successful set runs SetCameraMode through the CameraMode
                    // setter.
                    CameraMode = (CameraLocationType)Enum.Parse(typeof(CameraLocationType), prop.Value);
                }
                catch
                {
                }
            }
            // Coordinates are restored only in Manual mode, because in the automatic modes their
            // values come from bindings.
            if (this.CameraMode == CameraLocationType.Manual)
            {
                double xvalue;
                double yvalue;
                double zvalue;
                if (restoreData.Properties.TryFindNode(_3D_Camera_X_Key, out prop) && double.TryParse(prop.Value, out xvalue))
                {
                    this.X = xvalue;
                }
                if (restoreData.Properties.TryFindNode(_3D_Camera_Y_Key, out prop) && double.TryParse(prop.Value, out yvalue))
					this.Y = yvalue;
                if (restoreData.Properties.TryFindNode(_3D_Camera_Z_Key, out prop) && double.TryParse(prop.Value, out zvalue))
					this.Z = zvalue;
            }

            double restoreYaw;
            double restorePitch;
            double restoreZoom;
            // Orientation is restored in every mode. A missing or non-numeric entry keeps the
            // current value.
            if (restoreData.Properties.TryFindNode(_3D_Camera_Pitch_Key, out prop) && double.TryParse(prop.Value, out restorePitch))
                this.Orientation.Pitch = restorePitch;
            if (restoreData.Properties.TryFindNode(_3D_Camera_Yaw_Key, out prop) && double.TryParse(prop.Value, out restoreYaw))
                this.Orientation.Yaw = restoreYaw;
            if (restoreData.Properties.TryFindNode(_3D_Camera_Zoom_Key, out prop) && double.TryParse(prop.Value, out restoreZoom))
                this.Orientation.Zoom = restoreZoom;
           
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Coordinates are saved in every mode, but RestoreData uses them only when the saved
            // mode is Manual.
            if (saveData == null) return;
            if (saveData.Properties == null) return;
            saveData.Properties.AddNode(_3D_CameraMode_Key, CameraMode.ToString());
            saveData.Properties.AddNode(_3D_Camera_X_Key, X.ToString());
            saveData.Properties.AddNode(_3D_Camera_Y_Key, Y.ToString());
            saveData.Properties.AddNode(_3D_Camera_Z_Key, Z.ToString());
            saveData.Properties.AddNode(_3D_Camera_Pitch_Key, Orientation.Pitch.ToString());
            saveData.Properties.AddNode(_3D_Camera_Yaw_Key, Orientation.Yaw.ToString());
            saveData.Properties.AddNode(_3D_Camera_Zoom_Key, Orientation.Zoom.ToString());
        }


        public CameraLocationType CameraMode
        {
            get { return _CameraMode; }
            set
            {
                if (_CameraMode != value)
                {
                    _CameraMode = value;
                    // Bindings are switched before the notification, so listeners already see the
                    // new coordinate source.
                    SetCameraMode();

                    OnPropertyChanged("CameraMode");
                }
            }
        }

        private static void UpdatePoint(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // One static callback serves all three properties and reads every current coordinate.
            // For example, setting X to 0.3 while Y is 0.3 and Z is 1 gives the point (0.3, 0.3,
            // 1).
            Gamut_3D_CameraProperty camera = obj as Gamut_3D_CameraProperty;
            if (camera != null)
            {
                camera.CameraPoint = new Point3D(camera.X, camera.Y, camera.Z);
            }


        }
        public double X
        {
            get
            {
                return (double)GetValue(X_Property);
            }
            set
            {
                SetValue(X_Property, value);
            }
        }



        public double Y
        {
            get
            {
                return (double)GetValue(Y_Property);
            }
            set
            {
                SetValue(Y_Property, value);
            }
        }
        public double Z
        {
            get
            {
                return (double)GetValue(Z_Property);
            }
            set
            {
                SetValue(Z_Property, value);
            }
        }
        /// <summary>
        /// Gets The current source point for the camera.
        /// </summary>
        public Point3D CameraPoint
        {
            get { return _CameraPoint; }
            set
            {
                
                // No equality check here, so every assignment raises a notification.
                _CameraPoint = value;
                OnPropertyChanged("CameraPoint");
            }
        }
    

       

        private void SetCameraMode()
        {
            // Labels are refreshed in every mode, Manual included.
            this.X_Label = ChartForBindings.CurrentCIEInfo.X_AxisLabel;
            this.Y_Label = ChartForBindings.CurrentCIEInfo.Y_AxisLabel;
            this.Z_Label = ChartForBindings.CurrentCIEInfo.Z_AxisLabel;

            if (this.CameraMode != CameraLocationType.Manual)
            {
                String xBinding = "";
                String yBinding = "";
                String zBinding = "";

                // Binding paths have the form CurrentDataset.CurrentSingleMeasure followed by the
                // chart's measured or target property name, resolved against ChartForCamera.
                if (this.CameraMode == CameraLocationType.Auto_Measured)
                {
                    zBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.Z_Prop.Name;
                    xBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.X_Prop.Name;
                    yBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.Y_Prop.Name;
                   
                }
                else if (this.CameraMode == CameraLocationType.Auto_Target)
                {
                    zBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.Target_Z_Prop.Name;
                    xBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.Target_X_Prop.Name;
                    yBinding = "CurrentDataset.CurrentSingleMeasure." + ChartForBindings.Target_Y_Prop.Name;

                }
                BindingOperations.SetBinding(this, Z_Property, new Binding(zBinding) { Source = ChartForCamera });
                BindingOperations.SetBinding(this, X_Property, new Binding(xBinding) { Source = ChartForCamera });
                BindingOperations.SetBinding(this, Y_Property, new Binding(yBinding) { Source = ChartForCamera });

            }
            else
            {
                // Clearing the bindings leaves the coordinates free for direct assignment and for
                // RestoreData.
                BindingOperations.ClearBinding(this, X_Property);
                BindingOperations.ClearBinding(this, Y_Property);
                BindingOperations.ClearBinding(this, Z_Property);
            }
        }
    }
}
