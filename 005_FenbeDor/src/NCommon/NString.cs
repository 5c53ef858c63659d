using System;

namespace NCommon
{
    class NString
    {
        // converts an unsigned integer into a string
        public static String toHex(uint pValue)
        {
            // Lowercase, with no prefix or padding: 255 gives "ff".
            return String.Format("{0:x}",pValue);
        }

        // converts an int value to a string
        public static String toHex(int pValue)
        {
            // Negative values print their 32-bit two's complement: -1 gives "ffffffff".
            return String.Format("{0:x}", pValue);
        }
    }
}
