/*
 * Wraps an XML navigator on a figure element and gives indexed access to its named-element
 * children. Counting and lookup walk a second navigator child by child and match names with
 * compare(30u), so their indices count only matching children. Deletion and getChild instead index
 * all children. accept walks the same children for a visitor and throws on any child that does not
 * match.
 */
using System;
using RalleRio;

namespace FenbeDor
{
    class NAXFigure : NAXBase
    {
        public NAXFigure()
            : base()
        {
        }
        public NAXFigure(XMLNavigator pNav)
            : base(pNav, DravoTiaObjects.NXType.xFigure)
        {
        }
        /// <summary>
        /// Converts a generic wrapper into a figure and throws a type-mismatch error unless its
        /// type is already xFigure.
        /// </summary>
        public NAXFigure(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (this.mType != DravoTiaObjects.NXType.xFigure)
                throw new Exception(RalleRio.XMLCore.Error.ERR_OBJECT_TYPE_MISMATCH);
        }
        public NAXNamedElement getNamedElement(uint pIndex)
        {
            XMLNavigator tNav = new XMLNavigator(this.mNav);
            tNav.toChild(0);
            uint j = 0;
            uint i = 0;
            // The loop runs once per child, while j counts only matches: for children [match,
            // other, match], pIndex 1 returns the third child.
            uint to = mNav.getNumberOfChilds();
            while (i < to)
            {
                if (tNav.getName().compare(30u) == true)
                {
                    if (j == pIndex)
                    {
                        return (new NAXNamedElement(tNav));
                    }
                    ++j;
                }
                tNav.toSibling();
                ++i;
            }
            // Reached when pIndex is at least the number of matching children, which includes a
            // figure with no children.
            throw new Exception(XMLCore.Error.ERR_OBJECT_NOT_FOUND);

        }
        public uint getNumNamedElement()
        {
            XMLNavigator tNav = new XMLNavigator(this.mNav);
            tNav.toChild(0);
            uint i = 0;
            uint j = 0;
            uint to = mNav.getNumberOfChilds();
            while (i < to)
            {
                if (tNav.getName().compare(30u) == true)
                {
                    ++j;
                }
                tNav.toSibling();
                ++i;
            }
            return (j);

        }
        /// <summary>
        /// Delegates to the named-element factory, passing pIndex as the insertion position and
        /// "NamedElement" as the element name.
        /// </summary>
        public NAXNamedElement createNamedElement(uint pIndex)
        {
            return (NAXNamedElement.create(this.mNav, pIndex, "NamedElement"));
        }
        public bool deleteNamedElement(uint pIndex)
        {
            XMLNavigator tNav = new XMLNavigator(this.mNav);
            // pIndex counts all children here, not just matching ones. Because of the &&,
            // deleteCurrent is skipped and false is returned when toChild fails.
            return (tNav.toChild(pIndex) && tNav.deleteCurrent(true));
        }
        // static methods for creation
        public new static NAXFigure create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // Inserts a child named pName at pIndex, then builds the returned figure on pNav
            // itself.
            pNav.insertChild(pName, pIndex, true);
            return (new NAXFigure(pNav));
        }
        public void intialize()
        {
        }
        public NAXBase getChild(uint pIndex)
        {
            XMLNavigator tNav = new XMLNavigator(mNav);
            if (tNav.toChild(pIndex) == false)
            {
                throw new Exception(RalleRio.XMLCore.Error.ERR_OBJECT_NOT_FOUND);
            };
            XMLString tName = tNav.getName();

            // Only a child named "NamedElement" is returned, typed as xNamedElement. Any other
            // name raises a parse error.
            if (tName.compare("NamedElement"))
            {
                return (new NAXBase(tNav, DravoTiaObjects.NXType.xNamedElement));
            }
            throw new Exception(RalleRio.XMLCore.Error.ERR_OBJECT_PARSE_ERROR);
        }
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }
        public void accept(NAXVisitorBase pVisitor)
        {
            // A false result from visit skips both the children and the call to leave.
            if (pVisitor.visit(this) == false)
                return;
            uint tNumChilds = mNav.getNumberOfChilds();
            XMLNavigator tChild = new XMLNavigator(mNav);
            tChild.toChild(0);
            for (uint i = 0; i < tNumChilds; ++i)
            {
                XMLNavigator tObj = new XMLNavigator(tChild);
                // The current position is kept in tObj before tChild advances. A failed toSibling
                // is recorded so the loop stops after the last sibling even if the child count is
                // larger.
                bool last = (tChild.toSibling() == false);
                XMLString tName = tObj.getName();
                if (tName.compare(30u))
                {
                    NAXNamedElement tElem = new NAXNamedElement(tObj);
                    tElem.accept(pVisitor);
                }
                else
                {
                    throw new Exception(RalleRio.XMLCore.Error.ERR_OBJECT_PARSE_ERROR);
                }
                if (last) break;
            }
            // leave is reached only when every child was visited without throwing.
            pVisitor.leave(this);
        }
    }
}
