/*
 * Renders a fixed page's element tree through a render backend by walking it as a visitor. Visit
 * methods set up state as an element is entered, and leave methods draw once the element's
 * children have been seen. A path saves backend state on entry. On leave it builds its geometry
 * from the Data attribute or the Path.Data child, fills it, strokes it, applies opacity and any
 * opacity mask, and restores the state. Brush children leave a backend fill pattern behind, which
 * leave(NAXCP_Brush) captures into the pattern fields for the enclosing path, glyph run or canvas
 * to use and release. Keyed gradients are cached per page and images across pages, and arcs are
 * converted to centre form and, when the backend lacks arc support, flattened into cubic Béziers.
 */
using System;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Every visit override returns whether the traversal should descend into the element's
    /// children, and the matching leave override runs after them. Paths and glyph runs are actually
    /// drawn in the leave overrides. Most state lives in fields so that a visit and its leave, or a
    /// child brush and its parent element, can hand values to each other.
    /// </summary>
    internal class NAXVisitorRendererWithBackend : NAXVisitor {
        /// <summary>
        /// Receives every drawing call; all geometry, colours, patterns, groups and state saves go
        /// through it.
        /// </summary>
        public NAXRenderBackend mBackend;
        /// <summary>
        /// When true, absolute coordinates in rectangle clips and in path strings given to
        /// setPathOnCairoState are snapped to the device grid before use.
        /// </summary>
        public bool mSnapToDeviceWhenClipping;

        /// <summary>
        /// In outline mode, clips on canvases, brushes and fills are skipped, and shapes are
        /// stroked in black by outline() instead.
        /// </summary>
        public bool mOutlineMode;
        /// <summary>
        /// Backend pattern ID captured from a Path.OpacityMask brush. While it is nonzero,
        /// leave(NAXPath) fills through the mask instead of filling normally, then releases the
        /// pattern and sets the field back to 0.
        /// </summary>
        public UInt32 mPathOpacityPattern;
        /// <summary>
        /// Pattern ID of the gradient most recently built by a gradient brush visit, or 0.
        /// leave(NAXPath) releases it unless it is the cached gradient for the current key.
        /// </summary>
        public UInt32 mPattern;
        /// <summary>
        /// Pattern captured from a Path.Fill or Glyphs.Fill brush. The next path or glyph run that
        /// uses it sets it as the fill source, releases it and resets this to 0.
        /// </summary>
        public UInt32 mPathFillPattern;
        /// <summary>
        /// Pattern captured from a Path.Stroke brush; it is set as the source just before stroking
        /// and then released.
        /// </summary>
        public UInt32 mPathStrokePattern;
        /// <summary>
        /// Pattern captured from a Canvas.OpacityMask brush; leave(NAXCanvas) masks the popped
        /// group with it and releases it.
        /// </summary>
        public UInt32 mCanvasOpacityMaskPattern;

        /// <summary>
        /// True only while leave(NAXPath) drives a traversal of its Path.Data child; otherwise
        /// visit(NAXCP_Geometry) keeps the normal traversal out of Path.Data.
        /// </summary>
        private bool mVisitPathData;
        /// <summary>
        /// Set for the fill pass over Path.Data, during which visit(NAXPathFigure) skips figures
        /// that are not filled.
        /// </summary>
        private bool mVisitPathDataFill;
        /// <summary>
        /// Marks the stroke pass over Path.Data, which leave(NAXPath) sets together with
        /// mVisitPathDataFill being false.
        /// </summary>
        private bool mVisitPathDataStroke;

        /// <summary>
        /// Starts true and is cleared once a segment visit adds arc, curve or line geometry. Its
        /// value is passed to strokePreserve and to setPathOnCairoState.
        /// </summary>
        private bool mPathOnStateIsEmpty;
        /// <summary>
        /// Matrix taken from a MatrixTransform visited inside an ImageBrush. It is meaningful only
        /// while mImageBrushTransformSet is true, and leave(NAXImageBrush) consumes it.
        /// </summary>
        private NAMatrix mImageBrushTransform;
        /// <summary>
        /// True between the visit and the leave of an ImageBrush. While set, MatrixTransform
        /// children are stored in mImageBrushTransform instead of being applied to the backend.
        /// </summary>
        private bool mInImageBrush;
        private bool mImageBrushTransformSet;
        /// <summary>
        /// x:Key of the gradient brush being processed, or empty when it has none; gradients with
        /// an empty name are never cached.
        /// </summary>
        private string mCurrentGradientName;

        /// <summary>
        /// Per-page cache from a gradient's x:Key to its backend pattern ID, so a keyed gradient
        /// referenced several times is built once. renderPage clears it at the start of each page.
        /// </summary>
        private NMapStringUInt32 mGradients;
        /// <summary>
        /// Cache from an image part's package ID to its backend image ID. renderPage does not clear
        /// it, so each image is created once across pages.
        /// </summary>
        public NMapUInt32UInt32 mImages;

        /// <summary>
        /// Every pattern field starts at 0, meaning no pattern is pending, and the path counts as
        /// empty until a segment adds geometry.
        /// </summary>
        public NAXVisitorRendererWithBackend(NAXRenderBackend pBackend, NAPackage pPackage)
            : base(pPackage)
        {
            mBackend = pBackend;
            mSnapToDeviceWhenClipping = true;
            mOutlineMode = false;
            mPathOpacityPattern = 0;
            mPattern = 0;
            mPathFillPattern = 0;
            mCanvasOpacityMaskPattern = 0;
            mVisitPathData = false;
            mVisitPathDataFill = false;
            mVisitPathDataStroke = false;
            mInImageBrush = false;
            mImageBrushTransformSet = false;
            mCurrentGradientName = "";
            mGradients = new NMapStringUInt32();
            mPathStrokePattern = 0;
            mPathOnStateIsEmpty = true;
            mImages = new NMapUInt32UInt32();
        }

        public void generateText(double pWidth, double pHeight)
        {
            mBackend.generateText(pWidth, pHeight);
        }

        public void setOutlineMode(bool pMode)
        {
            mOutlineMode = pMode;
        }

        /// <summary>
        /// Strokes the current path without consuming it, in opaque black, at the thinnest width
        /// the backend can still show. Outline mode uses it in place of normal fill and stroke.
        /// </summary>
        public void outline(NAXBase pObject)
        {
            doubleColor color = new doubleColor();
            color.red = color.green = color.blue = 0;
            color.alpha = 1.0;
            mBackend.setFillColor(color);
            double minx, miny;
            mBackend.getMinimumVisibleDistance(out minx, out miny);
            // The larger of the two minimum visible distances is used, so the line shows in both
            // directions. Example: distances of 0.5 and 0.75 give a line width of 0.75.
            mBackend.setLineWidth(NMath.fmax(minx, miny));
            mBackend.strokePreserve(false);
        }

        /// <summary>
        /// For a canvas with children, opens a saved state and applies its render transform and
        /// clip. It also starts a group for opacity and one for an opacity mask. leave(NAXCanvas)
        /// closes these.
        /// </summary>
        public override bool visit(NAXCanvas pObject)
        {
            // A canvas named nixpsmarkup is skipped together with its whole subtree by returning
            // false.
            if (pObject.hasName() && pObject.getName() == "nixpsmarkup") {
                return false;
            }

            // A canvas without children returns right after the base visit without saving state.
            // leave(NAXCanvas) likewise skips restoreState for such a canvas, which keeps save and
            // restore paired.
            base.visit(pObject);
            if (pObject.mNav.getNumberOfChilds() == 0)
                return true;

            mBackend.saveState();
            if (pObject.hasRenderTransform()) {
                string lValue = pObject.getRenderTransform();
                var lMatrixAdapter = new NAXMatrixAdapter(lValue);
                mBackend.transform(lMatrixAdapter.getMatrix());
            }

            // A clip that is a set of axis-aligned rectangles is set with doRectangle, and any
            // other shape is built as a general path. In outline mode the path is set, but no clip
            // is applied.
            if (pObject.hasClip()) {
                string lValue = pObject.getClip();

                if (!mOutlineMode) {
                    if (!setClipRectangleOnCairoState(lValue))
                        setPathOnCairoState(lValue, mPathOnStateIsEmpty);
                    mBackend.doClip();
                }
                else
                    setPathOnCairoState(lValue, mPathOnStateIsEmpty); /* outlines do not contain clipping */
            }

            // The mask group is started before the opacity group. leave(NAXCanvas) paints the
            // opacity group first and pops the mask group second, so the groups close innermost
            // first.
            if (pObject.getNumCanvasOpacityMask() != 0) {
                mBackend.startGroup();
            }

            if (pObject.hasOpacity()) {
                mBackend.startGroup();
            }

            return true;
        }

        /// <summary>
        /// Glyph runs are drawn in leave(NAXGlyphs). Returning true lets Glyphs.Fill brush children
        /// run first, so their pattern is captured before drawing.
        /// </summary>
        public override bool visit(NAXGlyphs pObject)
        {
            return true;
        }

        /// <summary>
        /// A value beginning with an opening brace is a markup extension naming a resource, such as
        /// {StaticResource Brush1}; anything else is inline data. Only the first character is
        /// checked.
        /// </summary>
        public bool isRscRef(string pString)
        {
            if (pString[0] == '{')
                return true;
            return false;
        }

        /// <summary>
        /// Splits pValue on spaces, tabs, CR and LF and parses each token as a double into pDashes.
        /// It stops after pNum values or at the end of the string and returns how many were stored.
        /// Example: "2 1.5" sets pDashes[0] to 2 and pDashes[1] to 1.5 and returns 2. The caller
        /// must supply an array of at least pNum entries.
        /// </summary>
        public uint getValueAsDoubleArray(string pValue, double[] pDashes, uint pNum)
        {
            uint lCount = 0;
            int lPos = 0;
            NStringAdapter lAdapter = new NStringAdapter(pValue);

            while (lCount < pNum) {
                while (lPos < lAdapter.length() &&
                       (lAdapter.getCharacter(lPos) == ' ' || lAdapter.getCharacter(lPos) == '\t' ||
                        lAdapter.getCharacter(lPos) == '\n' || lAdapter.getCharacter(lPos) == '\r'))
                    ++lPos;

                if (lPos >= lAdapter.length())
                    break;

                int lStart = lPos;
                while (lPos < lAdapter.length() &&
                       lAdapter.getCharacter(lPos) != ' ' && lAdapter.getCharacter(lPos) != '\t' &&
                       lAdapter.getCharacter(lPos) != '\n' && lAdapter.getCharacter(lPos) != '\r')
                    ++lPos;

                string lToken = lAdapter.substr(lStart, lPos - lStart).mString;
                NStringAdapter lTokenAdapter = new NStringAdapter(lToken);
                double lValue;
                int lLength;
                lTokenAdapter.parseDouble(out lValue, out lLength);
                pDashes[lCount] = lValue;
                ++lCount;
            }

            return lCount;
        }

        /// <summary>
        /// Extracts the resource name from a markup extension. It moves past the first brace, white
        /// space, the keyword and white space again, then takes the next non-white-space token
        /// minus its last character. Example: "{StaticResource Brush1}" skips StaticResource, reads
        /// the token "Brush1}" and returns "Brush1".
        /// </summary>
        public string getResourceName(string pContent)
        {
            NStringAdapter lAdapter = new NStringAdapter(pContent);
            int lStart = lAdapter.find("{") + 1;

            /* skip white space after the opening bracket */
            while (lStart < lAdapter.length() &&
                   (lAdapter.getCharacter(lStart) == ' ' || lAdapter.getCharacter(lStart) == '\t' ||
                    lAdapter.getCharacter(lStart) == '\n' || lAdapter.getCharacter(lStart) == '\r'))
                ++lStart;

            /* skip the markup extension keyword */
            while (lStart < lAdapter.length() &&
                   lAdapter.getCharacter(lStart) != ' ' && lAdapter.getCharacter(lStart) != '\t' &&
                   lAdapter.getCharacter(lStart) != '\n' && lAdapter.getCharacter(lStart) != '\r')
                ++lStart;

            /* skip white space before the resource name */
            while (lStart < lAdapter.length() &&
                   (lAdapter.getCharacter(lStart) == ' ' || lAdapter.getCharacter(lStart) == '\t' ||
                    lAdapter.getCharacter(lStart) == '\n' || lAdapter.getCharacter(lStart) == '\r'))
                ++lStart;

            int lEnd = lStart;
            while (lEnd < lAdapter.length() &&
                   lAdapter.getCharacter(lEnd) != ' ' && lAdapter.getCharacter(lEnd) != '\t' &&
                   lAdapter.getCharacter(lEnd) != '\n' && lAdapter.getCharacter(lEnd) != '\r')
                ++lEnd;

            // The length is one short of the token, so the closing brace attached to the name is
            // dropped.
            return lAdapter.substr(lStart, lEnd - lStart - 1).mString;
        }

        /// <summary>
        /// Saves backend state that leave(NAXPath) restores at its very end, so transforms, clips
        /// and fill rules set for this path do not carry over to its siblings.
        /// </summary>
        public override bool visit(NAXPath pObject)
        {
            mBackend.saveState();

            // The opacity group is opened only when there is no inline Stroke colour. An inline
            // stroke colour instead has the path Opacity multiplied into its alpha in
            // leave(NAXPath), which uses the same condition to paint the group.
            if (pObject.hasOpacity()) {
                if (!pObject.hasStroke() || isRscRef(pObject.getStroke()))
                    mBackend.startGroup();
            }

            // leave(NAXPath) pops this group and masks it with the opacity mask pattern.
            if (pObject.hasOpacityMask()) {
                mBackend.startGroup();
            }

            if (pObject.hasRenderTransform()) {
                string lValue = pObject.getRenderTransform();
                // A resource-referenced transform is resolved through the base visitor by its
                // resource name; an inline one is parsed and concatenated onto the current
                // transform.
                if (isRscRef(lValue)) {
                    base.visit(lValue, getResourceName(lValue));
                }
                else {
                    var lMatrixAdapter = new NAXMatrixAdapter(lValue);
                    mBackend.transform(lMatrixAdapter.getMatrix());
                }
            }

            // Even-odd is the default. A PathGeometry visited later replaces it from its FillRule,
            // and an F command in a path string replaces it too.
            mBackend.setFillRule(ZeroWindingRuleType.eZeroWindingEvenOdd);

            // Unlike a canvas clip, the clip path is built even in outline mode, but doClip is
            // applied only outside it.
            if (pObject.hasClip()) {
                string lValue = pObject.getClip();

                if (!setClipRectangleOnCairoState(lValue))
                    setPathOnCairoState(lValue, mPathOnStateIsEmpty);

                if (!mOutlineMode)
                    mBackend.doClip();
            }

            /* thickness should still apply, even if the brush color is not set */
            var lThickness = pObject.getStrokeThickness();
            mBackend.setStrokeThickness(lThickness);
            return true;
        }

        /// <summary>
        /// Inside an ImageBrush the matrix is stored for leave(NAXImageBrush) to put on the
        /// pattern, and the backend transform is left alone. In outline mode the matrix is dropped,
        /// since leave(NAXImageBrush) then creates no pattern. Elsewhere it is concatenated onto
        /// the backend's current transform.
        /// </summary>
        public override bool visit(NAXMatrixTransform pMatrixTransform)
        {
            if (mInImageBrush) {
                if (!mOutlineMode) {
                    NAXMatrixAdapter lMatrixAdapter = new NAXMatrixAdapter(pMatrixTransform.getMatrix());
                    mImageBrushTransform = lMatrixAdapter.getMatrix();
                    mImageBrushTransformSet = true;
                }
            }
            else {
                NAXMatrixAdapter lMatrixAdapter = new NAXMatrixAdapter(pMatrixTransform.getMatrix());
                mBackend.transform(lMatrixAdapter.getMatrix());
            }

            return true;
        }

        /// <summary>
        /// Uses the same colour for both fill and stroke.
        /// </summary>
        public void setSourceColorFromAdapter(doubleColor pColor)
        {
            mBackend.setFillColor(pColor);
            mBackend.setStrokeColor(pColor);
        }

        /// <summary>
        /// Multiplies the colour's own alpha by the attribute opacity before setting it for both
        /// fill and stroke. Example: alpha 0.5 with Opacity 0.4 gives alpha 0.2.
        /// </summary>
        public void setSourceColorFromAdapter(NAXColorAdapter pAdapter, double pAttributeOpacity)
        {
            doubleColor lColor = pAdapter.getDoubleColor();
            lColor.alpha *= pAttributeOpacity;
            mBackend.setFillColor(lColor);
            mBackend.setStrokeColor(lColor);
        }

        /// <summary>
        /// In outline mode no colour is set, which leaves outline() to choose black.
        /// </summary>
        public override bool visit(NAXSolidColorBrush pSolidColorBrush)
        {
            if (mOutlineMode)
                return true;

            string lColor = pSolidColorBrush.getColor();

            var lColorAdapter = new NAXColorAdapter(lColor);
            double lAttributeOpacity = pSolidColorBrush.getOpacity();
            setSourceColorFromAdapter(lColorAdapter, lAttributeOpacity);
            return true;
        }

        /// <summary>
        /// Only marks that an image brush is open. The image pattern is built in
        /// leave(NAXImageBrush), after any MatrixTransform child has been seen.
        /// </summary>
        public override bool visit(NAXImageBrush pImageBrush)
        {
            mInImageBrush = true;
            return true;
        }

        /// <summary>
        /// Brackets the visual brush content with startVisualBrush here and endVisualBrush in
        /// leave, both keyed by the node's current ID. The tile mode defaults to Tile when the
        /// attribute is missing.
        /// </summary>
        public override bool visit(NAXVisualBrush pBrush)
        {
            string lViewbox = pBrush.getViewbox();
            var lViewboxAdapter = new NAXViewBoxAdapter(lViewbox);
            string lViewport = pBrush.getViewport();
            var lViewportAdapter = new NAXViewBoxAdapter(lViewport);

            var lTileMode = new NAXTileMode(NAXTileMode.NAXTileModeType.Tile);

            if (pBrush.hasTileMode())
                lTileMode = pBrush.getTileMode();

            mBackend.startVisualBrush((int)pBrush.mNav.getCurrentID(), lViewboxAdapter.getDoubleRect(),
                                      lViewportAdapter.getDoubleRect(), (int)lTileMode.mValue);
            return true;
        }

        /// <summary>
        /// Recomputes the same viewbox, viewport and tile mode as the visit, so endVisualBrush
        /// receives the same values as startVisualBrush.
        /// </summary>
        public override void leave(NAXVisualBrush pBrush)
        {
            string lViewbox = pBrush.getViewbox();
            var lViewboxAdapter = new NAXViewBoxAdapter(lViewbox);
            string lViewport = pBrush.getViewport();
            var lViewportAdapter = new NAXViewBoxAdapter(lViewport);
            var lTileMode = new NAXTileMode(NAXTileMode.NAXTileModeType.Tile);

            if (pBrush.hasTileMode())
                lTileMode = pBrush.getTileMode();

            mBackend.endVisualBrush((int)pBrush.mNav.getCurrentID(), lViewboxAdapter.getDoubleRect(),
                                    lViewportAdapter.getDoubleRect(), (int)lTileMode.mValue);
        }

        /// <summary>
        /// Builds a backend linear gradient unless a gradient with the same x:Key is already cached
        /// for this page, in which case the cached pattern is reused. A brush without a StartPoint
        /// is ignored entirely and leaves mPattern unchanged.
        /// </summary>
        public override bool visit(NAXLinearGradientBrush pObject)
        {
            if (!pObject.hasStartPoint())
                return true;

            mCurrentGradientName = "";
            if (pObject.mNav.hasAttributeValue("x:Key"))
                mCurrentGradientName = pObject.mNav.getAttributeValue("x:Key").getRaw();

            // An empty key never counts as a cache hit, so unnamed gradients are always rebuilt.
            if (!mGradients.find(mCurrentGradientName).mHasValue || mCurrentGradientName == "") {
                string lStartPointString = pObject.getStartPoint();
                string lEndPointString = pObject.getEndPoint();
                NAXPointAdapter lStartPointAdapter = new NAXPointAdapter(lStartPointString);
                NAXPointAdapter lEndPointAdapter = new NAXPointAdapter(lEndPointString);
                NAMatrix lMatrix = new NAMatrix();

                double lStartPointX = 0;
                double lStartPointY = 0;
                double lEndPointX = 0;
                double lEndPointY = 0;

                // The transform is used only when both points parse. Because of the short-circuit,
                // the end point is not parsed if the start point fails.
                if (lStartPointAdapter.getPoint(out lStartPointX, out lStartPointY) &&
                    lEndPointAdapter.getPoint(out lEndPointX, out lEndPointY) &&
                    pObject.hasTransform())
                {
                    string lTransformString = pObject.getTransform();
                    NAXMatrixAdapter lMatrixAdapter = new NAXMatrixAdapter(lTransformString);
                    // The transform is rebuilt from its linear part with the offsets zeroed,
                    // combined with a pure translation by those same offsets, and then inverted.
                    // That inverse is what createLinearGradient receives as lMatrix.
                    double lOffsetX = lMatrixAdapter.getOffsetX();
                    double lOffsetY = lMatrixAdapter.getOffsetY();
                    NAMatrix lTranslationMatrix = new NAMatrix();
                    lTranslationMatrix.translate(lOffsetX, lOffsetY);
                    lMatrix = lMatrixAdapter.getMatrix();
                    lMatrix.mOffsetX = 0;
                    lMatrix.mOffsetY = 0;
                    lMatrix = NAMatrix.multiply(lMatrix, lTranslationMatrix);
                    lMatrix.invert();
                }

                double lOpacity = 1;

                if (pObject.hasOpacity())
                    lOpacity = pObject.getOpacity();

                // Only the first GradientStops property is used, and a gradient is created only
                // when it has at least one stop; otherwise mPattern keeps its previous value.
                if (pObject.getNumLinearGradientBrushGradientStops() > 0) {
                    NAXCP_GradientStops lGradientStopsWrapper = pObject.getLinearGradientBrushGradientStops(0);

                    if(lGradientStopsWrapper.getNumGradientStop() > 0) {
                        uint lGradient = mBackend.createLinearGradient(lStartPointX, lStartPointY,
                                                                 lEndPointX, lEndPointY, lMatrix,
                                                                 (int)pObject.getSpreadMethod().mValue, lOpacity);
                        uint lSize = lGradientStopsWrapper.getNumGradientStop();

                        for (uint i = 0; i < lSize; ++i) {
                            var lGradientStop = lGradientStopsWrapper.getGradientStop(i);

                            string lColorString = lGradientStop.getColor();
                            var lColor = new NAXColorAdapter(lColorString);

                            // Each stop passes its index, the total stop count and the brush
                            // opacity along with its own offset and colour.
                            mBackend.addColorStop(lGradient, i, lSize, lOpacity, lGradientStop.getOffset(), lColor.getDoubleColor());
                        }

                        mPattern = lGradient;
                    }
                }
            }
            else {
                // On a cache hit, the pattern already built for this key is reused instead of
                // creating a new one.
                mPattern = mGradients.find(mCurrentGradientName).mValue;
            }

            // A keyed gradient is stored or refreshed in the cache. leave(NAXLinearGradientBrush)
            // stores the same entry again after the children have been visited.
            if (mCurrentGradientName != "")
                mGradients.setValueForKey(mPattern, mCurrentGradientName);

            return true;
        }

        /// <summary>
        /// Uses the same caching rule as the linear brush, keyed on x:Key. A new radial gradient
        /// needs GradientOrigin, Center, RadiusX and RadiusY; if any is missing the brush is
        /// ignored and mPattern is left unchanged.
        /// </summary>
        public override bool visit(NAXRadialGradientBrush pObject)
        {
            mCurrentGradientName = "";
            if (pObject.mNav.hasAttributeValue("x:Key"))
                mCurrentGradientName = pObject.mNav.getAttributeValue("x:Key").getRaw();

            if (!mGradients.find(mCurrentGradientName).mHasValue || mCurrentGradientName == "") {
                if (!pObject.hasGradientOrigin() || !pObject.hasCenter() ||
                    !pObject.hasRadiusX() || !pObject.hasRadiusY()) {
                    return true;
                }

                string lGradientOriginString = pObject.getGradientOrigin();
                string lCenterString = pObject.getCenter();
                double lRadiusX = pObject.getRadiusX();
                double lRadiusY = pObject.getRadiusY();
                NAXPointAdapter lGradientOriginAdapter = new NAXPointAdapter(lGradientOriginString);
                NAXPointAdapter lCenterAdapter = new NAXPointAdapter(lCenterString);

                NAMatrix lMatrix = new NAMatrix();

                double lGradientOriginX = 0;
                double lGradientOriginY = 0;
                double lCenterX = 0;
                double lCenterY = 0;

                if (lGradientOriginAdapter.getPoint(out lGradientOriginX, out lGradientOriginY) &&
                    lCenterAdapter.getPoint(out lCenterX, out lCenterY)) {
                    if (pObject.hasTransform()) {
                        string lTransformString = pObject.getTransform();
                        NAXMatrixAdapter lMatrixAdapter = new NAXMatrixAdapter(lTransformString);

                        double lOffsetX = lMatrixAdapter.getOffsetX();
                        double lOffsetY = lMatrixAdapter.getOffsetY();

                        // With a transform, the matrix is built from the transform's linear terms
                        // with zero offsets. This is combined with a matrix that translates by the
                        // transform's offsets and scales y by the radius ratio, and the result is
                        // then moved to the centre.
                        NAMatrix lTranslationMatrix = new NAMatrix();
                        lTranslationMatrix.translate(lOffsetX, lOffsetY);
                        // Scaling y by RadiusY/RadiusX turns the circle of radius RadiusX given to
                        // createRadialGradient into the ellipse. Example: RadiusX 20 and RadiusY
                        // 10 give a y scale of 0.5.
                        lTranslationMatrix.scale(1.0, lRadiusY / lRadiusX);
                        lMatrix.init(lMatrixAdapter.getM11(), lMatrixAdapter.getM21(),
                                     lMatrixAdapter.getM12(), lMatrixAdapter.getM22(),
                                     0.0, 0.0);

                        lMatrix = NAMatrix.multiply(lMatrix, lTranslationMatrix);
                        lMatrix.translate(lCenterX, lCenterY);
                    }
                    else {
                        // Without a transform, the matrix only moves to the centre and scales y by
                        // the radius ratio.
                        lMatrix.init(1.0, 0.0, 0.0, 1.0,
                                     lCenterX, lCenterY);
                        lMatrix.scale(1.0, lRadiusY / lRadiusX);
                    }

                    // The matrix is inverted only when both points parsed; otherwise it stays a
                    // freshly constructed NAMatrix.
                    lMatrix.invert();
            }

                double lOpacity = 1.0;
                if (pObject.hasOpacity())
                    lOpacity = pObject.getOpacity();

                if (pObject.getNumRadialGradientBrushGradientStops() > 0) {
                    NAXCP_GradientStops lGradientStopsWrapper = pObject.getRadialGradientBrushGradientStops(0);

                    if(lGradientStopsWrapper.getNumGradientStop() > 0) {
                        // The gradient is built around the origin, with its centre at (0,0) and
                        // radius RadiusX. Its focal point is GradientOrigin minus Center, so
                        // lMatrix alone places it on the page. Example: Center (50,50) and
                        // GradientOrigin (40,50) give a focal point of (-10,0).
                        uint lGradient = mBackend.createRadialGradient(lGradientOriginX - lCenterX,
                                                                 lGradientOriginY - lCenterY,
                                                                 0.0, 0.0, 0.0,
                                                                 lRadiusX, lMatrix,
                                                                 (int)pObject.getSpreadMethod().mValue, lOpacity);

                        uint lSize = lGradientStopsWrapper.getNumGradientStop();
                        for (uint i = 0; i < lSize; ++i) {
                            var lGradientStop = lGradientStopsWrapper.getGradientStop(i);
                            var lColor = new NAXColorAdapter(lGradientStop.getColor());
                            mBackend.addColorStop(lGradient, (uint)i, lSize, lOpacity, lGradientStop.getOffset(), lColor.getDoubleColor());
                        }
                        mPattern = lGradient;
                    }
                }
            }
            else {
                mPattern = mGradients.find(mCurrentGradientName).mValue;
            }

            if (mCurrentGradientName != "")
                mGradients.setValueForKey(mPattern, mCurrentGradientName);

            return true;
        }

        /// <summary>
        /// NonZero maps to fill rule value 0 and every other rule maps to 1. These are the same
        /// values the F command in setPathOnCairoState uses for F1 and F0.
        /// </summary>
        public override bool visit(NAXPathGeometry pObject)
        {
            mBackend.setFillRule((ZeroWindingRuleType)(pObject.getFillRule().mValue == NAXFillRule.NAXFillRuleType.NonZero ? 0 : 1));
            return true;
        }

        /// <summary>
        /// During the fill pass over Path.Data, a figure with IsFilled false is skipped together
        /// with its segments; in every other case each figure is walked. A StartPoint that parses
        /// begins a new subpath.
        /// </summary>
        public override bool visit(NAXPathFigure pObject)
        {
            if (mVisitPathData && !pObject.getIsFilled() && mVisitPathDataFill)
                return false;

            if (pObject.hasStartPoint()) {
                string lValue = pObject.getStartPoint();
                var lPointAdapter = new NAXPointAdapter(lValue);
                double lX, lY;
                if (lPointAdapter.getPoint(out lX, out lY))
                    mBackend.moveTo(lX, lY);
            }
            return true;
        }

        /// <summary>
        /// Reads the end point and the Size as the two radii; if either fails to parse, the segment
        /// adds nothing. IsLargeArc and the sweep direction become 0/1 flags, and arcTo draws from
        /// the current point.
        /// </summary>
        public override bool visit(NAXArcSegment pObject)
        {
            NAXPointAdapter lPointAdapter = new NAXPointAdapter(pObject.getPoint());
            double lX, lY;
            if (!lPointAdapter.getPoint(out lX, out lY))
                return true;

            NAXPointAdapter lSizeAdapter = new NAXPointAdapter(pObject.getSize());
            double lRadiusX, lRadiusY;
            if (!lSizeAdapter.getPoint(out lRadiusX, out lRadiusY))
                return true;

            double lRotationAngle = pObject.getRotationAngle();

            long lIsLargeArc;
            if (pObject.getIsLargeArc())
                lIsLargeArc = 1;
            else
                lIsLargeArc = 0;

            long lSweepDirection;
            // Clockwise becomes sweep flag 1 for arcTo.
            if (pObject.getSweepDirection().mValue == NAXSweepDirection.NAXSweepDirectionType.Clockwise)
                lSweepDirection = 1;
            else
                lSweepDirection = 0;
            arcTo(lRadiusX, lRadiusY, lRotationAngle,
                lIsLargeArc, lSweepDirection,
                lX, lY);
            mPathOnStateIsEmpty = false;
            return true;
        }

        /// <summary>
        /// Points are consumed in pairs, a control point then an end point, and quadTo converts
        /// each pair to a cubic. An odd trailing point is ignored.
        /// </summary>
        public override bool visit(NAXPolyQuadraticBezierSegment pObject)
        {
            NAXPointAdapter lPointAdapter = new NAXPointAdapter(pObject.getPoints());
            double lX1, lY1, lX2, lY2;
            while (lPointAdapter.getPoint(out lX1, out lY1) && lPointAdapter.getPoint(out lX2, out lY2))
                quadTo(lX1, lY1, lX2, lY2);
            mPathOnStateIsEmpty = false;
            return true;
        }

        /// <summary>
        /// Each point becomes a line, or a move when the segment is not stroked, so unstroked parts
        /// leave a gap in the outline.
        /// </summary>
        public override bool visit(NAXPolyLineSegment pObject)
        {
            NAXPointAdapter lPointAdapter = new NAXPointAdapter(pObject.getPoints());
            double lX, lY;
            while (lPointAdapter.getPoint(out lX, out lY)) {
                if (pObject.getIsStroked())
                    mBackend.lineTo(lX, lY);
                else
                    mBackend.moveTo(lX, lY);
            }
            mPathOnStateIsEmpty = false;
            return true;
        }

        /// <summary>
        /// Points are taken three at a time, as two control points and an end point; one or two
        /// leftover points are ignored.
        /// </summary>
        public override bool visit(NAXPolyBezierSegment pObject)
        {
            NAXPointAdapter lPointAdapter = new NAXPointAdapter(pObject.getPoints());
            double lX1, lY1, lX2, lY2, lX3, lY3;
            while (lPointAdapter.getPoint(out lX1, out lY1) &&
                   lPointAdapter.getPoint(out lX2, out lY2) &&
                   lPointAdapter.getPoint(out lX3, out lY3)) {
                mBackend.curveTo(lX1, lY1, lX2, lY2, lX3, lY3);
            }
            mPathOnStateIsEmpty = false;
            return true;
        }

        /// <summary>
        /// Renders one page. It clears the gradient cache, opens the backend page at the part's
        /// size, walks the fixed page with this visitor and closes the page. When the page's data
        /// came from the package source, its images and data are dropped afterwards. The return
        /// value is always 0.
        /// </summary>
        public UInt32 renderPage(NAFixedPagePart pPage, bool pCalculateBoundingBoxes)
        {
            bool lCleanUpMemoryAfterRenderingPage = false;

            if (pPage.getDataSource() == NAPart.DataSourceType.SourcePackage) {
                lCleanUpMemoryAfterRenderingPage = true;
            }

            mCurrentGradientName = "";
            mGradients.clear();

            double lPageWidth = 0;
            double lPageHeight = 0;

            pPage.getPageSize(out lPageWidth, out lPageHeight);
            mBackend.beginRenderPage(lPageWidth, lPageHeight);
            pPage.getFixedPage().accept(this);
            mBackend.endRenderPage();

            if (lCleanUpMemoryAfterRenderingPage) {
                pPage.freeMemoryFromImages();
                pPage.discardDataInMemory();
                // Forces a collection so the buffers just released are reclaimed before the next
                // page is rendered.
                GC.Collect();
            }

            return 0;
        }

        public override bool visit(NAXFixedPage pObject)
        {
            return base.visit(pObject);
        }

        /// <summary>
        /// Path.Data is entered only when leave(NAXPath) drives it with mVisitPathData set. During
        /// normal traversal it is skipped, so its geometry is built only once the path's own fill
        /// and stroke handling runs. Other geometry properties, such as Path.Clip, are visited
        /// normally.
        /// </summary>
        public override bool visit(NAXCP_Geometry pObject)
        {
            if (pObject.getElementName().compare("Path.Data") && (!mVisitPathData)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every branch returns true, so brush children are always visited. The element-specific
        /// handling is in leave(NAXCP_Brush).
        /// </summary>
        public override bool visit(NAXCP_Brush pObject)
        {
            if (mOutlineMode)
                return true;

            if (pObject.getElementName().compare("Path.Fill"))
                return true;

            if (pObject.getElementName().compare("Path.Stroke"))
                return true;

            if (pObject.getElementName().compare("Path.Data"))
                return true;

            return true;
        }

        /// <summary>
        /// Closes the groups opened by visit(NAXCanvas) in reverse order. The opacity group is
        /// painted with the canvas opacity first. Then the mask group is popped and masked with the
        /// Canvas.OpacityMask pattern, which is released and reset.
        /// </summary>
        public override void leave(NAXCanvas pObject)
        {
            if (pObject.hasOpacity())
            {
                double lOpacity = pObject.getOpacity();
                mBackend.paintGroup(lOpacity);
            }

            if (pObject.getNumCanvasOpacityMask() != 0) {
                mBackend.popGroup();
                if (mCanvasOpacityMaskPattern != 0) {
                    mBackend.mask(mCanvasOpacityMaskPattern);
                    mBackend.fillPatternDone(mCanvasOpacityMaskPattern);
                    mCanvasOpacityMaskPattern = 0;
                }
            }

            // Mirrors visit(NAXCanvas), which saves state only for canvases with children.
            if (pObject.mNav.getNumberOfChilds() == 0) {
                return;
            }

            mBackend.restoreState();
        }

        /// <summary>
        /// Computes a glyph ID and a position for each glyph of a Glyphs element. Positions start
        /// at OriginX/OriginY and advance along x, moving leftwards when BidiLevel is 1. The
        /// advance is either the font's advance times FontRenderingEmSize or the Indices advance,
        /// given in hundredths of the em size.
        /// </summary>
        public NVector<glyphType> getGlyphs(NAXFontFile pFontFile, NAXGlyphs pObject)
        {
            /* check if bold simulation is on */
            bool lBoldCharacters = false;

            if (pObject.hasStyleSimulations()) {
                var lStyleSimulations = pObject.getStyleSimulations();
                lBoldCharacters = lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.BoldItalicSimulation ||
                    lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.BoldSimulation;
            }

            bool lRightToleft = false;
            if (pObject.getBidiLevel() == 1)
                lRightToleft = true;

            doublePoint lXY = new doublePoint();
            lXY.x = pObject.getOriginX();
            lXY.y = pObject.getOriginY();
            double originX = lXY.x;
            double originY = lXY.y;
            double emSize = pObject.getFontRenderingEmSize();

            NVector<glyphType> glyphs = new NVector<glyphType>();
            NVector<UInt32> glyphIds = new NVector<UInt32>();
            NVector<UInt32> codePointsVector = new NVector<UInt32>();

            // Invalid UTF-8 is swallowed and leaves no code points, so glyphs then come only from
            // Indices entries.
            try {
                if (pObject.hasUnicodeString())
                    NStringAdapter.ConvertUTF8toUTF32CharVector(pObject.getUnicodeString(), codePointsVector);
            }
            catch (Exception) {
            }

            int cnt = 0;

            if (pObject.hasIndices()) {
                var lIndicesAdapter = new NAXIndicesAdapter(pObject.getIndices());
                NVector<NAXGlyphMapping> lMappingList = lIndicesAdapter.getMappings();
                int k = 0;
                cnt = 0;
                // The loop runs while code points or Indices entries remain. cnt counts the glyphs
                // emitted and j accumulates the extra characters consumed by clusters, so cnt + j
                // is the next code point to map.
                for (uint j = 0; cnt + j < codePointsVector.count() || k < lMappingList.count(); ++cnt) {
                    /* clusters */
                    glyphType lGlyph = new glyphType();
                    lGlyph.x = 0;
                    lGlyph.y = 0;

                    // An explicit glyph index takes precedence over the code point. A cluster that
                    // maps CodeUnitCount characters to GlyphCount glyphs moves j forward by their
                    // difference. Example: (2:1) maps two characters to one glyph, so j grows by 1
                    // and the next glyph reads the code point after both.
                    if (k < lMappingList.count() && lMappingList.atIndex(k).mHasGlyphIndex) {
                        lGlyph.mIndex = (uint)lMappingList.atIndex(k).mGlyphIndex;

                        if (lMappingList.atIndex(k).mHasClusterCodeUnitCount) {
                            uint lCodeUnitCount = (uint)lMappingList.atIndex(k).mClusterCodeUnitCount;
                            uint lGlyphCount = 1;

                            if (lMappingList.atIndex(k).mHasClusterGlyphCount)
                                lGlyphCount = (uint)lMappingList.atIndex(k).mClusterGlyphCount;

                            uint lCharsInCluster = lCodeUnitCount - lGlyphCount;
                            j += lCharsInCluster;
                        }
                    }
                    else if (cnt + j < codePointsVector.count()) {
                        // Without an explicit index, the glyph comes from the font's mapping of
                        // the current code point. Once past the end of both sources, glyph 0 is
                        // used.
                        lGlyph.mIndex = pFontFile.getGlyphIndex((UInt32)codePointsVector.atIndex((int)(cnt + j)));
                    }
                    else {
                        lGlyph.mIndex = 0;
                    }

                    double lGlyphXAdvance = 0;
                    if (k < lMappingList.count() && lMappingList.atIndex(k).mHasAdvanceWidth) {
                        // Indices advances are in hundredths of the em size. Example: an advance
                        // of 50 at emSize 12 gives 6.
                        lGlyphXAdvance = (((double)lMappingList.atIndex(k).mAdvanceWidth) * emSize / 100.0);
                    }
                    else {
                        lGlyphXAdvance = (((double)emSize) * pFontFile.getCharAdvanceX(lGlyph.mIndex));
                    }

                    double lGlyphOffsetX = 0;
                    if (k < lMappingList.count() && lMappingList.atIndex(k).mHasuOffset)
                        lGlyphOffsetX = ((double)(lMappingList.atIndex(k).muOffset)) * emSize / 100.0;

                    // Bold simulation widens each advance by 2 percent.
                    if (lBoldCharacters)
                        lGlyphXAdvance *= 1.02;

                    // Right to left, the origin moves left before the glyph is placed and the
                    // uOffset is subtracted. Left to right, the glyph is placed first and the
                    // origin then moves right.
                    if (lRightToleft) {
                        originX -= lGlyphXAdvance;
                        lGlyph.x = originX - lGlyphOffsetX;
                    }
                    else {
                        lGlyph.x = originX + lGlyphOffsetX;
                        originX += lGlyphXAdvance;
                    }

                    // vOffset is in hundredths of the em size and is subtracted from the baseline
                    // y, so a positive value moves the glyph towards smaller y.
                    if (k < lMappingList.count() && lMappingList.atIndex(k).mHasvOffset)
                        lGlyph.y = originY - ((double)lMappingList.atIndex(k).mvOffset) * emSize / 100.0;
                    else
                        lGlyph.y = originY;
                    glyphs.push_back(lGlyph);

                    if (k < lMappingList.count())
                        k++;
                }
            }
            else {
                cnt = 0;
                for (; cnt < codePointsVector.count(); ++cnt) {
                    glyphType lGlyph = new glyphType();
                    lGlyph.x = 0;
                    lGlyph.y = 0;
                    lGlyph.mIndex = pFontFile.getGlyphIndex((UInt32)codePointsVector.atIndex(cnt));
                    double lGlyphXAdvance = 0;
                    // A sideways glyph advances by the font's vertical advance instead of its
                    // horizontal one.
                    if (pObject.getIsSideways()) {
                        lGlyphXAdvance = ((double)pFontFile.getCharAdvanceY(lGlyph.mIndex)) * emSize;
                    }
                    else {
                        lGlyphXAdvance = ((double)pFontFile.getCharAdvanceX(lGlyph.mIndex)) * emSize;
                    }

                    if (lBoldCharacters)
                        lGlyphXAdvance *= 1.02;

                    if (lRightToleft) {
                        originX -= lGlyphXAdvance;
                        lGlyph.x = originX;
                    }
                    else {
                        lGlyph.x = originX;
                        originX += lGlyphXAdvance;
                    }

                    lGlyph.y = originY;
                    glyphs.push_back(lGlyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Draws the glyph run after its children, so a Glyphs.Fill brush has already left its
        /// pattern in mPathFillPattern. The state saved here is restored at the end, so the font,
        /// transform, clip and colour do not carry over.
        /// </summary>
        public  override void leave(NAXGlyphs pObject)
        {
            if (mPackage == null)
                return;

            mBackend.saveState();
            var lXY = new doublePoint(0, 0);
            lXY.x = pObject.getOriginX();
            lXY.y = pObject.getOriginY();
            mBackend.moveTo(lXY.x, lXY.y);
            double emSize = pObject.getFontRenderingEmSize();

            // The font part the package returns for this glyph run supplies the font interface.
            // Both the backend and getGlyphs use it for glyph IDs and advances.
            var fontPart = mPackage.getFontPart(pObject);

            mBackend.setFontFace(fontPart.getFontInterface(), emSize);

            if (pObject.hasRenderTransform()) {
                string lValue = pObject.getRenderTransform();
                var lMatrixAdapter = new NAXMatrixAdapter(lValue);
                mBackend.transform(lMatrixAdapter.getMatrix());
            }

            // The clip is set after the render transform, so it lies in the glyph run's
            // transformed space.
            if (pObject.hasClip()) {
                string lValue = pObject.getClip();

                if (!setClipRectangleOnCairoState(lValue))
                    setPathOnCairoState(lValue, mPathOnStateIsEmpty);

                mBackend.doClip();
            }

            NVector<glyphType> glyphs = getGlyphs(fontPart.getFontInterface(), pObject);
            /* get color and set it as source */
            uint size = 0;
            doubleColor lColor = new doubleColor();
            lColor.red = 0;
            lColor.green = 0;
            lColor.blue = 0;
            lColor.cyan = 0;
            lColor.yellow = 0;
            lColor.magenta = 0;
            lColor.black = 0;
            lColor.alpha = 0;
            bool lHasColor = false;

            // An inline Fill colour is read first, and a Glyphs.Fill child whose SolidColorBrush
            // has a colour overrides it. A resource-referenced Fill sets no colour here.
            if (pObject.hasFill()) {
                string lValue = pObject.getFill();
                if (!NAXBase.isRscRef(lValue)) {
                    lHasColor = true;
                    var lColorAdapter = new NAXColorAdapter(lValue);
                    lColor.red = lColorAdapter.getR();
                    lColor.green = lColorAdapter.getG();
                    lColor.blue = lColorAdapter.getB();
                    lColor.alpha = lColorAdapter.getA();
                    lColor.cyan = lColorAdapter.getC();
                    lColor.magenta = lColorAdapter.getM();
                    lColor.yellow = lColorAdapter.getY();
                    lColor.black = lColorAdapter.getK();
                    lColor.isCMYK = lColorAdapter.isCMYK();
                }
            }

            if (pObject.getNumGlyphsFill() > 0) {
                NAXCP_Brush lFill = pObject.getGlyphsFill(0);
                if (lFill.getNumSolidColorBrush() > 0) {
                    NAXSolidColorBrush lSolidBrush = lFill.getSolidColorBrush(0);
                    if (lSolidBrush.hasColor()) {
                        lHasColor = true;
                        string lValue = lSolidBrush.getColor();
                        var lColorAdapter = new NAXColorAdapter(lValue);
                        lColor.red = lColorAdapter.getR();
                        lColor.green = lColorAdapter.getG();
                        lColor.blue = lColorAdapter.getB();
                        lColor.alpha = lColorAdapter.getA();
                        lColor.cyan = lColorAdapter.getC();
                        lColor.magenta = lColorAdapter.getM();
                        lColor.yellow = lColorAdapter.getY();
                        lColor.black = lColorAdapter.getK();
                        lColor.isCMYK = lColorAdapter.isCMYK();
                    }
                }
            }

            // Outline mode always draws in black. Otherwise the collected colour's alpha is
            // multiplied by the glyph Opacity. With no colour at all, a resource-referenced Fill
            // is resolved through the base visitor.
            if (mOutlineMode) {
                doubleColor lOutlineColor = new doubleColor();
                lOutlineColor.red = lOutlineColor.green = lOutlineColor.blue = 0;
                lOutlineColor.alpha = 1;
                mBackend.setFillColor(lOutlineColor);
            }
            else if (lHasColor) {
                double lOpacity = pObject.getOpacity();
                lColor.alpha *= lOpacity;
                mBackend.setFillColor(lColor);
            }
            else {
                if (pObject.hasFill()) {
                    string lValue = pObject.getFill();
                    if (isRscRef(lValue)) {
                        base.visit(lValue, getResourceName(lValue));
                    }
                }
            }

            /* bolden text */
            bool lBoldCharacters = false;
            bool lItalicCharacters = false;
            // Both flags are read from StyleSimulations, and BoldItalicSimulation sets both.
            if (pObject.hasStyleSimulations())
            {
                var lStyleSimulations = pObject.getStyleSimulations();
                lBoldCharacters = lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.BoldItalicSimulation ||
                    lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.BoldSimulation;
                
                lItalicCharacters = lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.ItalicSimulation ||
                    lStyleSimulations.mValue == NAXStyleSimulations.NAXStyleSimulationsType.BoldItalicSimulation;
            }

            lBoldCharacters = false;
            // Italic simulation concatenates a fixed shear onto the transform. Its offsets are
            // multiples of the glyph origin's y, so the shear depends on where the baseline lies.
            if (lItalicCharacters)
            {
                mBackend.getCTM();
                /* do a shear on the x axis */
                NAMatrix lShear = new NAMatrix();
                lShear.mM11 = 1.0;
                lShear.mM21 = 0.0;
                lShear.mM12 = -0.34202014333;
                lShear.mM22 = 0.93969262079;
                lShear.mOffsetX = lXY.y * 0.34202014333;
                lShear.mOffsetY = lXY.y * 0.060307379209999956;
                mBackend.transform(lShear);
            }

            // The current point is set to the origin again after any shear has changed the
            // transform.
            mBackend.moveTo(lXY.x, lXY.y);

            // Only a glyph run with a Glyphs.Fill child uses mPathFillPattern. The pattern is set
            // as the fill source and then released.
            if (pObject.getNumGlyphsFill() > 0 && mPathFillPattern != 0) {
                mBackend.setFillPattern(mPathFillPattern);
                mBackend.fillPatternDone(mPathFillPattern);
                mPathFillPattern = 0;
            }

            // On this branch the glyph outlines are filled and then stroked at one hundredth of
            // the em size, with sideways glyphs added one at a time. The other branch lets the
            // backend show the glyphs directly.
            if (lBoldCharacters) {
                if (pObject.getIsSideways()) {
                    for (size = 0; size < glyphs.count(); ++size) {
                        mBackend.glyphPath(glyphs.atIndex((int)size));
                    }
                }
                else {
                    mBackend.glyphPath(glyphs);
                }

                mBackend.fillPreserve();
                mBackend.setLineWidth(emSize / 100.0);
                mBackend.stroke();
            }
            else {
                mBackend.showGlyphs(glyphs, "", pObject.getIsSideways());
            }

            mBackend.restoreState();
        }

        /// <summary>
        /// Tries to set lPath as a clip made of axis-aligned rectangles, snapping them when
        /// mSnapToDeviceWhenClipping is set. It returns false for any other shape, so callers fall
        /// back to setPathOnCairoState.
        /// </summary>
        public bool setClipRectangleOnCairoState(string lPath)
        {
            var lPathAdapter = new NAXPathAdapter(lPath);
            return setRectangleOnCairoStateWithAdapter(lPathAdapter, true, mSnapToDeviceWhenClipping);
        }

        /// <summary>
        /// Rounds a point to the device grid through the backend and writes the result back into
        /// both arguments.
        /// </summary>
        public void snapToDevice(ref double x1, ref double y1)
        {
            double tmpX = x1;
            double tmpY = y1;
            mBackend.snapToDevice(x1, y1, out tmpX, out tmpY);
            x1 = tmpX;
            y1 = tmpY;
        }

        /// <summary>
        /// Recognises a path string made of axis-aligned rectangles. Each one is an optional F fill
        /// value, then M, three L segments turning at right angles, an optional fourth L back to
        /// the start, and Z. Each rectangle is added with doRectangle, and any following figure is
        /// checked by recursion without starting a new path. Returns false at the first segment
        /// that does not fit.
        /// </summary>
        public bool setRectangleOnCairoStateWithAdapter(NAXPathAdapter lPathAdapter,
                                                        bool pCreateNewPath,
                                                        bool pSnapToDevice)
        {
            double xStart = 0, yStart = 0, xEnd = 0, yEnd = 0;

            // The fill rule value is read and discarded, since a rectangle covers the same area
            // under either rule.
            if (lPathAdapter.getID() == 'F') {
                double lTmpValue;
                lPathAdapter.getValue(out lTmpValue);
                lPathAdapter.inc();
            }

            if (lPathAdapter.getID() == 'M') {
                lPathAdapter.getPoint(out xStart, out yStart);
                xEnd = xStart;
                yEnd = yStart;
            }

            // These are the three corners after the start. The first must share x or y with the
            // start, the second must share one with the corner just reached, and the third must
            // lie next to the start. Example: M 0,0 L 10,0 L 10,5 L 0,5 Z sets xEnd to 10, then
            // yEnd to 5, then accepts (0,5), giving a 10 by 5 rectangle at (0,0).
            lPathAdapter.toNextSegment();
            int i = 0;
            while (i < 3) {
                if (lPathAdapter.getID() == 'L') {
                    double x1, y1;
                    lPathAdapter.getPoint(out x1, out y1);
                    switch (i) {
                        case 0:
                            if (x1 == xStart) {
                                yEnd = y1;
                            }
                            else if (y1 == yStart) {
                                xEnd = x1;
                            }
                            else {
                                return false;
                            }
                            break;
                        case 1:
                            if (x1 == xEnd) {
                                yEnd = y1;
                            }
                            else if (y1 == yEnd) {
                                xEnd = x1;
                            }
                            else {
                                return false;
                            }
                            break;
                        case 2:
                            if ((x1 == xEnd && y1 == yStart) || (x1 == xStart && y1 == yEnd)) {
                            }
                            else {
                                return false;
                            }
                            break;
                        default:
                            return false;
                    }
                }
                else {
                    return false;
                }

                ++i;
                lPathAdapter.toNextSegment();
            }

            // An explicit closing line must end exactly at the start point.
            if (lPathAdapter.getID() == 'L') {
                double x1, y1;
                lPathAdapter.getPoint(out x1, out y1);
                if (x1 != xStart || y1 != yStart)
                    return false;
                lPathAdapter.toNextSegment();
            }

            if (lPathAdapter.getID() == 'Z' ||
                lPathAdapter.getID() == 'z') {
                // Both corners are snapped before the width and height are computed, so the size
                // comes from the snapped corners.
                if (pSnapToDevice) {
                    snapToDevice(ref xStart, ref yStart);
                    snapToDevice(ref xEnd, ref yEnd);
                }

                if (pCreateNewPath == true)
                    mBackend.newPath();

                mBackend.doRectangle(xStart, yStart, xEnd - xStart, yEnd - yStart);
                // inc moves past the Z. If another figure follows, it must also be a rectangle;
                // otherwise the whole path is cleared and false tells the caller to rebuild it as
                // a general path.
                lPathAdapter.inc();
                if (lPathAdapter.toNextSegment()) {
                    if (!setRectangleOnCairoStateWithAdapter(lPathAdapter, false, pSnapToDevice)) {
                        mBackend.newPath();
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Flattening tolerance for arcs drawn without backend arc support. _arc_segments_needed
        /// compares it against the radius after the backend's current transform.
        /// </summary>
        double TOLERANCE = 0.1;

        /// <summary>
        /// Draws an elliptical arc from the current point to (x, y). xr and yr are the radii, rx is
        /// the x-axis rotation in degrees, and the two flags choose the large arc and the sweep
        /// direction. The ellipse is mapped to a circle of radius xr, the circle's centre is found,
        /// the arc is chosen among four candidates, and it is drawn back through the forward
        /// matrix.
        /// </summary>
        public void arcTo(double xr, double yr, double rx, long fArcLong, long fSweepLong, double x, double y)
        {
            bool largearc = false;
            if (fArcLong > 0)
                largearc = true;
            bool sweepdirection = false;
            if (fSweepLong > 0)
                sweepdirection = true;

            double px, py;
            mBackend.getCurrentPoint(out px, out py);

            //
            // Step 2: Convert to center parameterization.
            //

            doubleRect lDoubleRect = new doubleRect(0, 0, 0, 0);
            lDoubleRect.startX = px;
            lDoubleRect.startY = py;
            lDoubleRect.endX = x;
            lDoubleRect.endY = y;
            doubleSize lDoubleSize = new doubleSize(0, 0);
            lDoubleSize.width = rx * Math.PI / 180.0;
            NAMatrix lRotationMatrix = new NAMatrix();
            lRotationMatrix.rotate(lDoubleSize.width);
            // xr/xr is 1, so only y is scaled, by yr/xr. After the rotation, this matrix maps the
            // circle of radius xr onto the rotated ellipse.
            lRotationMatrix.scale(xr / xr, yr / xr);

            NAMatrix lRotationMatrix2 = new NAMatrix();
            // The forward copy is kept for drawing, and the inverted matrix maps both endpoints
            // into circle space.
            lRotationMatrix2.initializeFrom(lRotationMatrix);
            lRotationMatrix.invert();

            lRotationMatrix.transformPoint(ref lDoubleRect.startX, ref lDoubleRect.startY);

            double new_x = lDoubleRect.endX;
            double new_y = lDoubleRect.endY;

            lRotationMatrix.transformPoint(ref new_x, ref new_y);

            lDoubleRect.endX = new_x;
            lDoubleRect.endY = new_y;

            double xMean = (Double)(lDoubleRect.startX + lDoubleRect.endX) / 2;
            double yMean = (Double)(lDoubleRect.startY + lDoubleRect.endY) / 2;

            double directionOfSegment = Math.Atan2(lDoubleRect.endY - lDoubleRect.startY,
                                                   lDoubleRect.endX - lDoubleRect.startX);

            double rSquare = Math.Pow(lDoubleRect.startX - lDoubleRect.endX, 2) +
                Math.Pow(lDoubleRect.startY - lDoubleRect.endY, 2);

            // If the endpoints are farther apart than the diameter, the radius is enlarged to half
            // the chord so that an arc exists. The centre then lies at the chord's midpoint.
            if (2 * xr < Math.Sqrt(rSquare))
                xr = Math.Sqrt(rSquare) / 2;

            // This is the distance from the chord midpoint to the centre, by Pythagoras. Example:
            // endpoints (0,0) and (10,0) with radius 5 give rSquare 100 and a distance of sqrt(25
            // - 25) = 0, so both centres are (5,0).
            double distanceOfCenterToSegment = (Double)Math.Sqrt(Math.Abs(Math.Pow(xr, 2) - (rSquare / 4)));

            // The offset is perpendicular to the chord, using the chord direction turned by a
            // quarter turn. Centre 0 adds it and centre 2 subtracts it.
            double x_distance = distanceOfCenterToSegment * Math.Cos(Math.PI / 2 - directionOfSegment);

            double y_distance = distanceOfCenterToSegment * Math.Sin(Math.PI / 2 - directionOfSegment);

            double[] xCenter = new double[4];
            double[] yCenter = new double[4];
            double[] angleS = new double[4];
            double[] angleE = new double[4];
            double[] deltaAngle = new double[4];
            bool[] swipe = new bool[4];

            // Candidates 0 and 1 share the first centre, and candidates 2 and 3 share the second.
            // Each pair holds the direct arc from the start angle to the end angle and its
            // complement going the other way round.
            uint internalIndex = 0;
            xCenter[0] = xMean + x_distance;
            yCenter[0] = yMean - y_distance;
            angleS[0] = Math.Atan2(lDoubleRect.startY - yCenter[0], lDoubleRect.startX - xCenter[0]);
            angleE[0] = Math.Atan2(lDoubleRect.endY - yCenter[0], lDoubleRect.endX - xCenter[0]);

            // Angles are normalised to the range 0 to 2π, so comparing the end angle with the
            // start angle gives the direction of the direct arc.
            if (angleS[0] < 0) angleS[0] = angleS[0] + Math.PI * 2;
            if (angleE[0] < 0) angleE[0] = angleE[0] + Math.PI * 2;

            xCenter[1] = xCenter[0];
            yCenter[1] = yCenter[0];
            angleS[1] = angleS[0];
            angleE[1] = angleE[0];

            // swipe is true for the candidate that runs with increasing angle. Example: a start
            // angle of π and an end angle of 0 make candidate 0 a decreasing sweep of π and
            // candidate 1 an increasing sweep of π.
            if (angleE[0] > angleS[0]) {
                swipe[0] = true;
                swipe[1] = false;
                deltaAngle[0] = angleE[0] - angleS[0];
            }
            else {
                swipe[0] = false;
                swipe[1] = true;
                deltaAngle[0] = angleS[0] - angleE[0];
            }
            deltaAngle[1] = 2 * Math.PI - deltaAngle[0];

            //--

            xCenter[2] = xMean - x_distance;
            yCenter[2] = yMean + y_distance;
            angleS[2] = Math.Atan2(lDoubleRect.startY - yCenter[2], lDoubleRect.startX - xCenter[2]);
            angleE[2] = Math.Atan2(lDoubleRect.endY - yCenter[2], lDoubleRect.endX - xCenter[2]);

            if (angleS[2] < 0) angleS[2] = angleS[2] + Math.PI * 2;
            if (angleE[2] < 0) angleE[2] = angleE[2] + Math.PI * 2;

            xCenter[3] = xCenter[2];
            yCenter[3] = yCenter[2];
            angleS[3] = angleS[2];
            angleE[3] = angleE[2];

            if (angleE[2] > angleS[2]) {
                swipe[2] = true;
                swipe[3] = false;
                deltaAngle[2] = angleE[2] - angleS[2];
            }
            else {
                swipe[2] = false;
                swipe[3] = true;
                deltaAngle[2] = angleS[2] - angleE[2];
            }
            deltaAngle[3] = 2 * Math.PI - deltaAngle[2];

            // Picks the first pair of candidates that both sweep the requested way. It then takes
            // the one with the larger angle for a large arc, or the smaller one otherwise.
            // Candidate 0 is used if no pair matches.
            bool lFoundMatch = false;
            for (uint i = 0; i < 3 && !lFoundMatch; ++i) {
                for (uint j = i + 1; j < 4 && !lFoundMatch; ++j) {
                    if (swipe[i] == sweepdirection && swipe[j] == sweepdirection) {
                        if (largearc) {
                            internalIndex = i;
                            if (deltaAngle[i] < deltaAngle[j])
                                internalIndex = j;
                            lFoundMatch = true;
                        }
                        else {
                            internalIndex = i;
                            if (deltaAngle[i] > deltaAngle[j])
                                internalIndex = j;
                            lFoundMatch = true;
                        }
                    }
                }
            }

            // A backend with arc support gets the circle-space centre, radius and angles together
            // with the forward matrix. Otherwise cairo_arc or cairo_arc_negative flattens the arc
            // into cubic Béziers.
            if (mBackend.supportsArcs()) {
                if (sweepdirection) {
                    mBackend.arc(lRotationMatrix2,
                                xCenter[internalIndex], yCenter[internalIndex], xr, angleS[internalIndex], angleE[internalIndex]);
                }
                else {
                    mBackend.arcNegative(lRotationMatrix2,
                                xCenter[internalIndex], yCenter[internalIndex], xr, angleS[internalIndex], angleE[internalIndex]);
                }
            }
            else {
                if (sweepdirection) {
                    cairo_arc(lRotationMatrix2,
                                xCenter[internalIndex], yCenter[internalIndex], xr, angleS[internalIndex], angleE[internalIndex]);
                }
                else {
                    cairo_arc_negative(lRotationMatrix2,
                                xCenter[internalIndex], yCenter[internalIndex], xr, angleS[internalIndex], angleE[internalIndex]);
                }
                
            }
        }

        /// <summary>
        /// Appends one cubic Bézier approximating the circular arc from angle_A to angle_B, with
        /// every point mapped through pMatrix. The control points lie on the end tangents at h
        /// times the radius, where h = 4/3·tan(Δ/4). Example: for a quarter turn, h is about
        /// 0.5523.
        /// </summary>
        private void _cairo_arc_segment(NAMatrix pMatrix,
            double xc, double yc, double radius,
            double angle_A, double angle_B)
        {
            double r_sin_A, r_cos_A;
            double r_sin_B, r_cos_B;
            double h;

            r_sin_A = radius * Math.Sin(angle_A);
            r_cos_A = radius * Math.Cos(angle_A);
            r_sin_B = radius * Math.Sin(angle_B);
            r_cos_B = radius * Math.Cos(angle_B);
            h = 4.0 / 3.0 * Math.Tan((angle_B - angle_A) / 4.0);

            /* from cairo.c */
            double p1x = xc + r_cos_A - h * r_sin_A;
            double p1y = yc + r_sin_A + h * r_cos_A;
            pMatrix.transformPoint(ref p1x, ref p1y);
            double p2x = xc + r_cos_B + h * r_sin_B;
            double p2y = yc + r_sin_B - h * r_cos_B;
            pMatrix.transformPoint(ref p2x, ref p2y);
            double p3x = xc + r_cos_B;
            double p3y = yc + r_sin_B;
            pMatrix.transformPoint(ref p3x, ref p3y);
            mBackend.curveTo(p1x, p1y, p2x, p2y, p3x, p3y);
        }

        /// <summary>
        /// Maximum radial error of that Bézier approximation for a unit circle spanning the given
        /// angle.
        /// </summary>
        double _arc_error_normalized(double angle)
        {
            return 2.0 / 27.0 * Math.Pow(Math.Sin(angle / 4), 6) / Math.Pow(Math.Cos(angle / 4), 2);
        }

        /// <summary>
        /// Returns the largest angle among π/1 to π/11 whose unit-circle error is below the
        /// tolerance. If none is, it falls back to searching π/n for increasing n.
        /// </summary>
        double _arc_max_angle_for_tolerance_normalized(double tolerance)
        {
            double a = 0, errMax;
            int i, num_segments;

            double[] table = {
                Math.PI / 1.0,
                Math.PI / 2.0,
                Math.PI / 3.0,
                Math.PI / 4.0,
                Math.PI / 5.0,
                Math.PI / 6.0,
                Math.PI / 7.0,
                Math.PI / 8.0,
                Math.PI / 9.0,
                Math.PI / 10.0,
                Math.PI / 11.0
            };

            double[] error = {
                _arc_error_normalized(table[0]),
                _arc_error_normalized(table[1]),
                _arc_error_normalized(table[2]),
                _arc_error_normalized(table[3]),
                _arc_error_normalized(table[4]),
                _arc_error_normalized(table[5]),
                _arc_error_normalized(table[6]),
                _arc_error_normalized(table[7]),
                _arc_error_normalized(table[8]),
                _arc_error_normalized(table[9]),
                _arc_error_normalized(table[10])
            };

            int size = 11;
            for (i = 0; i < size; ++i) {
                if (error[i] < tolerance)
                    return table[i];
            }

            /* We shouldn't get here: the table should already cover the
             * requested tolerance.
             *
             * But because of floating point imprecisions we might overflow num_segments.
             *
             * If so, we go the naive way. This means that we no longer have a constant
             * time guarantee. But it also means that if this happens, tolerance was
             * really small in the first place, so chances are we are running into cases
             * like impossible angles where trigonometry doesn't work.
             */
            i++;
            // i is 11 after the loop and 12 after the increment, so the search starts with π/12.
            do {
                num_segments = i++;
                a = Math.PI / num_segments;
                errMax = _arc_error_normalized(a);
            } while (errMax > tolerance);

            return a;
        }

        /// <summary>
        /// Length of the longest axis of the ellipse that a circle of this radius becomes under the
        /// matrix's linear part, which is the radius times the largest singular value. Example: the
        /// identity gives f = g = 1 and j = 0, so the result is the radius itself.
        /// </summary>
        double _cairo_matrix_transformed_circle_major_axis(NAMatrix pMatrix, double radius)
        {
            double a = pMatrix.mM11;
            double b = pMatrix.mM21;
            double c = pMatrix.mM12;
            double d = pMatrix.mM22;

            double i, j;
            double f, g;

            f = a * a + b * b;
            g = c * c + d * d;

            i = 0.5 * (f + g);
            j = 0.5 * (f - g);

            return radius * Math.Sqrt(i + Math.Sqrt(j * j + (a * c + b * d) * (a * c + b * d)));
        }

        /// <summary>
        /// Splits the angle into enough segments that each stays within tolerance at its
        /// transformed size. The tolerance is divided by the transformed radius before the maximum
        /// angle is looked up. Example: angle π, radius 1, an identity transform and tolerance 0.1
        /// give an error for π of about 0.0185, so one segment suffices.
        /// </summary>
        int _arc_segments_needed(double angle,
                                        double radius,
                                        NAMatrix ctm,
                                        double tolerance)
        {
            double max_angle;
            double major_axis;

            major_axis = _cairo_matrix_transformed_circle_major_axis(ctm, radius);

            max_angle = _arc_max_angle_for_tolerance_normalized(tolerance / major_axis);

            return (int)Math.Ceiling(angle / max_angle);
        }

        /// <summary>
        /// Emits Bézier segments from angle_min to angle_max, or from angle_max back to angle_min
        /// when pForward is false. Spans over 4π are reduced by full turns, and spans over π are
        /// split in half recursively, with the halves emitted in drawing order.
        /// </summary>
        void _cairo_arc_in_direction(NAMatrix pMatrix,
                                                double xc, double yc, double radius,
                                                double angle_min, double angle_max,
                                                bool pForward)
        {
            while (angle_max - angle_min > 4 * Math.PI)
                angle_max -= 2 * Math.PI;

            if (angle_max - angle_min > Math.PI) {
                double half = angle_min + (angle_max - angle_min) / 2;
                if (pForward) {
                    _cairo_arc_in_direction(pMatrix, xc, yc, radius, angle_min, half, pForward);
                    _cairo_arc_in_direction(pMatrix, xc, yc, radius, half, angle_max, pForward);
                }
                else {
                    _cairo_arc_in_direction(pMatrix, xc, yc, radius, half, angle_max, pForward);
                    _cairo_arc_in_direction(pMatrix, xc, yc, radius, angle_min, half, pForward);
                }
            }
            else {
                int i, segments;
                double step, a, b;

                // A zero span adds nothing. The segment count uses the backend's current
                // transform, while each point is still mapped by pMatrix.
                if (angle_max != angle_min) {
                    NAMatrix lMatrix = mBackend.getCTM();
                    segments = _arc_segments_needed(
                        angle_max - angle_min,
                        radius, lMatrix,
                        TOLERANCE);
                    step = (angle_max - angle_min) / segments;

                    if (pForward) {
                        a = angle_min;
                    }
                    else {
                        a = angle_max;
                        step = -step;
                    }

                    for (i = 0; i < segments; i++) {
                        _cairo_arc_segment(pMatrix, xc, yc, radius, a, a + step);
                        a += step;
                    }
                }
            }
        }

        /// <summary>
        /// Draws an arc in the positive direction. The end angle is raised by full turns until it
        /// is not below the start, a line is drawn to the arc's first point, and then the arc is
        /// appended. A radius of zero or less draws nothing.
        /// </summary>
        void cairo_arc(NAMatrix pMatrix,
                                  double xc, double yc,
                                  double radius,
                                  double angle1, double angle2)
        {
            if (radius <= 0) {
                return;
            }

            while (angle2 < angle1) {
                angle2 += 2 * Math.PI;
            }

           double x1, y1;
            x1 = xc + radius * Math.Cos(angle1);
            y1 = yc + radius * Math.Sin(angle1);
            pMatrix.transformPoint(ref x1, ref y1);
            mBackend.lineTo(x1, y1);

            _cairo_arc_path(pMatrix, xc, yc, radius, angle1, angle2);
        }

        void _cairo_arc_path(NAMatrix pMatrix, double xc, double yc, double radius, double angle1, double angle2)
        {
            _cairo_arc_in_direction(pMatrix, xc, yc, radius, angle1, angle2, true);
        }

        /// <summary>
        /// Swaps the angles so that angle2 is passed as angle_min. With pForward false, drawing
        /// still starts at angle1.
        /// </summary>
        void _cairo_arc_path_negative(NAMatrix pMatrix, double xc, double yc, double radius, double angle1, double angle2)
        {
            _cairo_arc_in_direction(pMatrix, xc, yc, radius, angle2, angle1, false);
        }

        /// <summary>
        /// Negative-direction counterpart of cairo_arc: the end angle is lowered by full turns
        /// until it is not above the start.
        /// </summary>
        void cairo_arc_negative(NAMatrix pMatrix, double xc, double yc, double radius, double angle1, double angle2)
        {
            if (radius <= 0.0) {
                return;
            }

            while (angle2 > angle1) {
                angle2 -= 2 * Math.PI;
            }

            double x1, y1;
            x1 = xc + radius * Math.Cos(angle1);
            y1 = yc + radius * Math.Sin(angle1);
            pMatrix.transformPoint(ref x1, ref y1);
            mBackend.lineTo(x1, y1);

            _cairo_arc_path_negative(pMatrix, xc, yc, radius, angle1, angle2);
        }

        /// <summary>
        /// Draws a quadratic Bézier from the current point as the equivalent cubic. Each cubic
        /// control point lies two thirds of the way from an endpoint towards the quadratic control
        /// point. Example: from (0,0) with control (3,3) to (6,0), the cubic controls are (2,2) and
        /// (4,2).
        /// </summary>
        public void quadTo(double x1, double y1, double x2, double y2)
        {
            double currentX, currentY;
            mBackend.getCurrentPoint(out currentX, out currentY);
            double x11 = currentX + (2.0 / 3.0) * (x1 - currentX);
            double y11 = currentY + (2.0 / 3.0) * (y1 - currentY);

            double x22 = x2 + (2.0 / 3.0) * (x1 - x2);
            double y22 = y2 + (2.0 / 3.0) * (y1 - y2);

            mBackend.curveTo(x11, y11, x22, y22, x2, y2);
        }

        /// <summary>
        /// Starts a new backend path and appends the segments of an abbreviated geometry string one
        /// command at a time. lCurX/lCurY track the current point for relative commands and the
        /// emptiness checks, and lLastToX/lLastToY keep the last cubic's second control point for
        /// the smooth S and s commands. When mSnapToDeviceWhenClipping is set, absolute coordinates
        /// are snapped. An unknown command stops parsing and keeps the path so far.
        /// </summary>
        public void setPathOnCairoState(string lPath, bool pPathIsEmpty)
        {
            try {
                NAXPathAdapter lPathAdapter = new NAXPathAdapter(lPath);
                double lCurX = 0, lCurY = 0;
                double lLastToX = 0, lLastToY = 0;
                pPathIsEmpty = true;

                mBackend.newPath();
                do {
                    // absolute moveTo
                    if (lPathAdapter.getID() == 'M') {
                        double xStart1 = 0, yStart1 = 0, xEnd1 = 0, yEnd1 = 0;
                        lPathAdapter.getPoint(out xStart1, out yStart1);

                        if (mSnapToDeviceWhenClipping)
                            mBackend.snapToDevice(xStart1, yStart1, out xStart1, out yStart1);

                        mBackend.moveTo(xStart1, yStart1);

                        lCurX = xStart1;
                        lCurY = yStart1;
                    }
                    // relative moveTo
                    else if (lPathAdapter.getID() == 'm') {
                        double lVal1, lVal2;
                        lPathAdapter.getPoint(out lVal1, out lVal2);
                        mBackend.moveToRelative(lVal1, lVal2);
                        lCurX += lVal1;
                        lCurY += lVal2;
                    }
                    // absolute lineTo
                    else if (lPathAdapter.getID() == 'L') {
                        double lVal1, lVal2;
                        lPathAdapter.getPoint(out lVal1, out lVal2);

                        if (mSnapToDeviceWhenClipping)
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);

                        // A line counts as geometry only if it moves away from the current point.
                        if ((lCurX - lVal1) != 0 || (lCurY - lVal2) != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.lineTo(lVal1, lVal2);

                        lCurX = lVal1;
                        lCurY = lVal2;
                    }
                    // relative lineTo
                    else if (lPathAdapter.getID() == 'l') {
                        double lVal1, lVal2;
                        lPathAdapter.getPoint(out lVal1, out lVal2);

                        if (lVal1 != 0 || lVal2 != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.relativeLineTo(lVal1, lVal2);
                        lCurX += lVal1;
                        lCurY += lVal2;
                    }
                    //absolute horizontal lineTo
                    else if (lPathAdapter.getID() == 'H') {
                        double lVal1 = 0;
                        double lVal2 = lCurY;

                        if (mSnapToDeviceWhenClipping)
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);

                        lPathAdapter.getValue(out lVal1);

                        if ((lCurX - lVal1) != 0) {
                            pPathIsEmpty = false;
                        }

                        // The line keeps the current y, and only x changes.
                        mBackend.lineTo(lVal1, lCurY);
                        lCurX = lVal1;
                    }
                    //relative horizontal lineTo
                    else if (lPathAdapter.getID() == 'h') {
                        double lVal = 0;
                        lPathAdapter.getValue(out lVal);

                        if (lVal != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.relativeLineTo(lVal, 0);
                        lCurX = lCurX + lVal;
                    }
                    //absolute vertical lineTo
                    else if (lPathAdapter.getID() == 'V') {
                        double lVal1 = lCurX;
                        double lVal2 = 0;

                        if (mSnapToDeviceWhenClipping)
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);

                        lPathAdapter.getValue(out lVal2);

                        if ((lCurY - lVal2) != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.lineTo(lCurX, lVal2);
                        lCurY = lVal2;
                    }
                    //relative vertical lineTo
                    else if (lPathAdapter.getID() == 'v') {
                        double lVal = 0;
                        lPathAdapter.getValue(out lVal);

                        if (lVal != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.relativeLineTo(0, lVal);
                        lCurY += lVal;
                    }
                    //fill type
                    else if (lPathAdapter.getID() == 'F') {
                        double lVal;
                        lPathAdapter.getValue(out lVal);
                        // F0 maps to value 1 and F1 to value 0, matching what
                        // visit(NAXPathGeometry) sets for non-NonZero and NonZero rules.
                        mBackend.setFillRule((ZeroWindingRuleType)(lVal == 0 ? 1 : 0));
                    }
                    //close path
                    else if (lPathAdapter.getID() == 'Z' ||
                             lPathAdapter.getID() == 'z') {
                        // inc steps past the Z before toNextSegment looks for the next command,
                        // and the tracked point is then reset to (0,0).
                        mBackend.closePath();
                        lPathAdapter.inc();
                        lCurX = 0;
                        lCurY = 0;
                    }
                    //absolute cubic bezier
                    else if (lPathAdapter.getID() == 'C') {
                        double lVal1, lVal2, lVal3, lVal4, lVal5, lVal6;
                        lPathAdapter.get3Points(out lVal1, out lVal2, out lVal3, out lVal4, out lVal5, out lVal6);

                        if (mSnapToDeviceWhenClipping) {
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);
                            mBackend.snapToDevice(lVal3, lVal4, out lVal3, out lVal4);
                            mBackend.snapToDevice(lVal5, lVal6, out lVal5, out lVal6);
                        }

                        if (lCurX - lVal5 != 0 || lCurY - lVal6 != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.curveTo(lVal1, lVal2, lVal3, lVal4, lVal5, lVal6);

                        lCurX = lVal5;
                        lCurY = lVal6;
                        // The second control point is remembered for a following S or s.
                        lLastToX = lVal3;
                        lLastToY = lVal4;
                    }
                    else if (lPathAdapter.getID() == 'c') {
                        //relative cubic bezier
                        double lVal1, lVal2, lVal3, lVal4, lVal5, lVal6;
                        lPathAdapter.get3Points(out lVal1, out lVal2, out lVal3, out lVal4, out lVal5, out lVal6);

                        if (lVal5 != 0 || lVal6 != 0) {
                            pPathIsEmpty = false;
                        }

                        mBackend.relativeCurveTo(lVal1, lVal2, lVal3, lVal4, lVal5, lVal6);

                        lLastToX = lCurX + lVal3;
                        lLastToY = lCurY + lVal4;
                        lCurX += lVal5;
                        lCurY += lVal6;
                    }
                    //relative shorthand / smooth cubic bezier
                    else if (lPathAdapter.getID() == 's') {
                        double lVal1, lVal2, lVal3, lVal4;
                        lPathAdapter.get2Points(out lVal1, out lVal2, out lVal3, out lVal4);

                        if (lVal3 != 0 || lVal4 != 0) {
                            pPathIsEmpty = false;
                        }

                        double lVal5 = 0;
                        double lVal6 = 0;
                        // The first control point is the reflection of the previous cubic's second
                        // control point about the current point, given relative to the current
                        // point. After any other command the offset is (0,0). Example: current
                        // point (10,0) and last control (8,2) give an offset of (2,-2).
                        if (lPathAdapter.getLastOperand() == 'c' ||
                            lPathAdapter.getLastOperand() == 'C' ||
                            lPathAdapter.getLastOperand() == 's' ||
                            lPathAdapter.getLastOperand() == 'S') {
                            lVal5 = lCurX - lLastToX;
                            lVal6 = lCurY - lLastToY;
                        }

                        mBackend.relativeCurveTo(lVal5, lVal6, lVal1, lVal2, lVal3, lVal4);

                        lLastToX = lCurX + lVal1;
                        lLastToY = lCurY + lVal2;
                        lCurX += lVal3;
                        lCurY += lVal4;
                    }
                    //absolute shorthand / smooth cubic bezier
                    else if (lPathAdapter.getID() == 'S') {
                        double lVal1, lVal2, lVal3, lVal4;
                        lPathAdapter.get2Points(out lVal1, out lVal2, out lVal3, out lVal4);

                        if (lCurX - lVal3 != 0 || lCurY - lVal4 != 0) {
                            pPathIsEmpty = false;
                        }

                        if (mSnapToDeviceWhenClipping) {
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);
                            mBackend.snapToDevice(lVal3, lVal4, out lVal3, out lVal4);
                        }

                        double lVal5 = lCurX;
                        double lVal6 = lCurY;
                        // Same reflection in absolute coordinates. Example: current point (10,0)
                        // and last control (8,2) give a first control point of (12,-2).
                        if (lPathAdapter.getLastOperand() == 'c' ||
                            lPathAdapter.getLastOperand() == 'C' ||
                            lPathAdapter.getLastOperand() == 's' ||
                            lPathAdapter.getLastOperand() == 'S') {
                            lVal5 = lCurX + (lCurX - lLastToX);
                            lVal6 = lCurY + (lCurY - lLastToY);
                        }

                        mBackend.curveTo(lVal5, lVal6, lVal1, lVal2, lVal3, lVal4);

                        lCurX = lVal3;
                        lCurY = lVal4;
                        lLastToX = lVal1;
                        lLastToY = lVal2;
                    }
                    //relative quadratic bezier
                    else if (lPathAdapter.getID() == 'q') {
                        double lVal1, lVal2, lVal3, lVal4;
                        lPathAdapter.get2Points(out lVal1, out lVal2, out lVal3, out lVal4);

                        if (lVal3 != 0 || lVal4 != 0) {
                            pPathIsEmpty = false;
                        }

                        // Relative coordinates are made absolute before calling quadTo, which
                        // starts from the backend's current point.
                        quadTo(lCurX + lVal1, lCurY + lVal2, lCurX + lVal3, lCurY + lVal4);

                        lCurX += lVal3;
                        lCurY += lVal4;
                    }
                    //absolute quadratic bezier
                    else if (lPathAdapter.getID() == 'Q') {
                        double lVal1, lVal2, lVal3, lVal4;
                        lPathAdapter.get2Points(out lVal1, out lVal2, out lVal3, out lVal4);

                        if (lCurX - lVal3 != 0 || lCurY - lVal4 != 0) {
                            pPathIsEmpty = false;
                        }

                        if (mSnapToDeviceWhenClipping) {
                            mBackend.snapToDevice(lVal1, lVal2, out lVal1, out lVal2);
                            mBackend.snapToDevice(lVal3, lVal4, out lVal3, out lVal4);
                        }

                        quadTo(lVal1, lVal2, lVal3, lVal4);

                        lCurX = lVal3;
                        lCurY = lVal4;
                    }
                    //relative arcTo
                    else if (lPathAdapter.getID() == 'a') {
                        double lRadiusX, lRadiusY, lRotationAngle, lDestX, lDestY;
                        //rx,ry
                        //x-axis-rotation
                        //large-arc-flag
                        //sweep-flag
                        //x,y
                        long lFlag1, lFlag2;

                        lPathAdapter.getArcPoints(out lRadiusX, out lRadiusY, out lRotationAngle,
                                                  out lFlag1, out lFlag2,
                                                  out lDestX, out lDestY);

                        // A zero displacement draws no arc and leaves the current point unchanged.
                        if (lDestX != 0 || lDestY != 0) {
                            if (lDestX != 0 || lDestY != 0) {
                                pPathIsEmpty = false;
                            }
                            arcTo(lRadiusX, lRadiusY, lRotationAngle,
                                lFlag1, lFlag2,
                                lCurX + lDestX, lCurY + lDestY);
                            lCurX += lDestX;
                            lCurY += lDestY;
                        }
                    }
                    //absolute arcTo
                    else if (lPathAdapter.getID() == 'A') {
                        double lRadiusX, lRadiusY, lRotationAngle, lDestX, lDestY;
                        long lFlag1, lFlag2;

                        lPathAdapter.getArcPoints(out lRadiusX, out lRadiusY, out lRotationAngle,
                                                  out lFlag1, out lFlag2,
                                                  out lDestX, out lDestY);

                        if (lCurX - lDestX != 0 || lCurY - lDestY != 0) {
                            pPathIsEmpty = false;
                        }

                        if (mSnapToDeviceWhenClipping)
                            mBackend.snapToDevice(lDestX, lDestY, out lDestX, out lDestY);

                        arcTo(lRadiusX, lRadiusY, lRotationAngle,
                                                  lFlag1, lFlag2,
                                                  lDestX, lDestY);

                        lCurX = lDestX;
                        lCurY = lDestY;
                    }
                    else {
                        // An unrecognised command ends parsing and keeps what was built so far.
                        return;
                    }
                } while (lPathAdapter.toNextSegment());
            }
            catch {
                // On an exception from parsing or from the backend, the current subpath is closed
                // and the partial path is kept.
                mBackend.closePath();
            }
        }

        /// <summary>
        /// Draws the path after its children. It builds the geometry and fills it, rebuilds the
        /// geometry and strokes it, then undoes the render transform. It then paints the opacity
        /// group and applies the opacity mask, and finally restores the state saved in
        /// visit(NAXPath). Brush children have already stored their patterns in the pattern fields,
        /// which are used and reset to 0 here.
        /// </summary>
        public override void leave(NAXPath pObject)
        {
            if (pObject.hasData()) {
                string lValue = pObject.getData();
                if (isRscRef(lValue)) {
                    base.visit(lValue, getResourceName(lValue));
                }
                else {
                    setPathOnCairoState(lValue, mPathOnStateIsEmpty);
                }
            }

            // This is the first pass over Path.Data, for filling. mVisitPathData lets
            // visit(NAXCP_Geometry) enter the child, and mVisitPathDataFill makes
            // visit(NAXPathFigure) skip unfilled figures. The flags are set back afterwards.
            if (pObject.getNumPathData() > 0) {
                NAXCP_Geometry lPathData = pObject.getPathData(0);
                mVisitPathData = true;
                mVisitPathDataFill = true;
                mVisitPathDataStroke = false;
                lPathData.accept(this);
                mVisitPathData = false;
                mVisitPathDataFill = true;
                mVisitPathDataStroke = true;
            }

            // A pattern from Path.Fill becomes the fill source and is released at once.
            if (mPathFillPattern != 0) {
                mBackend.setFillPattern(mPathFillPattern);
                mBackend.fillPatternDone(mPathFillPattern);
                mPathFillPattern = 0;
            }

            // An inline Fill colour replaces any fill source, and a resource reference is resolved
            // through the base visitor.
            if (pObject.hasFill()) {
                string lValue = pObject.getFill();
                if (!isRscRef(lValue)) {
                    var lColor = new NAXColorAdapter(lValue);
                    mBackend.setFillColor(lColor.getDoubleColor());
                }
                else {
                    base.visit(lValue, getResourceName(lValue));
                }
            }

            // While a Path.OpacityMask pattern is pending, filling happens in the masked branch
            // below instead.
            if (pObject.hasFill() && mPathOpacityPattern == 0) {
                if (!mOutlineMode)
                    mBackend.fillPreserve();
                else
                    outline(pObject);
            }

            // A Path.Fill with a SolidColorBrush sets that colour, with the brush opacity folded
            // into alpha. Any other Path.Fill brush fills with the current source.
            if (mPathOpacityPattern == 0 && pObject.getNumPathFill() > 0) {
                if (pObject.getPathFill(0).getNumSolidColorBrush() > 0 && !mOutlineMode) {
                    var lSolidColorBrush = pObject.getPathFill(0).getSolidColorBrush(0);
                    string lColor = lSolidColorBrush.getColor();
                    var lColorAdapter = new NAXColorAdapter(lColor);
                    double lOpacity = lSolidColorBrush.getOpacity();
                    var lDoubleColor = lColorAdapter.getDoubleColor();
                    lDoubleColor.alpha *= lOpacity;
                    mBackend.setFillColor(lDoubleColor);
                    mBackend.fillPreserve();
                }
                else if (!mOutlineMode) {
                    mBackend.fillPreserve();
                }
            }
            else if (mPathOpacityPattern != 0 && !mOutlineMode) {
                // Masked fill: the path becomes the clip, the mask pattern paints through it, and
                // the clip is reset. The mask pattern is then released and cleared.
                mBackend.clipPreserve();
                mBackend.mask(mPathOpacityPattern);
                mBackend.fillPatternDone(mPathOpacityPattern);
                mPathOpacityPattern = 0;
                mBackend.resetClip();
            }

            // A gradient that is held in the cache under the current key is not released, so later
            // references can reuse it, and the key is cleared instead. Any other gradient is
            // released.
            if (mPattern != 0) {
                if (mCurrentGradientName != "" &&
                    mGradients.find(mCurrentGradientName).mValue == mPattern)
                    mCurrentGradientName = "";
                else
                    mBackend.fillPatternDone(mPattern);
                mPattern = 0;
            }

            // This is the second pass over Path.Data, for stroking, on a fresh path that this time
            // includes unfilled figures.
            if (pObject.getNumPathData() > 0) {
                mBackend.newPath();
                NAXCP_Geometry lPathData = pObject.getPathData(0);
                mVisitPathData = true;
                mVisitPathDataFill = false;
                mVisitPathDataStroke = true;
                lPathData.accept(this);
                mVisitPathData = false;
                mVisitPathDataFill = true;
                mVisitPathDataStroke = true;
            }

            // Stroking happens when there is a Path.Stroke child or a Stroke attribute. A solid
            // child brush sets the stroke colour with its opacity in alpha. An inline Stroke
            // colour has the path Opacity multiplied into alpha, matching visit(NAXPath), which
            // opened no opacity group in that case.
            if ((pObject.getNumPathStroke() > 0 || pObject.hasStroke())) {

                if (pObject.getNumPathStroke() > 0) {
                    var lFirstPathStrokeBrush = pObject.getPathStroke(0);
                    if (lFirstPathStrokeBrush.getNumSolidColorBrush() > 0 && !mOutlineMode) {
                        var lSolidColorBrush = lFirstPathStrokeBrush.getSolidColorBrush(0);
                        string lColor = lSolidColorBrush.getColor();
                        var lColorAdapter = new NAXColorAdapter(lColor);
                        double lOpacity = lSolidColorBrush.getOpacity();
                        var lDoubleColor = lColorAdapter.getDoubleColor();
                        lDoubleColor.alpha *= lOpacity;
                        mBackend.setStrokeColor(lDoubleColor);
                    }
                }

                if (pObject.hasStroke()) {
                    string lValue = pObject.getStroke();
                    // mPattern is saved and zeroed, so that a gradient built while resolving the
                    // resource can be detected and made the fill source. The saved value is
                    // restored afterwards.
                    if (isRscRef(lValue)) {
                        //set pattern to 0
                        uint lSavePattern = mPattern;
                        mPattern = 0;
                        base.visit(lValue, getResourceName(lValue));
                        if (mPattern != 0)
                            mBackend.setFillPattern(mPattern);
                        //restore pattern
                        mPattern = lSavePattern;
                    }
                    else {
                        var lColor = new NAXColorAdapter(lValue);
                        double lOpacity1 = pObject.getOpacity();
                        var lDoubleColor = lColor.getDoubleColor();
                        lDoubleColor.alpha *= lOpacity1;
                            mBackend.setStrokeColor(lDoubleColor);
                    }
                }

                double lStrokeThickness = pObject.getStrokeThickness();
                mBackend.setLineWidth(lStrokeThickness);

                NAXLineJoin lStrokeLineJoin = pObject.getStrokeLineJoin();
                mBackend.setLineJoin((int)lStrokeLineJoin.mValue);
                double lStrokeMiterLimit = pObject.getStrokeMiterLimit();
                mBackend.setMiterLimit(lStrokeMiterLimit);

                NAXDashCap lStrokeDashCap = pObject.getStrokeDashCap();
                mBackend.setDashCap((int)lStrokeDashCap.mValue);

                if (pObject.hasStrokeEndLineCap()) {
                    var lStrokeEndLineCap = pObject.getStrokeEndLineCap();
                    mBackend.setLineCap((int)lStrokeEndLineCap.mValue);
                }

                // Dash lengths and the dash offset are multiples of the stroke thickness, with up
                // to 1024 entries. Example: StrokeDashArray "2 1" with thickness 3 and offset 0.5
                // gives dashes of 6 and 3 and an offset of 1.5. Dashes are skipped for zero
                // thickness.
                if (pObject.hasStrokeDashArray() && lStrokeThickness > 0) {
                    string lDashArrayString = pObject.getStrokeDashArray();
                    const int kMAX_DASHES = 1024;

                    double[] lDashArray = new double[kMAX_DASHES];
                    uint lDashArraySize = getValueAsDoubleArray(lDashArrayString, lDashArray, kMAX_DASHES);

                    double lStrokeFactor = lStrokeThickness;
                    double lDashOffset = 0;

                    if (pObject.hasStrokeDashOffset())
                        lDashOffset = pObject.getStrokeDashOffset();

                    for (uint idx = 0; idx < lDashArraySize; ++idx) {
                        lDashArray[idx] *= lStrokeFactor;
                    }

                    mBackend.setDashes(lDashArray,
                                            lDashArraySize,
                                            lDashOffset * lStrokeFactor);
                }

                if (!mOutlineMode) {
                    // A Path.Stroke pattern is set as the source just before stroking and then
                    // released. mPathOnStateIsEmpty tells strokePreserve whether any segment has
                    // added geometry.
                    if (mPathStrokePattern != 0) {
                        mBackend.setFillPattern(mPathStrokePattern);
                        mBackend.fillPatternDone(mPathStrokePattern);
                        mPathStrokePattern = 0;
                    }

                    mBackend.strokePreserve(mPathOnStateIsEmpty);
                }
                else
                    outline(pObject);
            }

            // Clears the path, so nothing built above is carried into the group painting or mask
            // steps.
            mBackend.newPath();

            // The inverse of the inline render transform applied in visit(NAXPath) is concatenated
            // here, before the group and the mask below are applied.
            if (pObject.hasRenderTransform()) {
                string lValue = pObject.getRenderTransform();
                if (!isRscRef(lValue)) {
                    var lMatrixAdapter = new NAXMatrixAdapter(lValue);
                    NAMatrix lMatrix = new NAMatrix();
                    lMatrix.mM11 = lMatrixAdapter.getM11();
                    lMatrix.mM12 = lMatrixAdapter.getM12();
                    lMatrix.mM21 = lMatrixAdapter.getM21();
                    lMatrix.mM22 = lMatrixAdapter.getM22();
                    lMatrix.mOffsetX = lMatrixAdapter.getOffsetX();
                    lMatrix.mOffsetY = lMatrixAdapter.getOffsetY();
                    lMatrix.invert();
                    mBackend.transform(lMatrix);
                }
            }

            // Uses the same condition as visit(NAXPath), so the group painted here is the one
            // opened there.
            if (pObject.hasOpacity()) {
                if (!pObject.hasStroke() || isRscRef(pObject.getStroke())) {
                    double lOpacity = pObject.getOpacity();
                    mBackend.paintGroup(lOpacity);
                }
            }

            // The opacity mask resource is resolved inside a saved state only to obtain its fill
            // pattern; the state is then restored, so the brush does not stay the current source.
            // With a render transform, that transform is combined with the pattern's matrix before
            // the group from visit(NAXPath) is popped and masked.
            if (pObject.hasOpacityMask()) {
                string lOpacityMask = pObject.getOpacityMask();
                if (isRscRef(lOpacityMask)) {
                    mBackend.saveState();
                    base.visit(lOpacityMask, getResourceName(lOpacityMask));
                    UInt32 lPattern = 0;
                    if (mBackend.hasFillPattern()) {
                        lPattern = mBackend.getFillPattern();
                    }
                    mBackend.restoreState();

                    if (pObject.hasRenderTransform()) {
                        string lRenderTransform = pObject.getRenderTransform();
                        var lMatrixAdapter = new NAXMatrixAdapter(lRenderTransform);
                        var lFixedPageMatrix = lMatrixAdapter.getMatrix();
                        var lPatternMatrix = mBackend.getPatternMatrix(lPattern);
                        lFixedPageMatrix = NAMatrix.multiply(lFixedPageMatrix, lPatternMatrix);
                        lPattern = mBackend.patternSetMatrix(lPattern, lFixedPageMatrix);
                    }

                    mBackend.popGroup();
                    if (lPattern != 0)
                        mBackend.mask(lPattern);
                }
            }

            mBackend.restoreState();
        }

        /// <summary>
        /// Builds the image pattern once the brush's children are done. It finds the image part,
        /// picks a pixel format, and creates or reuses a backend image. The image is wrapped in a
        /// pattern with the brush's viewbox, viewport, tile mode and matrix, and made the fill
        /// source for leave(NAXCP_Brush) to capture.
        /// </summary>
        public override void leave(NAXImageBrush pImageBrush)
        {
            // Cleared first, so the early returns below still end the image brush.
            mInImageBrush = false;

            if (mOutlineMode)
                return;

            string lImageSourceRef = pImageBrush.getImageSource();
            if (mPackage == null) {
                return;
            }

            UInt16 lImageIndex = 0;
            if (!mPackage.searchInPartsWithTypeHint(FenbeDor.Part.Type.Image, lImageSourceRef, out lImageIndex ))
                return;

            var lImagePart = (NAImagePart)mPackage.getPart(lImageIndex);

            /* backend supports cairo surfaces */
            Image.ColorType lImageColorType = lImagePart.getColorType();
            PixelFormat lPixelFormat = PixelFormat.FORMAT_ARGB32;

            uint lPixelBytes = 4;

            // Grey images use one byte per pixel, while RGB, ARGB and CMYK use four. CMYK is given
            // an ARGB32 surface format.
            switch (lImageColorType) {
                case Image.ColorType.GRAY:
                    lPixelFormat = PixelFormat.FORMAT_A8;
                    lPixelBytes = 1;
                    break;
                case Image.ColorType.GRAYA:
                    lPixelFormat = PixelFormat.FORMAT_A8;
                    lPixelBytes = 1;
                    break;
                case Image.ColorType.RGB:
                    lPixelFormat = PixelFormat.FORMAT_RGB24;
                    lPixelBytes = 4;
                    break;
                case Image.ColorType.ARGB:
                    lPixelFormat = PixelFormat.FORMAT_ARGB32;
                    lPixelBytes = 4;
                    break;
                case Image.ColorType.CMYK:
                    lPixelFormat = PixelFormat.FORMAT_ARGB32;
                    lPixelBytes = 4;
                    break;
            }

            /* in PDFA mode the images need to be opaque!, use preMultipliedImageBuffer */
            byte[] lImageBuffer =  lImagePart.getImageBuffer();
            // Both ARGB32 and A8 are affected, so greyscale images also become four-byte RGB24 in
            // this case.
            if (mBackend.getPDFA() && (lPixelFormat == PixelFormat.FORMAT_ARGB32 || lPixelFormat == PixelFormat.FORMAT_A8))
            {
                lPixelFormat = PixelFormat.FORMAT_RGB24;
                lImageBuffer = lImagePart.getPreMultipliedImageBuffer();
                lPixelBytes = 4;
            }

            uint lWidth = lImagePart.getWidthInPixels();
            // Rows are padded to a multiple of four bytes. Example: a grey image 3 pixels wide has
            // 3 bytes of data per row and a stride of 4. Four-byte formats are always multiples of
            // four already.
            uint lRowstride = lWidth * lPixelBytes;

            // width does not include padding pixels 
            if (lRowstride % 4 != 0)
                lRowstride = (lRowstride / 4 + 1) * 4;

            uint lImage = 0;
            // Backend images are cached by package ID, so repeated brushes on the same image share
            // one backend image.
            var lResult = mImages.find(lImagePart.getPackageID());
            if (lResult.mHasValue)
                lImage = lResult.mValue;
            else
            {
                lImage = mBackend.createImage(lImagePart.getImpl(), lRowstride, lImageBuffer, lPixelFormat);                
                mImages.setValueForKey(lImage, lImagePart.getPackageID());
            }

            string lViewBoxString = pImageBrush.getViewbox();
            var lViewBoxAdapter = new NAXViewBoxAdapter(lViewBoxString);

            string lViewPortString = pImageBrush.getViewport();
            var lViewPortAdapter = new NAXViewBoxAdapter(lViewPortString);

            uint lPattern = mBackend.createPatternFromImage(lImagePart.getImpl(),
                                                            lViewBoxAdapter.getDoubleRect(),
                                                            lViewPortAdapter.getDoubleRect(),
                                                            (int)pImageBrush.getTileMode().mValue, lImage);

            // The pattern matrix is the stored MatrixTransform, if any, combined with the brush's
            // Transform attribute. The stored matrix is used up here.
            NAMatrix lMatrix = new NAMatrix();
            if (mImageBrushTransformSet) {
                var lImageBrushTransformMatrix = mImageBrushTransform;
                lMatrix = lImageBrushTransformMatrix;
                mImageBrushTransformSet = false;
            }

            if (pImageBrush.hasTransform()) {
                string lTransform = pImageBrush.getTransform();
                var lMatrixAdapter = new NAXMatrixAdapter(lTransform);
                var lAdditionalMatrix = lMatrixAdapter.getMatrix();
                lMatrix = NAMatrix.multiply(lMatrix, lAdditionalMatrix);
            }

            lPattern = mBackend.patternSetMatrix(lPattern, lMatrix);

            var lTileMode = pImageBrush.getTileMode();
            mBackend.setTileMode(lPattern, (int)lTileMode.mValue);
            mBackend.setFillPattern(lPattern);
        }

        /// <summary>
        /// Stores the gradient pattern under its key after the stops have been visited, so the
        /// cache holds the final mPattern.
        /// </summary>
        public override void leave(NAXLinearGradientBrush pObject)
        {
            if (mCurrentGradientName != "")
                mGradients.setValueForKey(mPattern, mCurrentGradientName);
        }

        /// <summary>
        /// Same as the linear case: the keyed gradient's final pattern is stored after its
        /// children.
        /// </summary>
        public override void leave(NAXRadialGradientBrush pObject)
        {
            if (mCurrentGradientName != "")
                mGradients.setValueForKey(mPattern, mCurrentGradientName);
        }

        public override void leave(NAXGradientStop pObject)
        {
        }

        /// <summary>
        /// setPathOnCairoState starts a fresh backend path for the Figures string.
        /// </summary>
        public override void leave(NAXPathGeometry pObject)
        {
            if (pObject.hasFigures()) {
                string lValue = pObject.getFigures();
                setPathOnCairoState(lValue, mPathOnStateIsEmpty);
            }
        }

        /// <summary>
        /// Closes the subpath after its segments when IsClosed is true.
        /// </summary>
        public override void leave(NAXPathFigure pObject)
        {
            if (pObject.hasIsClosed() && pObject.getIsClosed())
                mBackend.closePath();
        }

        public override void leave(NAXPolyBezierSegment pObject)
        {
        }

        /// <summary>
        /// Drops any pattern and key left over from gradient definitions inside the dictionary, so
        /// leave(NAXPath) does not later fill with or release them as the path's own.
        /// </summary>
        public  override void leave(NAXResourceDictionary pObject)
        {
            mPattern = 0;
            mCurrentGradientName = "";
        }

        /// <summary>
        /// Makes the gradient built by the enclosing brush the backend fill source, so
        /// leave(NAXCP_Brush) finds it with hasFillPattern.
        /// </summary>
        public override void leave(NAXCP_GradientStops pObject)
        {
            mBackend.setFillPattern(mPattern);
        }

        /// <summary>
        /// The clip geometry built while visiting Path.Clip is applied when leaving it.
        /// </summary>
        public override void leave(NAXCP_Geometry pObject)
        {
            if (pObject.getElementName().compare("Path.Clip"))
                mBackend.doClip();
        }

        /// <summary>
        /// Captures the fill pattern left by the brush just visited into the field for its property
        /// element: Canvas.OpacityMask, Path.Fill or Glyphs.Fill, Path.Stroke, or Path.OpacityMask.
        /// Without a fill pattern the field is set to 0, so nothing stale is applied.
        /// </summary>
        public override void leave(NAXCP_Brush pObject)
        {
            if (pObject.getElementName().compare("Canvas.OpacityMask")) {
                if (mBackend.hasFillPattern()) {
                    mCanvasOpacityMaskPattern = mBackend.getFillPattern();
                }
                else
                    mCanvasOpacityMaskPattern = 0;

                return;
            }

            if (pObject.getElementName().compare("Path.Fill") || pObject.getElementName().compare("Glyphs.Fill")) {
                if (mBackend.hasFillPattern()) {
                    mPathFillPattern = mBackend.getFillPattern();
                }
                else
                    mPathFillPattern = 0;
                return;
            }

            if (pObject.getElementName().compare("Path.Stroke")) {
                if (mBackend.hasFillPattern()) {
                    mPathStrokePattern = mBackend.getFillPattern();
                }
                else
                    mPathStrokePattern = 0;
                return;
            }

            if (pObject.getElementName().compare("Path.OpacityMask")) {
                if (mBackend.hasFillPattern()) {
                    mPathOpacityPattern = mBackend.getFillPattern();
                }
                else
                    mPathOpacityPattern = 0;
            }
        }

        public override void leave(NAXCP_Resources pObject)
        {
        }
    }
}
