using NCommon;

namespace PDF
{
    /// <summary>
    /// Reads and edits a PDF array ("[a b c]") in place through a text cursor over the object's
    /// bytes. The navigator may stand at the array or at the header of an indirect array object.
    /// </summary>
    internal class PDFArray
    {
        public PDFNavigator mNavigator;

        public void initialize(PDFNavigator pBuffer)
        {
            mNavigator = new PDFNavigator();
            mNavigator.initWithNavigator(pBuffer);
        }

        /// <summary>
        /// Moves a copy of the navigator to item pIndex, or to the closing bracket when the array
        /// has fewer items; pCount gets the number of items passed.
        /// </summary>
        PDFNavigator seek(uint pIndex, out uint pCount)
        {
            PDFNavigator lWorker = new PDFNavigator();
            lWorker.initWithNavigator(mNavigator);
            lWorker.skipWhites();
            lWorker.advanceObjHeader();
            lWorker.skipWhites();
            if (!lWorker.advance("["))
            {
                throw new System.Exception("ERR_PDF_ARRAY_EXPECTED");
            }
            pCount = 0;
            while (pCount < pIndex)
            {
                lWorker.skipWhites();
                if (lWorker.peek("]") || !lWorker.advanceValue())
                {
                    break;
                }
                pCount++;
            }
            lWorker.skipWhites();
            return lWorker;
        }

        /// <summary>
        /// pItem is set to item pIndex; false when the array is shorter.
        /// </summary>
        public bool getItem(uint pIndex, out PDFNavigator pItem)
        {
            uint lCount;
            pItem = seek(pIndex, out lCount);
            return lCount == pIndex && !pItem.peek("]");
        }

        public uint getNumberOfItems()
        {
            uint lCount;
            seek(uint.MaxValue, out lCount);
            return lCount;
        }

        /// <summary>
        /// Replaces item pIndex with pValue (PDF text); past the end, pValue is appended.
        /// </summary>
        public void setItem(uint pIndex, string pValue)
        {
            uint lCount;
            PDFNavigator lWorker = seek(pIndex, out lCount);
            if (lCount == pIndex && !lWorker.peek("]"))
            {
                lWorker.removeValue();
                lWorker.insert(pValue);
            }
            else
            {
                insertAtEnd(lWorker, lCount, pValue);
            }
        }

        public void setItem(uint pIndex, double pValue)
        {
            NStringAdapter lAdapter = new NStringAdapter();
            lAdapter.fromDouble(pValue);
            setItem(pIndex, lAdapter.mString);
        }

        public void setItem(uint pIndex, bool pValue)
        {
            setItem(pIndex, pValue ? "true" : "false");
        }

        /// <summary>
        /// Inserts pValue (PDF text) before item pIndex; past the end, pValue is appended.
        /// </summary>
        public void addItem(uint pIndex, string pValue)
        {
            uint lCount;
            PDFNavigator lWorker = seek(pIndex, out lCount);
            if (lCount == pIndex && !lWorker.peek("]"))
            {
                lWorker.insert(pValue + " ");
            }
            else
            {
                insertAtEnd(lWorker, lCount, pValue);
            }
        }

        void insertAtEnd(PDFNavigator pClosingBracket, uint pCount, string pValue)
        {
            pClosingBracket.insert(pCount > 0 ? " " + pValue : pValue);
        }
    }
}
