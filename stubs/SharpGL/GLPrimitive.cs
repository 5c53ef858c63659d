// Stand-in for SharpGL: one primitive drawn between Begin and End, with its mode and vertices.
using System.Collections.Generic;

namespace SharpGL
{
    public class GLPrimitive
    {
        public GLPrimitive(uint mode, bool lit)
        {
            Mode = mode;
            Lit = lit;
            Vertices = new List<GLVertex>();
        }

        public uint Mode { get; private set; }

        public bool Lit { get; private set; }

        public List<GLVertex> Vertices { get; private set; }
    }
}
