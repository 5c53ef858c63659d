// Stand-in for SharpGL's OpenGL: it keeps the switched-on capabilities, the state set and the primitives drawn (each vertex with the colour current when it was given), for a plain renderer to draw.
using System.Collections.Generic;

namespace SharpGL
{
    public class OpenGL
    {
        public const uint GL_LINES = 0x0001;
        public const uint GL_QUADS = 0x0007;
        public const uint GL_FRONT = 0x0404;
        public const uint GL_CCW = 0x0901;
        public const uint GL_CULL_FACE = 0x0B44;
        public const uint GL_LIGHTING = 0x0B50;
        public const uint GL_LIGHT_MODEL_AMBIENT = 0x0B53;
        public const uint GL_DEPTH_TEST = 0x0B71;

        private readonly HashSet<uint> mEnabled = new HashSet<uint>();
        private readonly List<GLPrimitive> mPrimitives = new List<GLPrimitive>();
        private GLPrimitive mCurrent;
        private float mRed, mGreen, mBlue;

        public IList<GLPrimitive> Primitives
        {
            get { return mPrimitives; }
        }

        public uint CullFaceMode { get; private set; }

        public uint FrontFaceMode { get; private set; }

        public float[] AmbientLight { get; private set; }

        public bool IsEnabled(uint capability)
        {
            return mEnabled.Contains(capability);
        }

        public void Enable(uint capability)
        {
            mEnabled.Add(capability);
        }

        public void Disable(uint capability)
        {
            mEnabled.Remove(capability);
        }

        public void CullFace(uint mode)
        {
            CullFaceMode = mode;
        }

        public void FrontFace(uint mode)
        {
            FrontFaceMode = mode;
        }

        /// <summary>
        /// Only the ambient value is kept here and other names are ignored, unlike SharpGL, whose
        /// LightModel passes every parameter name on to OpenGL.
        /// </summary>
        public void LightModel(uint name, float[] values)
        {
            if (name == GL_LIGHT_MODEL_AMBIENT)
                AmbientLight = (float[])values.Clone();
        }

        public void Begin(uint mode)
        {
            mCurrent = new GLPrimitive(mode, IsEnabled(GL_LIGHTING));
        }

        public void End()
        {
            if (mCurrent != null)
                mPrimitives.Add(mCurrent);
            mCurrent = null;
        }

        public void Color(float red, float green, float blue)
        {
            mRed = red;
            mGreen = green;
            mBlue = blue;
        }

        public void Vertex(double x, double y, double z)
        {
            if (mCurrent != null)
                mCurrent.Vertices.Add(new GLVertex(x, y, z, mRed, mGreen, mBlue));
        }

        /// <summary>Forgets what was drawn, to draw the next frame.</summary>
        public void Clear()
        {
            mPrimitives.Clear();
        }
    }
}
