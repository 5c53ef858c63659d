using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// Wraps a PageContent of a FixedDocument.
    /// </summary>
    class NAXPageContent : NAXBase
    {
        public NAXPageContent(XMLNavigator pNav)
            : base(pNav, NXType.xPageContent)
        {
        }

        /// <summary>
        /// Uses the same name code 34 test as getPageContentLinkTargets and accept. Returns zero
        /// when there are no children.
        /// </summary>
        public uint getNumPageContentLinkTargets()
        {
            uint lFound = 0;
            XMLNavigator lNav = new XMLNavigator(mNav);
            if (lNav.toChild(0))
            {
                do
                {
                    if (lNav.getName().compare(34u))
                    {
                        lFound++;
                    }
                }
                while (lNav.toSibling());
            }
            return lFound;
        }

        /// <summary>
        /// pIndex counts only the PageContent.LinkTargets children.
        /// </summary>
        public NAXCP_LinkTargets getPageContentLinkTargets(uint pIndex)
        {
            uint lFound = 0;
            XMLNavigator lNav = new XMLNavigator(mNav);
            if (lNav.toChild(0))
            {
                do
                {
                    // lFound++ runs only for matching children, so pIndex counts matches only. The
                    // post-increment compares the old count, so pIndex 0 hits the first match.
                    if (lNav.getName().compare(34u) && lFound++ == pIndex)
                    {
                        return new NAXCP_LinkTargets(lNav);
                    }
                }
                while (lNav.toSibling());
            }
            // Reached when pIndex is equal to or greater than getNumPageContentLinkTargets().
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        public static NAXPageContent create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXPageContent(pNav);
        }

        /// <summary>
        /// Visits each PageContent.LinkTargets child in order; any other child is a parse error.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this))
            {
                return;
            }
            // lSize caps the loop. With no children the loop never runs and leave is still called.
            uint lSize = mNav.getNumberOfChilds();
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            for (uint i = 0; i < lSize; i++)
            {
                // Copy before lNav advances, so lCurrent keeps this child while lIsLast notes
                // whether another sibling followed.
                XMLNavigator lCurrent = new XMLNavigator(lNav);
                bool lIsLast = !lNav.toSibling();
                // A child not matching code 34 throws, and this element's leave is skipped.
                if (!lCurrent.getName().compare(34u))
                {
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }
                new NAXCP_LinkTargets(lCurrent).accept(pVisitor);
                if (lIsLast)
                {
                    break;
                }
            }
            pVisitor.leave(this);
        }
    }
}
