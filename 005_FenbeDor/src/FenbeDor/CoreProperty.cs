using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
	/**
	* @ingroup CORE PROPERTIES
	*
	* @brief Class implements a CoreProperty.
	*
	* Core property encapusalting
	*
	*/
	class CoreProperty
	{
		public CoreProperty()
		{
		}

		/**
		* @brief Core properties named types
		*/
		public enum Type
		{
			/// <summary>
			/// Numbering starts at 0, so Version is 15.
			/// </summary>
			Category = 0,
			ContentStatus,
			ContentType,
			Created,
			Creator,
			Description,
			Identifier,
			Keywords,
			Language,
			LastModifiedBy,
			LastPrinted,
			Modified,
			Revision,
			Subject,
			Title,
			Version,
			/// <summary>
			/// Count sentinel equal to 16, the number of named types; it is not a property itself.
			/// </summary>
			MaximumNumberOfCorePropertyTypes
		}
	}
}
