using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using FenbeDor;
using NCommon;

namespace PDF
{
    /// <summary>
    /// Render backend that writes PDF 1.4. Every page gets a content stream in the page's own
    /// space (1/96 inch, y down: the stream starts with the matrix to PDF points); paths are
    /// collected and painted on fill, stroke or clip, glyph runs become Type0 fonts (Identity-H,
    /// the font program embedded, a ToUnicode map), images become image XObjects, gradients
    /// shadings, and opacity groups transparency-group forms. The objects are built through the
    /// PDF object model and written by close().
    /// </summary>
    class PDFPainter : NAXRenderBackend
    {
        class FontInfo
        {
            public NAXFontFile mFont;
            public string mName;
            public PDFNavigator mObject;
            public SortedSet<uint> mGlyphs = new SortedSet<uint>();
        }

        class PatternInfo
        {
            public PDFPatternInfo mInfo = new PDFPatternInfo();
            public NVector<double> mStopOpacities = new NVector<double>();
            public string mName = "";
        }

        class Group
        {
            public StringBuilder mContent = new StringBuilder();
            public string mBBox = "";
        }

        const double kPointsPerUnit = 72.0 / 96.0;

        NOutputStream mStream;
        bool mDeflateStreams;
        PDFFile mFile = new PDFFile();
        int mNumberOfPages;

        double mPageWidth;
        double mPageHeight;
        PDFNavigator mPageResources;
        NVector<PDFRenderState> mStates = new NVector<PDFRenderState>();
        Stack<Group> mGroups = new Stack<Group>();
        StringBuilder mPath = new StringBuilder();
        double mCurrentX;
        double mCurrentY;
        double mStartX;
        double mStartY;
        bool mEvenOdd;
        bool mMaskClip;

        Dictionary<uint, FontInfo> mFonts = new Dictionary<uint, FontInfo>();
        Dictionary<uint, PatternInfo> mPatterns = new Dictionary<uint, PatternInfo>();
        Dictionary<uint, string> mImages = new Dictionary<uint, string>();
        Dictionary<string, string> mExtGStates = new Dictionary<string, string>();
        Dictionary<string, string> mExtGStateObjects = new Dictionary<string, string>();
        Dictionary<string, string> mShadings = new Dictionary<string, string>();
        SortedDictionary<string, string> mPageFonts = new SortedDictionary<string, string>();
        SortedDictionary<string, string> mPageXObjects = new SortedDictionary<string, string>();
        SortedDictionary<string, string> mPageExtGStates = new SortedDictionary<string, string>();
        SortedDictionary<string, string> mPageShadings = new SortedDictionary<string, string>();
        uint mNextID = 1;

        public PDFPainter(NOutputStream pStream, bool pDeflateStreams)
        {
            mStream = pStream;
            mDeflateStreams = pDeflateStreams;
            mFile.initialize();
            mFile.create("");
        }

        PDFRenderState state()
        {
            return mStates.last();
        }

        StringBuilder content()
        {
            return mGroups.Peek().mContent;
        }

        static string num(double pValue)
        {
            // PDF has no token for NaN or infinity, so they are written as 0. The invariant
            // culture keeps '.' as the decimal mark, and at most four decimals are kept: 1.23456
            // gives "1.2346" and 2.0 gives "2".
            if (double.IsNaN(pValue) || double.IsInfinity(pValue))
            {
                return "0";
            }
            return pValue.ToString("0.####", CultureInfo.InvariantCulture);
        }

        static string matrix(NAMatrix pMatrix)
        {
            return num(pMatrix.mM11) + " " + num(pMatrix.mM21) + " " + num(pMatrix.mM12) + " " + num(pMatrix.mM22) + " " +
                num(pMatrix.mOffsetX) + " " + num(pMatrix.mOffsetY);
        }

        static string reference(PDFNavigator pObject)
        {
            return pObject.mObjectIdentifier.ToString() + " 0 R";
        }

        static string names(SortedDictionary<string, string> pEntries)
        {
            StringBuilder lText = new StringBuilder("<<");
            foreach (KeyValuePair<string, string> lEntry in pEntries)
            {
                lText.Append(" /").Append(lEntry.Key).Append(' ').Append(lEntry.Value);
            }
            return lText.Append(" >>").ToString();
        }

        /// <summary>
        /// A new indirect object, initialized as an empty dictionary (or array), with the given
        /// key / value pairs.
        /// </summary>
        PDFNavigator createObject(PDFObjectType pType, params string[] pKeysAndValues)
        {
            PDFNavigator lObject = new PDFNavigator();
            mFile.mTable.createObject(lObject);
            lObject.initializeObject(pType);
            setKeys(lObject, pKeysAndValues);
            return lObject;
        }

        static void setKeys(PDFNavigator pObject, params string[] pKeysAndValues)
        {
            PDFDictionary lDictionary = new PDFDictionary();
            lDictionary.initialize(pObject);
            for (int i = 0; i + 1 < pKeysAndValues.Length; i += 2)
            {
                lDictionary.createKey(pKeysAndValues[i], pKeysAndValues[i + 1]);
            }
        }

        /// <summary>
        /// A stream object; pCompress deflates the data (FlateDecode).
        /// </summary>
        PDFNavigator createStream(byte[] pData, bool pCompress, params string[] pKeysAndValues)
        {
            PDFNavigator lObject = createObject(PDFObjectType.ePDFDictionary, pKeysAndValues);
            byte[] lData = pData;
            if (pCompress)
            {
                lData = Ionic.Zlib.ZlibStream.CompressBuffer(pData);
                setKeys(lObject, "Filter", "/FlateDecode");
            }
            NAPContentStream lStream = new NAPContentStream(lObject);
            lStream.setData(lData, lData.Length);
            return lObject;
        }

