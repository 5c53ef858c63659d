/*
 * Wraps a PDFNavigator over a PDF array, either built from another navigator or set up as a new
 * array by initialize.
 */
namespace PDF
{
	internal class NAPFunctionC1
	{
		public PDFNavigator mNav;

		public NAPFunctionC1(PDFNavigator pNav)
		{
			this.mNav = new PDFNavigator();
			this.mNav.initWithNavigator(pNav);
		}

		public NAPFunctionC1()
		{
			this.mNav = new PDFNavigator();
		}

		public void initialize()
		{
			this.mNav.initializeObject(PDFObjectType.ePDFArray);
		}
	}
}
