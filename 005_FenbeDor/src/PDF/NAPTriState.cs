using System;
namespace PDF
{
    /// <summary>
    /// Three-state PDF value with its text form; labels follow the enum order, and NAPTriStateMax
    /// only counts the states.
    /// </summary>
    internal class NAPTriState
    {
        internal enum NAPTriStateType
        {
            True,
            False,
            Unknown,
            NAPTriStateMax
        };
        public static string[] sLabels = { "True", "False", "Unknown" };
        public NAPTriState.NAPTriStateType mValue;
        public NAPTriState(NAPTriState.NAPTriStateType pValue) { mValue = pValue; }
        /// <summary>
        /// The int is not range-checked, so asString throws IndexOutOfRange for values outside 0 to
        /// 2.
        /// </summary>
        public NAPTriState(int pValue) { mValue = (NAPTriState.NAPTriStateType)pValue; }
        /// <summary>
        /// Match is exact and case-sensitive; any other text throws.
        /// </summary>
        public NAPTriState(string pString)
        {
            for (uint i = 0; i < (uint)NAPTriState.NAPTriStateType.NAPTriStateMax; i++)
            {
                if (pString == sLabels[i]) { mValue = (NAPTriState.NAPTriStateType)i; return; }
            }
            throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
        }
        public String asString()
        {
            return sLabels[(int)mValue];
        }
    }
}
