using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using FenbeDor;
using NCommon;

namespace PDF
{
    /// <summary>
    /// Interprets the pages of a PDF read through the PDF object model and draws them on a
    /// render backend in the backend's page space (1/96 inch, y down): paths with their fills,
    /// strokes and clips, text as runs of Unicode (through the fonts' ToUnicode maps) in the
    /// embedded TrueType fonts (a system font for one not embedded), images (8-bit samples or
    /// JPEG), form XObjects. Shadings are skipped; an encrypted file is refused.
    /// </summary>
    class PDFRenderer
    {
        /// <summary>
        /// Per-font data read once by getFont. Widths are in thousandths of text space and keyed by
        /// character code. mUnicode holds the text that each code stands for.
        /// </summary>
        class FontInfo
        {
            public NAXFontFile mFont;
            public bool mTwoByte;
            public double mDefaultWidth = 1000;
            public Dictionary<int, double> mWidths = new Dictionary<int, double>();
            public Dictionary<int, string> mUnicode = new Dictionary<int, string>();
        }

        class GraphicState
        {
            public NAMatrix mCTM = new NAMatrix();
            public doubleColor mFill;
            public doubleColor mStroke;
            public FontInfo mFont;
            public double mLineWidth = 1;
            public double mFontSize = 1;
            public double mCharSpacing;
            public double mWordSpacing;
            public double mHorizontalScaling = 1;
            public double mLeading;
            public double mRise;
            public int mRenderingMode;

            /// <summary>
            /// MemberwiseClone copies the colours and font by value or reference, but the CTM gets
            /// its own matrix. A later in-place change to one state's matrix then cannot reach the
            /// saved one.
            /// </summary>
            public GraphicState clone()
            {
                GraphicState lState = (GraphicState)MemberwiseClone();
                lState.mCTM = new NAMatrix();
                lState.mCTM.initWithMatrix(mCTM);
                return lState;
            }
        }

        /// <summary>
        /// One PDF point is 1/72 inch and a backend unit is 1/96 inch. A 612-point page is
        /// therefore 612 × 96 / 72 = 816 units wide.
        /// </summary>
        const double kUnitsPerPoint = 96.0 / 72.0;

        PDFFile mFile = new PDFFile();
        NAXRenderBackend mBackend;
        Dictionary<int, FontInfo> mFonts = new Dictionary<int, FontInfo>();
        Stack<GraphicState> mStates = new Stack<GraphicState>();
        GraphicState mState;
        NAMatrix mTextMatrix = new NAMatrix();
        NAMatrix mTextLineMatrix = new NAMatrix();
        bool mPathIsEmpty = true;
        double mStartX;
        double mStartY;
        double mCurrentX;
        double mCurrentY;
        bool mPendingClip;

        // the glyph run being collected: consecutive shows on one baseline
        StringBuilder mRun = new StringBuilder();
        FontInfo mRunFont;
        double mRunSize;
        double mRunX;
        double mRunY;
        double mRunNextX;

        public PDFRenderer(string pFileName)
        {
            mFile.initialize();
            mFile.read(pFileName);
            if (mFile.mTrailer.mNavigator == null)
            {
                throw new Exception("ERR_FILE_CANNOT_READ");
            }
            PDFNavigator lEncrypt;
            // Any Encrypt entry in the trailer refuses the file, whatever its method.
            if (getValue(mFile.mTrailer.mNavigator, "Encrypt", out lEncrypt))
            {
                throw new Exception("ERR_PDF_ENCRYPTED");
            }
        }

        NAPPageTree getRoot()
        {
            return new NAPTrailer(mFile.mTrailer.mNavigator).getRoot().getPages();
        }

        public void render(NAXRenderBackend pBackend)
        {
            mBackend = pBackend;
            renderTree(getRoot(), new NVector<PDFNavigator>());
            mBackend.close();
        }

        // walks the page tree in order; pAncestors carries the nodes for inherited keys
        void renderTree(NAPPageTree pNode, NVector<PDFNavigator> pAncestors)
        {
            // Each level works on its own copy, so nodes pushed for one subtree never show up as
            // ancestors of its siblings.
            NVector<PDFNavigator> lAncestors = pAncestors.getCopy();
            lAncestors.push_back(pNode.mNav);
            NAPPageTreeKids lKids = pNode.getKids();
            for (uint i = 0; lKids.hasPage(i); i++)
            {
                NAPPage lPage = lKids.getPage(i);
                PDFNavigator lType;
                // Only a kid typed /Pages is descended into. Any other kid is drawn as a page.
                if (getValue(lPage.mNav, "Type", out lType) && lType.asString().Trim() == "/Pages")
                {
                    renderTree(new NAPPageTree(lPage.mNav), lAncestors);
                }
                else
                {
                    renderPage(lPage, lAncestors);
                }
            }
        }

        // a key of the page or, when absent, of the nearest ancestor that has it
        bool getInherited(PDFNavigator pPage, NVector<PDFNavigator> pAncestors, string pKey, out PDFNavigator pValue)
        {
            if (getValue(pPage, pKey, out pValue))
            {
                return true;
            }
            // The search starts at the end of the list, the nearest ancestor, so a closer node's
            // value overrides a farther one.
            for (int i = pAncestors.count() - 1; i >= 0; i--)
            {
                if (getValue(pAncestors.atIndex(i), pKey, out pValue))
                {
                    return true;
                }
            }
            return false;
        }

