/*
 * Draws the static parts of a 3D chart with SharpGL: an ambient-lit dark floor quad and three
 * black axis lines from the origin. The quad's extent and the axis lengths come from the chart
 * configuration. Lighting is switched on only around the floor drawing. Depth testing and face
 * culling are left enabled afterwards.
 */
using CalUI;
using System.Drawing;
using SharpGL;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    public class _3D_Chart_Scene
    {
        public static void DrawScene(OpenGL gl, CIE_Type_Config chartInfo)
        {
            
            //  Enable lighting.
            gl.Enable(OpenGL.GL_LIGHTING);

            AddLights(gl);
            AddPlanes(gl, chartInfo);
            
            gl.Disable(OpenGL.GL_LIGHTING);
        }

        private static void AddPlanes(OpenGL gl, CIE_Type_Config chartInfo)
        {
            // With quadrants the floor spans -R to R on X and Y, otherwise 0 to R. For example, R
            // = 0.8 gives [-0.8, 0.8] or [0, 0.8].
            double minX = chartInfo.UsesQuandrants ? -chartInfo.XY_Axis_Range : 0.0;
            double minY = chartInfo.UsesQuandrants ? -chartInfo.XY_Axis_Range : 0.0;
            double maxX = chartInfo.XY_Axis_Range;
            double maxY = chartInfo.XY_Axis_Range;
            Color wallPaperColor = Color.FromArgb(15, 15, 15);

            gl.Enable(OpenGL.GL_DEPTH_TEST);
            gl.Enable(OpenGL.GL_CULL_FACE);
            // Counter-clockwise faces are fronts and fronts are culled. The quad below runs
            // clockwise seen from +Z, so it is drawn only when viewed from above.
            gl.CullFace(OpenGL.GL_FRONT);
            gl.FrontFace(OpenGL.GL_CCW);
            gl.Begin(OpenGL.GL_QUADS);


            // Dividing by 255 maps each 15 channel to about 0.059 in OpenGL's 0 to 1 color range.
            gl.Color(wallPaperColor.R / 255F, wallPaperColor.G / 255F, wallPaperColor.B / 255F);
            gl.Vertex(minX, maxY, 0.0);
            gl.Vertex(maxX, maxY, 0.0);
            gl.Vertex(maxX, minY, 0.0);
            gl.Vertex(minX, minY, 0.0);

            gl.End();
        }

        private static void AddLights(OpenGL gl)
        {
            //  Set the global ambient light.
            float[] global_ambient = new float[] { 0.9f, 0.9f, 0.9f, 1.0f };
            // A 0.9 grey global ambient light lights the floor without any positioned light
            // source.
            gl.LightModel(OpenGL.GL_LIGHT_MODEL_AMBIENT, global_ambient);
            gl.Enable(OpenGL.GL_LIGHTING);
        }

        public static void DrawAxis(OpenGL gl, CIE_Type_Config chartInfo)
        {
            //Axis
            gl.Begin(OpenGL.GL_LINES);
            //X
            gl.Color(0,0,0);
            // Only the positive half of each axis is drawn, even when the floor covers all four
            // quadrants.
            gl.Vertex(0, 0, 0);
            gl.Vertex(chartInfo.XY_Axis_Range, 0.0, 0.0);
            //Y
            gl.Vertex(0, 0, 0);
            gl.Vertex(0.0, chartInfo.XY_Axis_Range, 0.0);
            //Z
            gl.Vertex(0, 0, 0);
            gl.Vertex(0.0, 0.0, chartInfo.Z_Axis_Range);
            gl.End();
        }
    }
}
