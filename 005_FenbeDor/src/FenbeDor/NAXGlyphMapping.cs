/*
 * Parses one glyph mapping entry of the form "(codeUnits:glyphs)index,advance,uOffset,vOffset"
 * from the front of a string and returns the text that follows it. getGlyphMapping chains two
 * stages. getClusterMappingAndGlyphIndex handles the optional parenthesized cluster counts and the
 * glyph index. getGlyphMetrics then reads up to three comma-led numbers. Each helper returns the
 * unconsumed remainder, which feeds the next step. The mHas* flags record which fields were
 * present; muOffset and mvOffset start at 0, while the other values hold whatever was last parsed.
 */
using NCommon;

namespace FenbeDor
{
    class NAXGlyphMapping
    {
        public int mGlyphIndex;
      public double mAdvanceWidth;
      public double muOffset;
      public double mvOffset;
      public int mClusterCodeUnitCount;
      public int mClusterGlyphCount;
      public bool mHasGlyphIndex;
      public bool mHasAdvanceWidth;
      public bool mHasuOffset;
      public bool mHasvOffset;
      public bool mHasClusterCodeUnitCount;
      public bool mHasClusterGlyphCount;



        public NAXGlyphMapping()
        {

            mHasGlyphIndex = false;
            mHasAdvanceWidth = false;
            mHasuOffset = false;
            mHasvOffset = false;
            mHasClusterCodeUnitCount = false;
            mHasClusterGlyphCount = false;
            muOffset = 0;
            mvOffset = 0;

        }
      
        public NStringAdapter getDouble(NStringAdapter pString, out double pDoubleValue, out bool pHasDoubleValue)
        {
            // An empty string, or one that starts at the ';' entry separator, yields no value and
            // returns the input unchanged.
            if (pString.length() == 0 || pString.characterAt(0) == ';')
            {
                pDoubleValue = 0;
                pHasDoubleValue = false;
                return pString;
            }
            int pLongPos = 0;
            pString.parseDouble(out pDoubleValue, out pLongPos);
            // The flag is true only when the parser consumed characters. For example, "12.5,1"
            // gives 12.5 and returns ",1".
            pHasDoubleValue = pLongPos != 0;
            return pString.substr(pLongPos, pString.length() - pLongPos);
        }

        public NStringAdapter getInt(NStringAdapter pString, out int pIntValue, out bool pHasIntValue)
        {
            int pLongPos = 0;
            // Unlike getDouble, there is no empty or ';' check; the consumed count alone decides
            // the flag.
            pString.parseInt32(out pIntValue, out pLongPos);
            pHasIntValue = pLongPos != 0;
            return pString.substr(pLongPos, pString.length() - pLongPos);
        }