        NAPPageTree getPages()
        {
            NAPTrailer lTrailer = new NAPTrailer(mFile.mTrailer.mNavigator);
            return lTrailer.getRoot().getPages();
        }

        public override void beginRenderPage(double pWidth, double pHeight)
        {
            mPageWidth = pWidth;
            mPageHeight = pHeight;
            mStates = new NVector<PDFRenderState>();
            PDFRenderState lState = new PDFRenderState();
            lState.initialize();
            mStates.push_back(lState);
            mGroups.Clear();
            mGroups.Push(new Group());
            mPath.Clear();
            mEvenOdd = false;
            mPageFonts.Clear();
            mPageXObjects.Clear();
            mPageExtGStates.Clear();
            mPageShadings.Clear();
            mPageResources = createObject(PDFObjectType.ePDFDictionary);
            // Maps the page's 1/96-inch, y-down space to PDF points with y up: scale by 0.75, flip
            // y, then move down by the page height. For an 816 x 1056 page, (0, 0) lands at (0,
            // 792), the top left of a 612 x 792 point media box.
            content().Append(num(kPointsPerUnit)).Append(" 0 0 ").Append(num(-kPointsPerUnit)).Append(" 0 ")
                .Append(num(pHeight * kPointsPerUnit)).Append(" cm\n");
        }

        public override uint endRenderPage()
        {
            // Open groups are painted first so their forms are placed in the page stream, then
            // every open q gets its Q.
            while (mGroups.Count > 1)
            {
                popGroup();
            }
            while (mStates.count() > 1)
            {
                restoreState();
            }
            List<string> lResources = new List<string>();
            lResources.Add("ProcSet");
            lResources.Add("[/PDF /Text /ImageC /ImageB]");
            if (mPageFonts.Count > 0)
            {
                lResources.Add("Font");
                lResources.Add(names(mPageFonts));
            }
            if (mPageXObjects.Count > 0)
            {
                lResources.Add("XObject");
                lResources.Add(names(mPageXObjects));
            }
            if (mPageExtGStates.Count > 0)
            {
                lResources.Add("ExtGState");
                lResources.Add(names(mPageExtGStates));
            }
            if (mPageShadings.Count > 0)
            {
                lResources.Add("Shading");
                lResources.Add(names(mPageShadings));
            }
            // Resources are filled only now, because the names are collected while the page is
            // drawn.
            setKeys(mPageResources, lResources.ToArray());
            PDFNavigator lContents = createStream(Encoding.ASCII.GetBytes(content().ToString()), mDeflateStreams);

            NAPPageTree lPages = getPages();
            // Pages are created at index mNumberOfPages, and the count is raised afterwards.
            NAPPage lPage = lPages.getKids().createPage((uint)mNumberOfPages);
            lPage.initialize(lPage.getDefaultType(), lPages);
            lPage.createMediaBox().initialize(0, 0, mPageWidth * kPointsPerUnit, mPageHeight * kPointsPerUnit);
            setKeys(lPage.mNav, "Resources", reference(mPageResources), "Contents", reference(lContents));
            mNumberOfPages++;
            getPages().setCount(mNumberOfPages);
            return 0;
        }

        /// <summary>
        /// Writes the fonts used, then the whole file to the stream.
        /// </summary>
        public override void close()
        {
            // Fonts are written only here because each glyph set is complete only once every page
            // is drawn. The font objects were reserved in setFontFace, so pages already refer to
            // them.
            foreach (FontInfo lFont in mFonts.Values)
            {
                writeFont(lFont);
            }
            mFile.write(mStream);
        }

        public override void saveState()
        {
            PDFRenderState lState = state().clone();
            // The font is set on the copy as well, so showGlyphs after a save finds the same font
            // and size.
            lState.mFontID = state().mFontID;
            lState.mFontSize = state().mFontSize;
            mStates.push_back(lState);
            content().Append("q\n");
        }

        public override void restoreState()
        {
            // The bottom state is never popped, so an unmatched restore writes no Q, and q / Q
            // stay balanced with mStates.
            if (mStates.count() > 1)
            {
                mStates.pop_back();
                content().Append("Q\n");
            }
        }

        public override void transform(NAMatrix pMatrix)
        {
            // Keeps the tracked CTM in step with the cm written below, so getCTM and startGroup
            // see the matrix the content uses.
            state().mCTM = NAMatrix.multiply(pMatrix, state().mCTM);
            content().Append(matrix(pMatrix)).Append(" cm\n");
        }

        public override NAMatrix getCTM()
        {
            NAMatrix lMatrix = new NAMatrix();
            lMatrix.initWithMatrix(state().mCTM);
            return lMatrix;
        }

        // arcs are flattened into curves by the renderer
        public override bool supportsArcs()
        {
            return false;
        }

        // path construction

        public override void newPath()
        {
            mPath.Clear();
        }

        public override void moveTo(double x, double y)
        {
            mPath.Append(num(x)).Append(' ').Append(num(y)).Append(" m\n");
            // The subpath start is kept for closePath.
            mCurrentX = mStartX = x;
            mCurrentY = mStartY = y;
        }

        public override void moveToRelative(double x, double y)
        {
            moveTo(mCurrentX + x, mCurrentY + y);
        }

        public override void lineTo(double x, double y)
        {
            mPath.Append(num(x)).Append(' ').Append(num(y)).Append(" l\n");
            mCurrentX = x;
            mCurrentY = y;
        }

