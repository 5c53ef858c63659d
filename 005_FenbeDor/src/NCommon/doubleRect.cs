using System.Runtime.InteropServices;

namespace NCommon
{
    /// <summary>
    /// A rectangle by its edges. startX/startY and endX/endY name the same values as
    /// mLeft/mTop and mRight/mBottom, for code that treats the rectangle as a segment.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct doubleRect
    {
        [FieldOffset(0)] public double mLeft;
        [FieldOffset(8)] public double mTop;
        [FieldOffset(16)] public double mRight;
        [FieldOffset(24)] public double mBottom;
        [FieldOffset(0)] public double startX;
        [FieldOffset(8)] public double startY;
        [FieldOffset(16)] public double endX;
        [FieldOffset(24)] public double endY;

        public doubleRect(double pLeft, double pTop, double pRight, double pBottom)
        {
            startX = startY = endX = endY = 0;
            mLeft = pLeft;
            mTop = pTop;
            mRight = pRight;
            mBottom = pBottom;
        }
    }
}
