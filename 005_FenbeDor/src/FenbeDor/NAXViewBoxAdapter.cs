/*
 * Parses comma-separated "x,y,width,height" text into four doubles and exposes them as a
 * rectangle. The constructor reads one number, cuts the string after the next comma and repeats,
 * so the fields fill in the order X, Y, Width, Height.
 */
using System;
using NCommon;

namespace FenbeDor
{
    class NAXViewBoxAdapter
    {
        public NAXViewBoxAdapter(String pString)
        {

            NCommon.NStringAdapter lString = new NCommon.NStringAdapter();
            lString.initWithString(pString);
            Int32 lSkip;
            lString.parseDouble(out mX, out lSkip);
            lString = lString.substr(lString.find(",") + 1, lString.length());
            lString.parseDouble(out mY, out lSkip);
            lString = lString.substr(lString.find(",") + 1, lString.length());
            lString.parseDouble(out mWidth, out lSkip);
            lString = lString.substr(lString.find(",") + 1, lString.length());
            lString.parseDouble(out mHeight, out lSkip);
        }

        public double mX;
        public double mY;
        public double mWidth;
        public double mHeight;


        /// <summary>
        /// Converts to edges: top = Y, bottom = Y + Height, left = X, right = X + Width. For
        /// "10,20,100,50" that gives top 20, bottom 70, left 10 and right 110.
        /// </summary>
        public doubleRect getDoubleRect()
        {
            return new doubleRect {  mTop = getY(),
                                     mBottom = getY() + getHeight(),
                                     mLeft = getX(),
                                     mRight = getX() + getWidth()
                              };
        }

        ~NAXViewBoxAdapter()
        {
        }

        public double getX()
        {
            return mX;
        }
        public double getY()
        {
            return mY;
        }
        public double getWidth()
        {
            return mWidth;
        }
        public double getHeight()
        {
            return mHeight;
        }
    }
}
