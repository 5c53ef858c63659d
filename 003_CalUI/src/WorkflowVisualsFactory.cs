using CalMAN_Workflow;
using CalUI;
using System;

namespace CalUI
{
    public static class WorkflowVisualsFactory
    {
        /// <summary>
        /// Throws if GetVisualType returns null for this type, because Activator.CreateInstance
        /// needs a type.
        /// </summary>
        public static System.Windows.Controls.Control GetVisual(ChildWindowTypes windowType) 
        {
            Type type = GetVisualType(windowType);
            System.Windows.Controls.Control GetVisual = (System.Windows.Controls.Control)Activator.CreateInstance(type);
            return GetVisual;
        }

        /// <summary>
        /// Types that return null get no pooled queue in WorkflowVisualsManager and no frame from
        /// GetOrCreateVisual.
        /// </summary>
        public static Type GetVisualType(ChildWindowTypes windowType)
        {
            switch (windowType)
            {
                case ChildWindowTypes.Button:
                    return typeof(ActionButtonVisuals);

                case ChildWindowTypes.Slider:
                    return typeof(SuperSlider);
                case ChildWindowTypes.Image:
                    return typeof(ImageWindowVisuals);

                case ChildWindowTypes.Datafield:
                    return typeof(DataFieldVisuals);

                case ChildWindowTypes.TextWindow:
                    return typeof(LabelWindowVisuals);

                // Every line-plot type shares one LineChart type, so all of them draw from one
                // pool queue.
                case ChildWindowTypes.XY_LineGraph:
                case ChildWindowTypes.RGBY_LineGraph:
                case ChildWindowTypes.LCD_LinePlot:
                case ChildWindowTypes.YHC_LinePlot:
                case ChildWindowTypes.LED_Lineplot:
                case ChildWindowTypes.Gamma_LinePlot:
                case ChildWindowTypes.Display3D_Output_Levels:
                case ChildWindowTypes.Sensor_Illuminant_Response:
                    return typeof(LineChart);

                case ChildWindowTypes.Spectrum:
                    return typeof(SpectrumChart);

                case ChildWindowTypes.CIE1931:
                    return typeof(CIE_Chart);

                case ChildWindowTypes.CIE1976:
                    return typeof(CIE_3D_Chart);

                // These types produce no visual; other members, CrossCheck1931 and ECIDS_Verify,
                // map to their visuals.
                case ChildWindowTypes.DeltaE_Comparison:
                case ChildWindowTypes.DeltaE_CrossCheck:
                case ChildWindowTypes.ECIDS_Check:
                    return null;

                case ChildWindowTypes.PatternWindow:
                    return typeof(PatternWindowControl);

                case ChildWindowTypes.Datagrid:
                    return typeof(DatagridControl);
                case ChildWindowTypes.DisplayDatagrid:
                    return typeof(DisplayDatagridControl);

                case ChildWindowTypes.PassFail:
                    return typeof(PassFailWindowVisuals);
                case ChildWindowTypes.Preferences:
                    return typeof(Prefrences);
                case ChildWindowTypes.LoggingSettings:
                    return typeof(Logging);
                case ChildWindowTypes.LicenseSettings:
                    return typeof(LicenseSettings);

                case ChildWindowTypes.HardwareSettings:
                    return typeof(HardwareSettingsControl);

                case ChildWindowTypes.DisplayMatching:
                    return typeof(DisplayMatchingEditor);

                case ChildWindowTypes.GamutTargetEditor:
                    return typeof(GamutTargetEditor);

                case ChildWindowTypes.MeterProfiler:
                    return typeof(MeterProfiler);

                case ChildWindowTypes.Spectro_IR_Editor:
                    return typeof(Disc_IR_Editor);

                case ChildWindowTypes.ICCprofileCreator:
                    return typeof(ICC_Creator);

                case ChildWindowTypes.Canvas:
                    return typeof(TextWindowControl);

                case ChildWindowTypes.ColorComparatorFullColor:
                    return typeof(ColorComparatorControl);

                case ChildWindowTypes.UniformityResponseFullColor:
                    return typeof(UniformityChartControl);
                case ChildWindowTypes.CrossCheck1931:
                    return typeof(DeltaE_CrossCheckVisuals);
                case ChildWindowTypes.ECIDS_Verify:
                    return typeof(ECIDS_CheckVisuals);
                default:
                    return null;
            }
        }

    }
}
