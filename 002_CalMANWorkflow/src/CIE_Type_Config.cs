/*
 * Holds fixed display settings for each 3D colour-space chart type: axis ranges, zoom limits, axis
 * labels and point size. Each instance is built once, in the private constructor, from a
 * CIEtypes_3D value. The seven static fields are the only instances, created when the type is
 * first used and shared by every caller. The values cannot be changed from outside.
 */
namespace CalMAN_Workflow
{
    public class CIE_Type_Config
    {
        public CIEtypes_3D ConfigType { get; private set; }
        /// <summary>
        /// Only the ab (L*a*b*) settings set this to true; every other type, including LUV, sets it
        /// to false.
        /// </summary>
        public bool UsesQuandrants { get; private set; }
        public double Z_Axis_Range { get; private set; }
        public double XY_Axis_Range { get; private set; }
        public double Zoom_Scroll_Max { get; private set; }
        public double Zoom_Scroll_Default { get; private set; }
        public string X_AxisLabel { get; private set; }
        public string Y_AxisLabel { get; private set; }
        public string Z_AxisLabel { get; private set; }
        /// <summary>
        /// The two L*-based types use a much larger point size than the others, in step with their
        /// axis ranges of 125–150 against 1.0–1.3.
        /// </summary>
        public double PointSize { get; private set; }

        /// <summary>
        /// These are the only instances: the constructor is private, so callers pick one of these
        /// shared objects and never build their own.
        /// </summary>
        public static CIE_Type_Config xy_Config = new CIE_Type_Config(CIEtypes_3D.xy);
        public static CIE_Type_Config uv_Config = new CIE_Type_Config(CIEtypes_3D.uv);
        public static CIE_Type_Config Lab_Config = new CIE_Type_Config(CIEtypes_3D.ab);
        public static CIE_Type_Config LUV_Config = new CIE_Type_Config(CIEtypes_3D.LUV);
        public static CIE_Type_Config XYZ_Config = new CIE_Type_Config(CIEtypes_3D.XYZ);
        public static CIE_Type_Config RGB_Linear_Config = new CIE_Type_Config(CIEtypes_3D.RGB_Linear);
        public static CIE_Type_Config RGB_Stimulus_Config = new CIE_Type_Config(CIEtypes_3D.RGB_Stimulus);

        private CIE_Type_Config(CIEtypes_3D type)
        {
            this.ConfigType = type;
            // Each case assigns all nine properties, so no property keeps its default value
            // whatever type is passed in.
            switch (type)
            {
                case CIEtypes_3D.ab:
                    this.UsesQuandrants = true;
                    this.Z_Axis_Range = 125.0;
                    this.XY_Axis_Range = 150.0;
                    this.Zoom_Scroll_Max = 400.0;
                    this.Zoom_Scroll_Default = 250.0;
                    this.X_AxisLabel = "a*";
                    this.Y_AxisLabel = "b*";
                    this.Z_AxisLabel = "L*";
                    this.PointSize = 1.7320508075688772;
                    break;
                case CIEtypes_3D.LUV:
                    this.UsesQuandrants = false;
                    this.Z_Axis_Range = 125.0;
                    this.XY_Axis_Range = 150.0;
                    this.Zoom_Scroll_Max = 400.0;
                    this.Zoom_Scroll_Default = 250.0;
                    this.X_AxisLabel = "U*";
                    this.Y_AxisLabel = "V*";
                    this.Z_AxisLabel = "L*";
                    this.PointSize = 1.7320508075688772;
                    break;
                case CIEtypes_3D.uv:
                    this.UsesQuandrants = false;
                    this.Z_Axis_Range = 1.0;
                    this.XY_Axis_Range = 1.0;
                    this.Zoom_Scroll_Max = 5.0;
                    this.Zoom_Scroll_Default = 1.5;
                    this.X_AxisLabel = "u";
                    this.Y_AxisLabel = "v";
                    this.Z_AxisLabel = "Yn";
                    this.PointSize = 0.01;
                    break;
                case CIEtypes_3D.XYZ:
                    this.UsesQuandrants = false;
                    // For XYZ the vertical (Z) axis shows Yn while Zn goes on the Y axis. The 1.3
                    // range gives room above 1.0 for normalised values.
                    this.Z_Axis_Range = 1.3;
                    this.XY_Axis_Range = 1.3;
                    this.Zoom_Scroll_Max = 5.0;
                    this.Zoom_Scroll_Default = 1.5;
                    this.X_AxisLabel = "Xn";
                    this.Y_AxisLabel = "Zn";
                    this.Z_AxisLabel = "Yn";
                    this.PointSize = 0.01;
                    break;
                case CIEtypes_3D.RGB_Stimulus:
                    this.UsesQuandrants = false;
                    this.Z_Axis_Range = 1.3;
                    this.XY_Axis_Range = 1.3;
                    this.Zoom_Scroll_Max = 5.0;
                    this.Zoom_Scroll_Default = 1.5;
                    // Stimulus RGB puts G on the vertical axis and B on the Y axis. RGB_Linear
                    // below puts B on the vertical axis instead.
                    this.X_AxisLabel = "R";
                    this.Y_AxisLabel = "B";
                    this.Z_AxisLabel = "G";
                    this.PointSize = 0.01;
                    break;
                case CIEtypes_3D.RGB_Linear:
                    this.UsesQuandrants = false;
                    this.Z_Axis_Range = 1.3;
                    this.XY_Axis_Range = 1.3;
                    this.Zoom_Scroll_Max = 5.0;
                    this.Zoom_Scroll_Default = 1.5;
                    this.X_AxisLabel = "R";
                    this.Y_AxisLabel = "G";
                    this.Z_AxisLabel = "B";
                    this.PointSize = 0.01;
                    break;
                case CIEtypes_3D.xy:
                // Any enum value without its own case falls through to the xy settings, so an
                // unlisted type still gets a usable 0..1 layout.
                default:
                    this.UsesQuandrants = false;
                    this.Z_Axis_Range = 1.0;
                    this.XY_Axis_Range = 1.0;
                    this.Zoom_Scroll_Max = 5.0;
                    this.Zoom_Scroll_Default = 1.5;
                    this.X_AxisLabel = "x";
                    this.Y_AxisLabel = "y";
                    this.Z_AxisLabel = "Yn";
                    this.PointSize = 0.01;
                    break;
            }
        }
    }
}
