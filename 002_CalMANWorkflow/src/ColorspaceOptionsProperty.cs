using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Panel over the colour-space options of a workflow, layout or report source. The options
    /// are saved by their owner, so this panel saves nothing itself.
    /// </summary>
    public class ColorspaceOptionsProperty : PropertiesControlVM
    {
        public ColorspaceOptionsProperty(bool isMaster, IOptionParent colorspaceOptions, AppContext mainAppContext)
        {
            this.IsMaster = isMaster;
            this.ColorspaceOptions = colorspaceOptions;
            this.MainAppContext = mainAppContext;
        }

        public bool IsMaster { get; private set; }

        public IOptionParent ColorspaceOptions { get; private set; }

        public AppContext MainAppContext { get; private set; }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
        }
    }
}
