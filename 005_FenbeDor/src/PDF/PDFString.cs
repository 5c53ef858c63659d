using NCommon;

namespace PDF
{
    class PDFString
    {

        public PDFNavigator mNavigator;


        public void initWithNavigator(PDFNavigator pBuffer)
        {
            mNavigator = new PDFNavigator();
            mNavigator.initWithNavigator(pBuffer);
        }

        /// <summary>
        /// Reads the string token at the cursor and drops its first character, the opening
        /// delimiter. Returns "" when no string can be read.
        /// </summary>
        public string getUTF8String()
        {
            PDFNavigator lBuffer = new PDFNavigator();
            // This takes the same navigator object instead of a copy, so the cursor moves on the
            // shared navigator.
            lBuffer = this.mNavigator;
            lBuffer.skipWhites();
            int lRestoreCursor = lBuffer.mCursor;
            
            if (lBuffer.advanceString())
            {
                lBuffer.mCursor = lRestoreCursor;
                string lString = lBuffer.asString();
                NStringAdapter a = new NStringAdapter();
                a.mString = lString;
                a = a.strip();
                if (lString.Length > 0){
                a = a.substr(1, lString.Length - 1);
            }
                return a.mString;
            }
            return "";
        }

    }
}
