using System;

namespace PDF
{
    /// <summary>
    /// Holds one page mode value (how the document opens) and maps it to and from its name.
    /// </summary>
    class NAPPageMode
    {
        public NAPPageMode(NAPPageModeType pValue)
        {
            mValue = pValue;
        }

        /// <summary>
        /// Matches the name exactly, with or without its leading slash; an unknown name throws
        /// ERR_PDF_VALUE_NOT_RECOGNIZED.
        /// </summary>
        public NAPPageMode(String pString)
        {
            string lName = pString.Trim().TrimStart('/');
            for (Int32 i = 0; i < (Int32)NAPPageModeType.NAPPageModeMax; i++)
            {
                if (lName == sLabels[i])
                {
                    this.mValue = (NAPPageModeType)i;
                    return;
                }
            }
            throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
        }

        /// <summary>
        /// The value as a PDF name, e.g. "/UseNone".
        /// </summary>
        public String asString()
        {
            return "/" + sLabels[(Int32)this.mValue];
        }

        /// <summary>
        /// Order must match NAPPageModeType.
        /// </summary>
        public static String[] sLabels = { "UseNone", "UseOutlines", "UseThumbs", "FullScreen", "UseOC", "UseAttachments" };
        internal enum NAPPageModeType
        {
            UseNone,
            UseOutlines,
            UseThumbs,
            FullScreen,
            UseOC,
            UseAttachments,
            NAPPageModeMax,
        }
        public NAPPageModeType mValue;
    }
}
