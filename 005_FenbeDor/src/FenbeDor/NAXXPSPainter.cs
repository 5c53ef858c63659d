/*
 * Turns drawing calls into an XPS fixed page held in an in-memory package. beginRenderPage creates
 * the page, its first canvas and the first render state, and it must come first because every
 * other drawing call works on mRenderStates.last(). Path calls append path-markup text to the
 * current state's mPath and move the current point. fillPreserve, strokePreserve and showGlyphs
 * then append a Path or Glyphs element after all children of the current canvas. transform and
 * doClip open nested canvases, saveState and restoreState push and pop states, and setFontFace and
 * image fills add font and image parts to the package.
 */
using System;
using NCommon;
using DravoTiaObjects;

namespace FenbeDor
{
    class NAXXPSPainter : NAXRenderBackend
    {
        /// <summary>
        /// The current point, set by moveTo, lineTo, curveTo and doRectangle. The relative path
        /// calls add to it, and showGlyphs uses it as the glyph origin.
        /// </summary>
        public double mCurrentX;
        public double mCurrentY;
        /// <summary>
        /// A stack of render states; last() is the state that all drawing reads and writes, holding
        /// its canvas, path text, color, font and fill pattern.
        /// </summary>
        public NCommon.NVector<NAXXPSRenderState> mRenderStates = new NCommon.NVector<NAXXPSRenderState>();
        /// <summary>
        /// Images kept by createImage; an image's number is its position here plus one, so number 1
        /// is atIndex(0).
        /// </summary>
        public NCommon.NVector<NAImageBase> mImages = new NCommon.NVector<NAImageBase>();
        public NCommon.NVector<uint> mFontList = new NCommon.NVector<uint>();
        public NAXFontFile mCurrentFont = new NAXFontFile();
        double mWidth;
        double mHeight;
        ZeroWindingRuleType mFillRule;
        /// <summary>
        /// The stroke thickness used by strokePreserve, 1 until setLineWidth is called. Like
        /// mFillRule, it lives on the painter and not in a render state, so restoreState does not
        /// undo it.
        /// </summary>
        double mLineWidth = 1;
        public NOutputStream mStream = new NOutputStream();

        public string mData = "";
        /// <summary>
        /// The part id of the page made in beginRenderPage; setFontFace and fillWithImage reach the
        /// page's relationship part through it.
        /// </summary>
        ushort mPageID;
        public NAPackage mPackage;
        string mFontName = "";
        NMapStringUInt32 mCachedPatterns;
        /// <summary>
        /// Patterns from createPatternFromImage. As with images, a pattern's number is its position
        /// plus one, and 0 means no pattern.
        /// </summary>
        NVector<PDFPatternInfo> mPatterns = new NVector<PDFPatternInfo>();
        public NAXXPSPainter()
        {
            mPageID = 0;
            mData = "";
            mPackage = NAPackage.createPackage(true, "");
        }
        // reimplemented abstract methods:

        public override void beginRenderPage(double pWidth, double pHeight)
        {
            var lFDocPart = mPackage.getDocument(0);
            // createFixedPage on document 0 returns the part id of the new page, which getPart
            // then resolves to the page part.
            mPageID = lFDocPart.createFixedPage();
            var lFPage = (NAFixedPagePart)mPackage.getPart(mPageID);
            var lXPage = lFPage.getFixedPage();
            lXPage.intialize(pWidth, pHeight);
            var state = new NAXXPSRenderState();
            state.initialize();
            mRenderStates.push_back(state);
            /* create canvas for render transformation and clip calls (see doClip()) */
            mRenderStates.last().mCanvas = lXPage.createCanvas(0);
        }
        public override uint endRenderPage()
        {
            return 0;
        }
        public override bool supportsArcs()
        {
            return true;
        }
        public override NAMatrix getCTM()
        {
            var lMatrix = new NAMatrix();
            // Only the current canvas's own RenderTransform is parsed back into a matrix. When the
            // canvas has none, a new NAMatrix is returned, which is the value this class treats as
            // identity.
            if (mRenderStates.last().mCanvas.hasRenderTransform() == true)
            {
                var lString = mRenderStates.last().mCanvas.getRenderTransform();
                var lAdapter = new NAXMatrixAdapter(lString);
                lMatrix = lAdapter.getMatrix();
            }
            return lMatrix;
        }
        /// <summary>
        /// rotate and scale each build a matrix holding only that one operation and pass it to
        /// transform, which may open a canvas for it.
        /// </summary>
        public override void rotate(double pAngleInRadials)
        {
            var lMatrix = new NAMatrix();
            lMatrix.rotate(pAngleInRadials);
            transform(lMatrix);
        }