        void renderPage(NAPPage pPage, NVector<PDFNavigator> pAncestors)
        {
            PDFNavigator lBox;
            // A page with no MediaBox on it or on any ancestor gets 612 × 792 points.
            double lLeft = 0, lBottom = 0, lRight = 612, lTop = 792;
            if (getInherited(pPage.mNav, pAncestors, "MediaBox", out lBox))
            {
                NAPRectangle lRectangle = new NAPRectangle(lBox);
                // Min and max keep the width and height positive for a box given with its corners
                // swapped.
                lLeft = Math.Min(lRectangle.getllx(), lRectangle.geturx());
                lRight = Math.Max(lRectangle.getllx(), lRectangle.geturx());
                lBottom = Math.Min(lRectangle.getlly(), lRectangle.getury());
                lTop = Math.Max(lRectangle.getlly(), lRectangle.getury());
            }
            mBackend.beginRenderPage((lRight - lLeft) * kUnitsPerPoint, (lTop - lBottom) * kUnitsPerPoint);
            mStates.Clear();
            mState = new GraphicState();
            mState.mFill.alpha = 1;
            mState.mStroke.alpha = 1;
            // This flips y and moves the box's top-left corner to the origin. A PDF point (x, y)
            // lands at ((x - left) × 96/72, (top - y) × 96/72). With the default box, (0, 792)
            // goes to (0, 0) and (612, 0) goes to (816, 1056).
            mState.mCTM.init(kUnitsPerPoint, 0, 0, -kUnitsPerPoint, -lLeft * kUnitsPerPoint, lTop * kUnitsPerPoint);
            mPathIsEmpty = true;
            mPendingClip = false;
            // This is paired with the restoreState after the page's content. It runs only after
            // every save left open by unmatched "q" has been undone.
            mBackend.saveState();

            PDFNavigator lResources;
            getInherited(pPage.mNav, pAncestors, "Resources", out lResources);
            PDFNavigator lContents;
            if (getValue(pPage.mNav, "Contents", out lContents))
            {
                List<byte> lData = new List<byte>();
                if (lContents.getType() == PDFObjectType.ePDFArray)
                {
                    PDFArray lArray = new PDFArray();
                    lArray.initialize(lContents);
                    PDFNavigator lItem;
                    for (uint i = 0; lArray.getItem(i, out lItem); i++)
                    {
                        lData.AddRange(getStreamData(resolve(lItem)));
                        // A newline between the parts keeps the last token of one stream from
                        // running into the first token of the next.
                        lData.Add((byte)'\n');
                    }
                }
                else
                {
                    lData.AddRange(getStreamData(lContents));
                }
                execute(lData.ToArray(), lResources, 0);
            }
            // Pending text is drawn before the states are unwound, so it gets the fill colour in
            // effect when it was shown.
            flushText();
            // Unmatched "q" operators would leave backend saves open. They are popped here so the
            // backend's stack ends the page where it began.
            while (mStates.Count > 0)
            {
                restoreState();
            }
            mBackend.restoreState();
            mBackend.endRenderPage();
        }

        // object model helpers

        static PDFNavigator resolve(PDFNavigator pValue)
        {
            // Only one level is followed. A direct object comes back as given.
            if (pValue.getType() != PDFObjectType.ePDFIndirectReference)
            {
                return pValue;
            }
            PDFIndirectReference lReference = new PDFIndirectReference();
            lReference.initialize(pValue);
            PDFNavigator lObject = new PDFNavigator();
            if (!lReference.resolve(lObject))
            {
                throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
            }
            // The result is positioned past the object header and whitespace, at the value itself.
            lObject.advanceObjHeader();
            lObject.skipWhites();
            return lObject;
        }

        static bool getValue(PDFNavigator pDictionary, string pKey, out PDFNavigator pValue)
        {
            pValue = null;
            // A null dictionary answers false. Callers can chain lookups whose earlier steps may
            // have found nothing.
            if (pDictionary == null)
            {
                return false;
            }
            PDFDictionary lDictionary = new PDFDictionary();
            lDictionary.initialize(pDictionary);
            PDFNavigator lValue = new PDFNavigator();
            if (!lDictionary.getKey(pKey, lValue))
            {
                return false;
            }
            // The value comes back already resolved, so callers never see an indirect reference.
            pValue = resolve(lValue);
            return true;
        }

        /// <summary>
        /// The stream's bytes, inflated when its filter is FlateDecode.
        /// </summary>
        static byte[] getStreamData(PDFNavigator pStream)
        {
            PDFDictionary lDictionary = new PDFDictionary();
            lDictionary.initialize(pStream);
            PDFNavigator lData = new PDFNavigator();
            if (!lDictionary.getStreamData(lData))
            {
                return new byte[0];
            }
            PDFNavigator lLengthValue;
            int lLength = getValue(pStream, "Length", out lLengthValue) ? lLengthValue.asInt32() : 0;
            // A missing, zero or negative Length, or one reaching past the end of the file, is
            // replaced by scanning for "endstream".
            if (lLength <= 0 || lData.mFile.eof(lData.mCursor + lLength - 1))
            {
                PDFNavigator lEnd = new PDFNavigator();
                lEnd.initWithNavigator(lData);
                while (!lEnd.eof() && !lEnd.peek("endstream"))
                {
                    lEnd.skip(1);
                }
                lLength = lEnd.mCursor - lData.mCursor;
            }
            byte[] lBuffer = new byte[lLength];
            lData.toBufferWithLength((uint)lLength, lBuffer);
            PDFNavigator lFilter;
            // Only FlateDecode is undone. Other filters, such as DCTDecode for JPEG images, leave
            // the bytes as stored.
            if (getValue(pStream, "Filter", out lFilter) && lFilter.asString().Contains("FlateDecode"))
            {
                lBuffer = Ionic.Zlib.ZlibStream.UncompressBuffer(lBuffer);
            }
            return lBuffer;
        }

        // content stream tokens: numbers (double), names ("/X"), strings (byte[]), arrays
        // (List<object>), dictionaries (skipped as null) and operators (string)

        class Operator
        {
            public string mName;
        }

        static bool isWhite(byte pCharacter)
        {
            // These are the PDF whitespace bytes: NUL, tab, LF, FF, CR and space.
            return pCharacter == 0 || pCharacter == 9 || pCharacter == 10 || pCharacter == 12 || pCharacter == 13 || pCharacter == 32;
        }

        static bool isDelimiter(byte pCharacter)
        {
            return pCharacter == '(' || pCharacter == ')' || pCharacter == '<' || pCharacter == '>' || pCharacter == '[' ||
                pCharacter == ']' || pCharacter == '{' || pCharacter == '}' || pCharacter == '/' || pCharacter == '%';
        }

