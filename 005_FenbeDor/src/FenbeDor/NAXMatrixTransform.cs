using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a MatrixTransform, whose Matrix attribute holds the six values.
    /// </summary>
    class NAXMatrixTransform : NAXBase
    {
        public NAXMatrixTransform(XMLNavigator pNav)
            : base(pNav, NXType.xMatrixTransform)
        {
        }

        public static NAXMatrixTransform create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXMatrixTransform(pNav);
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            if (pVisitor.visit(this))
            {
                pVisitor.leave(this);
            }
        }
    }
}
