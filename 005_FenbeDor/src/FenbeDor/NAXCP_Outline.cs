using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps the DocumentStructure.Outline property.
    /// </summary>
    class NAXCP_Outline : NAXBase
    {
        public NAXCP_Outline(XMLNavigator pNav)
            : base(pNav, NXType.xCP_Outline)
        {
        }

        public static NAXCP_Outline create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXCP_Outline(pNav);
        }

        /// <summary>
        /// Visits each DocumentOutline child in order; any other child is a parse error.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            // When visit returns false, no children are visited and leave is not called.
            if (!pVisitor.visit(this))
            {
                return;
            }
            // The child count is read once; the loop ends at the last sibling or after lSize
            // children.
            uint lSize = mNav.getNumberOfChilds();
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            for (uint i = 0; i < lSize; i++)
            {
                XMLNavigator lCurrent = new XMLNavigator(lNav);
                // lNav moves on before the child is visited, and the child is visited through its
                // own copy lCurrent.
                bool lIsLast = !lNav.toSibling();
                if (!lCurrent.getName().compare(9u))
                {
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }
                new NAXDocumentOutline(lCurrent).accept(pVisitor);
                if (lIsLast)
                {
                    break;
                }
            }
            pVisitor.leave(this);
        }
    }
}
