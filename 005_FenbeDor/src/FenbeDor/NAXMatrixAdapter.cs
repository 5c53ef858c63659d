using System;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Parses a six-value, comma-separated XPS RenderTransform into matrix fields.
    /// </summary>
    class NAXMatrixAdapter
    {
      public double mM11;
      public double mM12;
      public double mM21;
      public double mM22;
      public double mOffsetX;
      public double mOffsetY;


        /// <summary>
        /// The values are read as M11, M12, M21, M22, OffsetX, OffsetY. NAMatrix keeps the x term
        /// of y' in mM21 and the y term of x' in mM12, so the second value goes to mM21 and the
        /// third to mM12. With "1,2,3,4,5,6", mM21 is 2 and mM12 is 3.
        /// </summary>
        public NAXMatrixAdapter(String pObject)
        {
            NStringAdapter s = new NStringAdapter(pObject);
           
            mM11 = s.substr(0, s.find(",")).toDouble();
            s = s.subStringFrom(s.find(",") + 1);

            mM21 = s.substr(0, s.find(",")).toDouble();
            s = s.subStringFrom(s.find(",") + 1);

            mM12 = s.substr(0, s.find(",")).toDouble();
            s = s.subStringFrom(s.find(",") + 1);

            mM22 = s.substr(0, s.find(",")).toDouble();
            s = s.subStringFrom(s.find(",") + 1);

            mOffsetX = s.substr(0, s.find(",")).toDouble();
            s = s.subStringFrom(s.find(",") + 1);

            // The last value has no trailing comma, so the rest of the string is parsed whole.
            mOffsetY = s.toDouble();
        }
        public NAMatrix getMatrix()
        {
            return new NAMatrix
            {
                mM11 = getM11(),
                mM12 = getM12(),
                mM21 = getM21(),
                mM22 = getM22(),
                mOffsetX = getOffsetX(),
                mOffsetY = getOffsetY()
            };
            
        }

        public double getM11()
        {
            return mM11;
        }

        public double getM12()
        {
            return mM12;
        }

        public double getM21()
        {
            return mM21;
        }
        public double getM22()
        {
            return mM22;
        }

        public double getOffsetX()
        {
            return mOffsetX;
        }

        public double getOffsetY()
        {
            return mOffsetY;
        }
    }
}
