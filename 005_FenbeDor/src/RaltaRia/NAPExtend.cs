using System;

namespace RaltaRia
{
    /// <summary>
    /// Extend Class
    /// </summary>
    class NAPExtend
    {
        public RaltaRiaNavigator mNav;

        /// <summary>
        ///  ctor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPExtend(RaltaRiaNavigator pNav)
        {
            // The wrapper gets its own navigator, initialised from pNav, instead of holding pNav
            // itself.
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        ///  ctor
        /// </summary>
        public NAPExtend()
        {
            // Not placed on any object. Call initialize before any accessor.
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Index: 0
        /// </summary>
        /// <returns>value</returns>
        public Boolean getBeyondStarting()
        {
            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            RaltaRiaNavigator lNav;

            // getItem hands back its own navigator through the out parameter. That navigator is
            // then reused for the resolved target.
            if (!lArray.getItem(0, out lNav))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // An indirect item is resolved in place and its header skipped before asBoolean reads
            // it.
            if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference lIndirect = new RaltaRiaIndirectReference();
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
        /// Check Item 0
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasBeyondStarting()
        {


            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            RaltaRiaNavigator lNav;

            if (!lArray.getItem(0, out lNav))
            {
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

            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            lArray.setItem(0, pObject);
        }


        /// <summary>
        /// Index: 1
        /// </summary>
        /// <returns>value</returns>
        public Boolean getBeyondEnding()
        {
            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            RaltaRiaNavigator lNav;

            if (!lArray.getItem(1, out lNav))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // An indirect item is resolved in place and its header skipped, as for item 0.
            if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference lIndirect = new RaltaRiaIndirectReference();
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


            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            RaltaRiaNavigator lNav;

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

            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);

            lArray.setItem(1, pObject);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void initialize(Boolean pBeyondStarting, Boolean pBeyondEnding)
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);

            setBeyondStarting(pBeyondStarting);
            setBeyondEnding(pBeyondEnding);

        }



    }

}
