using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a StoryBreak.
    /// </summary>
    class NAXBreak : NAXBase
    {
        public NAXBreak(XMLNavigator pNav)
            : base(pNav, NXType.xBreak)
        {
        }

        public static NAXBreak create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // The new element is inserted at pIndex among pNav's children, and the wrapper is
            // built on pNav itself.
            pNav.insertChild(pName, pIndex, true);
            return new NAXBreak(pNav);
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            // leave runs only when visit returns true.
            if (pVisitor.visit(this))
            {
                pVisitor.leave(this);
            }
        }
    }
}