        static object readToken(byte[] pData, ref int pPosition)
        {
            while (pPosition < pData.Length)
            {
                if (isWhite(pData[pPosition]))
                {
                    pPosition++;
                }
                else if (pData[pPosition] == '%')
                {
                    while (pPosition < pData.Length && pData[pPosition] != '\n' && pData[pPosition] != '\r')
                    {
                        pPosition++;
                    }
                }
                else
                {
                    break;
                }
            }
            // Null means the end of the data. Every caller stops on it.
            if (pPosition >= pData.Length)
            {
                return null;
            }
            byte lCharacter = pData[pPosition];
            if (lCharacter == '(')
            {
                return readString(pData, ref pPosition);
            }
            // An array is returned so that the dictionary still counts as one operand. Returning
            // null would end the stream.
            if (lCharacter == '<' && pPosition + 1 < pData.Length && pData[pPosition + 1] == '<')
            {
                // a dictionary operand (marked content properties): skipped
                int lDepth = 0;
                while (pPosition < pData.Length)
                {
                    // Depth counts nested dictionaries. Strings are read through whole, so a ">>"
                    // inside one does not close the dictionary.
                    if (pData[pPosition] == '<' && pPosition + 1 < pData.Length && pData[pPosition + 1] == '<')
                    {
                        lDepth++;
                        pPosition += 2;
                    }
                    else if (pData[pPosition] == '>' && pPosition + 1 < pData.Length && pData[pPosition + 1] == '>')
                    {
                        lDepth--;
                        pPosition += 2;
                        if (lDepth == 0)
                        {
                            break;
                        }
                    }
                    else if (pData[pPosition] == '(')
                    {
                        readString(pData, ref pPosition);
                    }
                    else
                    {
                        pPosition++;
                    }
                }
                return new List<object>();
            }
            if (lCharacter == '<')
            {
                List<byte> lBytes = new List<byte>();
                int lNibble = -1;
                for (pPosition++; pPosition < pData.Length && pData[pPosition] != '>'; pPosition++)
                {
                    // Bytes that are not hex digits, such as whitespace, are passed over.
                    int lValue = Uri.IsHexDigit((char)pData[pPosition]) ? Convert.ToInt32(((char)pData[pPosition]).ToString(), 16) : -1;
                    if (lValue < 0)
                    {
                        continue;
                    }
                    if (lNibble < 0)
                    {
                        lNibble = lValue;
                    }
                    else
                    {
                        lBytes.Add((byte)(lNibble * 16 + lValue));
                        lNibble = -1;
                    }
                }
                // An odd number of digits pads the last one with 0, so "<7>" gives the byte 0x70.
                if (lNibble >= 0)
                {
                    lBytes.Add((byte)(lNibble * 16));
                }
                // This steps past the closing '>'.
                pPosition++;
                return lBytes.ToArray();
            }
            if (lCharacter == '[')
            {
                pPosition++;
                List<object> lArray = new List<object>();
                while (true)
                {
                    object lToken = readToken(pData, ref pPosition);
                    // A nested '[' recurses, so the first "]" reached here closes this array.
                    // Running out of data also ends it.
                    if (lToken == null || (lToken is Operator && ((Operator)lToken).mName == "]"))
                    {
                        return lArray;
                    }
                    lArray.Add(lToken);
                }
            }
            if (lCharacter == ']' || lCharacter == '{' || lCharacter == '}')
            {
                pPosition++;
                return new Operator { mName = ((char)lCharacter).ToString() };
            }
            int lStart = pPosition;
            // The first byte is taken unconditionally, which lets a '/' start a name even though
            // it is a delimiter.
            pPosition++;
            while (pPosition < pData.Length && !isWhite(pData[pPosition]) && !isDelimiter(pData[pPosition]))
            {
                pPosition++;
            }
            string lText = Encoding.ASCII.GetString(pData, lStart, pPosition - lStart);
            if (lCharacter == '/')
            {
                // Names keep their leading slash, as in "/F1". Resource lookups strip it with
                // Substring(1).
                return lText;
            }
            double lNumber;
            // Only a token starting like a number is parsed. Anything else, such as "re" or
            // "true", becomes an operator.
            if ((char.IsDigit((char)lCharacter) || lCharacter == '-' || lCharacter == '+' || lCharacter == '.') &&
                double.TryParse(lText, NumberStyles.Float, CultureInfo.InvariantCulture, out lNumber))
            {
                return lNumber;
            }
            return new Operator { mName = lText };
        }

        static byte[] readString(byte[] pData, ref int pPosition)
        {
            List<byte> lBytes = new List<byte>();
            int lDepth = 0;
            for (; pPosition < pData.Length; pPosition++)
            {
                byte lCharacter = pData[pPosition];
                // Depth keeps balanced inner parentheses as part of the text. Only the outermost
                // pair is dropped.
                if (lCharacter == '(')
                {
                    if (lDepth++ == 0)
                    {
                        continue;
                    }
                }
                else if (lCharacter == ')')
                {
                    if (--lDepth == 0)
                    {
                        pPosition++;
                        break;
                    }
                }
                else if (lCharacter == '\\' && pPosition + 1 < pData.Length)
                {
                    byte lEscaped = pData[++pPosition];
                    int lIndex = "nrtbf".IndexOf((char)lEscaped);
                    if (lIndex >= 0)
                    {
                        lBytes.Add((byte)"\n\r\t\b\f"[lIndex]);
                    }
                    else if (lEscaped >= '0' && lEscaped <= '7')
                    {
                        int lValue = 0;
                        int lDigits = 0;
                        // Up to three octal digits are read, so "\101" gives 65. A value over 255
                        // keeps only its low byte in the cast.
                        while (lDigits < 3 && pPosition < pData.Length && pData[pPosition] >= '0' && pData[pPosition] <= '7')
                        {
                            lValue = lValue * 8 + (pData[pPosition++] - '0');
                            lDigits++;
                        }
                        // This backs up onto the last digit, because the loop's increment moves
                        // past it.
                        pPosition--;
                        lBytes.Add((byte)lValue);
                    }
                    else if (lEscaped != '\n' && lEscaped != '\r')
                    {
                        lBytes.Add(lEscaped);
                    }
                    continue;
                }
                lBytes.Add(lCharacter);
            }
            return lBytes.ToArray();
        }

        static double number(List<object> pOperands, int pIndex)
        {
            // Operands are counted from the end: 1 is the last one. For "a b c d e f cm", index 6
            // is a. A missing or non-number operand reads as 0.
            int lIndex = pOperands.Count - pIndex;
            return lIndex >= 0 && lIndex < pOperands.Count && pOperands[lIndex] is double ? (double)pOperands[lIndex] : 0;
        }

        // runs one content stream; pDepth guards against forms that draw themselves
        void execute(byte[] pData, PDFNavigator pResources, int pDepth)
        {
            // Operands pile up until an operator arrives and are cleared after it, whether or not
            // the operator used them.
            List<object> lOperands = new List<object>();
            int lPosition = 0;
            while (true)
            {
                object lToken = readToken(pData, ref lPosition);
                if (lToken == null)
                {
                    break;
                }
                Operator lOperator = lToken as Operator;
                if (lOperator == null)
                {
                    lOperands.Add(lToken);
                    continue;
                }
                // Inline image data is binary and cannot be tokenized. The scan looks for
                // whitespace followed by "EI", and the += 3 moves past them.
                if (lOperator.mName == "BI")
                {
                    // inline image: skipped up to EI
                    while (lPosition + 2 < pData.Length && !(isWhite(pData[lPosition]) && pData[lPosition + 1] == 'E' && pData[lPosition + 2] == 'I'))
                    {
                        lPosition++;
                    }
                    lPosition += 3;
                }
                else
                {
                    apply(lOperator.mName, lOperands, pResources, pDepth);
                }
                lOperands.Clear();
            }
        }

