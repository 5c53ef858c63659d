namespace RaltaRia
{
	/// <summary>
	/// Wraps an array object; initialize creates it empty, and no item accessors exist.
	/// </summary>
	internal class NAPFunctionC1
	{
		public RaltaRiaNavigator mNav;

		public NAPFunctionC1(RaltaRiaNavigator pNav)
		{
			this.mNav = new RaltaRiaNavigator();
			this.mNav.initWithNavigator(pNav);
		}

		public NAPFunctionC1()
		{
			this.mNav = new RaltaRiaNavigator();
		}

		public void initialize()
		{
			this.mNav.initializeObject(PDFObjectType.ePDFArray);
		}
	}
}
