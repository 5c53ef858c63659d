/*
 * Converts a page layout between an enum value, its integer and its label. sLabels lists the
 * labels in enum order, so a value's integer is also its label's index. asString relies on that
 * index to read the label back.
 */
using System;

namespace PDF
{
    class NAPPageLayout
    {
        #region Constructors

        public NAPPageLayout(NAPPageLayoutType pValue)
        {
            mValue = pValue;
        }

        /// <summary>
        /// The integer is cast without a range check, so a value outside 0 to 5 makes asString
        /// index past sLabels and throw.
        /// </summary>
        public NAPPageLayout(Int32 pValue)
        {
            this.mValue = (NAPPageLayoutType)pValue;
        }

        /// <summary>
        /// Exact, case-sensitive linear scan over the labels, for example "TwoPageLeft" matches at
        /// i = 4 and becomes TwoPageLeft; no match throws.
        /// </summary>
        public NAPPageLayout(String pString)
        {
            for (UInt32 i = 0; i < (UInt32)NAPPageLayoutType.NAPPageLayoutMax; i++)
            {
                if (pString == sLabels[i])
                {
                    this.mValue = (NAPPageLayoutType)i;
                    return;
                }
            }
            throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
        }

        #endregion

        public String asString()
        {
            return sLabels[(Int32)this.mValue];
        }

        public static String[] sLabels = { "SinglePage", "OneColumn", "TwoColumnLeft", "TwoColumnRight", "TwoPageLeft", "TwoPageRight" };
        internal enum NAPPageLayoutType
        {
            SinglePage,
            OneColumn,
            TwoColumnLeft,
            TwoColumnRight,
            TwoPageLeft,
            TwoPageRight,
            NAPPageLayoutMax,
        }
        public NAPPageLayoutType mValue;
    }
}