        void apply(string pOperator, List<object> pOperands, PDFNavigator pResources, int pDepth)
        {
            // Every operator starting with 'T', plus BT, ' and ", keeps the current glyph run
            // open. Any other operator draws the run first, because flushText takes the fill
            // colour and state in effect when it is called. A colour change or path must not reach
            // text shown before it.
            if (pOperator != "Tj" && pOperator != "TJ" && pOperator != "'" && pOperator != "\"" && pOperator[0] != 'T' && pOperator != "BT")
            {
                flushText();
            }
            switch (pOperator)
            {
                case "q":
                    mStates.Push(mState.clone());
                    mBackend.saveState();
                    break;
                case "Q":
                    restoreState();
                    break;
                case "cm":
                    NAMatrix lMatrix = new NAMatrix();
                    lMatrix.init(number(pOperands, 6), number(pOperands, 5), number(pOperands, 4), number(pOperands, 3), number(pOperands, 2), number(pOperands, 1));
                    // The new matrix is multiplied in front of the CTM, so it acts first on user
                    // coordinates, in PDF's row-vector order.
                    mState.mCTM = NAMatrix.multiply(lMatrix, mState.mCTM);
                    break;
                case "m":
                    moveTo(number(pOperands, 2), number(pOperands, 1));
                    break;
                case "l":
                    lineTo(number(pOperands, 2), number(pOperands, 1));
                    break;
                case "c":
                    curveTo(number(pOperands, 6), number(pOperands, 5), number(pOperands, 4), number(pOperands, 3), number(pOperands, 2), number(pOperands, 1));
                    break;
                case "v":
                    // For "v", the first control point is the current point.
                    curveTo(mCurrentX, mCurrentY, number(pOperands, 4), number(pOperands, 3), number(pOperands, 2), number(pOperands, 1));
                    break;
                case "y":
                    // For "y", the second control point is the end point.
                    curveTo(number(pOperands, 4), number(pOperands, 3), number(pOperands, 2), number(pOperands, 1), number(pOperands, 2), number(pOperands, 1));
                    break;
                case "h":
                    closePath();
                    break;
                case "re":
                    double lX = number(pOperands, 4), lY = number(pOperands, 3), lWidth = number(pOperands, 2), lHeight = number(pOperands, 1);
                    moveTo(lX, lY);
                    lineTo(lX + lWidth, lY);
                    lineTo(lX + lWidth, lY + lHeight);
                    lineTo(lX, lY + lHeight);
                    closePath();
                    break;
                case "W":
                case "W*":
                    // The clip is only recorded here. paintPath applies it after the painting
                    // operator that follows, so that paint is not clipped by it.
                    mPendingClip = true;
                    break;
                case "f":
                case "F":
                case "f*":
                    paintPath(true, false, pOperator == "f*");
                    break;
                case "S":
                    paintPath(false, true, false);
                    break;
                case "s":
                    closePath();
                    paintPath(false, true, false);
                    break;
                case "B":
                case "B*":
                    paintPath(true, true, pOperator == "B*");
                    break;
                case "b":
                case "b*":
                    closePath();
                    paintPath(true, true, pOperator == "b*");
                    break;
                case "n":
                    paintPath(false, false, false);
                    break;
                case "g":
                case "G":
                case "rg":
                case "RG":
                case "k":
                case "K":
                case "sc":
                case "SC":
                case "scn":
                case "SCN":
                    // Upper-case operators (G, RG, K, SC, SCN) set the stroke colour, and
                    // lower-case ones set the fill.
                    setColor(pOperands, char.IsUpper(pOperator[0]));
                    break;
                case "w":
                    mState.mLineWidth = number(pOperands, 1);
                    break;
                case "gs":
                    setExtGState(pOperands, pResources);
                    break;
                case "BT":
                    mTextMatrix = new NAMatrix();
                    mTextLineMatrix = new NAMatrix();
                    break;
                case "ET":
                    flushText();
                    break;
                case "Tf":
                    // The font name is the second-to-last operand and the size is the last.
                    mState.mFont = pOperands.Count >= 2 ? getFont(pOperands[pOperands.Count - 2] as string, pResources) : null;
                    mState.mFontSize = number(pOperands, 1);
                    break;
                case "Tc":
                    mState.mCharSpacing = number(pOperands, 1);
                    break;
                case "Tw":
                    mState.mWordSpacing = number(pOperands, 1);
                    break;
                case "Tz":
                    // Tz is given in percent, so 100 is stored as 1.
                    mState.mHorizontalScaling = number(pOperands, 1) / 100.0;
                    break;
                case "TL":
                    mState.mLeading = number(pOperands, 1);
                    break;
                case "Ts":
                    mState.mRise = number(pOperands, 1);
                    break;
                case "Tr":
                    mState.mRenderingMode = (int)number(pOperands, 1);
                    break;
                case "Td":
                    nextLine(number(pOperands, 2), number(pOperands, 1));
                    break;
                case "TD":
                    // TD also sets the leading to -ty. "0 -14 TD" gives a leading of 14.
                    mState.mLeading = -number(pOperands, 1);
                    nextLine(number(pOperands, 2), number(pOperands, 1));
                    break;
                case "T*":
                    nextLine(0, -mState.mLeading);
                    break;
                case "Tm":
                    mTextMatrix.init(number(pOperands, 6), number(pOperands, 5), number(pOperands, 4), number(pOperands, 3), number(pOperands, 2), number(pOperands, 1));
                    mTextLineMatrix.initWithMatrix(mTextMatrix);
                    break;
                case "Tj":
                    showText(pOperands.Count > 0 ? pOperands[pOperands.Count - 1] as byte[] : null);
                    break;
                case "'":
                    nextLine(0, -mState.mLeading);
                    showText(pOperands.Count > 0 ? pOperands[pOperands.Count - 1] as byte[] : null);
                    break;
                case "\"":
                    mState.mWordSpacing = number(pOperands, 3);
                    mState.mCharSpacing = number(pOperands, 2);
                    nextLine(0, -mState.mLeading);
                    showText(pOperands.Count > 0 ? pOperands[pOperands.Count - 1] as byte[] : null);
                    break;
                case "TJ":
                    List<object> lItems = pOperands.Count > 0 ? pOperands[pOperands.Count - 1] as List<object> : null;
                    foreach (object lItem in lItems ?? new List<object>())
                    {
                        if (lItem is double)
                        {
                            // An adjustment is in thousandths of text space and moves left for
                            // positive values. With -250, size 12 and scaling 1, the text moves
                            // right by 3.
                            translateText(-(double)lItem / 1000.0 * mState.mFontSize * mState.mHorizontalScaling, 0);
                        }
                        else
                        {
                            showText(lItem as byte[]);
                        }
                    }
                    break;
                case "Do":
                    // Forms more than 8 levels deep are not drawn, so a form that draws itself
                    // ends.
                    if (pOperands.Count > 0 && pDepth < 8)
                    {
                        drawXObject(pOperands[pOperands.Count - 1] as string, pResources, pDepth);
                    }
                    break;
            }
        }

        void restoreState()
        {
            // A "Q" with no matching "q" is ignored, so it never restores a backend state this
            // renderer did not save.
            if (mStates.Count == 0)
            {
                return;
            }
            mState = mStates.Pop();
            mBackend.restoreState();
        }

        // paths go to the backend in its page space

        void transformPoint(double pX, double pY, out double pDeviceX, out double pDeviceY)
        {
            pDeviceX = pX;
            pDeviceY = pY;
            mState.mCTM.transformPoint(ref pDeviceX, ref pDeviceY);
        }

