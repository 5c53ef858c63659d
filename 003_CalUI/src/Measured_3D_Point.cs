using System.Reflection;
using Cal.CalIO;
using SharpGL;

namespace CalUI
{
    /// <summary>
    /// A measured point, drawn as a cross along the three axes.
    /// </summary>
    public class Measured_3D_Point : Base3D_DataPoint
    {
        public Measured_3D_Point(MeasureDataPoint item, PropertyInfo xProp, PropertyInfo yProp, PropertyInfo zProp, PropertyInfo colorProp, double margin)
            : base(item, xProp, yProp, zProp, colorProp, margin)
        {
        }

        /// <summary>
        /// With GL_LINES, each pair of vertices is a separate segment. Each of the three pairs
        /// differs along one axis only, from -Margin to +Margin.
        /// </summary>
        public override void Draw(OpenGL gl)
        {
            double m = Margin;
            gl.Begin(OpenGL.GL_LINES);
            Line(gl, -m, 0, 0, m, 0, 0);
            Line(gl, 0, -m, 0, 0, m, 0);
            Line(gl, 0, 0, -m, 0, 0, m);
            gl.End();
        }
    }
}
