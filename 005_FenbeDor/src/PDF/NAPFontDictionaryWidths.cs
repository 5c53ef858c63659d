namespace PDF
{
	/// <summary>
	/// Wraps a font widths object through a private copy of the given navigator.
	/// </summary>
	internal class NAPFontDictionaryWidths
	{
		public PDFNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPFontDictionaryWidths does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPFontDictionaryWidths(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPFontDictionaryWidths()
		{
            mNav = new PDFNavigator();
		}

        /// <summary>
        /// Sets the wrapped object up as an empty dictionary for a newly built object.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
	}
}
