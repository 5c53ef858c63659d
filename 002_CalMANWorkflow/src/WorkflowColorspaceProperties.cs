/*
 * Defines fixed lists of BaseOptions properties, as PropertyInfo objects, that callers can iterate
 * to read or write those options by reflection. Each list is built once, when the class is first
 * used, and wrapped in a ReadOnlyCollection. The wrapper stops entries being added or removed; it
 * does not stop a caller using a PropertyInfo on an options object.
 */
using System.Reflection;
using System.Collections.ObjectModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public static class WorkflowColorspaceProperties
    {
        /// <summary>
        /// 19 entries: the grayscale, gamut, saturation and cube options, then the CC_ options,
        /// history count and uniformity settings.
        /// </summary>
        public static readonly ReadOnlyCollection<PropertyInfo> LayoutSettableColorspaceOptions =
            new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
                BaseOptions.SelectedGrayscaleLevelsProp,
                BaseOptions.GamutLevelProp,
                BaseOptions.GamutBitProp,
                BaseOptions.SelectedGamutRampLevelsProp,
                BaseOptions.SaturationLevelsProp,
                BaseOptions.SelectedCubeDescriptionProp,
                BaseOptions.SelectedCubeControllerProp,
                BaseOptions.UseConstantSautrationLuminanceProp,
                BaseOptions.CC_AvailableCustomSetsProp,
                BaseOptions.CC_CustomSetProp,
                BaseOptions.CC_IncludeBlackProp,
                BaseOptions.CC_IncludeClassicProp,
                BaseOptions.CC_IncludeCustomProp,
                BaseOptions.CC_IncludeFullSatProp,
                BaseOptions.CC_IncludeSGProp,
                BaseOptions.HistoryCountProp,
                BaseOptions.UniformityRunTypeProp,
                BaseOptions.UniformityRowsProp,
                BaseOptions.UniformityColumnsProp
            });

        /// <summary>
        /// Holds no entries, so a loop over this list, or over the one below, does nothing.
        /// </summary>
        public static readonly ReadOnlyCollection<PropertyInfo> DataHistoryTabColorspaceOptions =
            new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
                
            });

        public static readonly ReadOnlyCollection<PropertyInfo> DataHistoryTabIsolateLevelsOptions =
            new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
                
            });

        /// <summary>
        /// The same 19 properties as LayoutSettableColorspaceOptions in a different order: history
        /// count and uniformity come before the CC_ options. This matters only to code that relies
        /// on position.
        /// </summary>
        public static readonly ReadOnlyCollection<PropertyInfo> ReportSourceColorspaceOptions =
            new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
                BaseOptions.SelectedGrayscaleLevelsProp,
                BaseOptions.GamutLevelProp,
                BaseOptions.GamutBitProp,
                BaseOptions.SelectedGamutRampLevelsProp,
                BaseOptions.SaturationLevelsProp,
                BaseOptions.SelectedCubeDescriptionProp,
                BaseOptions.SelectedCubeControllerProp,
                BaseOptions.UseConstantSautrationLuminanceProp,
                BaseOptions.HistoryCountProp,
                BaseOptions.UniformityRunTypeProp,
                BaseOptions.UniformityRowsProp,
                BaseOptions.UniformityColumnsProp,
                BaseOptions.CC_AvailableCustomSetsProp,
                BaseOptions.CC_CustomSetProp,
                BaseOptions.CC_IncludeBlackProp,
                BaseOptions.CC_IncludeClassicProp,
                BaseOptions.CC_IncludeCustomProp,
                BaseOptions.CC_IncludeFullSatProp,
                BaseOptions.CC_IncludeSGProp
            });

        /// <summary>
        /// The first seven entries of the lists above, from SelectedGrayscaleLevelsProp to
        /// SelectedCubeControllerProp. It leaves out the luminance flag, the CC_ options, history
        /// count and uniformity.
        /// </summary>
        public static readonly ReadOnlyCollection<PropertyInfo> IsolateLevelsOptions =
            new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
                BaseOptions.SelectedGrayscaleLevelsProp,
                BaseOptions.GamutLevelProp,
                BaseOptions.GamutBitProp,
                BaseOptions.SelectedGamutRampLevelsProp,
                BaseOptions.SaturationLevelsProp,
                BaseOptions.SelectedCubeDescriptionProp,
                BaseOptions.SelectedCubeControllerProp,
            });
    }
}
