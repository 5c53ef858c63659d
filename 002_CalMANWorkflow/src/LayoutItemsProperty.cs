/*
 * Exposes the child windows of one report page for a layout list. Selecting a window unlocks it
 * and makes it the application's active element, and removing a window takes it off the page;
 * nothing is saved or restored.
 */
using System;
using System.Collections.ObjectModel;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalMAN_Workflow
{
    public class LayoutItemsProperty : PropertiesControlVM
    {
        DataHistoryReportPageBase ParentTab;
        AppContext TheContext;
        public LayoutItemsProperty(DataHistoryReportPageBase page, AppContext context)
        {
            ParentTab = page;
            TheContext = context;
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
        }

        public ReadOnlyObservableCollection<ChildWindow> ChildWindows
        {
            get
            {
                return ParentTab.ChildWindows;
            }
        }

        public void SelectWindow(ChildWindow window)
        {
            window.LockProp.IsLocked = false;

            TheContext.ActiveElement = window;
        }

        public void RemoveWIndow(ChildWindow window)
        {
            if (window != null)
            {
                ParentTab.RemoveChildWindow(window);
            }
        }
    }
}
