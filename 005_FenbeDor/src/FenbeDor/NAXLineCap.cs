/*
 * Holds one line-cap choice as an enum value built from the enum, a raw integer or an exact label
 * match. asString maps it back to text through sLabels, indexed by the enum's number, so Round (1)
 * gives "Round".
 */
namespace FenbeDor
{
	class NAXLineCap
	{
		public enum NAXLineCapType
		{
			Flat=0,
			Round,
			Square,
			Triangle,
			NAXLineCapMax
		};
		public NAXLineCapType mValue;

		public NAXLineCap( NAXLineCapType pValue )
		{
			mValue = pValue;
		}
		public NAXLineCap( int pValue )
		{
			mValue = (NAXLineCapType)(pValue);
		}
		public NAXLineCap( string pString )
		{
			for (uint i=0; i<(uint)NAXLineCapType.NAXLineCapMax; i++)
			{
				if (pString == sLabels[i])
				{
					mValue = (NAXLineCapType)i;
					return;
				}
			}
			throw new System.Exception( "ERR_PDF_VALUE_NOT_RECOGNIZED" );
		}
		public string asString()
		{
			return sLabels[(int)mValue];
		}
		public static string[] sLabels = new string[]
		{
			"Flat",
			"Round",
			"Square",
			"Triangle"
		};
	}
}
