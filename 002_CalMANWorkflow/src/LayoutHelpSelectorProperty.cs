/*
 * Lets a layout choose a subset of the help topics supplied by a help object and persists the
 * choice as a list of topic IDs. Restore matches the saved IDs against AvailableTopics and appends
 * each match to SelectedHelpTopics. Save writes the current selection back as nested entries under
 * one key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class LayoutHelpSelectorProperty : PropertiesControlVM
    {
        static readonly string TopHelpKey= "SelectedHelpKeys";

        public ObservableCollection<HelpTopic> SelectedHelpTopics { get; private set; }

        public HelpTopic[] AvailableTopics { get; private set; }

        public LayoutHelpSelectorProperty(Cal_Help help)
        {
            this.AvailableTopics = help.HelpTopics;
            this.SelectedHelpTopics = new ObservableCollection<HelpTopic>();
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            // if we have selected topic IDs, use that
            ChildWindowSavedProperty prop;
            // Restore does not clear SelectedHelpTopics, so calling it twice on the same instance
            // adds the topics a second time.
            if (restoreData.Properties.TryFindNode(TopHelpKey, out prop))
            {
                if (prop.NestedProperties != null)
                {
                    foreach (ChildWindowSavedProperty idProp in prop.NestedProperties)
                    {
                        int newID;
                        // Non-numeric entries and IDs with no matching topic are skipped silently.
                        // For example, saved values "3", "x" and "99" with only topic 3 available
                        // select just topic 3.
                        if (int.TryParse(idProp.Value, out newID))
                        {
                            HelpTopic newTopic = this.AvailableTopics.FirstOrDefault(topic => topic.TopicID == newID);
                            if (newTopic != null)
                            {
                                this.SelectedHelpTopics.Add(newTopic);
                            }
                        }
                    }
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // The parent entry carries an empty value. Each nested entry has an empty key and the
            // topic ID as its value, in selection order.
            ChildWindowSavedProperty selected = new ChildWindowSavedProperty(TopHelpKey, "");
            selected.NestedProperties = new System.Collections.Generic.List<ChildWindowSavedProperty>();
            foreach (HelpTopic topic in this.SelectedHelpTopics)
            {
                selected.NestedProperties.Add(new ChildWindowSavedProperty("", topic.TopicID.ToString()));
            }

            saveData.Properties.Add(selected);
        }
    }
}
