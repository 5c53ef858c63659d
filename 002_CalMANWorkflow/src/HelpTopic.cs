/*
 * Reads a help header file line by line and turns each "#define name<TAB>id" line into a topic.
 * Lines that do not parse are skipped. A missing file yields an empty array. Topics compare and
 * hash by ID alone, so two topics with the same ID but different names are equal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalMAN_Workflow
{
    public class HelpTopic
    {
        #region Properties
        public int TopicID { get; private set; }
        public string TopicName { get; private set; }
        #endregion Properties

        protected HelpTopic(int ID, string Name)
        {
            TopicID = ID;
            TopicName = Name;
        }

        #region Overrides
        public static bool operator ==(HelpTopic lhObj, HelpTopic rhObj)
        {
            // The casts to object avoid calling this operator recursively. Two nulls are equal,
            // and one null is never equal to a topic.
            if ((object)lhObj == null || (object)rhObj == null)
                return (object)lhObj == (object)rhObj;
            else
                return lhObj.TopicID == rhObj.TopicID;
        }

        public static bool operator !=(HelpTopic lhObj, HelpTopic rhObj)
        {
            return !(lhObj == rhObj);
        }

        public override int GetHashCode()
        {
            return TopicID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this == obj as HelpTopic;
        }

        public override string ToString()
        {
            return string.Concat(TopicName, " - ", TopicID);
        }
        #endregion Overrides

        #region[hFile Methods]
        public static HelpTopic[] GetHelpTopics(string helpFilePath)
        {
            var topics = new List<HelpTopic>();
            if (File.Exists(helpFilePath))
            {
                using (StreamReader file = File.OpenText(helpFilePath))
                {
                    string line = file.ReadLine();
                    while (line != null)
                    {
                        HelpTopic newTopic;
                        if (TryParse_hFile(line, out newTopic))
                            topics.Add(newTopic);

                        line = file.ReadLine();
                    }
                }
            }
            return topics.ToArray();
        }

        private static bool TryParse_hFile(string line, out HelpTopic newTopic)
        {
            newTopic = null;
            // For "#define Color_Check\t1042" the prefix is dropped and the tab split gives the
            // name "Color Check" and the ID 1042.
            line = line.Replace("#define ", "");
            string[] items = line.Split('\t');
            // Exactly two tab-separated fields are required, so space-separated defines or extra
            // tabs are rejected.
            if (items.Length == 2)
            {
                string topicName = items[0];
                int topicID;
                if (int.TryParse(items[1], out topicID))
                {
                    newTopic = new HelpTopic(topicID, topicName.Replace("_", " "));
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
