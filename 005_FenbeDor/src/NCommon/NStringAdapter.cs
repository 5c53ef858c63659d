/*
 * Wraps a mutable string, mString, and converts it to and from numbers, searches it, slices it and
 * trims it. Methods that change the text replace mString with a new string, while slicing,
 * trimming and case methods return new adapters. Static helpers move text between encodings: they
 * turn a UTF-16 buffer that starts with a byte-order mark into UTF-8 in place, build a character
 * from a code point, split a string into code points, and decode or encode XML entities. Character
 * reads cast each character to a byte, so they match byte buffers only for characters below 256.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Runtime.ExceptionServices;

namespace NCommon
{
	class NStringAdapter
    {
        public string mString = "";

        public NStringAdapter()
        {
            mString = "";
        }

        public NStringAdapter(string pString)
        {
            mString = pString;
        }

        public UInt32 hexStringToUInt32()
        {
            // Parses the whole string as hex digits, with no "0x" prefix allowed: "1F" gives 31,
            // and other text throws.
            return UInt32.Parse(mString, NumberStyles.HexNumber);
        }

        public void erase(int pos, int size)
        {
            // Throws when pos and size reach past the end of the string.
            mString = mString.Remove(pos, size);
        }

        public void insert(int pPos, string pString)
        {
            mString = mString.Insert(pPos, pString);
        }

        public NStringAdapter toLowerCase()
        {
            NStringAdapter ret = new NStringAdapter(mString.ToLower());
            return ret;
        }

        public NStringAdapter toUpperCase()
        {
            NStringAdapter ret = new NStringAdapter(mString.ToUpper());
            return ret;
        }

        public void initWithString(string pString)
        {
            mString = pString;
        }

        public void appendString(string pString)
        {
            mString += pString;
        }

        public NStringAdapter(double pValue)
        {
            fromDouble(pValue);
        }

        public void fromDouble(double pValue)
        {
            // Keeps at most five decimals and drops trailing zeros, with a dot separator in any
            // culture: 1.234567 gives "1.23457" and 2.0 gives "2".
            mString = pValue.ToString("0.#####", CultureInfo.InvariantCulture);
        }

        public void fromInt32(int pValue)
        {
            mString = pValue.ToString();
        }

        public void fromUInt32(UInt32 pValue)
        {
            mString = pValue.ToString();
        }

        public int find(string p)
        {
            return mString.IndexOf(p);
        }

        public int rfind(string p)
        {
            return mString.LastIndexOf(p);
        }

        /// <summary>
        /// Matches the -1 that find and rfind return when nothing is found.
        /// </summary>
        public int npos()
        {
            return -1;
        }

        public NStringAdapter substr(int pBegin, int pLength)
        {
            // A length of -1, or one that runs past the end, is clamped to the rest of the string:
            // "hello".substr(3, 10) gives "lo".
            if (pLength == -1 || pBegin + pLength > mString.Length)
            {
                pLength = mString.Length - pBegin;
            }

            NStringAdapter ret = new NStringAdapter(mString.Substring((int)pBegin, (int)pLength));
            return ret;
        }

        public NStringAdapter substr(UInt32 pBegin, long pLength)
        {
            // No clamping here; a range past the end throws.
            NStringAdapter ret = new NStringAdapter(mString.Substring((int)pBegin, (int)pLength));
            return ret;
        }

        public double toDouble()
        {
            double ret;
            // Accepts signs, exponents and a dot as decimal separator in any culture; anything
            // else throws, with the text in the message.
            if (double.TryParse(mString, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
            {
                return ret;
            }

            throw new Exception("ERR_DOUBLE_CONVERSION_FAILED for" + mString);
        }

        public int toInt32()
        {
            int ret;
            string s = mString;
            s = s.Trim();

            char[] numchars = new char[12] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '+', '-' };

            int strPos = 0;
            int val;

            // Counts the leading characters that are digits or signs: each pass goes on only when
            // the next match lies exactly at strPos.
            val = s.IndexOfAny(numchars, strPos);
            while (val == strPos)
            {
                ++strPos;

                val = s.IndexOfAny(numchars, strPos);
            }

            // For " 42px" the trimmed text is "42px", strPos stops at 2 and "42" is parsed. With
            // no leading digit the whole string is kept, so TryParse fails and 0 is returned.
            if (strPos > 0)
            {
                s = s.Substring(0, strPos);
            }
            
            // ret is 0 when parsing fails, for example on "+-" or on a value out of the range of
            // int.
            int.TryParse(s, out ret);

            return ret;
        }

        public int length()
        {
            return mString.Length;
        }

        public NStringAdapter subStringFrom(int pBegin)
        {
            NStringAdapter ret = new NStringAdapter(mString.Substring(pBegin));
            return ret;
        }

        public int compareWithBuffer(byte[] pBuffer, UInt32 lOffset, UInt32 lLength)
        {
            // Returns 0 when the first lLength characters match the bytes at lOffset, and 1 on the
            // first difference; it gives no order. mString must have at least lLength characters.
            for (int i = 0; i < lLength; ++i)
            {
                if (pBuffer[lOffset + i] != (byte)mString[i])
                {
                    return 1;
                }
            }

            return 0;
        }

        public int compareWithBufferCaseInsensitive(byte[] pBuffer, UInt32 lOffset, UInt32 lLength)
        {
            // The bytes are decoded as UTF-8, and the whole decoded text must equal mString apart
            // from case, so a prefix does not match.
            string str = System.Text.Encoding.UTF8.GetString(pBuffer, (int)lOffset, (int)lLength);

            string lowerstr = mString.ToLower();
            if (str.ToLower() == lowerstr.ToLower())
            {
                return 0;
            }

            return 1;
        }

        public byte getCharacter(int pIndex)
        {
            // The character is cast to a byte, so only its low eight bits are kept.
            return (byte)mString[pIndex];
        }

        public bool parseDouble(out double pValue, out int pNumberOfCharactersScanned)
        {
            pValue = 0.0;
            pNumberOfCharactersScanned = 0;

            return parseDoubleFromPosition(0, ref pValue, ref pNumberOfCharactersScanned);
        }

        public bool parseDoubleFromPosition(UInt32 pPos, ref double pValue, ref int pNumberOfCharactersScanned)
        {
            byte[] validchars = System.Text.Encoding.UTF8.GetBytes("+0123456789.eE-");
            
            pNumberOfCharactersScanned = 0;

            bool cont = true;

            // Scans from pPos while the characters are among those valid in a number, so "3.5e2px"
            // from 0 takes five characters and parses 350.
            while (cont && pNumberOfCharactersScanned + pPos < mString.Length )
            {
                byte c = getCharacter(pNumberOfCharactersScanned + (int)pPos);

                bool found = false;

                foreach (byte val in validchars)
                {
                    if (c == val)
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    pNumberOfCharactersScanned += 1;
                }
                else
                {
                    cont = false;
                }
            }

            string tmpstr = mString.Substring((int)pPos, pNumberOfCharactersScanned);

            // pNumberOfCharactersScanned is set even when the scanned text is not a valid number,
            // such as "--"; pValue is then 0 and the result false.
            return double.TryParse(tmpstr, NumberStyles.Float, CultureInfo.InvariantCulture, out pValue);
        }

        public void replace(string pFind, string pReplace)
        {
            mString = mString.Replace(pFind, pReplace);
        }

        public UInt32 parseHex()
        {
            return Convert.ToUInt32(mString, 16);
        }

        public bool parseInt32(out int pValue, out int pNumberOfCharactersScanned)
        {
            byte[] validchars = System.Text.Encoding.UTF8.GetBytes("+0123456789-");

            pNumberOfCharactersScanned = 0;
            bool cont = true;

            while (cont)
            {
                // Scans from the start of the string: "-12ab" takes three characters and gives
                // -12.
                byte c = getCharacter(pNumberOfCharactersScanned);

                bool found = false;

                foreach (byte val in validchars)
                {
                    if (c == val)
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    pNumberOfCharactersScanned += 1;
                }
                else
                {
                    cont = false;
                }

                // Stops once the whole string has been taken, so "123" scans 3 characters.
                if (pNumberOfCharactersScanned >= mString.Length)
                    break;
            }

            string tmpstr = mString.Substring(0, pNumberOfCharactersScanned);

            return int.TryParse(tmpstr, out pValue);
        }

        public byte[] getAsStringArray()
        {
            return System.Text.Encoding.UTF8.GetBytes(mString);
        }

        public byte characterAt(int pPos)
        {
            return (byte)mString[pPos];
        }

        public byte characterAt(UInt32 pPos)
        {
            return (byte)mString[(int)pPos];
        }

        public static EncodingType convertBufferToUTF8(byte[] pBuffer, ref UInt32 pLen)
        {
            byte[] strarray;
            EncodingType ret = EncodingType.utf8;

            // FF FE marks little-endian UTF-16 and FE FF big-endian; any other start leaves the
            // buffer unchanged and reports utf8. The buffer must hold at least two bytes.
            if ((pBuffer[0] == 0xFF && pBuffer[1] == 0xFE) || (pBuffer[0] == 0xFE && pBuffer[1] == 0xFF))
            {
                string str = (pBuffer[0] == 0xFE ? System.Text.Encoding.BigEndianUnicode : System.Text.Encoding.Unicode).GetString(pBuffer, 0, (int)pLen);

                strarray = System.Text.Encoding.UTF8.GetBytes(str);

                ret = EncodingType.utf16;

                // pLen now gives the UTF-8 length, and the converted bytes overwrite the start of
                // pBuffer.
                pLen = (UInt32)(strarray.Length);

                Array.Copy(strarray, pBuffer, strarray.Length);
            }

            return ret;
        }

        public static string getUTF8StringFromUnicodeCharacter(UInt32 pValue)
        {
            byte[] str = null;

            // Code points below 128 are returned directly as that character.
            if (pValue < 128) //0 - 7F
            {
                return "" + (char)pValue;
                
            }
            else if (pValue >= 128 && pValue <= 2047) //0x80 - 0x7FF
            {
                str = new byte[2];

                // Two-byte form: the top bits go into a 110xxxxx lead byte and the low six bits
                // into a continuation byte, so 233 gives C3 A9.
                str[0] = (byte)(0xC0 + pValue / (64));
                str[1] = (byte)(0x80 + pValue % 64);
            }
            else if (pValue >= 2048 && pValue <= 65535) //0x800 - 0xFFFF
            {
                str = new byte[3];

                // Three-byte form: 0x20AC gives E2 82 AC.
                str[0] = (byte)(0xE0 + pValue / (64*64));
                str[1] = (byte)(0x80 + (pValue / 64) % 64);
                str[2] = (byte)(0x80 + pValue%64);
            }
            else if (pValue >= 65536 && pValue <= 2097151) //0x10000 - 0x1FFFFF
            {
                str = new byte[4];

                str[0] = (byte)(0xF0 + pValue / (64 * 64 * 64));
                str[1] = (byte)(0x80 + (pValue / (64 * 64)) % 64);
                str[2] = (byte)(0x80 + (pValue / 64) % 64);
                str[3] = (byte)(0x80 + pValue%64);
            }
            else if (pValue >= 2097152 && pValue <= 67108863) //0x200000 - 0x3FFFFFF
            {
                str = new byte[5];

                str[0] = (byte)(0xF0 + pValue / (64 * 64 * 64 * 64));
                str[1] = (byte)(0x80 + (pValue / (64 * 64 * 64)) % 64);
                str[2] = (byte)(0x80 + (pValue / (64 * 64)) % 64);
                str[3] = (byte)(0x80 + (pValue / 64) % 64);
                str[4] = (byte)(0x80 + pValue % 64);
            }
            else if (pValue >= 67108864 && pValue <= 2147483647) //0x4000000 - 0x7FFFFFFF
            {
                str = new byte[6];

                str[0] = (byte)(0xF0 + pValue / (64 * 64 * 64 * 64 * 64));
                str[1] = (byte)(0x80 + (pValue / (64 * 64 * 64 * 64)) % 64);
                str[2] = (byte)(0x80 + (pValue / (64 * 64 * 64)) % 64);
                str[3] = (byte)(0x80 + (pValue / (64 * 64)) % 64);
                str[4] = (byte)(0x80 + (pValue / 64) % 64);
                str[5] = (byte)(0x80 + pValue % 64);
            }

            return System.Text.Encoding.UTF8.GetString(str);
        }

        /// <summary>
        /// Turns XML entities back into characters. A leading "{}" escape prefix is dropped. The
        /// result is false when an '&amp;' has no closing ';'. Other characters are kept as they
        /// are.
        /// </summary>
        public static bool decodeEntities(string pStringWithEntitiesStr, out string pString)
        {
            char[] pStringWithEntities = pStringWithEntitiesStr.ToCharArray();

            pString = "";

            UInt32 i = 0;

            // A leading "{}" is skipped by starting the scan at index 2.
            if (pStringWithEntities.Length >= 2 && pStringWithEntities[0] == '{' && pStringWithEntities[1] == '}')
            {
                i = 2;
            }

            while (i < pStringWithEntities.Length)
            {
                if (pStringWithEntities[i] == '&')
                {
                    UInt32 startentity = i;

                    // i stops on the closing ';', which the i += 1 after the switch then skips.
                    while (i < pStringWithEntities.Length && pStringWithEntities[i] != ';')
                    {
                        i += 1;
                    }

                    if (i >= pStringWithEntities.Length)
                        return false;

                    // Only the first letter after '&' picks the entity, and a name that matches no
                    // case adds nothing.
                    switch ((char)pStringWithEntities[startentity + 1])
                    {
                        case 'q': //quot
                            {
                                pString = pString + "\"";
                                break;
                            }
                        case 'l': //lt
                            {
                                pString = pString + "<";
                                break;
                            }
                        case 'g'://gt
                            {
                                pString = pString + ">";
                                break;
                            }
                        case 'a'://apos || amp
                            {
                                // "&apos;" has 'p' as its second letter and "&amp;" has 'm', which
                                // tells the two apart.
                                if (pStringWithEntities[startentity + 2] == ('p'))
                                {
                                    pString = pString + "'";
                                }
                                else
                                {
                                    pString = pString + "&";
                                }
                                break;
                            }
                        case '#'://x
                            {
                                if (pStringWithEntities[startentity + 2] == ('x'))
                                {
                                    string tmp = "";

                                    UInt32 j = 0;
                                    // Collects the hex digits up to ';', so "&#x41;" becomes "A".
                                    for (j = 0; pStringWithEntities[startentity + 3 + j] != ';'; ++j)
                                    {
                                        tmp = tmp + (char)pStringWithEntities[startentity + 3 + j];
                                    }

                                    // Characters that are not hex digits make Convert.ToUInt32
                                    // throw.
                                    UInt32 val = Convert.ToUInt32(tmp, 16);
                                    pString = pString + NStringAdapter.getUTF8StringFromUnicodeCharacter(val);
                                    break;
                                }
                                else
                                {
                                    UInt32 val;
                                    // Decimal references such as "&#65;" give "A"; digits that do
                                    // not parse add nothing.
                                    if (UInt32.TryParse(new string(pStringWithEntities, (int)startentity + 2, (int)(i - startentity - 2)), out val))
                                        pString = pString + NStringAdapter.getUTF8StringFromUnicodeCharacter(val);
                                    break;
                                }
                            }
                    }

                }
                else
                {
                    pString = pString + ((char)pStringWithEntities[i]);
                }

                i += 1;
            }

            return true;
        }

        /// <summary>
        /// Escapes the five XML special characters, so a&lt;b becomes a&amp;lt;b. All other
        /// characters are kept as they are.
        /// </summary>
        public static void encodeEntities(string pStringStr, out string pStringWithEntities )
        {
            char[] pString = pStringStr.ToCharArray();

            pStringWithEntities = "";

            for (UInt32 i = 0; i < pString.Length; ++i)
            {
                switch ((char)pString[i])
                {
                    case '\"':
                        {
                            pStringWithEntities += ("&quot;");
                            break;
                        }
                    case '&':
                        {
                            pStringWithEntities += ("&amp;");
                            break;
                        }
                    case '\'':
                        {
                            pStringWithEntities += ("&apos;");
                            break;
                        }
                    case '<':
                        {
                            pStringWithEntities += ("&lt;");
                            break;
                        }
                    case '>':
                        {
                            pStringWithEntities += ("&gt;");
                            break;
                        }
                    default:
                        {
                            pStringWithEntities += ((char)pString[i]);
                        }
                        break;
                }
            }
        }

        public static void ConvertUTF8toUTF32CharVector(string pString, NVector<UInt32> pGlyphs)
        {
            // UTF-32 here is little-endian with four bytes per code point, and a surrogate pair
            // becomes one code point.
            byte[] utf32 = System.Text.Encoding.UTF32.GetBytes(pString);

            for (int i = 0; i < utf32.Length; i += 4)
            {
                // Rebuilds the code point from its four bytes, lowest first: "é" gives E9 00 00
                // 00, that is 233.
                UInt32 val = (UInt32)((UInt32)utf32[i] + (UInt32)utf32[i + 1] * 256 + (UInt32)utf32[i + 2] * 256 * 256 + (UInt32)utf32[i + 3] * 256 * 256 * 256);
                pGlyphs.push_back(val);
            }
        }

        bool isWhite(byte c)
        {
            // Only space, tab, newline and carriage return count as whitespace.
            return (c == ' ' || c == '\t' || c == '\n' || c == '\r');
        }

        public NStringAdapter strip()
        {
            // Works on a copy, so mString is left as it is.
            NStringAdapter tmp = new NStringAdapter(this.mString);

            int i = 0;
            // The scan runs until a character that is not whitespace is found, or to the end.
            while (i < tmp.length() && isWhite(tmp.getCharacter(i)))
            {
                ++i;
            }

            // If the string is all whitespace, everything is erased here; i then becomes -1 below
            // and an empty adapter is returned.
            tmp.erase(0, i);

            i = (tmp.length() - 1);
            // Index 0 is never tested because leading whitespace is already gone: "  ab \n" ends
            // with i on 'b', and "ab" is returned.
            while (i > 0 && isWhite(tmp.getCharacter(i)))
            {
                --i;
            }

            if (i >= 0)
            {
                // Removes everything after position i, the last character kept.
                tmp.erase(i + 1, tmp.length() - i - 1);
            }

            return tmp;
        }
    }
}
