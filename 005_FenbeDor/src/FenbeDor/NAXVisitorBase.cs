namespace FenbeDor
{
    /// <summary>
    /// Visitor of the XPS elements. Each element's accept calls visit, then its children's accept
    /// when visit returned true, then leave. The base descends everywhere and does nothing.
    /// </summary>
    abstract class NAXVisitorBase
    {
        /// <summary>
        /// Each element calls the overload matching its own static type, so a subclass changes
        /// behavior only by overriding that exact overload. In the shown accept methods a false
        /// from visit skips both the children and leave.
        /// </summary>
        public virtual bool visit(NAXArcSegment pObject)
        {
            return true;
        }

        /// <summary>
        /// leave runs after every child's accept has returned. If a child throws, as the list
        /// accepts do on an unexpected child, leave is never reached for any open ancestor.
        /// </summary>
        public virtual void leave(NAXArcSegment pObject)
        {
        }

        public virtual bool visit(NAXBreak pObject)
        {
            return true;
        }

        public virtual void leave(NAXBreak pObject)
        {
        }

        public virtual bool visit(NAXCP_Brush pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Brush pObject)
        {
        }

        public virtual bool visit(NAXCP_Geometry pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Geometry pObject)
        {
        }

        public virtual bool visit(NAXCP_GradientStops pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_GradientStops pObject)
        {
        }

        /// <summary>
        /// NAXPageContent.accept calls this once per child matching name code 34, in document
        /// order.
        /// </summary>
        public virtual bool visit(NAXCP_LinkTargets pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_LinkTargets pObject)
        {
        }

        public virtual bool visit(NAXCP_Outline pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Outline pObject)
        {
        }

        public virtual bool visit(NAXCP_Resources pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Resources pObject)
        {
        }

        public virtual bool visit(NAXCP_Transform pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Transform pObject)
        {
        }

        public virtual bool visit(NAXCP_Visual pObject)
        {
            return true;
        }

        public virtual void leave(NAXCP_Visual pObject)
        {
        }

        /// <summary>
        /// NAXVisitorMover overrides this. It returns true for other canvases so the search goes on
        /// inside them, and false at the target.
        /// </summary>
        public virtual bool visit(NAXCanvas pObject)
        {
            return true;
        }

        public virtual void leave(NAXCanvas pObject)
        {
        }

        public virtual bool visit(NAXDocumentOutline pObject)
        {
            return true;
        }

        public virtual void leave(NAXDocumentOutline pObject)
        {
        }

        /// <summary>
        /// Document references, outline entries and story fragment references are leaves. Their
        /// accept calls only visit and, on true, leave.
        /// </summary>
        public virtual bool visit(NAXDocumentReference pObject)
        {
            return true;
        }

        public virtual void leave(NAXDocumentReference pObject)
        {
        }

        public virtual bool visit(NAXDocumentStructure pObject)
        {
            return true;
        }

        public virtual void leave(NAXDocumentStructure pObject)
        {
        }

        public virtual bool visit(NAXFigure pObject)
        {
            return true;
        }

        public virtual void leave(NAXFigure pObject)
        {
        }

        public virtual bool visit(NAXFixedDocument pObject)
        {
            return true;
        }

        public virtual void leave(NAXFixedDocument pObject)
        {
        }

        public virtual bool visit(NAXFixedDocumentSequence pObject)
        {
            return true;
        }

        public virtual void leave(NAXFixedDocumentSequence pObject)
        {
        }

        /// <summary>
        /// Returning false here skips everything below the page, including visit and leave of all
        /// nested elements.
        /// </summary>
        public virtual bool visit(NAXFixedPage pObject)
        {
            return true;
        }

        public virtual void leave(NAXFixedPage pObject)
        {
        }

        /// <summary>
        /// NAXVisitorMover overrides this and returns false, so it never visits the children of a
        /// Glyphs element.
        /// </summary>
        public virtual bool visit(NAXGlyphs pObject)
        {
            return true;
        }

        public virtual void leave(NAXGlyphs pObject)
        {
        }

        public virtual bool visit(NAXGradientStop pObject)
        {
            return true;
        }

        public virtual void leave(NAXGradientStop pObject)
        {
        }

        public virtual bool visit(NAXImageBrush pObject)
        {
            return true;
        }

        public virtual void leave(NAXImageBrush pObject)
        {
        }

        public virtual bool visit(NAXLinearGradientBrush pObject)
        {
            return true;
        }

        public virtual void leave(NAXLinearGradientBrush pObject)
        {
        }

        public virtual bool visit(NAXLinkTarget pObject)
        {
            return true;
        }

        public virtual void leave(NAXLinkTarget pObject)
        {
        }

        /// <summary>
        /// NAXList.accept visits only NAXListItem children. Any other child throws before this
        /// list's leave.
        /// </summary>
        public virtual bool visit(NAXList pObject)
        {
            return true;
        }

        public virtual void leave(NAXList pObject)
        {
        }

        public virtual bool visit(NAXListItem pObject)
        {
            return true;
        }

        public virtual void leave(NAXListItem pObject)
        {
        }

        public virtual bool visit(NAXMatrixTransform pObject)
        {
            return true;
        }

        public virtual void leave(NAXMatrixTransform pObject)
        {
        }

        public virtual bool visit(NAXNamedElement pObject)
        {
            return true;
        }

        public virtual void leave(NAXNamedElement pObject)
        {
        }

        public virtual bool visit(NAXOutlineEntry pObject)
        {
            return true;
        }

        public virtual void leave(NAXOutlineEntry pObject)
        {
        }

        /// <summary>
        /// Children of a page content reach the visitor only as NAXCP_LinkTargets.
        /// </summary>
        public virtual bool visit(NAXPageContent pObject)
        {
            return true;
        }

        public virtual void leave(NAXPageContent pObject)
        {
        }

        public virtual bool visit(NAXParagraph pObject)
        {
            return true;
        }

        public virtual void leave(NAXParagraph pObject)
        {
        }

        /// <summary>
        /// NAXVisitorMover overrides this and returns false for every Path, matching or not.
        /// </summary>
        public virtual bool visit(NAXPath pObject)
        {
            return true;
        }

        public virtual void leave(NAXPath pObject)
        {
        }

        public virtual bool visit(NAXPathFigure pObject)
        {
            return true;
        }

        public virtual void leave(NAXPathFigure pObject)
        {
        }

        public virtual bool visit(NAXPathGeometry pObject)
        {
            return true;
        }

        public virtual void leave(NAXPathGeometry pObject)
        {
        }

        public virtual bool visit(NAXPolyBezierSegment pObject)
        {
            return true;
        }

        public virtual void leave(NAXPolyBezierSegment pObject)
        {
        }

        public virtual bool visit(NAXPolyLineSegment pObject)
        {
            return true;
        }

        public virtual void leave(NAXPolyLineSegment pObject)
        {
        }

        public virtual bool visit(NAXPolyQuadraticBezierSegment pObject)
        {
            return true;
        }

        public virtual void leave(NAXPolyQuadraticBezierSegment pObject)
        {
        }

        public virtual bool visit(NAXRadialGradientBrush pObject)
        {
            return true;
        }

        public virtual void leave(NAXRadialGradientBrush pObject)
        {
        }

        public virtual bool visit(NAXResourceDictionary pObject)
        {
            return true;
        }

        public virtual void leave(NAXResourceDictionary pObject)
        {
        }

        public virtual bool visit(NAXSection pObject)
        {
            return true;
        }

        public virtual void leave(NAXSection pObject)
        {
        }

        public virtual bool visit(NAXSolidColorBrush pObject)
        {
            return true;
        }

        public virtual void leave(NAXSolidColorBrush pObject)
        {
        }

        public virtual bool visit(NAXStory pObject)
        {
            return true;
        }

        public virtual void leave(NAXStory pObject)
        {
        }

        public virtual bool visit(NAXStoryFragment pObject)
        {
            return true;
        }

        public virtual void leave(NAXStoryFragment pObject)
        {
        }

        public virtual bool visit(NAXStoryFragmentReference pObject)
        {
            return true;
        }

        public virtual void leave(NAXStoryFragmentReference pObject)
        {
        }

        public virtual bool visit(NAXStoryFragments pObject)
        {
            return true;
        }

        public virtual void leave(NAXStoryFragments pObject)
        {
        }

        public virtual bool visit(NAXTable pObject)
        {
            return true;
        }

        public virtual void leave(NAXTable pObject)
        {
        }

        public virtual bool visit(NAXTableCell pObject)
        {
            return true;
        }

        public virtual void leave(NAXTableCell pObject)
        {
        }

        public virtual bool visit(NAXTableRow pObject)
        {
            return true;
        }

        public virtual void leave(NAXTableRow pObject)
        {
        }

        /// <summary>
        /// NAXTableRowGroup.accept visits only NAXTableRow children, with the same parse-error rule
        /// as lists.
        /// </summary>
        public virtual bool visit(NAXTableRowGroup pObject)
        {
            return true;
        }

        public virtual void leave(NAXTableRowGroup pObject)
        {
        }

        public virtual bool visit(NAXVisualBrush pObject)
        {
            return true;
        }

        public virtual void leave(NAXVisualBrush pObject)
        {
        }
    }
}
