namespace PDF
{
	/// <summary>
	/// Wraps a graphics state font parameter; it holds its own navigator initialized from the given
	/// one.
	/// </summary>
	internal class NAPGraphicsStateParameterFont
	{
		public PDFNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPGraphicsStateParameterFont does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPGraphicsStateParameterFont(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPGraphicsStateParameterFont()
		{
            mNav = new PDFNavigator();
		}

        /// <summary>
        /// Makes the wrapped object an empty dictionary; used when building a new object instead of
        /// reading one.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }

	}
}