        void moveTo(double pX, double pY)
        {
            // Only the first "m" of a path starts a new one. Later moves add subpaths to it.
            if (mPathIsEmpty)
            {
                mBackend.newPath();
            }
            double lX, lY;
            transformPoint(pX, pY, out lX, out lY);
            mBackend.moveTo(lX, lY);
            mPathIsEmpty = false;
            // Points are kept in user space, untransformed, because "v" and closePath pass them
            // through the CTM again.
            mStartX = mCurrentX = pX;
            mStartY = mCurrentY = pY;
        }

        void lineTo(double pX, double pY)
        {
            double lX, lY;
            transformPoint(pX, pY, out lX, out lY);
            mBackend.lineTo(lX, lY);
            mCurrentX = pX;
            mCurrentY = pY;
        }

        void curveTo(double pX1, double pY1, double pX2, double pY2, double pX3, double pY3)
        {
            double lX1, lY1, lX2, lY2, lX3, lY3;
            transformPoint(pX1, pY1, out lX1, out lY1);
            transformPoint(pX2, pY2, out lX2, out lY2);
            transformPoint(pX3, pY3, out lX3, out lY3);
            mBackend.curveTo(lX1, lY1, lX2, lY2, lX3, lY3);
            mCurrentX = pX3;
            mCurrentY = pY3;
        }

        void closePath()
        {
            if (mPathIsEmpty)
            {
                return;
            }
            // An explicit line back to the start comes before closing. Closing an empty path does
            // nothing.
            lineTo(mStartX, mStartY);
            mBackend.closePath();
        }

        void paintPath(bool pFill, bool pStroke, bool pEvenOdd)
        {
            if (!mPathIsEmpty)
            {
                // Filling and stroking preserve the path so that a pending clip can still use it.
                // The path is dropped at the end in every case, even when nothing was painted.
                mBackend.setFillRule(pEvenOdd ? ZeroWindingRuleType.eZeroWindingEvenOdd : ZeroWindingRuleType.eZeroWindingNonZero);
                if (pFill)
                {
                    mBackend.setFillColor(mState.mFill);
                    mBackend.fillPreserve();
                }
                if (pStroke)
                {
                    // the width on the backend's page; 0 (the thinnest line) as one unit there
                    double lScale = Math.Sqrt(Math.Abs(mState.mCTM.mM11 * mState.mCTM.mM22 - mState.mCTM.mM12 * mState.mCTM.mM21));
                    mBackend.setLineWidth(mState.mLineWidth > 0 ? mState.mLineWidth * lScale : 1);
                    mBackend.setStrokeColor(mState.mStroke);
                    mBackend.strokePreserve(false);
                }
                if (mPendingClip)
                {
                    mBackend.doClip();
                }
            }
            mBackend.newPath();
            mPathIsEmpty = true;
            mPendingClip = false;
        }

        // colours: gray, RGB or CMYK by the number of operands; patterns are not drawn

        void setColor(List<object> pOperands, bool pStroke)
        {
            List<double> lValues = new List<double>();
            foreach (object lOperand in pOperands)
            {
                if (lOperand is double)
                {
                    lValues.Add((double)lOperand);
                }
            }
            doubleColor lColor = pStroke ? mState.mStroke : mState.mFill;
            lColor.isCMYK = false;
            // Two numbers are taken as gray, from the first.
            if (lValues.Count == 1 || lValues.Count == 2)
            {
                lColor.red = lColor.green = lColor.blue = lValues[0];
            }
            else if (lValues.Count == 3)
            {
                lColor.red = lValues[0];
                lColor.green = lValues[1];
                lColor.blue = lValues[2];
            }
            else if (lValues.Count >= 4)
            {
                lColor.cyan = lValues[0];
                lColor.magenta = lValues[1];
                lColor.yellow = lValues[2];
                lColor.black = lValues[3];
                // CMYK is kept and also turned into RGB as (1 - c)(1 - k). For example, c = 0 with
                // k = 0.5 gives red 0.5.
                lColor.red = (1 - lValues[0]) * (1 - lValues[3]);
                lColor.green = (1 - lValues[1]) * (1 - lValues[3]);
                lColor.blue = (1 - lValues[2]) * (1 - lValues[3]);
            }
            // lColor is a copy of the state's colour, so it is stored back. mFill.alpha set
            // through a default field on a new state shows doubleColor is a value type.
            if (pStroke)
            {
                mState.mStroke = lColor;
            }
            else
            {
                mState.mFill = lColor;
            }
        }

        void setExtGState(List<object> pOperands, PDFNavigator pResources)
        {
            PDFNavigator lStates, lState, lValue;
            string lName = pOperands.Count > 0 ? pOperands[pOperands.Count - 1] as string : null;
            if (lName == null || !getValue(pResources, "ExtGState", out lStates) || !getValue(lStates, lName.Substring(1), out lState))
            {
                return;
            }
            // Of the graphics state parameters, only the fill (ca) and stroke (CA) alpha are read.
            if (getValue(lState, "ca", out lValue))
            {
                mState.mFill.alpha = lValue.asNumber();
            }
            if (getValue(lState, "CA", out lValue))
            {
                mState.mStroke.alpha = lValue.asNumber();
            }
        }

        void drawXObject(string pName, PDFNavigator pResources, int pDepth)
        {
            PDFNavigator lObjects, lObject, lSubtype, lValue;
            if (pName == null || !getValue(pResources, "XObject", out lObjects) || !getValue(lObjects, pName.Substring(1), out lObject) ||
                !getValue(lObject, "Subtype", out lSubtype))
            {
                return;
            }
            if (lSubtype.asString().Trim() == "/Image")
            {
                drawImage(lObject);
                return;
            }
            if (lSubtype.asString().Trim() != "/Form")
            {
                return;
            }
            mStates.Push(mState.clone());
            mBackend.saveState();
            if (getValue(lObject, "Matrix", out lValue))
            {
                NAPMatrix lMatrix = new NAPMatrix(lValue);
                NAMatrix lFormMatrix = new NAMatrix();
                lFormMatrix.init(lMatrix.geta(), lMatrix.getb(), lMatrix.getc(), lMatrix.getd(), lMatrix.gete(), lMatrix.getf());
                mState.mCTM = NAMatrix.multiply(lFormMatrix, mState.mCTM);
            }
            PDFNavigator lResources;
            // A form without its own resources uses those of the content that draws it.
            if (!getValue(lObject, "Resources", out lResources))
            {
                lResources = pResources;
            }
            execute(getStreamData(lObject), lResources, pDepth + 1);
            // Text shown inside the form is drawn before its state is undone.
            flushText();
            restoreState();
        }

