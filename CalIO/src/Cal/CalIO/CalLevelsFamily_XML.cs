using System.Collections;
using System.Linq;
using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// The saved form of a grey-level family: each level set's mask as a string of 0 and 1.
    /// </summary>
    public class CalLevelsFamily_XML
    {
        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer.
        /// </summary>
        public CalLevelsFamily_XML()
        {
        }

        public CalLevelsFamily_XML(CalLevelsFamily family)
        {
            Key = family.Key;
            Name = family.Name;
            Edit = family.Edit;
            // A family without levels is saved as an empty Levels array, not left out.
            Levels = (family.currentLevels ?? new CalLevels[0])
                .Select(levels => new CalLevels_XML() { BitDepth = levels.BitDepth, IsVideo = levels.IsVideo, Mask = Utility.BitArrayToString(levels.PatternMask) })
                .ToArray();
        }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool Edit { get; set; }

        public CalLevels_XML[] Levels { get; set; }

        public CalLevelsFamily ToFamily()
        {
            CalLevelsFamily family = new CalLevelsFamily() { Key = Key, Name = Name, Edit = Edit };
            // A missing Levels element reads back as no level sets.
            family.currentLevels = (Levels ?? new CalLevels_XML[0])
                .Select(saved => new CalLevels()
                {
                    BitDepth = saved.BitDepth,
                    IsVideo = saved.IsVideo,
                    PatternMask = new BitArray((saved.Mask ?? "").Select(bit => bit == '1').ToArray()),
                    LevelFamily = family
                })
                .ToArray();
            return family;
        }
    }
}
