using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a TableRowGroupStructure.
    /// </summary>
    class NAXTableRowGroup : NAXBase
    {
        public NAXTableRowGroup(XMLNavigator pNav)
            : base(pNav, NXType.xTableRowGroup)
        {
        }

        public static NAXTableRowGroup create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXTableRowGroup(pNav);
        }

        /// <summary>
        /// Visits each TableRowStructure child in order; any other child is a parse error.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this))
            {
                return;
            }
            // lSize caps the loop. The break on the last sibling ends it early. No children means
            // no iterations, but leave still runs.
            uint lSize = mNav.getNumberOfChilds();
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            for (uint i = 0; i < lSize; i++)
            {
                // Copy before advancing lNav, so lCurrent keeps this child. lIsLast records that
                // no next sibling existed.
                XMLNavigator lCurrent = new XMLNavigator(lNav);
                bool lIsLast = !lNav.toSibling();
                // Only children matching name code 62 pass. Any other child throws, and this
                // group's leave is never reached.
                if (!lCurrent.getName().compare(62u))
                {
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }
                new NAXTableRow(lCurrent).accept(pVisitor);
                if (lIsLast)
                {
                    break;
                }
            }
            pVisitor.leave(this);
        }
    }
}
