using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a StoryFragmentReference of a Story.
    /// </summary>
    class NAXStoryFragmentReference : NAXBase
    {
        public NAXStoryFragmentReference(XMLNavigator pNav)
            : base(pNav, NXType.xStoryFragmentReference)
        {
        }

        /// <summary>
        /// Wraps pNav as it stands after insertChild, so that position becomes the new element.
        /// </summary>
        public static NAXStoryFragmentReference create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXStoryFragmentReference(pNav);
        }

        /// <summary>
        /// This is a leaf with no child elements. leave is called only when visit returned true.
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
