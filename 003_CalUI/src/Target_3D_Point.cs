using System.Reflection;
using Cal.CalIO;
using SharpGL;

namespace CalUI
{
    /// <summary>
    /// A target point, drawn as an upright square outline round it.
    /// </summary>
    public class Target_3D_Point : Base3D_DataPoint
    {
        public Target_3D_Point(MeasureDataPoint item, PropertyInfo xProp, PropertyInfo yProp, PropertyInfo zProp, PropertyInfo colorProp, double margin)
            : base(item, xProp, yProp, zProp, colorProp, margin)
        {
        }

        public override void Draw(OpenGL gl)
        {
            double m = Margin;
            gl.Begin(OpenGL.GL_LINES);
            Line(gl, -m, -m, 0, m, -m, 0);
            Line(gl, m, -m, 0, m, m, 0);
            Line(gl, m, m, 0, -m, m, 0);
            Line(gl, -m, m, 0, -m, -m, 0);
            gl.End();
        }
    }
}
