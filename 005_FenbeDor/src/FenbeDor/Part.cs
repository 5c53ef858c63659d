/*
 * Declares Part, which holds no state, and its nested Type enum naming package part kinds;
 * Unknown, listed first, is the zero default.
 */
using System;

namespace FenbeDor
{
	class Part
	{
		public Part()
		{

		}
		public enum Type
		{
			Unknown,
			FixedDocumentSequence,
			FixedDocument,
			FixedPage,
			Thumbnail,
			CoreProperties,
			ExtendedProperties,
			ContentTypes,
			PrintTicket,
			Font,
			Image,
			Relationship,
			PackageRelationship,
			StoryFragments,
			DocumentStructure,
			ResourceDictionary,
			ColorProfile,
			UnknownResource,
		}
	}
}