        /// <summary>
        /// An image of 8-bit gray, RGB or CMYK samples (with its soft mask), or a JPEG, goes to the
        /// backend as an image file filling the unit square of the image space.
        /// </summary>
        void drawImage(PDFNavigator pImage)
        {
            // The temporary file is deleted in the finally block, also when the image is not read
            // or the backend throws.
            string lFile = System.IO.Path.GetTempFileName();
            try
            {
                Image.Format lFormat;
                if (!writeImageFile(pImage, lFile, out lFormat))
                {
                    return;
                }
                NAImageDotNet lImage = new NAImageDotNet(lFile, true, lFormat);
                bool lGray = lImage.getColorType() == Image.ColorType.GRAY;
                PixelFormat lPixelFormat = lGray ? PixelFormat.FORMAT_A8 :
                    lImage.getColorType() == Image.ColorType.RGB ? PixelFormat.FORMAT_RGB24 : PixelFormat.FORMAT_ARGB32;
                uint lImageID = mBackend.createImage(lImage, lImage.getStride(), lImage.getImageBuffer(), lPixelFormat);
                // The size in 1/96 inch follows the file's resolution, and 96 dpi is assumed when
                // it has none.
                double lWidth = lImage.getWidthInPixels() * 96.0 / (lImage.getXResolution() > 0 ? lImage.getXResolution() : 96.0);
                double lHeight = lImage.getHeightInPixels() * 96.0 / (lImage.getYResolution() > 0 ? lImage.getYResolution() : 96.0);
                uint lPattern = mBackend.createPatternFromImage(lImage, new doubleRect(0, 0, lWidth, lHeight), new doubleRect(0, 0, 1, 1), 0, lImageID);
                // the brush's unit square, y down from the image's top, onto the image space
                NAMatrix lFlip = new NAMatrix();
                // Image rows run top-down while image space runs y up, so (u, v) maps to (u, 1 -
                // v) before the CTM.
                lFlip.init(1, 0, 0, -1, 0, 1);
                lPattern = mBackend.patternSetMatrix(lPattern, NAMatrix.multiply(lFlip, mState.mCTM));
                // The backend state is saved so that the image pattern does not remain as the fill
                // for later paths.
                mBackend.saveState();
                mBackend.setFillPattern(lPattern);
                moveTo(0, 0);
                lineTo(1, 0);
                lineTo(1, 1);
                lineTo(0, 1);
                closePath();
                mBackend.setFillRule(ZeroWindingRuleType.eZeroWindingNonZero);
                mBackend.fillPreserve();
                mBackend.newPath();
                // The square was begun by moveTo, which marked the path as started. It is emptied
                // here.
                mPathIsEmpty = true;
                mBackend.restoreState();
            }
            finally
            {
                System.IO.File.Delete(lFile);
            }
        }

