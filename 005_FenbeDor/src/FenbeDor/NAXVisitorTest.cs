
/*
 * Prints an indented trace of a visitor traversal to an output stream: one line per node entered
 * and a "leave" line per node left. Every visit returns true, so a traversing accept such as the
 * one in NAXResourceDictionary descends into all children and then calls the matching leave.
 * Indentation grows by one tab only while inside a Canvas, so other kinds print at their parent's
 * depth. Glyphs and Path also print selected attributes, one space deeper than their own line.
 */
using DravoTiaObjects;
using RalleRio;
using NCommon;


namespace FenbeDor
{
    class NAXVisitorTest : NAXVisitor
    {
        /// <summary>
        /// Destination of every line written; set once by the constructor.
        /// </summary>
        public NOutputStream mOs;
        /// <summary>
        /// Prefix written before each line. It starts empty, gains a tab in visit(NAXCanvas) and
        /// loses its last character in leave(NAXCanvas), so its length equals the number of Canvas
        /// elements currently entered.
        /// </summary>
        public string mIndent;

        /// <summary>
        /// Passes null to the NAXVisitor constructor. pOs must be non-null, since every visit and
        /// leave writes to it.
        /// </summary>
        public NAXVisitorTest(NOutputStream pOs) : base(null) { mOs = pOs; mIndent = ""; }
        ~NAXVisitorTest() {}

