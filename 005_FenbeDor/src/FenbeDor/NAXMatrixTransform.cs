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

        /// <summary>
        /// The Matrix attribute: "m11,m12,m21,m22,offsetX,offsetY"; throws when it is missing.
        /// </summary>
        public string getMatrix()
        {
            if (!mNav.hasAttributeValue("Matrix"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            return new XMLNavigator(mNav).getAttributeValue("Matrix").getDecoded();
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