        public override void scale(double pScaleX, double pScaleY)
        {
            var lMatrix = new NAMatrix();
            lMatrix.scale(pScaleX, pScaleY);
            transform(lMatrix);
        }
        public override void close()
        {
            base.close();
        }
        public override void setFillRule(ZeroWindingRuleType pType)
        {
            mFillRule = pType;
        }

        public override uint createRadialGradient(double cx0, double cy0, double radius0, double cx1, double cy1, double radius1, NAMatrix pPatternMatrix, int pSpreadMethod, double pOpacity)
        {
            return 0;
        }
        public override uint createLinearGradient(double x0, double y0, double x1, double y1, NAMatrix pPatternMatrix, int pSpreadMethod, double pOpacity)
        {
            return 0;
        }
        public override void startGroup()
        {
        }
        public override void paintGroup(double pOpacity)
        {
        }

        public override void setFontFace(NAXFontFile pFontFile, double pFontSize)
        {
            ushort lFontResource;
            var lFPage = (NAFixedPagePart)mPackage.getPart(mPageID);
            // The page needs a relationship part to refer to the font; it is created on first use
            // and reused afterwards.
            if (!lFPage.getRelationshipID(out lFontResource))
                /* internal part relationship not found, create it */
                lFontResource = lFPage.createRelationshipPart();
            var lBuffer = new NStringStream();
            // The name is Font-, then the font id, then .ttf. It is normalized into the state's
            // font name, which showGlyphs later writes as the FontUri.
            lBuffer.write("Font-");
            lBuffer.write(pFontFile.getFontID());
            lBuffer.write(".ttf");

            var lFontName = lBuffer.getUTF8String();
            mRenderStates.last().mFontSize = pFontSize;
            mRenderStates.last().mNormalizedFontName = lFontName;
            NAOPTNormalize fpn = new NAOPTNormalize();
            NAPackage.getNormalizedPartName(fpn, lFontName, Part.Type.Font, 0, 0, out mRenderStates.last().mNormalizedFontName, Image.Format.unknown);
            ushort lFontPart;
            // A font already in the package is not added again. Only the page's relationship to it
            // is added when missing, and the method returns before the content type step, which
            // ran when the part was first created.
            if (mPackage.searchInParts(mRenderStates.last().mNormalizedFontName, out lFontPart))
            {
                // font is already part of package; this page still needs its relationship to it
                var lRelationship = (NARelationship)mPackage.getPart(lFontResource);
                if (!lRelationship.hasTargetRelationship(lFontPart))
                    lRelationship.addTargetRelationship(lFontPart, Relationship.Type.RequiredResource);
                return;
            }
            else
            {
                /* add font to package */
                lFontPart = mPackage.createNewPartFromBuffer(Part.Type.Font, mRenderStates.last().mNormalizedFontName, pFontFile.mBuffer, pFontFile.mBufferLength);
                NAPart relationshipPart = mPackage.getPart(lFontResource);
                NARelationship relationship = (NARelationship)relationshipPart;
                relationship.addTargetRelationship(lFontPart, Relationship.Type.RequiredResource);
            }

            NAPart l_font_part = mPackage.getPart(lFontPart);
            // After the new part is added, the package is reinitialized before the content types
            // part is looked up; the font part is then registered there with the OpenType font
            // content type.
            mPackage.reInitialize();
            ushort cont_class_id;
            if (mPackage.searchInParts(NAPart.kPartName_ContentTypes, out cont_class_id) == false)
                throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
            string content_type = "application/vnd.ms-opentype";
            ((NAContentTypesPart)mPackage.getPart(cont_class_id)).registerContentTypeOfPart(l_font_part, content_type);
        }
        public override void showGlyphs(NVector<glyphType> pGlyphs, string pString, bool pIsSideWays)
        {
            // Each glyph run is appended after all children, so the drawing order is kept.
            var lGlyphs = mRenderStates.last().mCanvas.createGlyphs(mRenderStates.last().mCanvas.getNumChilds());
            lGlyphs.setUnicodeString(pString);
            lGlyphs.setFontUri(mRenderStates.last().mNormalizedFontName);
            lGlyphs.setOriginX(mCurrentX);
            lGlyphs.setOriginY(mCurrentY);
            lGlyphs.setFontRenderingEmSize(mRenderStates.last().mFontSize);
            var lFill = mRenderStates.last().mColor;
            // The fill is #AARRGGBB from the state's color, with each channel times 255 and
            // truncated by the uint cast; alpha 1, red 0.5, green 0 and blue 0 give #FF7F0000.
            lGlyphs.setFill("#" + ((uint)(lFill.alpha * 255)).ToString("X2") + ((uint)(lFill.red * 255)).ToString("X2") +
                ((uint)(lFill.green * 255)).ToString("X2") + ((uint)(lFill.blue * 255)).ToString("X2"));
        }

