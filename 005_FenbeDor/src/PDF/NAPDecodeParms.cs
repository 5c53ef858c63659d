namespace PDF
{
	/// <summary>
	/// Wraps a stream's decode parameters as a dictionary, through its own copy of the navigator.
	/// </summary>
	internal class NAPDecodeParms
	{
		public PDFNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPDecodeParms does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPDecodeParms(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPDecodeParms()
		{
            mNav = new PDFNavigator();
		}

        /// <summary>
        /// Turns the wrapped object into an empty dictionary for newly written content.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
	}
}