        public NStringAdapter getClusterCodeUnitCount(NStringAdapter pString)
        {
            NStringAdapter s = new NStringAdapter();

            // The first character, the '(' the caller found, is dropped. For "(2:1)5", s becomes
            // "2:1)5", the count is 2, and ":1)5" is returned. If no digit follows, the original
            // string with its '(' is returned.
            s = pString.substr(1, pString.length()-1);
            uint i=0;
            
            while((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                i++;
            
            if(s.characterAt((int)i) >='0' && s.characterAt((int)i) <= '9')
            {
                int pos = 0;
                mHasClusterCodeUnitCount = true;
                s.substr((int)i, s.length()-(int)i).parseInt32(out mClusterCodeUnitCount, out pos);
                
                while(s.characterAt((int)i) >= '0' && s.characterAt((int)i) <= '9')
                    i++;
                
                return s.substr((int)i, s.length()-(int)i);
                
            }
            else
            {
                return pString;
            }
            
        }

        public NStringAdapter getClusterGlyphCount(NStringAdapter pString)
        {
            uint i = 0;
            
            while((i < pString.length()) && ((pString.characterAt((int)i) == ' ') || (pString.characterAt((int)i) == '\t') || (pString.characterAt((int)i) == '\n') || (pString.characterAt((int)i) == '\r')))  
                i++;
            
            // A ':' sets the glyph count. The returned text starts one character past the digits,
            // dropping the ')': ":1)5" gives a count of 1 and returns "5".
            if((i < pString.length()) && pString.characterAt((int)i) == ':')
            {
                i++;
                mHasClusterGlyphCount = true;
                
                while((i < pString.length()) && ((pString.characterAt((int)i) == ' ') || (pString.characterAt((int)i) == '\t') || (pString.characterAt((int)i) == '\n') || (pString.characterAt((int)i) == '\r')))
                    i++;
                
                uint n = i;
                
                while((i < pString.length()) && (pString.characterAt((int)i) <= '9' && pString.characterAt((int)i) >= '0'))
                    i++;
                
                int pos = 0;
                pString.substr((int)n, pString.length()-(int)n).parseInt32(out mClusterGlyphCount, out pos);
                
                return pString.substr((int)i + 1, pString.length()-(int)i-1);
            }
            else
            {
                return pString;
            }
            
        }

        public NStringAdapter getClusterMappingAndGlyphIndex(NStringAdapter pString)
        {
           
            NStringAdapter s = new NStringAdapter();
            s = pString;
            uint i = 0;

            while ((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                i++;

            if (i < s.length() && s.characterAt((int)i) == '(')
            {
                s = getClusterCodeUnitCount(s.substr((int)i, s.length() - (int)i));

                s = getClusterGlyphCount(s);
                i = 0;

                // Restarts i at the start of the new string after the prefix.
                while (i < s.length() && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r') || (s.characterAt((int)i) == ')')))
                    i++;

            }

            while ((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                i++;


            // Any character other than ',' starts the glyph index. A leading ',' means the index
            // was omitted, and the text is left for getGlyphMetrics.
            if (i < s.length() && s.characterAt((int)i) != ',')
            {

                s = getInt(s.substr((int)i, s.length() - (int)i), out mGlyphIndex, out mHasGlyphIndex);

                return s;
            }
            else
            {
                return s.substr((int)i, s.length() - (int)i);
            }


        }
        
        public NStringAdapter getGlyphMetrics(NStringAdapter pString)
        {
          
            NStringAdapter s = new NStringAdapter();
            s = pString;
            uint i = 0;
            while ((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                i++;

            if (i >= s.length())
            {
                return s;
            }

            // i indexes the string after whitespace skipping; after each getDouble, s is a new
            // string and i restarts at 0.
            if (s.characterAt((int)i) == ',')
            {
                // The first comma introduces the advance width. For ",10,2,3" that is 10, leaving
                // ",2,3".
                s = getDouble(s.substr((int)i + 1, s.length() - (int)i - 1), out mAdvanceWidth, out mHasAdvanceWidth);
                i = 0;

            }

            while ((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                i++;


            if (i >= s.length())
            {
                return s;
            }

            // The second comma gives the u offset. The v offset is looked for only inside this
            // branch, so it cannot appear without the comma for u.
            if (s.characterAt((int)i) == ',')
            {
                s = getDouble(s.substr((int)i + 1, s.length() - (int)i - 1), out muOffset, out mHasuOffset);
                i = 0;

                while ((i < s.length()) && ((s.characterAt((int)i) == ' ') || (s.characterAt((int)i) == '\t') || (s.characterAt((int)i) == '\n') || (s.characterAt((int)i) == '\r')))
                    i++;


                if (i >= s.length())
                {
                    return s;
                }
                if (s.characterAt((int)i) == ',')
                {
                    s = getDouble(s.substr((int)i + 1, s.length() - (int)i - 1), out mvOffset, out mHasvOffset);

                    // Returns whatever follows the v offset, such as the next entry's ';'.
                    return s;
                }
                else
                {
                    return s.substr((int)i, s.length() - (int)i);
                }
            }
            else
            {
                return s.substr((int)i, s.length() - (int)i);
            }


        }

        public NStringAdapter getGlyphMapping(NStringAdapter pString)
        {

            NStringAdapter pStr = new NStringAdapter();
            pStr = pString;
            // The order matters because the metrics begin at a comma. For "(2:1)5,10,2,3;..." the
            // result is code units 2, glyphs 1, index 5, advance 10, u 2, v 3, and ";..." is
            // returned.
            pStr = getClusterMappingAndGlyphIndex(pStr);

            pStr = getGlyphMetrics(pStr);

            return pStr;
        }
    }
}
