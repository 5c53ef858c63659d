using System;
namespace RaltaRia
{

	class NAPDescendantFontDictionaryW2
	{
		public RaltaRiaNavigator mNav;
		
		public NAPDescendantFontDictionaryW2(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPDescendantFontDictionaryW2()
		{
			mNav = new RaltaRiaNavigator();
		}
		public double getWidth()
		
		{
			RaltaRiaArray lArray = new RaltaRiaArray();
			lArray.initialize(mNav);
			RaltaRiaNavigator lItem;
			if (!lArray.getItem((uint) 0, out lItem))
			{
				throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			
			if (lItem.getType()==PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference lRef = new RaltaRiaIndirectReference();
				lRef.initialize(lItem);
				if (!lRef.resolve(lItem))
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				lItem.advanceObjHeader();
			}
			// <= ePDFIndirectReference
			return lItem.asNumber();
		}
		public bool hasWidth()
		
		{
			RaltaRiaArray lArray = new RaltaRiaArray();
			lArray.initialize(mNav);
			RaltaRiaNavigator lItem;
			if (!lArray.getItem((uint) 0, out lItem))
			{
				return false;
			}
			return true;
		}
		public bool removeWidth()
		
		{
			return true;
		}
		public void setWidth(double pObject)
		
		{
			RaltaRiaArray lArray = new RaltaRiaArray();
			lArray.initialize(mNav);
			lArray.setItem((uint) 0, pObject);
		}
		public void initialize(double pWidth)
		
		{
			mNav.initializeObject(PDFObjectType.ePDFArray);
			setWidth(pWidth);
		}
	}
}
