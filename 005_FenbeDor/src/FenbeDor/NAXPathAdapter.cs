/*
 * Scans a path geometry string of command letters and numeric coordinates with a single cursor,
 * mPos. getID reports the command at the cursor. The get* methods read the command's numbers, and
 * toNextSegment skips the whitespace before the next command. getID repeats the last command
 * letter when coordinates appear without one, so implicit repeats work. detectRectangle looks
 * ahead for an axis-aligned M, L, L, L (optional L), Z rectangle and rewinds the cursor and
 * command when the pattern does not match.
 */
using System;
using NCommon;

namespace FenbeDor
{
    class NAXPathAdapter
    {
        private String mString;
        private int mLength;
        /// <summary>
        /// Index into mString, from 0 up to mLength. Every method moves it forward; only
        /// detectRectangle moves it back.
        /// </summary>
        private int mPos;
        /// <summary>
        /// The last command letter seen; it is 0 before any command.
        /// </summary>
        private byte mLastOperand;

        ///***************************************************
        /// private helpers
        ///***************************************************

        private bool isCoordinateCharacter(int pPos)
        {
            NStringAdapter s = new NStringAdapter(mString);
            byte c = s.getCharacter(pPos);
            // Digits, signs and '.' count as number characters. Everything else, including command
            // letters and commas, is skipped by the scanners.
            return (c >= '0' && c <= '9') || (c == '-') || (c == '+') || (c == '.');
        }

        ///************************************************
        /// public methods
        ///************************************************

        public NAXPathAdapter(String pObject)
        {
            mString = pObject;
            NStringAdapter b = new NStringAdapter(mString);
            mLength = b.length();
            mPos = 0;
            mLastOperand = 0;
            // Leading whitespace is skipped so the cursor starts on the first command.
            toNextSegment();
        }

        public byte getLastOperand()
        {
            return mLastOperand;
        }

        public void inc()
        {
            // Advances one character but never past the end.
            if (mPos != mLength) {
                mPos++;
            }
        }

        public bool toNextSegment()
        {
            while (mPos != mLength && (mString[mPos] == ' ' ||
                                       mString[mPos] == '\t' ||
                                       mString[mPos] == '\n' ||
                                       mString[mPos] == '\r'))
            {
                mPos++;
            }

            // Returns false when nothing but whitespace remains.
            if (mPos == mLength) {
                return false;
            }

            return true;
        }

        public byte getID()
        {
            // getID never moves the cursor and returns 0 at the end of the string. A letter at the
            // cursor is left in place for scanDouble to skip.
            if (mPos >= mLength) {
                return 0;
            }

            // A number at the cursor means an implicit repeat. In "L 1,2 3,4", at '3' this returns
            // 'L' again.
            if (isCoordinateCharacter(mPos)) {
                return mLastOperand;
            }

            NStringAdapter s = new NStringAdapter(mString);
            mLastOperand = s.getCharacter(mPos);
            return mLastOperand;
        }

        public double scanDouble()
        {
            if (mPos >= mLength) {
                throw new Exception("ERR_ACCESS_MALFORMED_XPS");
            }

            // Skips command letters, commas and spaces before the number. Reaching the end first
            // means a number was missing.
            while (!isCoordinateCharacter(mPos)) {
                mPos++;
                if (mPos >= mLength) {
                    throw new Exception("ERR_ACCESS_MALFORMED_XPS");
                }
            }
            double res;
            int last_pos;

            NStringAdapter s = new NStringAdapter(mString);
            s = s.subStringFrom(mPos);
            s.parseDouble(out res, out last_pos);
            // last_pos is the number of characters the parse consumed. In "M10,20", the scan skips
            // 'M', reads 10, and leaves mPos at 3 on the comma.
            mPos += last_pos;
            return res;
        }

        public long scanLong()
        {
            if (mPos >= mLength) {
                throw new Exception("ERR_ACCESS_MALFORMED_XPS");
            }

            while (!isCoordinateCharacter(mPos)) {
                mPos++;
                if (mPos >= mLength) {
                    throw new Exception("ERR_ACCESS_MALFORMED_XPS");
                }
            }
            int res;
            int last_pos;

            NStringAdapter s = new NStringAdapter(mString);
            s = s.subStringFrom(mPos);
            // Same as scanDouble but integer; getArcPoints uses it for its two flags.
            s.parseInt32(out res, out last_pos);
            mPos += last_pos;
            return res;
        }

