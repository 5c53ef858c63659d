/*
 * Editable cube setting titled Custom. It starts from the options' selected cube description and a
 * 0.5 dE threshold, and its dE counts as customised.
 */
#region Using Directives
using Cal.CalIO;

#endregion

namespace CalMAN_Workflow
{
    public class CustomComplexitySetting : CubeComplexitySettingBase
    {
        public CustomComplexitySetting(IOptions options)
        {
            this.SelectedCubeDescription = options.SelectedCubeDescription;
            this.Title = Localizer.LOC("Custom");
            this.dEThreshold = 0.5;
            this.IsReadOnly = false;
            this.Custom_dE = true;
        }
    }
}
