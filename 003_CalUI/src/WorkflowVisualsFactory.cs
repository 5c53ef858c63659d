/*
 * Maps each ChildWindowTypes value to the WPF control type that shows it, and creates that control
 * with its parameterless constructor. WorkflowVisualsManager keys its frame pools by
 * GetVisualType, so a value with no case here gets no pool and no visual.
 */
using CalMAN_Workflow;
using CalUI;
using System;

namespace CalUI
{
    public static class WorkflowVisualsFactory
    {
        /// <summary>
        /// Every call makes a new control. Reuse is handled by WorkflowVisualsManager's frame
        /// pools, not here.
        /// </summary>
        public static System.Windows.Controls.Control GetVisual(ChildWindowTypes windowType) 
        {
            Type type = GetVisualType(windowType);
            // Activator.CreateInstance throws ArgumentNullException when GetVisualType returns
            // null, and the cast throws if the mapped type is not a Control.
            System.Windows.Controls.Control GetVisual = (System.Windows.Controls.Control)Activator.CreateInstance(type);
            return GetVisual;
        }

        public static Type GetVisualType(ChildWindowTypes windowType)
        {
            switch (windowType)
            {
                case ChildWindowTypes.ACTIONBUTTON:
                    return typeof(ActionButtonVisuals);

                case ChildWindowTypes.SLIDER:
                    return typeof(SuperSlider);
                case ChildWindowTypes.GRAPHIC:
                    return typeof(ImageWindowVisuals);

                case ChildWindowTypes.DATAFIELD:
                    return typeof(DataFieldVisuals);

                case ChildWindowTypes.LABEL:
                    return typeof(LabelWindowVisuals);

                // These eight chart kinds all show a LineChart, so the manager keeps them in one
                // shared LineChart queue.
                case ChildWindowTypes.DELTAE:
                case ChildWindowTypes.GRAYSCALE:
                case ChildWindowTypes.LUMINANCE:
                case ChildWindowTypes.CCT:
                case ChildWindowTypes.BRIGHTNESS:
                case ChildWindowTypes.GAMMA:
                case ChildWindowTypes.GAMUT_LUMINANCE:
                case ChildWindowTypes.JND:
                    return typeof(LineChart);

                case ChildWindowTypes.SPECTRUM:
                    return typeof(SpectrumChart);

                case ChildWindowTypes.GAMUT_CIE:
                    return typeof(CIE_Chart);

                case ChildWindowTypes.GAMUT_CIE_3D:
                    return typeof(CIE_3D_Chart);

                case ChildWindowTypes.PATTERN_WINDOW:
                    return typeof(PatternWindowControl);

                case ChildWindowTypes.DATAGRID:
                    return typeof(DatagridControl);
                case ChildWindowTypes.DISPLAY_DATAGRID:
                    return typeof(DisplayDatagridControl);

                case ChildWindowTypes.PASS_FAIL_LOGIC:
                    return typeof(PassFailWindowVisuals);
                case ChildWindowTypes.PREFERENCES:
                    return typeof(Prefrences);
                case ChildWindowTypes.LOGGING:
                    return typeof(Logging);
                case ChildWindowTypes.LICENSING:
                    return typeof(LicenseSettings);

                case ChildWindowTypes.HARDWARE_SETTINGS:
                    return typeof(HardwareSettingsControl);

                case ChildWindowTypes.DISPLAY_MATCHING_TOOL:
                    return typeof(DisplayMatchingEditor);

                case ChildWindowTypes.GAMUT_EDITOR:
                    return typeof(GamutTargetEditor);

                case ChildWindowTypes.METER_PROFILER:
                    return typeof(MeterProfiler);

                case ChildWindowTypes.DISC_IR_EDITOR:
                    return typeof(Disc_IR_Editor);

                case ChildWindowTypes.ICC_CREATOR:
                    return typeof(ICC_Creator);

                case ChildWindowTypes.TEXTAREA:
                    return typeof(TextWindowControl);

                case ChildWindowTypes.COLOR_COMPARATOR:
                    return typeof(ColorComparatorControl);

                case ChildWindowTypes.UNIFORMITY:
                    return typeof(UniformityChartControl);
                case ChildWindowTypes.dE_CrossCheck:
                    return typeof(DeltaE_CrossCheckVisuals);
                case ChildWindowTypes.ECIDS_Check:
                    return typeof(ECIDS_CheckVisuals);
                case ChildWindowTypes.CUSTOMERDATABASE:
                    return typeof(CustomerDatabaseVisuals);
                // Unlisted values return null. GetOrCreateVisual and the manager's setup check for
                // it, while GetVisual passes it straight to Activator.
                default:
                    return null;
            }
        }

    }
}
