namespace PDF
{
    /// <summary>
    /// resolves an indirect Reference
    /// the indirect reference is explained by a PDFNavigator and has the form
    /// &lt;number&gt; &lt;number&gt; R
    /// </summary>
    internal class PDFIndirectReference
    {
        /// <summary>Navigates the basic PDF object model</summary>
        public PDFNavigator mNavigator;             // valid at lifes of this object

        /// <summary>
        /// wrapps an indirect reference
        /// </summary>
        /// <param name="pBuffer">handle to reference buffer</param>
        public void initialize(PDFNavigator pBuffer)
        {
            mNavigator = new PDFNavigator();
            mNavigator.initWithNavigator(pBuffer);
        }

        /// <summary>
        /// resolves an indirect reference located in the initialize process
        /// </summary>
        /// <param name="pBuffer">holds the reference to the resolved buffer</param>
        /// <returns>true when resolve was possible</returns>
        public bool resolve(PDFNavigator pBuffer)
        {
            // pBuffer first gets the reference's own position, so on failure it still points at
            // the reference and not at a resolved object.
            pBuffer.initWithNavigator(mNavigator);
            PDFNavigator lIterator = new PDFNavigator();
            lIterator.initWithNavigator(mNavigator);
            lIterator.skipWhites();
            int lObjectIdentifier = lIterator.asInt32();
            bool lValid = lIterator.advanceNumeric();
            if (lValid)
            {
                int lGenerationNumber = lIterator.asInt32();
                // The generation number must be followed by a further token; if that advance fails
                // the method returns false even though pBuffer has already been pointed at the
                // looked-up object.
                lValid = lIterator.advanceNumeric();
                // The table lookup uses both the object number and the generation; "12 0 R" looks
                // up object 12, generation 0.
                mNavigator.mTable.getNavigator(lObjectIdentifier, lGenerationNumber, pBuffer);
                pBuffer.mObjectIdentifier = lObjectIdentifier;
                pBuffer.mGenerationNumber = lGenerationNumber;
            }
            return lValid;
        }
    }
}
