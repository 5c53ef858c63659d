using System;

namespace FenbeDor
{
    /// <summary>
    /// Holds the Type enum naming the kinds of relationships between the parts of a package.
    /// </summary>
    class Relationship
    {
        public enum Type
        {
            Unknown,
            FixedRepresentation,
            RequiredResource,
            RestrictedFont,
            StoryFragments,
            DocumentStructure,
            PrintTicket,
            Thumbnail,
            CoreProperties,
        }
    }
}
