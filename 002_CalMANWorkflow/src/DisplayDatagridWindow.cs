/*
 * Child window for display controls, offered for the RGB adjust, CMS, display controls and cube
 * LUT subtypes. It wraps the context in a DisplayControlWrapper, filters it through a
 * DDC_FilteredList, and adds a show-title checkbox and an orientation property. The filtered
 * list's settings are loaded from saved data on construction and appended to the saved data in
 * GetXMLData, so a save and a later restore round-trip them.
 */
using System.Windows;
using System.Windows.Controls;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class DisplayDatagridWindow : ChildWindow, I_DDC_Provider
    {
        public DisplayDatagridWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.DISPLAY_DATAGRID, parent, restoreData, new ChartSubType[] { ChartSubType.RGB_ADJUST, ChartSubType.CMS, ChartSubType.DISPLAYCONTROLS, ChartSubType.CUBE_LUT }, new RunType[0])
        {

            DDC_VM = new DisplayControlWrapper(newContext);
            ControlsList = new DDC_FilteredList(DDC_VM);
            ShowTitle = new CheckBoxProperty(CheckBoxTypes.SHOWTITLE, restoreData);
            OrientationProp = new OrientationProperty(restoreData);
            CheckBoxProps.CheckBoxes.Add(ShowTitle);
            _Properties.Add(OrientationProp);
            if (restoreData != null)
            {
                // Settings are loaded only when saved data exists; a new window skips this step.
                ControlsList.LoadSettings(restoreData);
            }
            RestoreChildWindow2(restoreData);
        }

        public DisplayControlWrapper DDC_VM { get; private set; }

        public CheckBoxProperty ShowTitle { get; private set; }
        public OrientationProperty OrientationProp { get; private set; }

        public DDC_FilteredList ControlsList { get; private set; }


        public override ChildWindowSaved GetXMLData()
        {
            ChildWindowSaved csaSaveData = base.GetXMLData();
            ControlsList.SaveSettings(csaSaveData);
            return csaSaveData;
        }
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;
            InRestore = false;
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            // DDC_VM is disposed after the base cleanup, and only here, since this window creates
            // it in its constructor.
            DDC_VM.Dispose();
        }
    }
}