        public override void setStrokeThickness(double pValue)
        {
        }

        public override void getCurrentPoint(out double pX, out double pY)
        {
            pX = mCurrentX;
            pY = mCurrentY;
        }
        public override void curveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // Appends a C command with both control points and the end point, separated by commas,
            // and makes the end point current.
            var lBuffer = new NStringStream();
            lBuffer.write("C");
            lBuffer.write(x1);
            lBuffer.write(",");
            lBuffer.write(y1);
            lBuffer.write(",");
            lBuffer.write(x2);
            lBuffer.write(",");
            lBuffer.write(y2);
            lBuffer.write(",");
            lBuffer.write(x3);
            lBuffer.write(",");
            lBuffer.write(y3);
            mRenderStates.last().mPath += lBuffer.getUTF8String();
            mCurrentX = x3;
            mCurrentY = y3;
        }
        public override void fillPreserve()
        {
            var lPath = mRenderStates.last().mCanvas.createPath(mRenderStates.last().mCanvas.getNumChilds());
            // F1 at the start of the path data selects the NonZero fill rule in XPS path markup;
            // without the prefix, the EvenOdd default applies.
            lPath.setData((mFillRule == ZeroWindingRuleType.eZeroWindingNonZero ? "F1" : "") + mRenderStates.last().mPath);
            // A fill pattern set in the state takes precedence over the color, so the path gets an
            // image brush and no solid fill. mPath is not cleared, so the same path can still be
            // stroked or clipped.
            if (mRenderStates.last().mFillPattern != 0)
            {
                // Pattern numbers start at 1, so number n is atIndex(n - 1).
                fillWithImage(lPath, mPatterns.atIndex((int)mRenderStates.last().mFillPattern - 1));
                return;
            }
            NStringStream lColorValue = new NStringStream();
            lColorValue.write("#");
            var lColor = mRenderStates.last().mColor;
            lColorValue.writeHex((uint)(lColor.alpha * 255), 2);
            lColorValue.writeHex((uint)(lColor.red * 255), 2);
            lColorValue.writeHex((uint)(lColor.green * 255), 2);
            lColorValue.writeHex((uint)(lColor.blue * 255), 2);
            lPath.setFill(lColorValue.getUTF8String());            
        }

