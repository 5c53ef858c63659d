/*
 * Holds a sweep direction and converts it to and from the labels in sLabels, whose order must
 * match the enum.
 */
using System;
namespace FenbeDor
{
	class NAXSweepDirection
	{
		public enum NAXSweepDirectionType
		{
			Clockwise,
			Counterclockwise,
			/// <summary>
			/// This is the count of real values, used as the loop bound over sLabels.
			/// </summary>
			NAXSweepDirectionMax
		}
		public NAXSweepDirectionType mValue;
		public NAXSweepDirection(NAXSweepDirectionType pValue)
		{
			mValue = pValue;
		}
		public NAXSweepDirection(int pValue)
		{
			mValue = (NAXSweepDirectionType) pValue;
		}
		/// <summary>
		/// Matches the exact label, so Counterclockwise gives 1; any other text, including a
		/// different case, throws.
		/// </summary>
		public NAXSweepDirection(String pString)
		{
			for (uint i = 0; i < (uint)NAXSweepDirectionType.NAXSweepDirectionMax; i++)
			{
				if (pString == sLabels[i])
				{
					mValue = (NAXSweepDirectionType)i;
					return;
				}
			}
			throw new System.Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
		}
		public String asString()
		{
			return sLabels[(int)mValue];
		}
		public static String[] sLabels = new String[] {"Clockwise", "Counterclockwise"};
	}
}
