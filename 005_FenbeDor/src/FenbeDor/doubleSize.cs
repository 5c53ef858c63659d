namespace FenbeDor
{
    /// <summary>
    /// A width and height pair. The constructor stores both values unchecked.
    /// </summary>
    struct doubleSize
    {
        public double width;
        public double height;

        public doubleSize(double pWidth, double pHeight)
        {
            width = pWidth;
            height = pHeight;
        }
    }
}