        public override void relativeLineTo(double x, double y)
        {
            lineTo(mCurrentX + x, mCurrentY + y);
        }

        public override void curveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            mPath.Append(num(x1)).Append(' ').Append(num(y1)).Append(' ').Append(num(x2)).Append(' ').Append(num(y2)).Append(' ')
                .Append(num(x3)).Append(' ').Append(num(y3)).Append(" c\n");
            mCurrentX = x3;
            mCurrentY = y3;
        }

        public override void relativeCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            curveTo(mCurrentX + x1, mCurrentY + y1, mCurrentX + x2, mCurrentY + y2, mCurrentX + x3, mCurrentY + y3);
        }

        public override void doRectangle(double px, double py, double w, double h)
        {
            mPath.Append(num(px)).Append(' ').Append(num(py)).Append(' ').Append(num(w)).Append(' ').Append(num(h)).Append(" re\n");
            mCurrentX = mStartX = px;
            // "re" also leaves the current point at the rectangle's corner.
            mCurrentY = mStartY = py;
        }

        public override void closePath()
        {
            // "h" is written only when there is a path, since it needs a current point. The
            // current point goes back to the subpath start either way.
            if (mPath.Length > 0)
            {
                mPath.Append("h\n");
            }
            mCurrentX = mStartX;
            mCurrentY = mStartY;
        }

        public override void getCurrentPoint(out double pX, out double pY)
        {
            pX = mCurrentX;
            pY = mCurrentY;
        }

        public override void setFillRule(ZeroWindingRuleType pType)
        {
            mEvenOdd = pType == ZeroWindingRuleType.eZeroWindingEvenOdd;
        }

        // stroke parameters go straight into the content; q / Q scope them like the state

        public override void setLineWidth(double pLineWidth)
        {
            content().Append(num(pLineWidth)).Append(" w\n");
        }

        /// <summary>
        /// XPS Miter, Bevel, Round to PDF 0, 2, 1.
        /// </summary>
        public override void setLineJoin(int pJoinType)
        {
            // Any value other than 1 or 2 becomes a miter join.
            content().Append(pJoinType == 1 ? 2 : pJoinType == 2 ? 1 : 0).Append(" j\n");
        }

        /// <summary>
        /// XPS Flat, Round, Square (Triangle drawn as Square) to PDF 0, 1, 2.
        /// </summary>
        public override void setLineCap(int pLineCap)
        {
            // Any value other than 0 or 1 becomes a square cap.
            content().Append(pLineCap == 0 ? 0 : pLineCap == 1 ? 1 : 2).Append(" J\n");
        }

        public override void setMiterLimit(double pMiterLimit)
        {
            // PDF requires a miter limit of at least 1.
            content().Append(num(Math.Max(1.0, pMiterLimit))).Append(" M\n");
        }

        public override void setDashes(double[] lDashes, uint lNumberOfDashes, double pOffset)
        {
            StringBuilder lText = new StringBuilder("[");
            for (uint i = 0; i < lNumberOfDashes; i++)
            {
                lText.Append(i == 0 ? "" : " ").Append(num(lDashes[i]));
            }
            // With no dashes this writes "[] offset d", a solid line.
            content().Append(lText).Append("] ").Append(num(pOffset)).Append(" d\n");
        }

        // colour and patterns: one source as in the renderer, a colour or a pattern

        public override void setFillColor(doubleColor pColor)
        {
            state().mColor = pColor;
            state().mFillPattern = 0;
        }

        public override void setStrokeColor(doubleColor pColor)
        {
            // One source serves both fill and stroke, so a stroke colour replaces the fill colour
            // and clears any pattern.
            setFillColor(pColor);
        }

        public override void setFillPattern(uint pPattern)
        {
            state().mFillPattern = pPattern;
        }

        public override bool hasFillPattern()
        {
            return state().mFillPattern != 0;
        }

        public override uint getFillPattern()
        {
            return state().mFillPattern;
        }

        string colorOperator(doubleColor pColor, bool pStroke)
        {
            if (pColor.isCMYK)
            {
                return num(pColor.cyan) + " " + num(pColor.magenta) + " " + num(pColor.yellow) + " " + num(pColor.black) + (pStroke ? " K\n" : " k\n");
            }
            return num(pColor.red) + " " + num(pColor.green) + " " + num(pColor.blue) + (pStroke ? " RG\n" : " rg\n");
        }

        /// <summary>
        /// The name of an ExtGState with the given fill and stroke alpha, listed in the page's
        /// resources.
        /// </summary>
        string extGState(double pFillAlpha, double pStrokeAlpha)
        {
            // The key uses the formatted values, so alphas equal to four decimals share one
            // ExtGState object. Names run GS0, GS1, and so on across the whole file.
            string lKey = num(pFillAlpha) + " " + num(pStrokeAlpha);
            string lName;
            if (!mExtGStates.TryGetValue(lKey, out lName))
            {
                lName = "GS" + mExtGStates.Count;
                PDFNavigator lObject = createObject(PDFObjectType.ePDFDictionary, "Type", "/ExtGState",
                    "ca", num(pFillAlpha), "CA", num(pStrokeAlpha));
                mExtGStates[lKey] = lName;
                mExtGStateObjects[lName] = reference(lObject);
            }
            // The cache spans the file, but each page's resources must list the name again
            // whenever it is used.
            mPageExtGStates[lName] = mExtGStateObjects[lName];
            return lName;
        }

        /// <summary>
        /// Colour of the source for a stroke or text: a pattern gives its first stop.
        /// </summary>
        doubleColor sourceColor()
        {
            PatternInfo lPattern;
            // A stroke or text with a gradient source is drawn in the first stop's colour. Its
            // alpha is multiplied by the pattern opacity: a stop alpha of 0.5 and an opacity of
            // 0.4 give 0.2.
            if (state().mFillPattern != 0 && mPatterns.TryGetValue(state().mFillPattern, out lPattern) &&
                lPattern.mInfo.mGradientColors.count() > 0)
            {
                doubleColor lColor = lPattern.mInfo.mGradientColors.atIndex(0);
                lColor.alpha *= lPattern.mInfo.mOpacity;
                return lColor;
            }
            return state().mColor;
        }

        // writes pOperators with the source colour (and its alpha) inside q / Q
        void paint(string pOperators, bool pStroke)
        {
            doubleColor lColor = sourceColor();
            StringBuilder lContent = content();
            // q / Q keep the colour and gs from reaching later operators. The same alpha is used
            // for fill and stroke.
            lContent.Append("q\n");
            if (lColor.alpha < 1)
            {
                lContent.Append('/').Append(extGState(lColor.alpha, lColor.alpha)).Append(" gs\n");
            }
            lContent.Append(colorOperator(lColor, pStroke));
            lContent.Append(pOperators);
            lContent.Append("Q\n");
        }

        public override void fillPreserve()
        {
            if (mPath.Length == 0)
            {
                return;
            }
            PatternInfo lPattern;
            if (state().mFillPattern != 0 && mPatterns.TryGetValue(state().mFillPattern, out lPattern))
            {
                // A pattern fill clips to the path ("W n" ends the path without painting it),
                // paints the pattern inside that clip, and the Q removes the clip again. mPath is
                // kept for a following stroke or clip.
                content().Append("q\n").Append(mPath).Append(mEvenOdd ? "W* n\n" : "W n\n");
                paintPattern(lPattern);
                content().Append("Q\n");
                return;
            }
            paint(mPath.ToString() + (mEvenOdd ? "f*\n" : "f\n"), false);
        }

        public override void strokePreserve(bool pPathOnStateIsEmpty)
        {
            if (mPath.Length == 0)
            {
                return;
            }
            paint(mPath.ToString() + "S\n", true);
        }

        public override void stroke()
        {
            strokePreserve(false);
            newPath();
        }

        public override void doClip()
        {
            clipPreserve();
            newPath();
        }

        public override void clipPreserve()
        {
            if (mPath.Length == 0)
            {
                return;
            }
            content().Append(mPath).Append(mEvenOdd ? "W* n\n" : "W n\n");
            // Lets a following mask() fill the clipped path.
            mMaskClip = true;
        }

        /// <summary>
        /// A clip cannot be taken back inside PDF's q / Q; only the mask's pending path is dropped.
        /// </summary>
        public override void resetClip()
        {
            mMaskClip = false;
        }

        /// <summary>
        /// Opacity masks are not drawn: after clipPreserve the source fills the path unmasked,
        /// after popGroup the group is already painted.
        /// </summary>
        public override void mask(uint pMaskPattern)
        {
            // Fills the clipped path once and clears the flag, so a second mask does not fill
            // again.
            if (mMaskClip)
            {
                fillPreserve();
                mMaskClip = false;
            }
        }

        // gradients and image brushes

        public override uint createLinearGradient(double x0, double y0, double x1, double y1, NAMatrix pPatternMatrix, int pSpreadMethod, double pOpacity)
        {
            PatternInfo lPattern = newPattern(2, pPatternMatrix, pOpacity);
            lPattern.mInfo.x0 = x0;
            lPattern.mInfo.y0 = y0;
            lPattern.mInfo.x1 = x1;
            lPattern.mInfo.y1 = y1;
            // mNextID - 1 is the ID newPattern just assigned.
            return mNextID - 1;
        }

        public override uint createRadialGradient(double cx0, double cy0, double radius0, double cx1, double cy1, double radius1, NAMatrix pPatternMatrix, int pSpreadMethod, double pOpacity)
        {
            PatternInfo lPattern = newPattern(3, pPatternMatrix, pOpacity);
            lPattern.mInfo.x0 = cx0;
            lPattern.mInfo.y0 = cy0;
            lPattern.mInfo.r0 = radius0;
            lPattern.mInfo.x1 = cx1;
            lPattern.mInfo.y1 = cy1;
            lPattern.mInfo.r1 = radius1;
            return mNextID - 1;
        }

        // pPatternMatrix maps user space to pattern space, as the renderer gives it
        PatternInfo newPattern(int pShadingType, NAMatrix pPatternMatrix, double pOpacity)
        {
            PatternInfo lPattern = new PatternInfo();
            lPattern.mInfo.mShadingType = pShadingType;
            lPattern.mInfo.mPatternMatrix.initWithMatrix(pPatternMatrix);
            // Stored inverted, so it maps pattern space to user space, which is what the cm before
            // "sh" needs.
            lPattern.mInfo.mPatternMatrix.invert();
            lPattern.mInfo.mOpacity = pOpacity;
            mPatterns[mNextID++] = lPattern;
            return lPattern;
        }

        /// <summary>
        /// Stops arrive in document order; they are kept sorted by offset.
        /// </summary>
        public override void addColorStop(uint pGradientID, uint pIndex, uint pNumber, double pOpacity, double pOffset, doubleColor pColor)
        {
            PatternInfo lPattern;
            if (!mPatterns.TryGetValue(pGradientID, out lPattern))
            {
                return;
            }
            int lPosition = lPattern.mInfo.mGradientOffsets.count();
            // Walks back past larger offsets only, so a stop whose offset equals an earlier one
            // goes after it. With offsets [0, 0.5, 1], a new stop at 0.5 is inserted at position
            // 2.
            while (lPosition > 0 && lPattern.mInfo.mGradientOffsets.atIndex(lPosition - 1) > pOffset)
            {
                lPosition--;
            }
            NVector<double> lOffsets = new NVector<double>();
            NVector<doubleColor> lColors = new NVector<doubleColor>();
            // Runs one step past the old count so that a stop belonging at the end is appended.
            for (int i = 0; i <= lPattern.mInfo.mGradientOffsets.count(); i++)
            {
                if (i == lPosition)
                {
                    lOffsets.push_back(Math.Min(1, Math.Max(0, pOffset)));
                    lColors.push_back(pColor);
                }
                if (i < lPattern.mInfo.mGradientOffsets.count())
                {
                    lOffsets.push_back(lPattern.mInfo.mGradientOffsets.atIndex(i));
                    lColors.push_back(lPattern.mInfo.mGradientColors.atIndex(i));
                }
            }
            lPattern.mInfo.mGradientOffsets = lOffsets;
            lPattern.mInfo.mGradientColors = lColors;
        }

        public override uint createImage(NAImageBase pImageBase, uint lStride, byte[] lImageBuffer, PixelFormat lCairoFormat)
        {
            int lWidth = (int)pImageBase.getWidthInPixels();
            int lHeight = (int)pImageBase.getHeightInPixels();
            bool lGray = lCairoFormat == PixelFormat.FORMAT_A8;
            int lComponents = lGray ? 1 : 3;
            // One byte per component. A 100 x 50 RGB image needs 15000 colour bytes and 5000 alpha
            // bytes.
            byte[] lColor = new byte[lWidth * lHeight * lComponents];
            byte[] lAlpha = new byte[lWidth * lHeight];
            bool lHasAlpha = false;
            for (int y = 0; y < lHeight; y++)
            {
                for (int x = 0; x < lWidth; x++)
                {
                    int lPixel = y * lWidth + x;
                    if (lGray)
                    {
                        // An A8 byte is taken as the gray value and the pixel as opaque, so a gray
                        // image never gets an SMask.
                        lColor[lPixel] = lImageBuffer[y * lStride + x];
                        lAlpha[lPixel] = 255;
                        continue;
                    }
                    // B, G, R, A bytes, the colour not premultiplied
                    long lSource = y * lStride + x * 4;
                    byte lA = lCairoFormat == PixelFormat.FORMAT_ARGB32 ? lImageBuffer[lSource + 3] : (byte)255;
                    for (int c = 0; c < 3; c++)
                    {
                        lColor[lPixel * 3 + c] = lImageBuffer[lSource + 2 - c];
                    }
                    lAlpha[lPixel] = lA;
                    lHasAlpha |= lA != 255;
                }
            }
            List<string> lKeys = new List<string> { "Type", "/XObject", "Subtype", "/Image", "Width", lWidth.ToString(),
                "Height", lHeight.ToString(), "ColorSpace", lGray ? "/DeviceGray" : "/DeviceRGB", "BitsPerComponent", "8" };
            // The soft mask is written only when some pixel is not fully opaque.
            if (lHasAlpha)
            {
                PDFNavigator lMask = createStream(lAlpha, true, "Type", "/XObject", "Subtype", "/Image", "Width", lWidth.ToString(),
                    "Height", lHeight.ToString(), "ColorSpace", "/DeviceGray", "BitsPerComponent", "8");
                lKeys.Add("SMask");
                lKeys.Add(reference(lMask));
            }
            // Image data is always deflated, whatever mDeflateStreams says.
            PDFNavigator lImage = createStream(lColor, true, lKeys.ToArray());
            // Images take IDs from the same counter as patterns, so an ID never names both. The
            // counter starts at 1, so 0 always means "no pattern".
            uint lID = mNextID++;
            mImages[lID] = reference(lImage);
            return lID;
        }

        public override uint createPatternFromImage(NAImageBase pImageBase, doubleRect pViewbox, doubleRect pViewport, int pTileMode, uint pImage)
        {
            PatternInfo lPattern = new PatternInfo();
            lPattern.mInfo.mImage = pImage;
            lPattern.mInfo.mViewbox = pViewbox;
            lPattern.mInfo.mViewport = pViewport;
            lPattern.mInfo.mTileMode = pTileMode;
            lPattern.mInfo.mWidth = pImageBase.getWidthInPixels();
            lPattern.mInfo.mHeight = pImageBase.getHeightInPixels();
            lPattern.mInfo.mXResolution = pImageBase.getXResolution();
            lPattern.mInfo.mYResolution = pImageBase.getYResolution();
            lPattern.mInfo.mOpacity = 1;
            mPatterns[mNextID] = lPattern;
            return mNextID++;
        }

        /// <summary>
        /// For an image brush pMatrix is the brush transform; gradients keep their own matrix.
        /// </summary>
        public override uint patternSetMatrix(uint pPattern, NAMatrix pMatrix)
        {
            PatternInfo lPattern;
            // Only image brushes take the matrix. Gradients keep the inverted matrix from their
            // creation.
            if (mPatterns.TryGetValue(pPattern, out lPattern) && lPattern.mInfo.mImage != 0)
            {
                lPattern.mInfo.mMatrix.initWithMatrix(pMatrix);
            }
            return pPattern;
        }

        public override NAMatrix getPatternMatrix(uint pPattern)
        {
            NAMatrix lMatrix = new NAMatrix();
            PatternInfo lPattern;
            if (mPatterns.TryGetValue(pPattern, out lPattern))
            {
                // An unknown ID returns a freshly constructed matrix.
                lMatrix.initWithMatrix(lPattern.mInfo.mImage != 0 ? lPattern.mInfo.mMatrix : lPattern.mInfo.mPatternMatrix);
            }
            return lMatrix;
        }

        // paints a pattern inside the current clip (the filled path)
        void paintPattern(PatternInfo pPattern)
        {
            StringBuilder lContent = content();
            PDFPatternInfo lInfo = pPattern.mInfo;
            if (lInfo.mOpacity < 1)
            {
                lContent.Append('/').Append(extGState(lInfo.mOpacity, lInfo.mOpacity)).Append(" gs\n");
            }
            if (lInfo.mImage != 0)
            {
                string lImage;
                if (!mImages.TryGetValue(lInfo.mImage, out lImage))
                {
                    return;
                }
                string lName = "Im" + lInfo.mImage;
                mPageXObjects[lName] = lImage;
                lContent.Append(matrix(lInfo.mMatrix)).Append(" cm\n");
                doubleRect lBox = lInfo.mViewbox;
                doubleRect lPort = lInfo.mViewport;
                double lBoxWidth = lBox.mRight - lBox.mLeft;
                double lBoxHeight = lBox.mBottom - lBox.mTop;
                // An empty viewbox would divide by zero, so nothing is drawn. The brush matrix
                // written above stays inside the caller's q / Q.
                if (lBoxWidth <= 0 || lBoxHeight <= 0)
                {
                    return;
                }
                double lScaleX = (lPort.mRight - lPort.mLeft) / lBoxWidth;
                double lScaleY = (lPort.mBottom - lPort.mTop) / lBoxHeight;
                // the image's size in 1/96 inch at its resolution
                double lWidth = lInfo.mWidth * 96.0 / (lInfo.mXResolution > 0 ? lInfo.mXResolution : 96.0) * lScaleX;
                double lHeight = lInfo.mHeight * 96.0 / (lInfo.mYResolution > 0 ? lInfo.mYResolution : 96.0) * lScaleY;
                // Places the viewbox origin on the viewport. A viewbox starting at 0 shown in a
                // viewport starting at 10 gives 10, and a viewbox starting at 5 at scale 2 gives
                // 0.
                double lX = lPort.mLeft - lBox.mLeft * lScaleX;
                double lY = lPort.mTop - lBox.mTop * lScaleY;
                lContent.Append(num(lPort.mLeft)).Append(' ').Append(num(lPort.mTop)).Append(' ').Append(num(lPort.mRight - lPort.mLeft))
                    .Append(' ').Append(num(lPort.mBottom - lPort.mTop)).Append(" re W n\n");
                // image space has its first row at the top: flip it into this y-down space
                lContent.Append(num(lWidth)).Append(" 0 0 ").Append(num(-lHeight)).Append(' ').Append(num(lX)).Append(' ')
                    .Append(num(lY + lHeight)).Append(" cm /").Append(lName).Append(" Do\n");
                return;
            }
            // A gradient without stops paints nothing inside the clip.
            if (lInfo.mGradientColors.count() == 0)
            {
                return;
            }
            // Each gradient's shading object is built once, on first use, and named Sh0, Sh1, and
            // so on. Later pages reuse it but must add it to their own resources.
            if (pPattern.mName == "")
            {
                pPattern.mName = "Sh" + mShadings.Count;
                // Axial (type 2) coordinates are x0 y0 x1 y1. Radial (type 3) coordinates add a
                // radius after each centre.
                string lCoords = lInfo.mShadingType == 2
                    ? "[" + num(lInfo.x0) + " " + num(lInfo.y0) + " " + num(lInfo.x1) + " " + num(lInfo.y1) + "]"
                    : "[" + num(lInfo.x0) + " " + num(lInfo.y0) + " " + num(lInfo.r0) + " " + num(lInfo.x1) + " " + num(lInfo.y1) + " " + num(lInfo.r1) + "]";
                PDFNavigator lShading = createObject(PDFObjectType.ePDFDictionary, "ShadingType", lInfo.mShadingType.ToString(),
                    "ColorSpace", "/DeviceRGB", "Coords", lCoords, "Function", gradientFunction(lInfo), "Extend", "[true true]");
                mShadings[pPattern.mName] = reference(lShading);
            }
            mPageShadings[pPattern.mName] = mShadings[pPattern.mName];
            lContent.Append(matrix(lInfo.mPatternMatrix)).Append(" cm /").Append(pPattern.mName).Append(" sh\n");
        }

        // a type 2 function between each pair of stops, stitched by a type 3 function
        static string gradientFunction(PDFPatternInfo pInfo)
        {
            NVector<double> lOffsets = pInfo.mGradientOffsets;
            NVector<doubleColor> lColors = pInfo.mGradientColors;
            int lCount = lOffsets.count();
            // A single stop becomes a constant function from that colour to itself, since a
            // stitching function needs at least two pieces.
            if (lCount == 1)
            {
                return interpolation(lColors.atIndex(0), lColors.atIndex(0));
            }
            StringBuilder lFunctions = new StringBuilder();
            StringBuilder lBounds = new StringBuilder();
            StringBuilder lEncode = new StringBuilder();
            for (int i = 0; i + 1 < lCount; i++)
            {
                lFunctions.Append(interpolation(lColors.atIndex(i), lColors.atIndex(i + 1))).Append(' ');
                lEncode.Append("0 1 ");
                if (i > 0)
                {
                    lBounds.Append(num(lOffsets.atIndex(i))).Append(' ');
                }
            }
            // The Domain runs from the first to the last offset, Bounds holds the inner offsets,
            // and each piece maps its sub-range onto 0..1. Offsets [0, 0.3, 1] give two functions,
            // Bounds [0.3] and Encode [0 1 0 1].
            return "<< /FunctionType 3 /Domain [" + num(lOffsets.atIndex(0)) + " " + num(lOffsets.atIndex(lCount - 1)) + "] /Functions [" +
                lFunctions.ToString().Trim() + "] /Bounds [" + lBounds.ToString().Trim() + "] /Encode [" + lEncode.ToString().Trim() + "] >>";
        }

        static string interpolation(doubleColor pFrom, doubleColor pTo)
        {
            // Only red, green and blue go into the function (the shading is DeviceRGB). A stop's
            // alpha is not part of it. N 1 makes the blend linear.
            return "<< /FunctionType 2 /Domain [0 1] /C0 [" + num(pFrom.red) + " " + num(pFrom.green) + " " + num(pFrom.blue) + "] /C1 [" +
                num(pTo.red) + " " + num(pTo.green) + " " + num(pTo.blue) + "] /N 1 >>";
        }

        // opacity groups become transparency-group forms

        public override void startGroup()
        {
            Group lGroup = new Group();
            NAMatrix lInverse = getCTM();
            lInverse.invert();
            // The group's BBox is the whole page mapped back into the current user space through
            // the inverse CTM. The four corners (0,0), (W,0), (0,H) and (W,H) come from the two
            // low bits of i. The form is drawn with Do under the same CTM, so it covers the page.
            double lLeft = double.MaxValue, lTop = double.MaxValue, lRight = double.MinValue, lBottom = double.MinValue;
            for (int i = 0; i < 4; i++)
            {
                double lX = (i & 1) == 0 ? 0 : mPageWidth;
                double lY = (i & 2) == 0 ? 0 : mPageHeight;
                lInverse.transformPoint(ref lX, ref lY);
                lLeft = Math.Min(lLeft, lX);
                lTop = Math.Min(lTop, lY);
                lRight = Math.Max(lRight, lX);
                lBottom = Math.Max(lBottom, lY);
            }
            lGroup.mBBox = "[" + num(lLeft) + " " + num(lTop) + " " + num(lRight) + " " + num(lBottom) + "]";
            mGroups.Push(lGroup);
        }

        public override void paintGroup(double pOpacity)
        {
            // The page-level group is never painted as a form.
            if (mGroups.Count < 2)
            {
                return;
            }
            Group lGroup = mGroups.Pop();
            PDFNavigator lForm = createStream(Encoding.ASCII.GetBytes(lGroup.mContent.ToString()), mDeflateStreams,
                "Type", "/XObject", "Subtype", "/Form", "BBox", lGroup.mBBox, "Group", "<< /S /Transparency >>",
                "Resources", reference(mPageResources));
            // The object identifier makes the form name unique within the file.
            string lName = "Fm" + lForm.mObjectIdentifier;
            mPageXObjects[lName] = reference(lForm);
            content().Append("q\n");
            if (pOpacity < 1)
            {
                content().Append('/').Append(extGState(pOpacity, pOpacity)).Append(" gs\n");
            }
            content().Append('/').Append(lName).Append(" Do\nQ\n");
        }

        public override void popGroup()
        {
            // Opacity 1 adds no gs.
            paintGroup(1);
        }

        // text

        public override void setFontFace(NAXFontFile pFontFile, double pFontSize)
        {
            FontInfo lFont;
            if (!mFonts.TryGetValue(pFontFile.getFontID(), out lFont))
            {
                lFont = new FontInfo();
                lFont.mFont = pFontFile;
                // The name comes from the font ID, so each font file is one resource across all
                // pages.
                lFont.mName = "F" + pFontFile.getFontID();
                lFont.mObject = new PDFNavigator();
                // the object is reserved now and written by close()
                mFile.mTable.createObject(lFont.mObject);
                mFonts[pFontFile.getFontID()] = lFont;
            }
            state().mFontID = pFontFile.getFontID();
            state().mFontSize = pFontSize;
        }

        /// <summary>
        /// Each glyph is placed by its own text matrix (y flipped back up), its index written as a
        /// two-byte code of the Identity-H font.
        /// </summary>
        public override void showGlyphs(NVector<glyphType> pGlyphs, string pString, bool pIsSideWays)
        {
            FontInfo lFont;
            if (pGlyphs.count() == 0 || !mFonts.TryGetValue(state().mFontID, out lFont))
            {
                return;
            }
            mPageFonts[lFont.mName] = reference(lFont.mObject);
            double lSize = state().mFontSize;
            StringBuilder lText = new StringBuilder();
            lText.Append("BT\n/").Append(lFont.mName).Append(" 1 Tf\n");
            for (int i = 0; i < pGlyphs.count(); i++)
            {
                glyphType lGlyph = pGlyphs.atIndex(i);
                // Glyphs are recorded for the widths and the ToUnicode map built at close.
                lFont.mGlyphs.Add(lGlyph.mIndex);
                // The font is set at size 1 and the size goes into Tm instead, with -size on y so
                // glyphs stand upright again in the page's flipped space. Each glyph gets its own
                // absolute Tm, so no advance widths are needed to place it. The index is cut to 16
                // bits and written as four hex digits, e.g. glyph 300 becomes <012C>.
                lText.Append(num(lSize)).Append(" 0 0 ").Append(num(-lSize)).Append(' ').Append(num(lGlyph.x)).Append(' ')
                    .Append(num(lGlyph.y)).Append(" Tm <").Append(((ushort)lGlyph.mIndex).ToString("X4")).Append("> Tj\n");
            }
            lText.Append("ET\n");
            paint(lText.ToString(), false);
        }

        // the font objects: Type0 / CIDFontType2 with the TrueType program (CIDFontType0 for CFF
        // outlines) and a ToUnicode map
        void writeFont(FontInfo pFont)
        {
            string lPath = pFont.mFont.getFontOnDisk();
            // The file on disk is preferred when it exists, and the in-memory buffer is used
            // otherwise.
            byte[] lProgram = lPath != "" && File.Exists(lPath) ? File.ReadAllBytes(lPath) : pFont.mFont.mBuffer;
            StringBuilder lWidths = new StringBuilder("[");
            StringBuilder lUnicode = new StringBuilder();
            // Widths and Unicode mappings are built only for fonts with a path. Other fonts fall
            // back to DW 1000 for every glyph and get an empty map.
            if (lPath != "")
            {
                // characters to glyphs, turned round for the glyphs used (the lowest character wins)
                Dictionary<uint, uint> lGlyphCharacters = new Dictionary<uint, uint>();
                foreach (KeyValuePair<uint, uint> lEntry in pFont.mFont.getCharactersToGlyphs().mDictionary)
                {
                    if (pFont.mGlyphs.Contains(lEntry.Value) && !lGlyphCharacters.ContainsKey(lEntry.Value))
                    {
                        lGlyphCharacters[lEntry.Value] = lEntry.Key;
                    }
                }
                foreach (uint lGlyph in pFont.mGlyphs)
                {
                    // The advance times 1000 gives the width in the 1/1000 text-space units that W
                    // expects, one "glyph [width]" entry per glyph.
                    lWidths.Append(lGlyph).Append(" [").Append(num(pFont.mFont.getCharAdvanceX(lGlyph) * 1000)).Append("] ");
                    uint lCharacter;
                    // Characters above 0xFFFF are skipped because the destination is written as
                    // four hex digits.
                    if (lGlyphCharacters.TryGetValue(lGlyph, out lCharacter) && lCharacter <= 0xFFFF)
                    {
                        lUnicode.Append('<').Append(lGlyph.ToString("X4")).Append("> <").Append(lCharacter.ToString("X4")).Append(">\n");
                    }
                }
            }
            lWidths.Append("]");
            // The descriptor's metrics are fixed values, the same for every font.
            List<string> lDescriptor = new List<string> { "Type", "/FontDescriptor", "FontName", "/" + pFont.mName, "Flags", "4",
                "FontBBox", "[-200 -300 1200 1000]", "ItalicAngle", "0", "Ascent", "900", "Descent", "-250", "CapHeight", "700",
                "StemV", "80" };
            // an OpenType font with CFF outlines ("OTTO") goes in as FontFile3 of a CIDFontType0
            bool lCFF = lProgram != null && lProgram.Length > 4 && Encoding.ASCII.GetString(lProgram, 0, 4) == "OTTO";
            if (lProgram != null)
            {
                PDFNavigator lFontFile = lCFF ? createStream(lProgram, true, "Subtype", "/OpenType") :
                    createStream(lProgram, true, "Length1", lProgram.Length.ToString());
                lDescriptor.Add(lCFF ? "FontFile3" : "FontFile2");
                lDescriptor.Add(reference(lFontFile));
            }
            PDFNavigator lFontDescriptor = createObject(PDFObjectType.ePDFDictionary, lDescriptor.ToArray());
            PDFNavigator lCIDFont = createObject(PDFObjectType.ePDFDictionary, "Type", "/Font", "Subtype", lCFF ? "/CIDFontType0" : "/CIDFontType2",
                "BaseFont", "/" + pFont.mName, "CIDSystemInfo", "<< /Registry (Adobe) /Ordering (Identity) /Supplement 0 >>",
                "FontDescriptor", reference(lFontDescriptor), "CIDToGIDMap", "/Identity", "DW", "1000", "W", lWidths.ToString());
            StringBuilder lCMap = new StringBuilder();
            lCMap.Append("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n");
            lCMap.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n");
            lCMap.Append("1 begincodespacerange\n<0000> <FFFF>\nendcodespacerange\n");
            string[] lLines = lUnicode.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // A bfchar block may hold at most 100 entries, so 250 mappings are written as blocks
            // of 100, 100 and 50.
            for (int i = 0; i < lLines.Length; i += 100)
            {
                int lBlock = Math.Min(100, lLines.Length - i);
                lCMap.Append(lBlock).Append(" beginbfchar\n").Append(string.Join("\n", lLines, i, lBlock)).Append("\nendbfchar\n");
            }
            lCMap.Append("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");
            PDFNavigator lToUnicode = createStream(Encoding.ASCII.GetBytes(lCMap.ToString()), mDeflateStreams);
            // The object reserved in setFontFace gets its dictionary only here.
            pFont.mObject.initializeObject(PDFObjectType.ePDFDictionary);
            setKeys(pFont.mObject, "Type", "/Font", "Subtype", "/Type0", "BaseFont", "/" + pFont.mName, "Encoding", "/Identity-H",
                "DescendantFonts", "[" + reference(lCIDFont) + "]", "ToUnicode", reference(lToUnicode));
        }
    }
}
