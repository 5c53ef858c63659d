using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a DocumentReference of a FixedDocumentSequence.
    /// </summary>
    class NAXDocumentReference : NAXBase
    {
        public NAXDocumentReference(XMLNavigator pNav)
            : base(pNav, NXType.xDocumentReference)
        {
        }

        /// <summary>
        /// Wraps pNav as it stands after insertChild, so the position insertChild leaves it at
        /// becomes this element.
        /// </summary>
        public static NAXDocumentReference create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXDocumentReference(pNav);
        }

        /// <summary>
        /// This is a leaf with no children to visit. leave runs only when visit returned true.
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