        public bool getValue(out double x)
        {
            x = scanDouble();
            return true;
        }

        public bool getPoint(out double x, out double y)
        {
            x = scanDouble();
            NStringAdapter s = new NStringAdapter(mString);

            // Moves to the comma between x and y, stopping at the end of the string.
            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y = scanDouble();
            return true;
        }

        public bool get2Points(out double x1, out double y1, out double x2, out double y2)
        {
            // Reads the first x,y pair and then the second pair.
            x1 = scanDouble();
            NStringAdapter s = new NStringAdapter(mString);

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y1 = scanDouble();
            x2 = scanDouble();

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y2 = scanDouble();
            return true;
        }

        public bool get3Points(out double x1, out double y1, out double x2, out double y2,
                               out double x3, out double y3)
        {
            // Reads three x,y pairs in order.
            x1 = scanDouble();
            NStringAdapter s = new NStringAdapter(mString);

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y1 = scanDouble();
            x2 = scanDouble();

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y2 = scanDouble();
            x3 = scanDouble();

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y3 = scanDouble();
            return true;
        }

        public bool getArcPoints(out double xr, out double yr, out double rx, out long fArc,
                                 out long fSweep, out double x, out double y)
        {
            // Reads the pair xr,yr, then rx, then the integer flags fArc and fSweep, then the end
            // point x,y.
            xr = scanDouble();
            NStringAdapter s = new NStringAdapter(mString);

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            yr = scanDouble();
            rx = scanDouble();

            fArc = scanLong();
            fSweep = scanLong();
            x = scanDouble();

            while (mPos < mLength && s.getCharacter(mPos) != ',') {
                mPos++;
            }

            y = scanDouble();
            return true;
        }

        public bool detectRectangle(out double x1, out double y1, out double x2, out double y2)
        {
            // The cursor and command are saved so that a failed match leaves the scanner where it
            // was.
            int sp = mPos;
            byte sl = mLastOperand;

            if (mLastOperand == (byte)'M') {
                getPoint(out x1, out y1);
                x2 = x1;
                y2 = y1;
                toNextSegment();

                int counter;
                // Each L must share an x or y with the previous corner. For "M 0,0 L 0,5 L 10,5 L
                // 10,0 Z": the first L sets y2 to 5, the second sets x2 to 10, and the third must
                // be (x2, y1) or (x1, y2), here (10, 0).
                for (counter = 0; counter < 3; counter++) {
                    if (getID() != 'L') {
                        break;
                    }

                    double xx, yy;
                    getPoint(out xx, out yy);

                    if (counter == 0) {
                        if (xx == x1) {
                            y2 = yy;
                        }
                        else if (yy == y1) {
                            x2 = xx;
                        }
                        else {
                            break;
                        }
                    }
                    else if (counter == 1) {
                        if (xx == x2) {
                            y2 = yy;
                        }
                        else if (yy == y2) {
                            x2 = xx;
                        }
                        else {
                            break;
                        }
                    }
                    else if (counter == 2) {
                        if (!((xx == x2 && yy == y1) || (xx == x1 && yy == y2))) {
                            break;
                        }
                    }
                    toNextSegment();
                }

                // An optional fourth L must return to the starting point, or the match fails.
                if (getID() == 'L') {
                    double xx, yy;
                    getPoint(out xx, out yy);
                    if (xx != x1 || yy != y1) {
                        mPos = sp;
                        mLastOperand = sl;
                        return false;
                    }
                    toNextSegment();
                }

                // Succeeds with opposite corners (x1,y1) and (x2,y2), in the example (0,0) and
                // (10,5). The cursor is left on the Z.
                if (counter == 3 && (getID() == 'Z' || getID() == 'z')) {
                    return true;
                }
            }
            else {
                // Called without a preceding M, so the outputs are zeroed.
                x1 = y1 = x2 = y2 = 0;
            }
            mPos = sp;
            mLastOperand = sl;
            return false;
        }
    }
}
