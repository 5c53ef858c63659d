/*
 * Integer option codes in two groups: display modes 1–5 and help formats 0–1, so the groups reuse
 * values.
 */
namespace RoboHelpAPI
{
    public class OptionConstants
    {
        #region Public_Constants
        public const int CSH_DISPLAY_CONTEXT = 1;
        public const int CSH_DISPLAY_TOC = 2;
        public const int CSH_DISPLAY_INDEX = 3;
        public const int CSH_DISPLAY_SEARCH = 4;
        public const int CSH_DISPLAY_WINDOW = 5;
        public const int WEB_HELP = 0;
        public const int FLASH_HELP = 1;
        #endregion //End_Public_Constants
    }                                      
}
