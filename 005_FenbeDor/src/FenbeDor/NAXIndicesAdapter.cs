using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Splits the Indices attribute of a Glyphs element into its glyph mappings, which are
    /// separated by ';'.
    /// </summary>
    class NAXIndicesAdapter
    {
        public string mIndices;

        public NAXIndicesAdapter(string pIndices)
        {
            mIndices = pIndices;
        }

        public NVector<NAXGlyphMapping> getMappings()
        {
            NVector<NAXGlyphMapping> lMappings = new NVector<NAXGlyphMapping>();
            NStringAdapter lRest = new NStringAdapter(mIndices);
            while (lRest.length() > 0)
            {
                NAXGlyphMapping lMapping = new NAXGlyphMapping();
                NStringAdapter lNext = lMapping.getGlyphMapping(lRest);
                lMappings.push_back(lMapping);
                // The next mapping starts after the ';'; text that is neither read nor a ';'
                // ends the list.
                int lSeparator = lNext.find(";");
                if (lSeparator < 0 || lNext.substr(0, lSeparator).mString.Trim().Length != 0)
                {
                    break;
                }
                lRest = lNext.subStringFrom(lSeparator + 1);
            }
            return lMappings;
        }
    }
}
