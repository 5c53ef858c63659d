using System;

namespace PDF
{
    /// <summary>
    /// Byte access to a PDF held in mBuffer, with the scanning helpers the navigator uses. Every
    /// scanning method takes a position and returns the position it reached; a method that finds
    /// nothing returns the position it was given.
    /// </summary>
    internal class NiRandomAccessInterface
    {
        public byte[] mBuffer;
        public int mBufferSize;

        public virtual byte get(int pFilePosition)
        {
            if (pFilePosition < 0 || pFilePosition >= mBufferSize)
            {
                throw new Exception("ERR_BUFFER_OVERRUN");
            }
            return mBuffer[pFilePosition];
        }

        public virtual bool eof(int pFilePosition)
        {
            return pFilePosition >= mBufferSize;
        }

        public virtual void write(NCommon.NOutputStream pStream, uint pPos, uint pLength)
        {
            pStream.write(mBuffer, pPos, pLength);
        }

        public virtual bool isInMemory()
        {
            return false;
        }

        /// <summary>
        /// NUL, tab, LF, FF, CR and space.
        /// </summary>
        public bool isPDFWhite(byte pCharacter)
        {
            return pCharacter == 0 || pCharacter == 9 || pCharacter == 10 || pCharacter == 12 || pCharacter == 13 || pCharacter == 32;
        }

        public bool isPDFDelimiter(byte pCharacter)
        {
            return pCharacter == '(' || pCharacter == ')' || pCharacter == '<' || pCharacter == '>' || pCharacter == '[' ||
                pCharacter == ']' || pCharacter == '{' || pCharacter == '}' || pCharacter == '/' || pCharacter == '%';
        }

        public bool startsWith(int pFilePosition, string pString)
        {
            if (pFilePosition < 0 || pFilePosition + pString.Length > mBufferSize)
            {
                return false;
            }
            for (int i = 0; i < pString.Length; i++)
            {
                if (mBuffer[pFilePosition + i] != (byte)pString[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the integer that follows pFilePosition after white space; 0 when there is none.
        /// </summary>
        public int getInt32(int pFilePosition)
        {
            int lPosition = skipWhites(pFilePosition);
            bool lNegative = false;
            if (!eof(lPosition) && (get(lPosition) == '-' || get(lPosition) == '+'))
            {
                lNegative = get(lPosition) == '-';
                lPosition++;
            }
            int lValue = 0;
            while (!eof(lPosition) && get(lPosition) >= '0' && get(lPosition) <= '9')
            {
                lValue = lValue * 10 + (get(lPosition) - '0');
                lPosition++;
            }
            return lNegative ? -lValue : lValue;
        }

        public int skipWhites(int pFilePosition)
        {
            while (!eof(pFilePosition) && isPDFWhite(get(pFilePosition)))
            {
                pFilePosition++;
            }
            return pFilePosition;
        }

        /// <summary>
        /// Called just after "&lt;&lt;": when only white space separates it from "&gt;&gt;" (an
        /// empty dictionary), returns the position of "&gt;&gt;"; otherwise returns pFilePosition.
        /// </summary>
        public int skipToEndOfDict(int pFilePosition)
        {
            int lPosition = skipWhites(pFilePosition);
            if (startsWith(lPosition, ">>"))
            {
                return lPosition;
            }
            return pFilePosition;
        }

        /// <summary>
        /// Skips white space and a name token ("/Type"); returns pFilePosition when no name
        /// follows.
        /// </summary>
        public int advanceName(int pFilePosition)
        {
            int lPosition = skipWhites(pFilePosition);
            if (eof(lPosition) || get(lPosition) != '/')
            {
                return pFilePosition;
            }
            lPosition++;
            while (!eof(lPosition) && !isPDFWhite(get(lPosition)) && !isPDFDelimiter(get(lPosition)))
            {
                lPosition++;
            }
            return lPosition;
        }
    }
}
