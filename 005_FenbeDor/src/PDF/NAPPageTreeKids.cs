/*
 * Wraps a PDF array of child entries and returns each element as either a page tree node or a
 * page, depending on which accessor is called. The getters resolve indirect references into a
 * fresh navigator before wrapping. The create methods make a new object in the navigator's table
 * and store an indirect reference to it at the given index.
 */
using System;

namespace PDF
{
	internal class NAPPageTreeKids
	{
		public PDFNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPPageTreeKids does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPPageTreeKids(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPPageTreeKids()
		{
            mNav = new PDFNavigator();
		}

        public NAPPageTree getPageTree(uint pIndex)
        {
            PDFArray lNav = new PDFArray();

            lNav.initialize(mNav);
            PDFNavigator lKidsValue = new PDFNavigator();
            // An index with no item raises an error. hasPageTree makes the same test without
            // throwing.
            if (!lNav.getItem(pIndex, out lKidsValue))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            // A reference is resolved into a separate navigator and advanced past its object
            // header, so the returned NAPPageTree points at the referenced object. A direct value
            // is wrapped as found.
            if (lKidsValue.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lPPage = new PDFIndirectReference();
                lPPage.initialize(lKidsValue);
                PDFNavigator lNav2 = new PDFNavigator();
                if (!lPPage.resolve(lNav2))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav2.advanceObjHeader();
                return new NAPPageTree(lNav2);
            }
            return new NAPPageTree(lKidsValue);
        }

        public bool hasPageTree(uint pIndex)
        {
            PDFArray lArray = new PDFArray();

            lArray.initialize(mNav);
            PDFNavigator lKidsValue = new PDFNavigator();
            return lArray.getItem(pIndex, out lKidsValue);
        }

        public NAPPageTree createPageTree(uint pIndex)
        {
            PDFArray lArray = new PDFArray();

            lArray.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // The new object is created in the same table that mNav belongs to, so the reference
            // stored below points into this document.
            mNav.mTable.createObject(lNav);
            // The generation is always 0, so an object with identifier 12 is stored as the string
            // 12 0 R.
            string lRef = lNav.mObjectIdentifier.ToString() + " 0 R";
            lArray.addItem(pIndex, lRef);

            // The returned wrapper points at the new object, not at the array entry that refers to
            // it.
            return new NAPPageTree(lNav);
        }

        public bool deletePageTree()
        {
            return false;
        }



        /// <summary>
        /// Same lookup as getPageTree, but the result is wrapped as NAPPage. Nothing here checks
        /// that the entry really is a page.
        /// </summary>
        public NAPPage getPage(uint pIndex)
        {
            PDFArray lNav = new PDFArray();

            lNav.initialize(mNav);
            PDFNavigator lKidsValue = new PDFNavigator();
            if (!lNav.getItem(pIndex, out lKidsValue))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            if (lKidsValue.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lPPage = new PDFIndirectReference();
                lPPage.initialize(lKidsValue);
                PDFNavigator lNav2 = new PDFNavigator();
                if (!lPPage.resolve(lNav2))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav2.advanceObjHeader();
                return new NAPPage(lNav2);
            }
            return new NAPPage(lKidsValue);
        }

        public bool hasPage(uint pIndex)
        {
            PDFArray lArray = new PDFArray();

            lArray.initialize(mNav);
            PDFNavigator lKidsValue = new PDFNavigator();
            return lArray.getItem(pIndex, out lKidsValue);
        }

        /// <summary>
        /// Same steps as createPageTree, with the new object wrapped as NAPPage.
        /// </summary>
        public NAPPage createPage(uint pIndex)
        {
            PDFArray lArray = new PDFArray();

            lArray.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            mNav.mTable.createObject(lNav);
            string lRef = lNav.mObjectIdentifier.ToString() + " 0 R";
            lArray.addItem(pIndex, lRef);

            return new NAPPage(lNav);
        }

        public bool deletePage()
        {
            return false;
        }

        public void initialize()
        {
            // Turns mNav into an array object, so that the PDFArray calls above have an array to
            // work on.
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
	}
}
