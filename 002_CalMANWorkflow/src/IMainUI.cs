/*
 * Main window contract: config panel, right panel type, showing menu or properties panels
 * optionally pinned, and closing either side.
 */
using System; 

namespace CalMAN_Workflow
{ 
    public interface IMainUI
    {
        IConfingPanel ConfigPanel { get; }

        SidePanelType RightPanelType { get; set; }

        void ShowMenuPanel(Boolean pin);

        void ShowPropertiesPanel(Boolean pin);

        void CloseLeftPanel();

        void CloseRightPanel();
    }
}
