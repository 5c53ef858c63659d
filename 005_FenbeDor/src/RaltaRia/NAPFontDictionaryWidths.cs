namespace RaltaRia
{
	/// <summary>
	/// Wraps a font widths object through a private copy of the given navigator.
	/// </summary>
	internal class NAPFontDictionaryWidths
	{
		public RaltaRiaNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPFontDictionaryWidths does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPFontDictionaryWidths(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPFontDictionaryWidths()
		{
            mNav = new RaltaRiaNavigator();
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
