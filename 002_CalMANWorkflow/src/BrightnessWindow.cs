using Cal.AppPlatform;
using Cal.Database;
using System.Xml.Serialization;
using Cal.CalIO;
using System.Xml.XPath;
using System.Windows;


namespace CalMAN_Workflow
{
    /// <summary>
    /// Line-style chart window whose points come from BrightnessVM.
    /// </summary>
    public class BrightnessWindow : BaseLineChartWindow        
    {
        protected override IBarLineColumnVM GetLineChartVM()
        {
            return new BrightnessVM(this, childWindowContext);
        }
    }  
    
}
