/*
 * Treats the navigator's object as a PDF array whose first item is a width, and reads, tests or
 * writes that item through a new PDFArray on each call.
 */
using System;
namespace PDF
{

	class NAPDescendantFontDictionaryW2
	{
		public PDFNavigator mNav;
		
		/// <summary>
		/// Keeps its own navigator, set up from pNav, rather than storing pNav itself.
		/// </summary>
		public NAPDescendantFontDictionaryW2(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPDescendantFontDictionaryW2()
		{
			mNav = new PDFNavigator();
		}
		public double getWidth()
		
		{
			PDFArray lArray = new PDFArray();
			lArray.initialize(mNav);
			PDFNavigator lItem;
			if (!lArray.getItem((uint) 0, out lItem))
			{
				throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			
			// A reference item is resolved in place and its object header skipped, so asNumber
			// reads the target value.
			if (lItem.getType()==PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference lRef = new PDFIndirectReference();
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
		/// <summary>
		/// Returns false only when item 0 is absent; its type is not checked.
		/// </summary>
		public bool hasWidth()
		
		{
			PDFArray lArray = new PDFArray();
			lArray.initialize(mNav);
			PDFNavigator lItem;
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
			PDFArray lArray = new PDFArray();
			lArray.initialize(mNav);
			lArray.setItem((uint) 0, pObject);
		}
		public void initialize(double pWidth)
		
		{
			// The array must exist before setWidth writes item 0.
			mNav.initializeObject(PDFObjectType.ePDFArray);
			setWidth(pWidth);
		}
	}
}
