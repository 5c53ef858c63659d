using System.Windows;
using System.Windows.Controls;
using Cal.Toolbox.PerformUIAction;
using UIComponents;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Panel that lists display-control entries; the list's settings are saved into the window's
    /// layout data.
    /// </summary>
    public class DisplayDatagridWindow : ChildWindow, I_DDC_Provider
    {
        public DisplayControlWrapper DDC_VM { get; private set; }

        public CheckBoxProperty ShowTitle { get; private set; }
        public OrientationProperty OrientationProp { get; private set; }

        public DDC_FilteredList ControlsList { get; private set; }


        public override ChildWindowSaved GetXMLData()
        {
            ChildWindowSaved csaSaveData = base.GetXMLData();
            // The controls list writes its own settings into the same saved block the base class
            // produced.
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

        /// <summary>
        /// DDC_VM is disposed after the base, so it stays usable during base cleanup.
        /// </summary>
        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            DDC_VM.Dispose();
        }
    }
}
