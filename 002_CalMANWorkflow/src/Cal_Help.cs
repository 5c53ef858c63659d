namespace CalMAN_Workflow
{
    using System;
    using System.Windows.Controls;
    using RoboHelpAPI;
    using Cal.CalIO;

    /// <summary>
    /// This class is used to serve as the interface between the class and the CalMAN Help system.
    /// </summary>
    public class Cal_Help
    {
        /// <summary>
        /// This array of HelpTopic is the backing set of Topics that can be called via the real code
        /// </summary>
        public HelpTopic[] HelpTopics { get; private set; }

        private String helpURL;
        private CSH_API Help;

        /// <summary>
        /// The constructor for this class
        /// </summary>
        /// <param name="loaderFileInfo">the loader file holding the help url and topic file</param>
        public Cal_Help(LoaderInfo loaderFileInfo)
        {
            // Both keys must be present in the loader file's nodes.
            this.helpURL = loaderFileInfo.AllXmlNodes["HelpURL"];
            
            Help = new CSH_API();

            this.HelpTopics = HelpTopic.GetHelpTopics(loaderFileInfo.AllXmlNodes["HelpTopicFile"]);
        }

        /// <summary>
        /// a method to display the main help content to the users
        /// </summary>
        public void OpenHelp()
        {
            // Both calls pass a null parent window; command 2 opens the main help and command 1
            // opens the topic given by topicID.
            Help.RH_ShowWinHelp(null, helpURL, 2, 0);
        }

        /// <summary>
        /// Return a specific help page to the action running the help target
        /// </summary>
        public void OpenHelpTopic(Int32 topicID)
        {
            Help.RH_ShowWinHelp(null, helpURL, 1, topicID);
        }

        

    }
}
