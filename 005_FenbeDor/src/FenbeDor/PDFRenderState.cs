using FenbeDor;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Graphics state carried while converting a page; clone gives a copy that can be changed
    /// without affecting the original.
    /// </summary>
    class PDFRenderState
    {
        public string mData = "";
        public string mPath = "";
		public NAMatrix mCTM=new NAMatrix();
        public NAMatrix mTextCTM = new NAMatrix();
        public string mStrokingColorSpace = "";
        public string mFillColorSpace = "";
        public string mStrokingCommand = "";
        public string mFillCommand = "";
        public PDF.NAPResource mResource=new PDF.NAPResource();
        public string mName = "";

        public uint mFillPattern;
		public doubleColor mColor;

        public uint mFontID;
        public double mFontSize;

        /// <summary>
        /// Resets to DeviceGray with opaque black (black 1, alpha 1); path, matrices, font and
        /// commands are left as they are.
        /// </summary>
        public void initialize()
        {
            mData = "";

            mStrokingColorSpace = "DeviceGray";
            mFillColorSpace = "DeviceGray";
            mColor.red = 0.0;
            mColor.green = 0.0;
            mColor.blue = 0.0;
            mColor.cyan = 0.0;
            mColor.yellow = 0.0;
            mColor.magenta = 0.0;
            mColor.black = 1.0;
            mColor.alpha = 1.0;
            mColor.isCMYK = false;
            mFillPattern = 0;
        }

        public PDFRenderState clone()
        {
            PDFRenderState rState = new PDFRenderState();
            rState.mData = this.mData;
            rState.mPath = this.mPath;
            // The matrices are copied by value so changes to the clone's CTM do not reach this
            // state.
            rState.mCTM.initWithMatrix(this.mCTM);
            rState.mTextCTM.initWithMatrix(this.mTextCTM);
            rState.mStrokingColorSpace = this.mStrokingColorSpace;
            rState.mFillColorSpace = this.mFillColorSpace;
            rState.mStrokingCommand = this.mStrokingCommand;
            rState.mFillCommand = this.mFillCommand;
            rState.mFillPattern = this.mFillPattern;
            rState.mColor = this.mColor;
            // The resource navigator is shared, not copied; the font fields and mName are not
            // carried over.
            rState.mResource.mNav = this.mResource.mNav;
            return rState;
        }
    }
}
