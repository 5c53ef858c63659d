/*
 * Data holders for PDF rendering: per-pattern shading, gradient and image settings, a graphic
 * state carrying fill color and transforms, and a render state that initialize resets and clone
 * copies. The render state keeps transforms, color-space names, paint commands and resource lists
 * for drawing.
 */
using NCommon;

namespace FenbeDor
{
    internal class NAPDFPatternInfo
    {
        public int mShadingType;
        public double mOpacity;
        public bool mObscured;
        public NAImagePart mImagePart;
        public uint mImage;
        public double x0;
        public double y0;
        public double x1;
        public double y1;
        public double r0; 
        public double r1;
        public NAMatrix mPatternMatrix = new NAMatrix();
        public NVector<string> mGradientColors = new NVector<string>();
        public NVector<double> mGradientOffsets = new NVector<double>();
        public string mFlatColor = "";
        public NAXImageBrush mImageBrush = new NAXImageBrush();
        public NAMatrix mMatrix = new NAMatrix();
    }

    internal class NAPDFGraphicState
    {
        public doubleColor mFillColor;
        public NAMatrix mCTM = new NAMatrix();
        public NAMatrix mTextCTM = new NAMatrix();

        /// <summary>
        /// Red, green and blue start at -1, a value that initialize never assigns to a color
        /// component.
        /// </summary>
        public NAPDFGraphicState()
        {
            mFillColor.isCMYK = false;
            mFillColor.red = -1;
            mFillColor.green = -1;
            mFillColor.blue = -1;
        }
    }
    internal class NAPDFRenderState
    {
        public string mData = "";
        public string mPath = "";
        public NAMatrix mCTM = new NAMatrix();
        public NAMatrix mTextCTM = new NAMatrix();
        public string mStrokingColorSpace = "";
        public string mFillColorSpace = "";
        public string mStrokingCommand = "";
        public string mFillCommand = "";
        public uint mFillPattern;

        public PDF.NAPResource mResource = new PDF.NAPResource();
        public NVector<NAImagePart> mImages = new NVector<NAImagePart>();
        public NVector<NAFontPart> mFontList = new NVector<NAFontPart>();
        public doubleColor mColor;
        public string mName = "";

        /// <summary>
        /// Resets only the data, color spaces, color and fill pattern. mPath, both matrices, the
        /// paint commands and the lists keep their current values.
        /// </summary>
        public void initialize()
        {
            mData = "";
            mStrokingColorSpace = "DeviceGray";
            mFillColorSpace = "DeviceGray";
            // RGB 0,0,0 and CMYK 0,0,0,1 both give black at full opacity, so either reading of the
            // color gives the same result.
            mColor.red = 0;
            mColor.green = 0;
            mColor.blue = 0;
            mColor.cyan = 0;
            mColor.yellow = 0;
            mColor.magenta = 0;
            mColor.black = 1;
            mColor.alpha = 1;
            mColor.isCMYK = false;
            mFillPattern = 0;
        }

        /// <summary>
        /// Copies the matrices with initWithMatrix into the clone's own new matrices. The resource
        /// mNav, image list and font list are assigned directly. mName and the resource's other
        /// fields keep the new object's defaults.
        /// </summary>
        public NAPDFRenderState clone()
        {
            NAPDFRenderState ret = new NAPDFRenderState();
            ret.mData = this.mData;
            ret.mPath = this.mPath;
            ret.mCTM.initWithMatrix(this.mCTM);
            ret.mTextCTM.initWithMatrix(this.mTextCTM);
            ret.mStrokingColorSpace = this.mStrokingColorSpace;
            ret.mFillColorSpace = this.mFillColorSpace;
            ret.mStrokingCommand = this.mStrokingCommand;
            ret.mFillCommand = this.mFillCommand;
            ret.mFillPattern = this.mFillPattern;
            ret.mColor = this.mColor;
            ret.mResource.mNav = this.mResource.mNav;
            ret.mImages = this.mImages;
            ret.mFontList = this.mFontList;
            return ret;
        }

    }
}
