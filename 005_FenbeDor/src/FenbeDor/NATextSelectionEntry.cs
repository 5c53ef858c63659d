/*
 * Holds one text selection entry: a first and last character index, a matrix, a rectangle, a
 * vector of Unicode code points, an array size and an ID. The constructor zeroes the counters and
 * creates an empty vector; initFrom copies every field except mID from pArgument.
 */
using System;
using RalleRio;
using NCommon;

namespace FenbeDor
{
    class NATextSelectionEntry
    {
        public UInt32 mArraySize;

        public NAMatrix mMatrix;

        public UInt32 mFirstCharacter;
        public UInt32 mLastCharacter;

        public doubleRect mRect;

        public NVector<UInt32> mUnicodeChars;

        public UInt32 mID;

        public NATextSelectionEntry()
        {
            mArraySize = 0;
            mFirstCharacter = 0;
            mLastCharacter = 0;
            mID = 0;
            mUnicodeChars = new NVector<UInt32>();
        }

        public void initFrom(NATextSelectionEntry pArgument)
        {
            mArraySize = pArgument.mArraySize;
            mFirstCharacter = pArgument.mFirstCharacter;
            mLastCharacter = pArgument.mLastCharacter;
            mMatrix = pArgument.mMatrix;
            mRect = pArgument.mRect;
            mUnicodeChars = pArgument.mUnicodeChars;
        }

        ~NATextSelectionEntry()
        {
        }
    }
}
