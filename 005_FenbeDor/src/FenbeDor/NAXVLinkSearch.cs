using System;


namespace FenbeDor
{
    /// <summary>
    /// Visitor that finds the Canvas, Glyphs or Path whose Name equals mSearchLink. No other
    /// element kind is compared.
    /// </summary>
    class NAXVLinkSearch : NAXVisitor
    {
        public String mSearchLink;
        public UInt32 mID;
        public bool mFound;

        /// <summary>
        /// mFound stays false and mID stays 0 until a match is seen. Read getFound before trusting
        /// getID.
        /// </summary>
        public NAXVLinkSearch(String pSearchLink)
            : base(null)
        {
            mSearchLink = pSearchLink;
            mID = 0;
            mFound = false;
        }

        ~NAXVLinkSearch()
        {
        }

        public bool getFound()
        {
            return mFound;
        }
        public UInt32 getID()
        {
            return mID;
        }


        /// <summary>
        /// Always returns true, so the traversal continues after a match. With duplicate names, mID
        /// ends up as the ID of the last match visited.
        /// </summary>
        public bool visit(NAXCanvas pObject)
        {
            // hasName is checked first because getName throws when the attribute is absent. The ==
            // operator on strings is an ordinal comparison.
            if ( pObject.hasName() && pObject.getName() == mSearchLink )
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        public bool visit(NAXGlyphs pObject)
        {
            if (pObject.hasName() && pObject.getName() == mSearchLink)
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        public bool visit(NAXPath pObject)
        {
            if (pObject.hasName() && pObject.getName() == mSearchLink)
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        /// <summary>
        /// All remaining kinds are traversed without being compared, so that named elements nested
        /// beneath them are still reached.
        /// </summary>
        public bool visit(NAXMatrixTransform pMatrixTransform)
        {
            return true;
        }
        public bool visit(NAXSolidColorBrush pSolidColorBrush)
        {
            return true;
        }
        public bool visit(NAXImageBrush pImageBrush)
        {
            return true;
        }
        public bool visit(NAXVisualBrush pObject)
        {
            return true;
        }
        public bool visit(NAXLinearGradientBrush pObject)
        {
            return true;
        }
        public bool visit(NAXRadialGradientBrush pObject)
        {
            return true;
        }
        public bool visit(NAXGradientStop pObject)
        {
            return true;
        }
        public bool visit(NAXPathGeometry pObject)
        {
            return true;
        }
        public bool visit(NAXPathFigure pObject)
        {
            return true;
        }
        public bool visit(NAXArcSegment pObject)
        {
            return true;
        }
        public bool visit(NAXPolyQuadraticBezierSegment pObject)
        {
            return true;
        }
        public bool visit(NAXPolyLineSegment pObject)
        {
            return true;
        }
        public bool visit(NAXPolyBezierSegment pObject)
        {
            return true;
        }
        public bool visit(NAXResourceDictionary pObject)
        {
            return true;
        }
        public bool visit(NAXFixedPage pObject)
        {
            return true;
        }
        public bool visit(NAXFixedDocument pObject)
        {
            return true;
        }
        public bool visit(NAXPageContent pObject)
        {
            return true;
        }
        public bool visit(NAXFixedDocumentSequence pObject)
        {
            return true;
        }
        public bool visit(NAXDocumentReference pObject)
        {
            return true;
        }
        public bool visit(NAXLinkTarget pObject)
        {
            return true;
        }
        public bool visit(NAXCP_LinkTargets pObject)
        {
            return true;
        }
        public bool visit(NAXCP_Transform pObject)
        {
            return true;
        }
        public bool visit(NAXCP_Visual pObject)
        {
            return true;
        }
        public bool visit(NAXCP_GradientStops pObject)
        {
            return true;
        }
        public bool visit(NAXCP_Geometry pObject)
        {
            return true;
        }
        public bool visit(NAXCP_Brush pObject)
        {
            return true;
        }
        public bool visit(NAXCP_Resources pObject)
        {
            return true;
        }
        /// <summary>
        /// leave needs no work, because the search keeps no per-node state.
        /// </summary>
        public void leave(NAXCanvas pObject)
        {
        }
        public void leave(NAXGlyphs pObject)
        {
        }
        public void leave(NAXPath pObject)
        {
        }
        public void leave(NAXMatrixTransform pObject)
        {
        }
        public void leave(NAXSolidColorBrush pObject)
        {
        }
        public void leave(NAXImageBrush pImageBrush)
        {
        }
        public void leave(NAXVisualBrush pObject)
        {
        }
        public void leave(NAXLinearGradientBrush pObject)
        {
        }
        public void leave(NAXRadialGradientBrush pObject)
        {
        }
        public void leave(NAXGradientStop pObject)
        {
        }
        public void leave(NAXPathGeometry pObject)
        {
        }
        public void leave(NAXPathFigure pObject)
        {
        }
        public void leave(NAXArcSegment pObject)
        {
        }
        public void leave(NAXPolyQuadraticBezierSegment pObject)
        {
        }
        public void leave(NAXPolyLineSegment pObject)
        {
        }
        public void leave(NAXPolyBezierSegment pObject)
        {
        }
        public void leave(NAXResourceDictionary pObject)
        {
        }
        public void leave(NAXFixedPage pObject)
        {
        }
        public void leave(NAXFixedDocument pObject)
        {
        }
        public void leave(NAXPageContent pObject)
        {
        }
        public void leave(NAXFixedDocumentSequence pObject)
        {
        }
        public void leave(NAXDocumentReference pObject)
        {
        }
        public void leave(NAXLinkTarget pObject)
        {
        }
        public void leave(NAXCP_LinkTargets pObject)
        {
        }
        public void leave(NAXCP_Transform pObject)
        {
        }
        public void leave(NAXCP_Visual pObject)
        {
        }
        public void leave(NAXCP_GradientStops pObject)
        {
        }
        public void leave(NAXCP_Geometry pObject)
        {
        }
        public void leave(NAXCP_Brush pObject)
        {
        }
        public void leave(NAXCP_Resources pObject)
        {
        }




    }
}
