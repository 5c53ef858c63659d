/*
 * Public array and scalar fields that hold one search response: parallel result lists, URLs and a
 * response count.
 */
namespace RoboHelpAPI
{
    public class RoboSearchResult
    {
        #region Public_Var
        public string[] rank;
        public string[] strTitle;
        public string[] strURL;
        public string[] strSummary;
        public string m_strURL;
        public string m_strSvrURL;
        public int nResponseCount;
        #endregion //End_Public_Var
    }
}