        public override void relativeCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // All three points are offset by the same current point; from (10,20), the arguments
            // 1,2,3,4,5,6 become curveTo(11,22,13,24,15,26).
            curveTo(x1 + mCurrentX, y1 + mCurrentY, x2 + mCurrentX, y2 + mCurrentY, x3 + mCurrentX, y3 + mCurrentY);
        }

        /// <summary>
        /// Keeps the image (an image file); it becomes a part of the package when a path is filled
        /// with it. Returns its number, from 1.
        /// </summary>
        public override uint createImage(NAImageBase pImageBase, uint lStride, byte[] lImageBuffer, PixelFormat lCairoFormat)
        {
            mImages.push_back(pImageBase);
            return (uint)mImages.count();
        }

        public override uint createPatternFromImage(NAImageBase pImageBase, doubleRect pViewbox, doubleRect pViewport, int pTileMode, uint pImage)
        {
            // pImage is stored as given and later read as atIndex(pImage - 1) in mImages, so it
            // must be a number returned by createImage.
            var lPattern = new PDFPatternInfo();
            lPattern.mImage = pImage;
            lPattern.mViewbox = pViewbox;
            lPattern.mViewport = pViewport;
            lPattern.mTileMode = pTileMode;
            mPatterns.push_back(lPattern);
            // Returns the count after the push, so the first pattern is 1; that leaves 0 to mean
            // no pattern, as patternSetMatrix and fillPreserve treat it.
            return (uint)mPatterns.count();
        }

        public override uint patternSetMatrix(uint pPattern, NAMatrix pMatrix)
        {
            if (pPattern == 0)
                return 0;
            mPatterns.atIndex((int)pPattern - 1).mMatrix.initWithMatrix(pMatrix);
            return pPattern;
        }

        public override void setTileMode(uint pImagePatternInt, int pTileMode)
        {
        }

        public override void setFillPattern(uint pPattern)
        {
            // The pattern is stored in the current state only, so restoreState brings back the
            // earlier one; 0 switches back to the solid color.
            mRenderStates.last().mFillPattern = pPattern;
        }

        /// <summary>
        /// Gives the path an ImageBrush fill; the image file becomes an image part of the package
        /// and a required resource of the page.
        /// </summary>
        void fillWithImage(NAXPath pPath, PDFPatternInfo pPattern)
        {
            // The cast needs the image to be an NAImageDotNet; any other image type throws
            // InvalidCastException.
            var lImage = (NAImageDotNet)mImages.atIndex((int)pPattern.mImage - 1);
            // jpeg maps to .jpg, tiff to .tif, and every other format to .png; the extension also
            // picks the content type registered below.
            string lExtension = lImage.mFormat == Image.Format.jpeg ? ".jpg" : lImage.mFormat == Image.Format.tiff ? ".tif" : ".png";
            string lImageName;
            NAPackage.getNormalizedPartName(new NAOPTNormalize(), "Image-" + pPattern.mImage + lExtension, Part.Type.Image, 0, 0, out lImageName, lImage.mFormat);
            ushort lRelationships;
            var lFPage = (NAFixedPagePart)mPackage.getPart(mPageID);
            if (!lFPage.getRelationshipID(out lRelationships))
                lRelationships = lFPage.createRelationshipPart();
            ushort lImagePart;
            // The file at mFile is read and added once per part name. Later fills with the same
            // image reuse that part, and only the page relationship is checked.
            if (!mPackage.searchInParts(lImageName, out lImagePart))
            {
                byte[] lData = System.IO.File.ReadAllBytes(lImage.mFile);
                lImagePart = mPackage.createNewPartFromBuffer(Part.Type.Image, lImageName, lData, (uint)lData.Length);
                mPackage.reInitialize();
                ushort lContentTypes;
                if (mPackage.searchInParts(NAPart.kPartName_ContentTypes, out lContentTypes) == false)
                    throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
                ((NAContentTypesPart)mPackage.getPart(lContentTypes)).registerContentTypeOfPart(mPackage.getPart(lImagePart),
                    lExtension == ".jpg" ? "image/jpeg" : lExtension == ".tif" ? "image/tiff" : "image/png");
            }
            var lRelationship = (NARelationship)mPackage.getPart(lRelationships);
            // A page may be filled with the same image several times, so the relationship is added
            // only when it is missing.
            if (!lRelationship.hasTargetRelationship(lImagePart))
                lRelationship.addTargetRelationship(lImagePart, Relationship.Type.RequiredResource);

            // The ImageBrush goes into a new PathFill at index 0 of the path, with absolute
            // viewbox and viewport units. The brush transform is written only when the pattern
            // matrix differs from identity.
            var lBrush = pPath.createPathFill(0).createImageBrush(0);
            lBrush.setImageSource(lImageName);
            lBrush.setViewbox(rectangleString(pPattern.mViewbox));
            lBrush.setViewboxUnits(new NAXViewUnits(NAXViewUnits.NAXViewUnitsType.Absolute));
            lBrush.setViewport(rectangleString(pPattern.mViewport));
            lBrush.setViewportUnits(new NAXViewUnits(NAXViewUnits.NAXViewUnitsType.Absolute));
            if (!pPattern.mMatrix.isEqualTo(new NAMatrix()))
                lBrush.setTransform(getRenderTransformString(pPattern.mMatrix));
        }

        /// <summary>
        /// XPS rectangles are written as x, y, width, height, so width and height come from the
        /// edges; left 10, top 20, right 110, bottom 70 give x 10, y 20, width 100, height 50.
        /// </summary>
        static string rectangleString(doubleRect pRectangle)
        {
            var lStream = new NStringStream();
            lStream.write(pRectangle.mLeft);
            lStream.write(",");
            lStream.write(pRectangle.mTop);
            lStream.write(",");
            lStream.write(pRectangle.mRight - pRectangle.mLeft);
            lStream.write(",");
            lStream.write(pRectangle.mBottom - pRectangle.mTop);
            return lStream.getUTF8String();
        }
        public override void doClip()
        {
            // The clip canvas is appended after all children of the current canvas and takes the
            // current path as its Clip. It becomes the state's canvas, so later drawing in this
            // state is clipped and earlier drawing is not.
            var lClipCanvas = mRenderStates.last().mCanvas.createCanvas(mRenderStates.last().mCanvas.getNumChilds());
            lClipCanvas.setClip(mRenderStates.last().mPath);
            mRenderStates.last().mCanvas = lClipCanvas;
        }

        public override void transform(NAMatrix pMatrix)
        {
            var lCurrentCanvas = mRenderStates.last().mCanvas;
            var lNumChilds = lCurrentCanvas.getNumChilds();
            // A RenderTransform applies to a canvas's whole content. So once the canvas holds
            // children or already has a transform, a nested canvas is appended for the new matrix,
            // and the existing content keeps its place. An empty canvas with no transform takes
            // the matrix itself.
            if ((lNumChilds > 0) || lCurrentCanvas.hasRenderTransform())
                lCurrentCanvas = mRenderStates.last().mCanvas.createCanvas(mRenderStates.last().mCanvas.getNumChilds());
            // An identity matrix writes no attribute, though a nested canvas may already have been
            // created above.
            setRenderTransform(lCurrentCanvas, pMatrix);
            mRenderStates.last().mCanvas = lCurrentCanvas;

        }
        public override void setFillColor(doubleColor pColor)
        {
            mRenderStates.last().mColor = pColor;
        }
        public override void setStrokeColor(doubleColor pColor)
        {
            // Stroke and fill share the state's one color, so whichever of setFillColor and
            // setStrokeColor was called last applies to both.
            setFillColor(pColor);
        }

        public override void newPath()
        {
            mRenderStates.last().mPath = "";
        }
        public override void snapToDevice(double pX, double pY, out double pResultX, out double pResultY)
        {
            pResultX = pX;
            pResultY = pY;
        }

        /// <summary>
        /// Writes a closed four-corner subpath, so px 10, py 20, w 30, h 40 give the corners
        /// (10,20), (40,20), (40,60), (10,60), followed by Z. The current point goes back to the
        /// first corner.
        /// </summary>
        public override void doRectangle(double px, double py, double w, double h)
        {
            var lBuffer = new NStringStream();
            lBuffer.write("M");
            lBuffer.write(px);
            lBuffer.write(",");
            lBuffer.write(py);
            lBuffer.write("L");
            lBuffer.write(px + w);
            lBuffer.write(",");
            lBuffer.write(py);
            lBuffer.write("L");
            lBuffer.write(px + w);
            lBuffer.write(",");
            lBuffer.write(py + h);
            lBuffer.write("L");
            lBuffer.write(px);
            lBuffer.write(",");
            lBuffer.write(py + h);
            lBuffer.write("Z");
            mRenderStates.last().mPath += lBuffer.getUTF8String();
            mCurrentX = px;
            mCurrentY = py;
        }
        public override void closePath()
        {
        }

        public override void translate(double x, double y)
        {
        }

        public override void lineTo(double x, double y)
        {
            var lBuffer = new NStringStream();
            lBuffer.write("L");
            lBuffer.write(x);
            lBuffer.write(",");
            lBuffer.write(y);
            mCurrentX = x;
            mCurrentY = y;
            mRenderStates.last().mPath += lBuffer.getUTF8String();
        }

        public override void relativeLineTo(double x, double y)
        {
            lineTo(mCurrentX + x, mCurrentY + y);
        }

        public override void moveTo(double x, double y)
        {
            var lBuffer = new NStringStream();
            // The spaces around M separate the new subpath from whatever command text the path
            // already holds.
            lBuffer.write(" M ");
            lBuffer.write(x);
            lBuffer.write(",");
            lBuffer.write(y);
            mCurrentX = x;
            mCurrentY = y;
            mRenderStates.last().mPath += lBuffer.getUTF8String();
        }

        string getRenderTransformString(NAMatrix pMatrix)
        {
            var lMatrixStream = new NStringStream();
            lMatrixStream.write(pMatrix.mM11);
            lMatrixStream.write(",");
            lMatrixStream.write(pMatrix.mM21);
            lMatrixStream.write(",");
            lMatrixStream.write(pMatrix.mM12);
            lMatrixStream.write(",");
            lMatrixStream.write(pMatrix.mM22);
            lMatrixStream.write(",");
            lMatrixStream.write(pMatrix.mOffsetX);
            lMatrixStream.write(",");
            lMatrixStream.write(pMatrix.mOffsetY);
            return lMatrixStream.getUTF8String();
        }
        void setRenderTransform(NAXPath pPath, NAMatrix pMatrix)
        {
            var lIdentity = new NAMatrix();
            if (pMatrix.isEqualTo(lIdentity))
                return;
            pPath.setRenderTransform(getRenderTransformString(pMatrix));
        }
        void setRenderTransform(NAXCanvas pCanvas, NAMatrix pMatrix)
        {
            // Identity matrices are skipped, so no RenderTransform attribute is written for them.
            var lIdentity = new NAMatrix();
            if (pMatrix.isEqualTo(lIdentity))
                return;
            pCanvas.setRenderTransform(getRenderTransformString(pMatrix));
        }
        public override void strokePreserve(bool pPathOnStateIsEmpty)
        {
            // Drawn paths are appended after all children, so the drawing order is kept.
            var lPath = mRenderStates.last().mCanvas.createPath(mRenderStates.last().mCanvas.getNumChilds());
            // The stroke uses the same path text and the state's color. mPath is not cleared here
            // either, so a fill can follow.
            lPath.setData(mRenderStates.last().mPath);
            NStringStream lColorValue = new NStringStream();
            lColorValue.write("#");
            var lColor = mRenderStates.last().mColor;
            lColorValue.writeHex((uint)(lColor.alpha * 255), 2);
            lColorValue.writeHex((uint)(lColor.red * 255), 2);
            lColorValue.writeHex((uint)(lColor.green * 255), 2);
            lColorValue.writeHex((uint)(lColor.blue * 255), 2);
            lPath.setStroke(lColorValue.getUTF8String());
            lPath.setStrokeThickness(mLineWidth);
        }

        public override void moveToRelative(double x, double y)
        {
            moveTo(x + mCurrentX, y + mCurrentY);
        }

        public override void setLineWidth(double pLineWidth)
        {
            mLineWidth = pLineWidth;
        }

        public override void setLineCap(int pLineCap)
        {
        }
        public override void setLineJoin(int pJoinType)
        {
        }
        public override void saveState()
        {
            // The clone of the top state is pushed as the new top, and changes made through last()
            // after this point go to it.
            NAXXPSRenderState lState = mRenderStates.last().clone();
            mRenderStates.push_back(lState);
        }
        public override void restoreState()
        {
            // Drops the top state, so last() and its canvas are those of the state below again.
            mRenderStates.pop_back();
        }
        public override void setDashes(double[] lDashes, uint lNumberOfDashes, double pOffset)
        {
        }
    }
}
