namespace FenbeDor;

using NCommon;
using PDF;
using RalleRio;


/// <summary>
/// Settings for a PDF shading or tiling pattern built from an XPS brush; x0..y1 are the gradient
/// end points and r0/r1 the radii.
/// </summary>
class PDFPatternInfo
{
    public int mShadingType;
    public NVector<doubleColor> mGradientColors = new NVector<doubleColor>();
    public NVector<double> mGradientOffsets = new NVector<double>();
    public NAMatrix mPatternMatrix = new NAMatrix();
    public double mOpacity;
    public bool mObscured;
    public double mXResolution;
    public double mYResolution;
    public uint mWidth;
    public uint mHeight;
    public int mTileMode;
    public uint mImage;
    public string mFlatColor = "";
    public doubleRect mViewbox = new doubleRect();
    public doubleRect mViewport = new doubleRect();
    public double x0;
    public double y0;
    public double x1;
    public double y1;
    public NAMatrix mMatrix = new NAMatrix();
    public double r0;
    public double r1;
}
