using System;

namespace FenbeDor
{
    /// <summary>
    /// Affine transform: x' = mM11 * x + mM12 * y + mOffsetX, y' = mM21 * x + mM22 * y + mOffsetY.
    /// translate, scale and rotate apply their step before the transform already held.
    /// </summary>
    class NAMatrix
    {
        public double mM11 = 1;
        public double mM12;
        public double mM21;
        public double mM22 = 1;
        public double mOffsetX;
        public double mOffsetY;

        /// <summary>
        /// Arguments in the order xx, yx, xy, yy, x0, y0.
        /// </summary>
        public void init(double pXX, double pYX, double pXY, double pYY, double pX0, double pY0)
        {
            // yx goes to mM21 and xy to mM12; initWithMatrix passes the fields back in that same
            // order.
            mM11 = pXX;
            mM21 = pYX;
            mM12 = pXY;
            mM22 = pYY;
            mOffsetX = pX0;
            mOffsetY = pY0;
        }

        public void initWithMatrix(NAMatrix pMatrix)
        {
            init(pMatrix.mM11, pMatrix.mM21, pMatrix.mM12, pMatrix.mM22, pMatrix.mOffsetX, pMatrix.mOffsetY);
        }

        public void initializeFrom(NAMatrix pMatrix)
        {
            initWithMatrix(pMatrix);
        }

        public void transformPoint(ref double pX, ref double pY)
        {
            // The new x is held aside because the new y still needs the old pX.
            double lX = mM11 * pX + mM12 * pY + mOffsetX;
            pY = mM21 * pX + mM22 * pY + mOffsetY;
            pX = lX;
        }

        /// <summary>
        /// The transform that applies pFirst and then pSecond.
        /// </summary>
        public static NAMatrix multiply(NAMatrix pFirst, NAMatrix pSecond)
        {
            NAMatrix lResult = new NAMatrix();
            // Row-vector product pFirst × pSecond, so a point goes through pFirst first.
            lResult.init(pFirst.mM11 * pSecond.mM11 + pFirst.mM21 * pSecond.mM12,
                         pFirst.mM11 * pSecond.mM21 + pFirst.mM21 * pSecond.mM22,
                         pFirst.mM12 * pSecond.mM11 + pFirst.mM22 * pSecond.mM12,
                         pFirst.mM12 * pSecond.mM21 + pFirst.mM22 * pSecond.mM22,
                         pFirst.mOffsetX * pSecond.mM11 + pFirst.mOffsetY * pSecond.mM12 + pSecond.mOffsetX,
                         pFirst.mOffsetX * pSecond.mM21 + pFirst.mOffsetY * pSecond.mM22 + pSecond.mOffsetY);
            return lResult;
        }

        /// <summary>
        /// A singular matrix is left as it is.
        /// </summary>
        public void invert()
        {
            double lDet = mM11 * mM22 - mM21 * mM12;
            // Only an exact zero counts as singular; a nearly singular matrix is still inverted.
            if (lDet == 0)
                return;
            // The new offset is the inverse linear part applied to the negated old offset.
            init(mM22 / lDet, -mM21 / lDet, -mM12 / lDet, mM11 / lDet,
                 (mM12 * mOffsetY - mM22 * mOffsetX) / lDet,
                 (mM21 * mOffsetX - mM11 * mOffsetY) / lDet);
        }

        public void translate(double pX, double pY)
        {
            NAMatrix lStep = new NAMatrix();
            lStep.init(1, 0, 0, 1, pX, pY);
            // The step is the first factor, so it acts first. With scale 2 held, translate(5, 0)
            // sends (1, 0) to (6, 0) and then to (12, 0).
            initWithMatrix(multiply(lStep, this));
        }

        public void scale(double pX, double pY)
        {
            NAMatrix lStep = new NAMatrix();
            lStep.init(pX, 0, 0, pY, 0, 0);
            initWithMatrix(multiply(lStep, this));
        }

        public void rotate(double pRadians)
        {
            NAMatrix lStep = new NAMatrix();
            // x' = cos·x − sin·y and y' = sin·x + cos·y, so a positive angle turns the x axis
            // toward the y axis.
            lStep.init(Math.Cos(pRadians), Math.Sin(pRadians), -Math.Sin(pRadians), Math.Cos(pRadians), 0, 0);
            initWithMatrix(multiply(lStep, this));
        }

        public bool isEqualTo(NAMatrix pMatrix)
        {
            // Exact floating-point comparison; matrices that differ only by rounding compare
            // unequal.
            return mM11 == pMatrix.mM11 && mM12 == pMatrix.mM12 && mM21 == pMatrix.mM21 &&
                   mM22 == pMatrix.mM22 && mOffsetX == pMatrix.mOffsetX && mOffsetY == pMatrix.mOffsetY;
        }
    }
}
