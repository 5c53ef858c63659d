using System.Linq;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Drawing style choice of a chart. AvailableChartStyles must hold at least one entry; the
    /// first is the default.
    /// </summary>
    public class ChartStyleProperty : PropertiesControlVM
    {
        public static readonly string CHARTSTYLE_KEY = "ChartStyle";

        private ChartStyle _SelectedChartStyle;

        /// <summary>
        /// An empty array throws IndexOutOfRangeException and a null one throws
        /// NullReferenceException. The first style is the default.
        /// </summary>
        public ChartStyleProperty(ChartStyle[] availableChartStyles)
        {
            this.AvailableChartStyles = availableChartStyles;
            _SelectedChartStyle = this.AvailableChartStyles[0];
        }

        public ChartStyle[] AvailableChartStyles { get; private set; }

        public ChartStyle SelectedChartStyle
        {
            get
            {
                return _SelectedChartStyle;
            }
            set
            {
                // A style not in AvailableChartStyles is ignored, so a restored style this chart
                // does not offer keeps the current choice.
                if (_SelectedChartStyle != value && AvailableChartStyles.Contains(value))
                {
                    _SelectedChartStyle = value;
                    OnPropertyChanged("SelectedChartStyle");
                }
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty styleProp = restoreData.Properties.FindNode(CHARTSTYLE_KEY);
                ChartStyle saved;
                if (styleProp != null && Utility.EnumTryParse(styleProp.Value, out saved))
                {
                    SelectedChartStyle = saved;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Saved by enum name, which RestoreData parses back.
            saveData.Properties.Add(new ChildWindowSavedProperty(CHARTSTYLE_KEY, SelectedChartStyle.ToString()));
        }
    }
}