        /// <summary>
        /// The name line is written before the indent grows: with mIndent empty, NAXCanvas prints
        /// at column 0 and the Canvas's children print after one tab.
        /// </summary>
        public override bool visit(NAXCanvas pObject)
        {
            mOs.writeLine(mIndent + "NAXCanvas");
            mIndent += "\t";
            return true;
        }
        /// <summary>
        /// The leave line is written before the tab is removed, so it lines up with the Canvas's
        /// children. A Canvas entered at depth 0 prints a tab and then leave NAXCanvas, after which
        /// mIndent is empty again.
        /// </summary>
        public override void leave(NAXCanvas pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCanvas");
            NStringAdapter lStr = new NStringAdapter(mIndent);
            // Drops one trailing character, the tab added by the matching visit; this holds only
            // while visit and leave calls stay paired.
            mIndent = lStr.substr(0, lStr.length() - 1).mString;
        }
        /// <summary>
        /// Font URI and UnicodeString are read without a has-check, unlike Path's Data below. Their
        /// lines carry one extra space so they sit under the NAXGlyphs line.
        /// </summary>
        public override bool visit(NAXGlyphs pObject)
        {
            mOs.writeLine(mIndent + "NAXGlyphs");
            string lFontUri = pObject.getFontUri();
            mOs.writeLine(mIndent + " Font URI: " + lFontUri);
            string lUnicodeString = pObject.getUnicodeString();
            mOs.writeLine(mIndent + " UnicodeString: " + lUnicodeString);
            return true;
        }
        public override void leave(NAXGlyphs pObject)
        {
            mOs.writeLine(mIndent + "leave NAXGlyphs");
        }
        public override bool visit(NAXPath pObject)
        {
            mOs.writeLine(mIndent + "NAXPath");
            // Data is optional here: a Path without it prints only its name line.
            if (pObject.hasData())
            {
                string lData = pObject.getData();
                mOs.writeLine(mIndent + " Data: " + lData);
            }
            return true;
        }
        public override void leave(NAXPath pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPath");
        }
        /// <summary>
        /// Prints the name only; no matrix value is read.
        /// </summary>
        public override bool visit(NAXMatrixTransform pObject)
        {
            mOs.writeLine(mIndent + "NAXMatrixTransform");
            return true;
        }
        public override void leave(NAXMatrixTransform pObject)
        {
            mOs.writeLine(mIndent + "leave NAXMatrixTransform");
        }
        /// <summary>
        /// No indent change, so anything nested under this brush prints at the same depth as this
        /// line.
        /// </summary>
        public override bool visit(NAXSolidColorBrush pObject)
        {
            mOs.writeLine(mIndent + "NAXSolidColorBrush");
            return true;
        }
        public override void leave(NAXSolidColorBrush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXSolidColorBrush");
        }
        public override bool visit(NAXImageBrush pObject)
        {
            mOs.writeLine(mIndent + "NAXImageBrush");
            return true;
        }
        public override void leave(NAXImageBrush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXImageBrush");
        }
        public override bool visit(NAXVisualBrush pObject)
        {
            mOs.writeLine(mIndent + "NAXVisualBrush");
            return true;
        }
        public override void leave(NAXVisualBrush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXVisualBrush");
        }
        public override bool visit(NAXLinearGradientBrush pObject)
        {
            mOs.writeLine(mIndent + "NAXLinearGradientBrush");
            return true;
        }
        public override void leave(NAXLinearGradientBrush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXLinearGradientBrush");
        }
        public override bool visit(NAXRadialGradientBrush pObject)
        {
            mOs.writeLine(mIndent + "NAXRadialGradientBrush");
            return true;
        }
        public override void leave(NAXRadialGradientBrush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXRadialGradientBrush");
        }
        /// <summary>
        /// Gradient stops are reported by name only; no attribute of the stop is read.
        /// </summary>
        public override bool visit(NAXGradientStop pObject)
        {
            mOs.writeLine(mIndent + "NAXGradientStop");
            return true;
        }
        public override void leave(NAXGradientStop pObject)
        {
            mOs.writeLine(mIndent + "leave NAXGradientStop");
        }
        public override bool visit(NAXPathGeometry pObject)
        {
            mOs.writeLine(mIndent + "NAXPathGeometry");
            return true;
        }
        public override void leave(NAXPathGeometry pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPathGeometry");
        }
        /// <summary>
        /// Figures and the segment kinds below print at the same depth as their geometry, because
        /// only Canvas changes mIndent.
        /// </summary>
        public override bool visit(NAXPathFigure pObject)
        {
            mOs.writeLine(mIndent + "NAXPathFigure");
            return true;
        }
        public override void leave(NAXPathFigure pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPathFigure");
        }
        public override bool visit(NAXArcSegment pObject)
        {
            mOs.writeLine(mIndent + "NAXArcSegment");
            return true;
        }
        public override void leave(NAXArcSegment pObject)
        {
            mOs.writeLine(mIndent + "leave NAXArcSegment");
        }
        public override bool visit(NAXPolyQuadraticBezierSegment pObject)
        {
            mOs.writeLine(mIndent + "NAXPolyQuadraticBezierSegment");
            return true;
        }
        public override void leave(NAXPolyQuadraticBezierSegment pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPolyQuadraticBezierSegment");
        }
        public override bool visit(NAXPolyLineSegment pObject)
        {
            mOs.writeLine(mIndent + "NAXPolyLineSegment");
            return true;
        }
        public override void leave(NAXPolyLineSegment pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPolyLineSegment");
        }
        public override bool visit(NAXPolyBezierSegment pObject)
        {
            mOs.writeLine(mIndent + "NAXPolyBezierSegment");
            return true;
        }
        public override void leave(NAXPolyBezierSegment pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPolyBezierSegment");
        }
        /// <summary>
        /// Returning true makes NAXResourceDictionary.accept walk every child and then call leave
        /// below. Returning false would end the walk there, with neither the children nor leave.
        /// </summary>
        public override bool visit(NAXResourceDictionary pObject)
        {
            mOs.writeLine(mIndent + "NAXResourceDictionary");
            return true;
        }
        /// <summary>
        /// Written after every child of the dictionary has been visited and left.
        /// </summary>
        public override void leave(NAXResourceDictionary pObject)
        {
            mOs.writeLine(mIndent + "leave NAXResourceDictionary");
        }
        /// <summary>
        /// Page and document levels add no indentation, so a page's first Canvas still starts at
        /// column 0.
        /// </summary>
        public override bool visit(NAXFixedPage pObject)
        {
            mOs.writeLine(mIndent + "NAXFixedPage");
            return true;
        }
        public override void leave(NAXFixedPage pObject)
        {
            mOs.writeLine(mIndent + "leave NAXFixedPage");
        }
        public override bool visit(NAXFixedDocument pObject)
        {
            mOs.writeLine(mIndent + "NAXFixedDocument");
            return true;
        }
        public override void leave(NAXFixedDocument pObject)
        {
            mOs.writeLine(mIndent + "leave NAXFixedDocument");
        }
        public override bool visit(NAXPageContent pObject)
        {
            mOs.writeLine(mIndent + "NAXPageContent");
            return true;
        }
        public override void leave(NAXPageContent pObject)
        {
            mOs.writeLine(mIndent + "leave NAXPageContent");
        }
        public override bool visit(NAXFixedDocumentSequence pObject)
        {
            mOs.writeLine(mIndent + "NAXFixedDocumentSequence");
            return true;
        }
        public override void leave(NAXFixedDocumentSequence pObject)
        {
            mOs.writeLine(mIndent + "leave NAXFixedDocumentSequence");
        }
        public override bool visit(NAXDocumentReference pObject)
        {
            mOs.writeLine(mIndent + "NAXDocumentReference");
            return true;
        }
        public override void leave(NAXDocumentReference pObject)
        {
            mOs.writeLine(mIndent + "leave NAXDocumentReference");
        }
        public override bool visit(NAXLinkTarget pObject)
        {
            mOs.writeLine(mIndent + "NAXLinkTarget");
            return true;
        }
        public override void leave(NAXLinkTarget pObject)
        {
            mOs.writeLine(mIndent + "leave NAXLinkTarget");
        }
        /// <summary>
        /// The CP_ kinds are reported like the others: a name line on visit, a leave line on leave,
        /// and no indent change.
        /// </summary>
        public override bool visit(NAXCP_LinkTargets pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_LinkTargets");
            return true;
        }
        public override void leave(NAXCP_LinkTargets pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_LinkTargets");
        }
        public override bool visit(NAXCP_Transform pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_Transform");
            return true;
        }
        public override void leave(NAXCP_Transform pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_Transform");
        }
        public override bool visit(NAXCP_Visual pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_Visual");
            return true;
        }
        public override void leave(NAXCP_Visual pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_Visual");
        }
        public override bool visit(NAXCP_GradientStops pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_GradientStops");
            return true;
        }
        public override void leave(NAXCP_GradientStops pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_GradientStops");
        }
        public override bool visit(NAXCP_Geometry pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_Geometry");
            return true;
        }
        public override void leave(NAXCP_Geometry pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_Geometry");
        }
        public override bool visit(NAXCP_Brush pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_Brush");
            return true;
        }
        public override void leave(NAXCP_Brush pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_Brush");
        }
        /// <summary>
        /// Like every other visit here, it returns true, so traversal continues into the children.
        /// </summary>
        public override bool visit(NAXCP_Resources pObject)
        {
            mOs.writeLine(mIndent + "NAXCP_Resources");
            return true;
        }
        public override void leave(NAXCP_Resources pObject)
        {
            mOs.writeLine(mIndent + "leave NAXCP_Resources");
        }
    }
}
