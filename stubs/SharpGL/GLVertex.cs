// Stand-in for SharpGL: a vertex as drawn, with the colour current at the time.
namespace SharpGL
{
    public struct GLVertex
    {
        public GLVertex(double x, double y, double z, float red, float green, float blue)
            : this()
        {
            X = x;
            Y = y;
            Z = z;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public float Red { get; private set; }

        public float Green { get; private set; }

        public float Blue { get; private set; }
    }
}
