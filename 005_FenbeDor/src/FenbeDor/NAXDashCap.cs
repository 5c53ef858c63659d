/*
 * Maps a dash-cap style between its enum value and its text label. sLabels is ordered so that each
 * label's index equals the enum value it names, and both asString and the string constructor rely
 * on that order.
 */
using System;


namespace FenbeDor
{
    class NAXDashCap
    {
        public enum NAXDashCapType
        {
            Flat = 0,
            Round = 1,
            Square = 2,
            Triangle = 3,
            NAXDashCapMax = 4,
        };

        public static String[] sLabels = {
           "Flat",
"Round",
"Square",
"Triangle",
        };

        public NAXDashCapType mValue;

        public NAXDashCap(NAXDashCapType pValue)
        {
            mValue = pValue;
        }

        public NAXDashCap(Int32 pValue)
        {
            mValue = (NAXDashCapType)pValue;
        }

        /// <summary>
        /// Labels are matched exactly and case-sensitively, so "round" throws.
        /// </summary>
        public NAXDashCap(String pString)
        {
            for (uint i = 0; i < 4; i++)
            {
                if ( pString == sLabels[i] )
                {
                    mValue = (NAXDashCapType)i;
                    return;
                }
            }
            throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
        }

        public String asString()
        {
            return sLabels[(int)mValue];
        }

        
    }
}
