/*
 * Searches a visited object tree for a Canvas, Glyphs or Path element whose Name attribute equals
 * mSearchLink, and records the navigator ID of the match. Callers construct it with the name, pass
 * it to an accept method such as NAXGlyphs.accept, then read getFound and getID. Every visit
 * returns true, so the traversal descends into all children and does not stop at the first match;
 * when names are duplicated, the last match visited wins. The leave overrides do nothing.
 */
using System;


namespace FenbeDor
{
    class NAXVLinkSearch : NAXVisitor
    {
        /// <summary>
        /// Compared using string equality, which in C# is ordinal and case-sensitive.
        /// </summary>
        public String mSearchLink;
        /// <summary>
        /// Holds getCurrentID of the matched element's navigator. It stays 0 until a match is
        /// found, so read getFound before trusting it.
        /// </summary>
        public UInt32 mID;
        /// <summary>
        /// Set once a match is seen and never reset, so reusing one instance for a second search
        /// keeps the earlier result.
        /// </summary>
        public bool mFound;

        /// <summary>
        /// Passes null to the NAXVisitor constructor and starts with no match.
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

        /// <summary>
        /// True after at least one matching element has been visited.
        /// </summary>
        public bool getFound()
        {
            return mFound;
        }
        /// <summary>
        /// Meaningful only when getFound is true; otherwise it returns the initial 0.
        /// </summary>
        public UInt32 getID()
        {
            return mID;
        }


        /// <summary>
        /// hasName is checked first and the &amp;&amp; short-circuits, so elements without a name
        /// are skipped before getName is called. Returning true keeps the traversal going into this
        /// canvas's children, where a later match would overwrite mID.
        /// </summary>
        public override bool visit(NAXCanvas pObject)
        {
            if ( pObject.hasName() && pObject.getName() == mSearchLink )
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        /// <summary>
        /// NAXGlyphs.getName throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND when the attribute is missing,
        /// and the hasName guard avoids that. mID takes the ID at the Glyphs element itself, since
        /// mNav stays there during accept.
        /// </summary>
        public override bool visit(NAXGlyphs pObject)
        {
            if (pObject.hasName() && pObject.getName() == mSearchLink)
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        /// <summary>
        /// Paths are the third and last element type checked by name. On a match, the path's ID
        /// replaces any earlier one.
        /// </summary>
        public override bool visit(NAXPath pObject)
        {
            if (pObject.hasName() && pObject.getName() == mSearchLink)
            {
                mFound = true;
                mID = pObject.mNav.getCurrentID();
            }
            return true;
        }
        /// <summary>
        /// The remaining visit overrides only return true, so traversal continues through
        /// transforms, brushes, geometry and document structure without inspecting them.
        /// </summary>
        public override bool visit(NAXMatrixTransform pMatrixTransform)
        {
            return true;
        }
        public override bool visit(NAXSolidColorBrush pSolidColorBrush)
        {
            return true;
        }
        public override bool visit(NAXImageBrush pImageBrush)
        {
            return true;
        }
        public override bool visit(NAXVisualBrush pObject)
        {
            return true;
        }
        public override bool visit(NAXLinearGradientBrush pObject)
        {
            return true;
        }
        public override bool visit(NAXRadialGradientBrush pObject)
        {
            return true;
        }
        public override bool visit(NAXGradientStop pObject)
        {
            return true;
        }
        public override bool visit(NAXPathGeometry pObject)
        {
            return true;
        }
        public override bool visit(NAXPathFigure pObject)
        {
            return true;
        }
        public override bool visit(NAXArcSegment pObject)
        {
            return true;
        }
        public override bool visit(NAXPolyQuadraticBezierSegment pObject)
        {
            return true;
        }
        public override bool visit(NAXPolyLineSegment pObject)
        {
            return true;
        }
        public override bool visit(NAXPolyBezierSegment pObject)
        {
            return true;
        }
        public override bool visit(NAXResourceDictionary pObject)
        {
            return true;
        }
        public override bool visit(NAXFixedPage pObject)
        {
            return true;
        }
        public override bool visit(NAXFixedDocument pObject)
        {
            return true;
        }
        public override bool visit(NAXPageContent pObject)
        {
            return true;
        }
        public override bool visit(NAXFixedDocumentSequence pObject)
        {
            return true;
        }
        public override bool visit(NAXDocumentReference pObject)
        {
            return true;
        }
        public override bool visit(NAXLinkTarget pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_LinkTargets pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_Transform pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_Visual pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_GradientStops pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_Geometry pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_Brush pObject)
        {
            return true;
        }
        public override bool visit(NAXCP_Resources pObject)
        {
            return true;
        }
        /// <summary>
        /// These leave overrides are empty because the search keeps no per-level state, so nothing
        /// needs unwinding after an element's children.
        /// </summary>
        public override void leave(NAXCanvas pObject)
        {
        }
        public override void leave(NAXGlyphs pObject)
        {
        }
        public override void leave(NAXPath pObject)
        {
        }
        public override void leave(NAXMatrixTransform pObject)
        {
        }
        public override void leave(NAXSolidColorBrush pObject)
        {
        }
        public override void leave(NAXImageBrush pImageBrush)
        {
        }
        public override void leave(NAXVisualBrush pObject)
        {
        }
        public override void leave(NAXLinearGradientBrush pObject)
        {
        }
        public override void leave(NAXRadialGradientBrush pObject)
        {
        }
        public override void leave(NAXGradientStop pObject)
        {
        }
        public override void leave(NAXPathGeometry pObject)
        {
        }
        public override void leave(NAXPathFigure pObject)
        {
        }
        public override void leave(NAXArcSegment pObject)
        {
        }
        public override void leave(NAXPolyQuadraticBezierSegment pObject)
        {
        }
        public override void leave(NAXPolyLineSegment pObject)
        {
        }
        public override void leave(NAXPolyBezierSegment pObject)
        {
        }
        public override void leave(NAXResourceDictionary pObject)
        {
        }
        public override void leave(NAXFixedPage pObject)
        {
        }
        public override void leave(NAXFixedDocument pObject)
        {
        }
        public override void leave(NAXPageContent pObject)
        {
        }
        public override void leave(NAXFixedDocumentSequence pObject)
        {
        }
        public override void leave(NAXDocumentReference pObject)
        {
        }
        public override void leave(NAXLinkTarget pObject)
        {
        }
        public override void leave(NAXCP_LinkTargets pObject)
        {
        }
        public override void leave(NAXCP_Transform pObject)
        {
        }
        public override void leave(NAXCP_Visual pObject)
        {
        }
        public override void leave(NAXCP_GradientStops pObject)
        {
        }
        public override void leave(NAXCP_Geometry pObject)
        {
        }
        public override void leave(NAXCP_Brush pObject)
        {
        }
        public override void leave(NAXCP_Resources pObject)
        {
        }




    }
}
