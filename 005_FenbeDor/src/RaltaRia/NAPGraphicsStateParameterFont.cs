namespace RaltaRia
{
	/// <summary>
	/// Wraps a graphics state font parameter; it holds its own navigator initialized from the given
	/// one.
	/// </summary>
	internal class NAPGraphicsStateParameterFont
	{
		public RaltaRiaNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPGraphicsStateParameterFont does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPGraphicsStateParameterFont(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPGraphicsStateParameterFont()
		{
            mNav = new RaltaRiaNavigator();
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
