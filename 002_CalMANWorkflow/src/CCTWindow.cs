using Cal.AppPlatform;
using Cal.Database;
using System.Xml.Serialization;
using Cal.CalIO;



namespace CalMAN_Workflow
{
    /// <summary>
    /// Line-style chart window whose points come from CCT_VM.
    /// </summary>
    public class CCTWindow : BaseLineChartWindow        
    {                          
        protected override IBarLineColumnVM GetLineChartVM()
        {
            return new CCT_VM(this, childWindowContext);
        }
    }
}
