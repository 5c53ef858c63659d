using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    /**
    * @ingroup NXTABLE
    * @brief access to XPS Table structure.
    *
    * Structure:
    * - Base
    * - TableRowGroupStructure
    *
    * @see NAXBase NAXVisitorBase
    */
    internal class NAXTable : NAXBase
    {
        /**
        * @brief Construcutor for derived classes.
        */
        public NAXTable()
        {
        }

        /**
        * @brief Construcutor from XML Navigator. Pos is Table
         
        * @param pNav Navigator
        */
        public NAXTable(XMLNavigator pNav) : base(pNav, NXType.xTable)
        {
        }

        /**
        * @brief Construcutor from XML Base object
        */
        public NAXTable(NAXBase pBase) : base(pBase.mNav, pBase.mType)
        {
            // Rejects base objects of any other type, so an NAXTable always wraps a table node.
            if (mType != NXType.xTable)
            {
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }


       /**
        * @brief Get child object according to the index, sideeffect: adavances navigator.
        */
        public NAXTableRowGroup getTableRowGroupStructure(uint pIndex)
        {
            XMLNavigator nav = new XMLNavigator(mNav);

            // The walk starts at the first child and runs once per child of mNav.
            nav.toChild((uint)0);
            uint pos = 0;

            uint items = mNav.getNumberOfChilds();

            for (uint i = 0; i < items; i++)
            {
                // pIndex counts only matching children and skips all others. With children [row
                // group, other, row group], pIndex 1 returns the third child.
                if (nav.getName().compare(61u))
                {
                    if (pos == pIndex)
                    {
                        return new NAXTableRowGroup(nav);
                    }
                    pos++;
                }
                nav.toSibling();
            }
            // Reached when fewer than pIndex + 1 children match.
            throw new Exception("ERR_OBJECT_NOT_FOUND");
       }

        /**
        * @brief Get the number of child objects
        */
        public uint getNumTableRowGroupStructure()
        {
            XMLNavigator nav = new XMLNavigator(mNav);

            nav.toChild((uint)0);
            uint pos = 0;

            uint items = mNav.getNumberOfChilds();

            for (uint i = 0; i < items; i++)
            {
                // Uses the same name filter as getTableRowGroupStructure, so a count n means
                // indices 0 to n-1 are valid there.
                if (nav.getName().compare(61u))
                {
                    pos++;
                }
                nav.toSibling();
            }
            return pos;
       }

       /**
        * @brief Creates a new child object, sideeffect: adavances navigator.
        */
        public NAXTableRowGroup createTableRowGroupStructure(uint pIndex)
        {
            return NAXTableRowGroup.create(mNav, pIndex, "TableRowGroupStructure");
        }

       /**
        * @brief Remove and delete child object
       *
       * @param pIndex index to child object 
        */
        public bool deleteTableRowGroupStructure(uint pIndex)
        {
            XMLNavigator nav = new XMLNavigator(mNav);
            // Here pIndex is a raw child position that counts every child, not only row groups.
            return ((nav.toChild(pIndex)) && (nav.deleteCurrent(true)));
        }

        /**
        * @ingroup NXTABLE
        * @brief Create child navigator at position pIndex within the tree.
        * @param pNav an initialized XMLNavigator
        * @param pIndex the child to be created on position pIndex.
        * @param pName the child will have this name
        * @return a initiialized Table structure.
        */
        public static NAXTable create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // The returned table wraps pNav itself after the child is inserted.
            pNav.insertChild(pName, pIndex, true);
            return new NAXTable(pNav);
        }

        /**
        * @brief initialize the structure
        */
        public void intialize() 
        {
        }

           /**
        * @brief Get child object according pIndex, sideeffect, adavances the navigator.
        */
        public NAXBase getChild(uint pIndex)
        {
            XMLNavigator nav = new XMLNavigator(mNav);

            // pIndex is a raw child position here as well; out of range throws.
            if (!nav.toChild(pIndex))
            {
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            }

            XMLString pName = nav.getName();
            // Only row group children are accepted; a child with any other name throws a parse
            // error.
            if (pName.compare("TableRowGroupStructure"))
            {
                return new NAXBase(nav, NXType.xTableRowGroup);
            }
            throw new Exception("ERR_OBJECT_PARSE_ERROR");
        }

        /**
        * @brief Get the number of child objects
        */
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }

        /**
        * @ingroup NXTABLE
        * @brief Accept a visitor.
        *
        * @param pVisitor a visitor
        */
        public void accept(NAXVisitorBase pVisitor)
        {
            // When the visitor returns false, the children are skipped and leave is not called.
            if (!pVisitor.visit(this))
            {
                return;
            }

            uint items = mNav.getNumberOfChilds();

            XMLNavigator nav = new XMLNavigator(mNav);

            nav.toChild((uint)0);
            for (uint i = 0; i < items; i++)
            {
                // Keeps the current position before nav moves on to the next sibling.
                XMLNavigator tmp = new XMLNavigator(nav);

                // Recorded before the child is handled, so the loop ends after the last sibling
                // even if the child count is larger.
                bool last = !nav.toSibling();

                XMLString pName = tmp.getName();
                if (pName.compare(61u))
                {
                    NAXTableRowGroup child = new NAXTableRowGroup(tmp);
                    child.accept(pVisitor);
                }
                else
                {
                    // Any child that is not a row group stops the whole walk, and leave is not
                    // called for this table.
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }

                if (last)
                {
                    break;
                }
            }

            pVisitor.leave(this);
        }
    }
}
