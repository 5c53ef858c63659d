/*
 * Builds a fixed, read-only cube calibration preset from a luminance point mask, a detail option
 * key and a dE threshold, with a title that summarises its size. The base class setters accept
 * values only while IsReadOnly is false. The constructor therefore unlocks it, sets the threshold,
 * cube description and detail option, builds the title and then locks it. Any failure during the
 * lookup is rethrown together with the mask's active bit indexes.
 */
#region Using Directives
using System;
using System.Collections;
using System.Linq;
using Cal.CalIO;
#endregion

namespace CalMAN_Workflow
{
    public class LuminaceRampComplexitySetting : CubeComplexitySettingBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaceRampComplexitySetting"/> class.
        /// </summary>
        /// <param name="pointsMask">The points mask.</param>
        /// <param name="detailsKey">The details key.</param>
        /// <param name="dEThreshold">The delta E threshold.</param>
        /// <param name="complexityType">Type of the complexity.</param>
        /// <param name="options">The options.</param>
        /// <exception cref="ArgumentNullException">pointsMask</exception>
        /// <exception cref="ArgumentNullException">options</exception>
        /// <exception cref="ArgumentNullException">SelectedCubeDescription</exception>
        /// <exception cref="Exception">Could not create cube setting for pointsMask ' + string.Join(", ", pointsMask.GetActiveBitIndexes()) + '</exception>
        public LuminaceRampComplexitySetting( BitArray pointsMask, string detailsKey, double dEThreshold, CubeAutoCalComplexity complexityType, IOptions options )
        {
            if (pointsMask == null)
            {
                throw new ArgumentNullException("pointsMask");
            }
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            IsReadOnly          = false;

            // The caller's mask is copied, then every bit below options.BlackLevel is cleared.
            // With a black level of 16, bits 0 to 15 are cleared before the lookup.
            BitArray   modMask  = new BitArray( pointsMask );

            for ( int i = 0; i < options.BlackLevel; ++i )
            {
                modMask[i] = false;
            }

            var sLevelInfo = "";

            try
            {
                this.dEThreshold = dEThreshold;

                // The base setter ignores null, so a failed lookup leaves SelectedCubeDescription
                // null and the check below throws. A found description also creates
                // SelectedCubeController.
                SelectedCubeDescription = AvailableLevelsCalculator.FindNewCubeDescriptionFromBitmask(Utility.BitArrayToString(modMask), options.AvailableCubeDescriptions);
                if (this.SelectedCubeDescription == null)
                {
                    throw new ArgumentNullException("SelectedCubeDescription");
                }

                // A detail option is chosen by key only for LuminanceRampCubeDescription
                // controllers that have a matching key. Otherwise the controller's own selected
                // detail option stays in place.
                if (SelectedCubeController is LuminanceRampCubeDescription)
                {
                    var detailDescription = (SelectedCubeController as LuminanceRampCubeDescription).DetailOptions
                        .FirstOrDefault(option => (option.Key == detailsKey));
                    if (detailDescription != null)
                    {
                        SelectedCubeController.SelectedDetailOption = detailDescription;
                    }
                }

                // Example: 9 active bits in pointsMask and 5 chroma points give the level text
                // 9+5.
                var lumaLevels   = pointsMask.CountActiveBits();
                var chromaLevels = SelectedCubeController.GetChromaPoints().CountActiveBits();

                sLevelInfo = String.Format( "{0}+{1}", lumaLevels, chromaLevels );
            }
            catch (Exception e)
            {
                // Any failure above, including the null check, is wrapped in a general Exception
                // that lists the active bit indexes of the caller's mask.
                throw new Exception("Could not create cube setting for pointsMask '" + string.Join(", ", pointsMask.GetActiveBitIndexes())+"'", e);
            }


            // VirtualLUT_Custom is rejected with ArgumentOutOfRangeException, but only after the
            // lookup has run. For RampsOnly the title leaves out the level text. Other types read
            // like "name - 9+5, 120 points, ΔE: 1.0", with dE shown to one decimal.
            if (complexityType != CubeAutoCalComplexity.VirtualLUT_Custom)
            {
                IsReadOnly = true;
                if (complexityType != CubeAutoCalComplexity.VirtualLUT_RampsOnly)
                {
                    this.Title = Localizer.LOC(complexityType.ToString()) + " - " + sLevelInfo + ", " + SelectedCubeController.SelectedDetailOption.TotalPoints + " " + Localizer.LOC("points") + ", ΔE: " + dEThreshold.ToString("0.0");
                }
                else
                {
                    this.Title = Localizer.LOC(complexityType.ToString()) + " - " + SelectedCubeController.SelectedDetailOption.TotalPoints + " " + Localizer.LOC("points") + ", ΔE: " + dEThreshold.ToString("0.0");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("complexityType", complexityType.ToString() + " Not supported" );
            }

            // Once locked, later writes to SelectedCubeDescription are dropped, and dEThreshold
            // writes are dropped unless Custom_dE is set. Both still raise PropertyChanged.
            IsReadOnly                                      = true;
        }
        #endregion
    }
}