        // a JPEG as it is, other images as PNG; false for what is not read (other depths, colour spaces)
        static bool writeImageFile(PDFNavigator pImage, string pFile, out Image.Format pFormat)
        {
            pFormat = Image.Format.png;
            PDFNavigator lValue;
            byte[] lData = getStreamData(pImage);
            if (getValue(pImage, "Filter", out lValue) && lValue.asString().Contains("DCTDecode"))
            {
                pFormat = Image.Format.jpeg;
                System.IO.File.WriteAllBytes(pFile, lData);
                return true;
            }
            int lWidth = getValue(pImage, "Width", out lValue) ? lValue.asInt32() : 0;
            int lHeight = getValue(pImage, "Height", out lValue) ? lValue.asInt32() : 0;
            int lBits = getValue(pImage, "BitsPerComponent", out lValue) ? lValue.asInt32() : 8;
            string lSpace = getValue(pImage, "ColorSpace", out lValue) ? lValue.asString() : "";
            int lComponents = lSpace.Contains("RGB") ? 3 : lSpace.Contains("CMYK") ? 4 : lSpace.Contains("Gray") ? 1 : 0;
            // Data shorter than one byte per component per pixel is not read at all.
            if (lWidth <= 0 || lHeight <= 0 || lBits != 8 || lComponents == 0 || lData.Length < lWidth * lHeight * lComponents)
            {
                return false;
            }
            byte[] lAlpha = null;
            PDFNavigator lMask;
            if (getValue(pImage, "SMask", out lMask))
            {
                lAlpha = getStreamData(lMask);
                // A soft mask gives the alpha only when it has at least one byte per pixel.
                // Otherwise the image is opaque.
                if (lAlpha.Length < lWidth * lHeight)
                {
                    lAlpha = null;
                }
            }
            using (var lBitmap = new System.Drawing.Bitmap(lWidth, lHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                var lRectangle = new System.Drawing.Rectangle(0, 0, lWidth, lHeight);
                var lLocked = lBitmap.LockBits(lRectangle, System.Drawing.Imaging.ImageLockMode.WriteOnly, lBitmap.PixelFormat);
                byte[] lPixels = new byte[lLocked.Stride * lHeight];
                for (int lPixel = 0; lPixel < lWidth * lHeight; lPixel++)
                {
                    int lSource = lPixel * lComponents;
                    // Rows are placed by the bitmap's stride, which can exceed width × 4. Each
                    // pixel takes 4 bytes.
                    int lTarget = lPixel / lWidth * lLocked.Stride + lPixel % lWidth * 4;
                    for (int c = 0; c < 3; c++)
                    {
                        // Format32bppArgb stores each pixel as B, G, R, A, so index c = 0 takes
                        // the third source component. Gray repeats its one value.
                        int lValueC = lComponents == 1 ? lData[lSource] : lData[lSource + 2 - c];
                        if (lComponents == 4)
                        {
                            // For CMYK, each channel is (255 - colour) × (255 - K) / 255. Y = 0
                            // with K = 128 gives blue 255 × 127 / 255 = 127.
                            lValueC = (255 - lData[lSource + 2 - c]) * (255 - lData[lSource + 3]) / 255;
                        }
                        lPixels[lTarget + c] = (byte)lValueC;
                    }
                    lPixels[lTarget + 3] = lAlpha != null ? lAlpha[lPixel] : (byte)255;
                }
                System.Runtime.InteropServices.Marshal.Copy(lPixels, 0, lLocked.Scan0, lPixels.Length);
                lBitmap.UnlockBits(lLocked);
                lBitmap.Save(pFile, System.Drawing.Imaging.ImageFormat.Png);
            }
            return true;
        }

        // text

        void nextLine(double pX, double pY)
        {
            NAMatrix lTranslation = new NAMatrix();
            lTranslation.init(1, 0, 0, 1, pX, pY);
            // The line matrix moves and the text matrix restarts from it, so Td measures from the
            // start of the line, not the end of the text.
            mTextLineMatrix = NAMatrix.multiply(lTranslation, mTextLineMatrix);
            mTextMatrix.initWithMatrix(mTextLineMatrix);
        }

        void translateText(double pX, double pY)
        {
            NAMatrix lTranslation = new NAMatrix();
            lTranslation.init(1, 0, 0, 1, pX, pY);
            mTextMatrix = NAMatrix.multiply(lTranslation, mTextMatrix);
        }

        /// <summary>
        /// Decodes the string's codes, adds their Unicode to the current run (a new run when the
        /// text moved off the run's baseline or font) and advances the text matrix.
        /// </summary>
        void showText(byte[] pText)
        {
            FontInfo lFont = mState.mFont;
            if (pText == null || lFont == null)
            {
                return;
            }
            int lStep = lFont.mTwoByte ? 2 : 1;
            // Two-byte fonts read big-endian codes, so 0x01 0x23 is 291. A trailing odd byte is
            // ignored.
            for (int i = 0; i + lStep <= pText.Length; i += lStep)
            {
                int lCode = lFont.mTwoByte ? pText[i] * 256 + pText[i + 1] : pText[i];
                // the glyph's origin on the backend's page
                NAMatrix lRendering = NAMatrix.multiply(mTextMatrix, mState.mCTM);
                double lX = 0, lY = mState.mRise;
                lRendering.transformPoint(ref lX, ref lY);
                // The glyph size on the page is the font size times the text rendering matrix's
                // average scale.
                double lSize = mState.mFontSize * Math.Sqrt(Math.Abs(lRendering.mM11 * lRendering.mM22 - lRendering.mM12 * lRendering.mM21));
                string lUnicode;
                if (!lFont.mUnicode.TryGetValue(lCode, out lUnicode))
                {
                    // Without a ToUnicode entry, a one-byte code is taken as the character of that
                    // value. A two-byte code gives nothing and is not drawn.
                    lUnicode = lFont.mTwoByte ? "" : ((char)lCode).ToString();
                }
                double lWidth;
                if (!lFont.mWidths.TryGetValue(lCode, out lWidth))
                {
                    lWidth = lFont.mDefaultWidth;
                }
                // With width 500, size 10, no spacing and scaling 1, the advance is 5. Word
                // spacing applies only to the one-byte code 32.
                double lAdvance = (lWidth / 1000.0 * mState.mFontSize + mState.mCharSpacing + (lStep == 1 && lCode == 32 ? mState.mWordSpacing : 0)) *
                    mState.mHorizontalScaling;
                // Invisible text (mode 3), a font without a program and codes without text only
                // advance the text matrix.
                if (mState.mRenderingMode != 3 && lFont.mFont != null && lUnicode != "")
                {
                    // A new run starts on a change of font, size or baseline, or when the glyph is
                    // more than 0.2 of the size away from where the run would continue. Smaller
                    // gaps, such as kerning, stay in the run.
                    if (mRun.Length == 0 || mRunFont != lFont || Math.Abs(mRunSize - lSize) > 0.01 || Math.Abs(mRunY - lY) > 0.01 ||
                        Math.Abs(mRunNextX - lX) > lSize * 0.2)
                    {
                        flushText();
                        mRunFont = lFont;
                        mRunSize = lSize;
                        mRunX = lX;
                        mRunY = lY;
                    }
                    mRun.Append(lUnicode);
                    double lEndX = lAdvance, lEndY = mState.mRise;
                    lRendering.transformPoint(ref lEndX, ref lEndY);
                    // The expected start of the next glyph, used by the test above.
                    mRunNextX = lEndX;
                }
                translateText(lAdvance, 0);
            }
        }

        void flushText()
        {
            if (mRun.Length == 0)
            {
                return;
            }
            mBackend.newPath();
            mBackend.moveTo(mRunX, mRunY);
            mBackend.newPath();
            mBackend.setFontFace(mRunFont.mFont, mRunSize);
            mBackend.setFillColor(mState.mFill);
            // The run is drawn as one string from its first origin. The glyph positions inside it
            // come from the backend's layout of the font.
            mBackend.showGlyphs(new NVector<glyphType>(), mRun.ToString(), false);
            mRun.Clear();
        }

        /// <summary>
        /// The font named in the resources, read once: its TrueType program (from its descendant
        /// font for a Type0 font), widths and ToUnicode map.
        /// </summary>
        FontInfo getFont(string pName, PDFNavigator pResources)
        {
            PDFNavigator lFonts, lFontObject;
            if (pName == null || !getValue(pResources, "Font", out lFonts) || !getValue(lFonts, pName.Substring(1), out lFontObject))
            {
                return null;
            }
            FontInfo lFont;
            // Every font with identifier 0 shares that key, so such a font is never taken from the
            // cache and is read again each time.
            if (mFonts.TryGetValue(lFontObject.mObjectIdentifier, out lFont) && lFontObject.mObjectIdentifier != 0)
            {
                return lFont;
            }
            lFont = new FontInfo();
            PDFNavigator lValue, lDescriptor = null, lWidthSource = lFontObject;
            lFont.mTwoByte = getValue(lFontObject, "Subtype", out lValue) && lValue.asString().Trim() == "/Type0";
            if (lFont.mTwoByte && getValue(lFontObject, "DescendantFonts", out lValue))
            {
                PDFArray lDescendants = new PDFArray();
                lDescendants.initialize(lValue);
                PDFNavigator lItem;
                if (lDescendants.getItem(0, out lItem))
                {
                    // For a Type0 font, the widths and font descriptor come from its first
                    // descendant.
                    lWidthSource = resolve(lItem);
                }
                if (getValue(lWidthSource, "DW", out lValue))
                {
                    lFont.mDefaultWidth = lValue.asNumber();
                }
                if (getValue(lWidthSource, "W", out lValue))
                {
                    // W is re-tokenized from its text form by readToken.
                    readCIDWidths(lValue.asString(), lFont);
                }
            }
            else if (getValue(lFontObject, "Widths", out lValue))
            {
                PDFNavigator lFirst;
                // Widths start at FirstChar. With FirstChar 32, the first width belongs to code
                // 32.
                int lFirstChar = getValue(lFontObject, "FirstChar", out lFirst) ? lFirst.asInt32() : 0;
                int lPosition = 0;
                byte[] lText = Encoding.ASCII.GetBytes(lValue.asString());
                List<object> lWidths = readToken(lText, ref lPosition) as List<object>;
                for (int i = 0; lWidths != null && i < lWidths.Count; i++)
                {
                    lFont.mWidths[lFirstChar + i] = lWidths[i] is double ? (double)lWidths[i] : 0;
                }
            }
            getValue(lWidthSource, "FontDescriptor", out lDescriptor);
            PDFNavigator lProgram;
            byte[] lData = null;
            // Only TrueType (FontFile2) or OpenType (FontFile3) programs are used. Any other font
            // falls back to a system font found by BaseFont.
            if (getValue(lDescriptor, "FontFile2", out lProgram) ||
                getValue(lDescriptor, "FontFile3", out lProgram) && getValue(lProgram, "Subtype", out lValue) && lValue.asString().Trim() == "/OpenType")
            {
                lData = getStreamData(lProgram);
            }
            else if (getValue(lFontObject, "BaseFont", out lValue))
            {
                lData = findSystemFont(lValue.asString());
            }
            // A font left without data keeps mFont null. showText then advances over its text
            // without drawing it.
            if (lData != null)
            {
                lFont.mFont = new NAXFontFile(lData, (uint)lData.Length, (uint)lFontObject.mObjectIdentifier);
            }
            if (getValue(lFontObject, "ToUnicode", out lValue))
            {
                readToUnicode(getStreamData(lValue), lFont);
            }
            mFonts[lFontObject.mObjectIdentifier] = lFont;
            return lFont;
        }

        /// <summary>
        /// A font that is not embedded (as the standard Helvetica, Times and Courier) is drawn with
        /// the nearest TrueType font of the system: the Windows font of that family, else a Liberation
        /// or DejaVu font. null when none is found.
        /// </summary>
        static byte[] findSystemFont(string pBaseFont)
        {
            string lName = pBaseFont.ToLowerInvariant();
            // && binds tighter than ||, so the serif list is for "times" or for "serif" without
            // "sans". "/Helvetica-Bold" falls through to the sans list. Weight and style are not
            // matched.
            string[] lCandidates = lName.Contains("courier") || lName.Contains("mono") ?
                new[] { "cour.ttf", "LiberationMono-Regular.ttf", "DejaVuSansMono.ttf" } :
                lName.Contains("times") || lName.Contains("serif") && !lName.Contains("sans") ?
                new[] { "times.ttf", "LiberationSerif-Regular.ttf", "DejaVuSerif.ttf" } :
                new[] { "arial.ttf", "LiberationSans-Regular.ttf", "DejaVuSans.ttf" };
            foreach (string lFolder in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" })
            {
                // GetFolderPath gives an empty string where the platform has no fonts folder.
                if (lFolder == "" || !System.IO.Directory.Exists(lFolder))
                {
                    continue;
                }
                foreach (string lCandidate in lCandidates)
                {
                    // Subfolders are searched too. The first candidate found wins, in list order,
                    // and the Windows folder comes first.
                    string[] lFiles = System.IO.Directory.GetFiles(lFolder, lCandidate, System.IO.SearchOption.AllDirectories);
                    if (lFiles.Length > 0)
                    {
                        return System.IO.File.ReadAllBytes(lFiles[0]);
                    }
                }
            }
            return null;
        }

        // W array: "c [w1 w2 ...]" or "cFirst cLast w"
        static void readCIDWidths(string pText, FontInfo pFont)
        {
            int lPosition = 0;
            List<object> lItems = readToken(Encoding.ASCII.GetBytes(pText), ref lPosition) as List<object>;
            // For "[1 [500 600] 10 20 1000]", codes 1 and 2 get 500 and 600, and codes 10 through
            // 20 get 1000. An incomplete entry at the end stops reading.
            for (int i = 0; lItems != null && i + 1 < lItems.Count;)
            {
                int lFirst = lItems[i] is double ? (int)(double)lItems[i] : 0;
                List<object> lList = lItems[i + 1] as List<object>;
                if (lList != null)
                {
                    for (int j = 0; j < lList.Count; j++)
                    {
                        pFont.mWidths[lFirst + j] = lList[j] is double ? (double)lList[j] : 0;
                    }
                    i += 2;
                }
                else if (i + 2 < lItems.Count)
                {
                    int lLast = lItems[i + 1] is double ? (int)(double)lItems[i + 1] : lFirst;
                    // A range covers at most 65536 codes.
                    for (int lCode = lFirst; lCode <= lLast && lCode - lFirst < 65536; lCode++)
                    {
                        pFont.mWidths[lCode] = lItems[i + 2] is double ? (double)lItems[i + 2] : 0;
                    }
                    i += 3;
                }
                else
                {
                    break;
                }
            }
        }

        // bfchar and bfrange entries of a ToUnicode CMap
        static void readToUnicode(byte[] pData, FontInfo pFont)
        {
            List<object> lTokens = new List<object>();
            int lPosition = 0;
            object lToken;
            while ((lToken = readToken(pData, ref lPosition)) != null)
            {
                lTokens.Add(lToken);
            }
            string lSection = "";
            for (int i = 0; i < lTokens.Count; i++)
            {
                Operator lOperator = lTokens[i] as Operator;
                if (lOperator != null)
                {
                    // The last operator decides the section. The entry counts before beginbfchar
                    // and beginbfrange are numbers and are passed over.
                    lSection = lOperator.mName;
                    continue;
                }
                if (lSection == "beginbfchar" && i + 1 < lTokens.Count && lTokens[i] is byte[] && lTokens[i + 1] is byte[])
                {
                    // For a bfchar pair such as <0003> <0041>, code 3 maps to "A". The destination
                    // is UTF-16BE, so it can hold several characters or surrogate pairs.
                    pFont.mUnicode[code((byte[])lTokens[i])] = Encoding.BigEndianUnicode.GetString((byte[])lTokens[i + 1]);
                    i++;
                }
                else if (lSection == "beginbfrange" && i + 2 < lTokens.Count && lTokens[i] is byte[] && lTokens[i + 1] is byte[])
                {
                    int lLow = code((byte[])lTokens[i]), lHigh = code((byte[])lTokens[i + 1]);
                    byte[] lDestination = lTokens[i + 2] as byte[];
                    List<object> lList = lTokens[i + 2] as List<object>;
                    for (int lCode = lLow; lCode <= lHigh && lCode - lLow < 65536; lCode++)
                    {
                        if (lDestination != null && lDestination.Length >= 2)
                        {
                            byte[] lValue = (byte[])lDestination.Clone();
                            // A string destination increases its last two bytes per code. <0010>
                            // <0012> <0041> maps 0x10, 0x11 and 0x12 to "A", "B" and "C".
                            int lLast = lValue[lValue.Length - 2] * 256 + lValue[lValue.Length - 1] + lCode - lLow;
                            lValue[lValue.Length - 2] = (byte)(lLast >> 8);
                            lValue[lValue.Length - 1] = (byte)lLast;
                            pFont.mUnicode[lCode] = Encoding.BigEndianUnicode.GetString(lValue);
                        }
                        else if (lList != null && lCode - lLow < lList.Count && lList[lCode - lLow] is byte[])
                        {
                            pFont.mUnicode[lCode] = Encoding.BigEndianUnicode.GetString((byte[])lList[lCode - lLow]);
                        }
                    }
                    i += 2;
                }
            }
        }

        /// <summary>
        /// Bytes are read big-endian, so &lt;01 23&gt; gives 291.
        /// </summary>
        static int code(byte[] pBytes)
        {
            int lCode = 0;
            foreach (byte lByte in pBytes)
            {
                lCode = lCode * 256 + lByte;
            }
            return lCode;
        }
    }
}
