/*
 * Reads and writes a two-item PDF array whose items are booleans: index 0 is "BeyondStarting" and
 * index 1 is "BeyondEnding". Every accessor wraps mNav in a new PDFArray on each call, so no
 * parsed state is kept between calls. Getters resolve an indirect reference before reading.
 * initialize must run on a new instance before the setters have an array to write into.
 */
using System;

namespace PDF
{
    /// <summary>
    /// Extend Class
    /// </summary>
    class NAPExtend
    {
        /// <summary>
        /// Points at the array object itself, and every accessor starts from it.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        ///  ctor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPExtend(PDFNavigator pNav)
        {
            // Builds a navigator of its own, set from pNav, instead of storing the caller's
            // navigator.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        ///  ctor
        /// </summary>
        public NAPExtend()
        {
            // The navigator points at no object until initialize turns it into an array.
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Index: 0
        /// </summary>
        /// <returns>value</returns>
        public Boolean getBeyondStarting()
        {
            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            PDFNavigator lNav;

            // A missing item throws instead of falling back to a default, so callers should check
            // hasBeyondStarting first.
            if (!lArray.getItem(0, out lNav))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // An item stored as "n g R" is resolved into the same navigator, and the object header
            // is skipped so the next read sees the value itself.
            if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNav);

                if (!lIndirect.resolve(lNav))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav.advanceObjHeader();
            }
            // If resolving failed, the method has already thrown, so this line only reads a direct
            // value or a resolved one.
            return lNav.asBoolean();

        }

        /// <summary>
        /// Check Item 0
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasBeyondStarting()
        {


            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            PDFNavigator lNav;

            if (!lArray.getItem(0, out lNav))
            {
                // The has methods only test whether the index exists and never resolve or read the
                // value.
                return false;
            }
            return true;

        }

        /// <summary>
        /// Remove Item 0
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeBeyondStarting()
        {

            return true;
        }

        /// <summary>
        /// Write Item 0
        /// </summary>
        /// <param name="pObject">value</param>
        public void setBeyondStarting(Boolean pObject)
        {

            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            // Writes straight to position 0 of the array that mNav points at.
            lArray.setItem(0, pObject);
        }


        /// <summary>
        /// Index: 1
        /// </summary>
        /// <returns>value</returns>
        public Boolean getBeyondEnding()
        {
            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            PDFNavigator lNav;

            // Follows the same steps as getBeyondStarting, but for position 1.
            if (!lArray.getItem(1, out lNav))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNav);

                if (!lIndirect.resolve(lNav))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav.advanceObjHeader();
            }
            return lNav.asBoolean();

        }

        /// <summary>
        /// Check Item 1
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasBeyondEnding()
        {


            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            PDFNavigator lNav;

            if (!lArray.getItem(1, out lNav))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Remove Item 1
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeBeyondEnding()
        {

            return true;
        }

        /// <summary>
        /// Write Item 1
        /// </summary>
        /// <param name="pObject">value</param>
        public void setBeyondEnding(Boolean pObject)
        {

            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);

            lArray.setItem(1, pObject);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void initialize(Boolean pBeyondStarting, Boolean pBeyondEnding)
        {
            // The object is made an array first, then index 0 and index 1 are written in that
            // order. For example, initialize(true, false) calls setItem(0, true) and then
            // setItem(1, false).
            mNav.initializeObject(PDFObjectType.ePDFArray);

            setBeyondStarting(pBeyondStarting);
            setBeyondEnding(pBeyondEnding);

        }



    }

}
