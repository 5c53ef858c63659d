/*
 * Declares a datagrid-type child window for grayscale, gamut, color checker, cube and spectrum
 * runs. It adds one DataGridProperty to the base class's property list and restores it from saved
 * data.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class DatagridWindow : ChildWindow
    {
        public DatagridWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.DATAGRID, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.GRAYSCALE, RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S, RunType.COLORCHECKER, RunType.CUBE, RunType.SPECTRUM })
        {

            theAppContext = newContext;
            DataGridProp = new DataGridProperty(this, newContext, restoreData, "RGB_Triplet");
            _Properties.Add(DataGridProp);
            // This call must come after DataGridProp is created, because the override below
            // restores data into it.
            RestoreChildWindow2(restoreData);
        }

        private ChildWindowBaseVM theAppContext;
        #region Properties

        public DataGridProperty DataGridProp { get; private set; }
        #endregion 		
        
        /// <summary>
        /// Adds nothing to the base save data; the grid's state is read back from the same
        /// ChildWindowSaved record.
        /// </summary>
        public override ChildWindowSaved GetXMLData()
        {
           ChildWindowSaved data = base.GetXMLData();
           return data;
        }
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            DataGridProp.RestoreData(restoreData);
        }

    }
}
