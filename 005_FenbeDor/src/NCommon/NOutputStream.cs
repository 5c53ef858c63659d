using System;
using System.Globalization;
using System.IO;

namespace NCommon
{
    /// <summary>
    /// Text and byte output through a BinaryWriter. Strings go out as UTF-8 without a length
    /// prefix and numbers as their invariant decimal text.
    /// </summary>
    internal class NOutputStream
    {
        public BinaryWriter mStream;

        /// <summary>
        /// mStream starts null. setStream must come before any write, or the write throws.
        /// </summary>
        public NOutputStream()
        {
            mStream = null;
        }

        public void setStream(BinaryWriter pStream)
        {
            mStream = pStream;
        }

        public void write(string pString)
        {
            mStream.Write(pString.ToCharArray());
        }

        public void write(char pChar)
        {
            mStream.Write(pChar);
        }

        public void write(int pValue)
        {
            write(pValue.ToString(CultureInfo.InvariantCulture));
        }

        public void write(uint pValue)
        {
            write(pValue.ToString(CultureInfo.InvariantCulture));
        }

        public void write(long pValue)
        {
            write(pValue.ToString(CultureInfo.InvariantCulture));
        }

        public void write(ulong pValue)
        {
            write(pValue.ToString(CultureInfo.InvariantCulture));
        }

        public void write(double pValue)
        {
            // Writes at most five decimals with no trailing zeros: 2.5 gives "2.5", 1.0 gives "1",
            // and 0.1234567 gives "0.12346".
            write(pValue.ToString("0.#####", CultureInfo.InvariantCulture));
        }

        public void write(byte[] pBuffer, uint pOffset, uint pLength)
        {
            // The uint arguments are cast to int. Values above int.MaxValue become negative, and
            // the write throws.
            mStream.Write(pBuffer, (int)pOffset, (int)pLength);
        }

        public void writeLine(string pString)
        {
            mStream.WriteLine(pString);
        }

        /// <summary>
        /// Writes pValue as upper-case hexadecimal, padded with zeros to pDigits.
        /// </summary>
        public void writeHex(uint pValue, int pDigits)
        {
            // writeHex(255, 4) writes "00FF". A wider value is not cut, so 0x12345 with 4 gives
            // "12345".
            write(pValue.ToString("X" + pDigits, CultureInfo.InvariantCulture));
        }

        public void writeUInt8(byte pValue)
        {
            mStream.Write(pValue);
        }

        public long getFilePosition()
        {
            // Flush first so buffered bytes count in the returned position.
            mStream.Flush();
            return mStream.BaseStream.Position;
        }
    }
}
