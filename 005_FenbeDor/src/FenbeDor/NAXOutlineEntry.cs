using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps an OutlineEntry of a DocumentOutline.
    /// </summary>
    class NAXOutlineEntry : NAXBase
    {
        public NAXOutlineEntry(XMLNavigator pNav)
            : base(pNav, NXType.xOutlineEntry)
        {
        }

        /// <summary>
        /// Wraps pNav as it stands after insertChild, so that position becomes the new element.
        /// </summary>
        public static NAXOutlineEntry create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXOutlineEntry(pNav);
        }

        /// <summary>
        /// This is a leaf with no children. leave runs only when visit returned true.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (pVisitor.visit(this))
            {
                pVisitor.leave(this);
            }
        }
    }
}
