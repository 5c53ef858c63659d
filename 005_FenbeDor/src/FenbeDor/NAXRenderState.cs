/*
 * Holds the drawing state kept while rendering: path and data strings, the current and text
 * transforms, colour spaces, stroke and fill commands, colour, canvas, font size and name, and a
 * fill pattern. initialize resets part of it, and clone makes a copy for a nested level.
 * NAVDocumentContentCollector, a separate visitor, concatenates the Unicode text of each Glyphs
 * element it visits.
 */
namespace FenbeDor;

using NCommon;



class NAXXPSRenderState
{
    public string mData = "";
    public string mPath = "";
    public NAMatrix mCTM = new NAMatrix();
    public NAMatrix mTextCTM = new NAMatrix();
    public string mStrokingColorSpace = "";
    public string mFillColorSpace = "";
    public string mStrokingCommand = "";
    public string mFillCommand = "";
    public doubleColor mColor;
    public NAXCanvas mCanvas = new NAXCanvas();
    public double mFontSize;
    public string mNormalizedFontName = "";
    public uint mFillPattern;
    public string mName = "";

    public void initialize()
    {
        // Sets DeviceGray for both colour spaces, zero RGB and CMY, black and alpha 1, and font
        // size 1. mPath, the two matrices, the commands, mCanvas and mName are left unchanged.
        mData = "";
        mStrokingColorSpace = "DeviceGray";
        mFillColorSpace = "DeviceGray";
        mColor.red = 0;
        mColor.green = 0;
        mColor.blue = 0;
        mColor.cyan = 0;
        mColor.yellow = 0;
        mColor.magenta = 0;
        mColor.black = 1.0;
        mColor.alpha = 1.0;
        mColor.isCMYK = false;
        mFillPattern = 0;
        mFontSize = 1.0;
    }

    public NAXXPSRenderState clone()
    {
        NAXXPSRenderState vState = new NAXXPSRenderState();
        vState.mData = mData;
        vState.mPath = mPath;
        // The clone keeps its own NAMatrix instances, filled through initWithMatrix, and does not
        // share this state's matrix objects.
        vState.mCTM.initWithMatrix(mCTM);
        vState.mTextCTM.initWithMatrix(mTextCTM);
        vState.mStrokingColorSpace = mStrokingColorSpace;
        vState.mFillColorSpace = mFillColorSpace;
        vState.mStrokingCommand = mStrokingCommand;
        vState.mFillCommand = mFillCommand;
        vState.mFillPattern = mFillPattern;
        vState.mColor  = mColor;
        // mCanvas is assigned by reference and is shared with the parent state;
        // mName is not copied.
        vState.mCanvas = mCanvas;
        vState.mFontSize = mFontSize;
        vState.mNormalizedFontName = mNormalizedFontName;

        return vState;
    }
}


class NAVDocumentContentCollector : NAXVisitor
{
    public string mCollectedString;

    public NAVDocumentContentCollector() : base(null)
    {}

   ~NAVDocumentContentCollector()
    {}

    public override bool visit(NAXGlyphs pObject)
    {
        if (pObject.hasUnicodeString()) {
            // Strings are appended in visit order with no separator. Returning true lets the
            // traversal continue into children.
            mCollectedString += pObject.getUnicodeString();
        }
        return true;
    }

    public string getCollectedString()
    {
        // Returns null when no Glyphs element with a Unicode string was visited, because the field
        // starts unset.
        return mCollectedString;
    }
}
