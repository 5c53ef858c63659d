/*
 * Wraps an XML element as a table cell and gives typed access to its content. The child-walking
 * methods scan the cell's children by name to count, fetch, create or delete paragraph, list,
 * table and figure structures. Two integer attributes, RowSpan and ColumnSpan, read as 1 when
 * absent. The lookups and deletes start from a copy of the shared navigator mNav, so the cell's
 * own position is left unchanged. getChild maps a raw child position to an untyped NAXBase, while
 * accept walks a visitor through the cell and into each child, choosing the wrapper by the child's
 * name.
 */
using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    class NAXTableCell : NAXBase
    {
        public NAXTableCell()
            : base()
        {
        }
        public NAXTableCell(XMLNavigator pNav)
            : base(pNav, NXType.xTableCell)
        {
        }
        /// <summary>
        /// Rewraps an untyped NAXBase that must already carry NXType.xTableCell; any other type
        /// throws ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXTableCell(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (mType != NXType.xTableCell)
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }



        /// ParagraphStructure

        public NAXParagraph getParagraphStructure(uint pIndex)
        {
            // Walks a copy positioned on the first child, stepping sibling by sibling, so mNav
            // itself never moves.
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pCnt = 0;
            uint pNum = mNav.getNumberOfChilds();
            for (uint i = 0; i < pNum; i++)
            {
                // Only children whose name matches code 35u count, so pIndex is a position among
                // those matches alone; with children named [35u, other, 35u], pIndex 1 returns the
                // third child.
                if (pTmp.getName().compare(35u))
                {
                    if (pCnt == pIndex)
                        return new NAXParagraph(pTmp);
                    pCnt++;
                }
                pTmp.toSibling();
            }
            // Reached when fewer than pIndex+1 matching children exist, including a cell with no
            // children at all.
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Uses the same scan and name test as getParagraphStructure, so its result is one more
        /// than the highest index that getter accepts.
        /// </summary>
        public uint getNumParagraphStructure()
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pNum = mNav.getNumberOfChilds();
            uint pCnt = 0;
            for (uint i = 0; i < pNum; i++)
            {
                if (pTmp.getName().compare(35u))
                    pCnt++;
                pTmp.toSibling();
            }
            return pCnt;
        }
        /// <summary>
        /// Inserts a new child named ParagraphStructure at position pIndex among all children, not
        /// among paragraphs only.
        /// </summary>
        public NAXParagraph createParagraphStructure(uint pIndex)
        {
            return NAXParagraph.create(mNav, pIndex, "ParagraphStructure");
        }

        /// <summary>
        /// pIndex here counts every child whatever its name, and the result is false when no child
        /// exists at that position.
        /// </summary>
        public bool deleteParagraphStructure(uint pIndex)
        {
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.toChild(pIndex) && pNav.deleteCurrent(true);
        }

        /// ListStructure

        public NAXList getListStructure(uint pIndex)
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pCnt = 0;
            uint pNum = mNav.getNumberOfChilds();
            for (uint i = 0; i < pNum; i++)
            {
                // Matches on code 28u; the counting and lookup otherwise follow the same steps as
                // for paragraphs.
                if (pTmp.getName().compare(28u))
                {
                    if (pCnt == pIndex)
                        return new NAXList(pTmp);
                    pCnt++;
                }
                pTmp.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumListStructure()
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pNum = mNav.getNumberOfChilds();
            uint pCnt = 0;
            for (uint i = 0; i < pNum; i++)
            {
                if (pTmp.getName().compare(28u))
                    pCnt++;
                pTmp.toSibling();
            }
            return pCnt;
        }
        public NAXList createListStructure(uint pIndex)
        {
            return NAXList.create(mNav, pIndex, "ListStructure");
        }

        /// <summary>
        /// Like the other deletes, removes the child at raw position pIndex without checking its
        /// name.
        /// </summary>
        public bool deleteListStructure(uint pIndex)
        {
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.toChild(pIndex) && pNav.deleteCurrent(true);
        }

        /// TableStructure

        public NAXTable getTableStructure(uint pIndex)
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pCnt = 0;
            uint pNum = mNav.getNumberOfChilds();
            for (uint i = 0; i < pNum; i++)
            {
                // Matches on code 63u; a cell can hold nested tables this way.
                if (pTmp.getName().compare(63u))
                {
                    if (pCnt == pIndex)
                        return new NAXTable(pTmp);
                    pCnt++;
                }
                pTmp.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumTableStructure()
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pNum = mNav.getNumberOfChilds();
            uint pCnt = 0;
            for (uint i = 0; i < pNum; i++)
            {
                if (pTmp.getName().compare(63u))
                    pCnt++;
                pTmp.toSibling();
            }
            return pCnt;
        }
        /// <summary>
        /// The new child is inserted at position pIndex among all children of the cell.
        /// </summary>
        public NAXTable createTableStructure(uint pIndex)
        {
            return NAXTable.create(mNav, pIndex, "TableStructure");
        }

        public bool deleteTableStructure(uint pIndex)
        {
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.toChild(pIndex) && pNav.deleteCurrent(true);
        }

        /// FigureStructure

        public NAXFigure getFigureStructure(uint pIndex)
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pCnt = 0;
            uint pNum = mNav.getNumberOfChilds();
            for (uint i = 0; i < pNum; i++)
            {
                // Matches on code 13u; other children are skipped but still advance the sibling
                // walk.
                if (pTmp.getName().compare(13u))
                {
                    if (pCnt == pIndex)
                        return new NAXFigure(pTmp);
                    pCnt++;
                }
                pTmp.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumFigureStructure()
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            uint pNum = mNav.getNumberOfChilds();
            uint pCnt = 0;
            for (uint i = 0; i < pNum; i++)
            {
                if (pTmp.getName().compare(13u))
                    pCnt++;
                pTmp.toSibling();
            }
            return pCnt;
        }
        public NAXFigure createFigureStructure(uint pIndex)
        {
            return NAXFigure.create(mNav, pIndex, "FigureStructure");
        }

        /// <summary>
        /// Returns false when toChild fails, and deleteCurrent then never runs.
        /// </summary>
        public bool deleteFigureStructure(uint pIndex)
        {
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.toChild(pIndex) && pNav.deleteCurrent(true);
        }





        /// Attributes, RowSpan

        public int getRowSpan()
        {
            // An absent attribute reads as 1, which agrees with getDefaultRowSpan.
            if (!mNav.hasAttributeValue("RowSpan"))
                return 1;
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.getAttributeValue("RowSpan").asInt();
        }

        public bool hasRowSpan()
        {
            return mNav.hasAttributeValue("RowSpan");
        }

        public bool removeRowSpan()
        {
            return mNav.removeAttribute("RowSpan");
        }

        public void setRowSpan(int pObject)
        {
            // Adds the attribute when missing, otherwise overwrites its existing value, so
            // repeated calls never duplicate it.
            if (!mNav.hasAttributeValue("RowSpan"))
            {
                mNav.addAttribute("RowSpan", pObject, true);
                return;
            }
            mNav.setAttributeValueString("RowSpan", pObject, true);
        }

        public int getDefaultRowSpan()
        {
            return 1;
        }

        /// Attributes, ColumnSpan

        public int getColumnSpan()
        {
            // Same default of 1 as RowSpan when the attribute is absent.
            if (!mNav.hasAttributeValue("ColumnSpan"))
                return 1;
            XMLNavigator pNav = new XMLNavigator(mNav);
            return pNav.getAttributeValue("ColumnSpan").asInt();
        }

        public bool hasColumnSpan()
        {
            return mNav.hasAttributeValue("ColumnSpan");
        }

        public bool removeColumnSpan()
        {
            return mNav.removeAttribute("ColumnSpan");
        }

        public void setColumnSpan(int pObject)
        {
            // Adds on first use and updates afterwards, mirroring setRowSpan.
            if (!mNav.hasAttributeValue("ColumnSpan"))
            {
                mNav.addAttribute("ColumnSpan", pObject, true);
                return;
            }
            mNav.setAttributeValueString("ColumnSpan", pObject, true);
        }

        public int getDefaultColumnSpan()
        {
            return 1;
        }





        /// <summary>
        /// Inserts a child named pName at position pIndex under pNav, then wraps that same
        /// navigator pNav as a table cell.
        /// </summary>
        public static new NAXTableCell create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXTableCell(pNav);
        }

        public new void intialize()
        {
        }

        /// <summary>
        /// Unlike the typed getters, pIndex is a raw child position, and the result is a NAXBase
        /// tagged with the type matching the child's name.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            XMLNavigator pTmp = new XMLNavigator(mNav);
            if (!pTmp.toChild(pIndex))
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            XMLString pStr = pTmp.getName();
            // Dispatches on the literal element names; any other name falls through to
            // ERR_OBJECT_PARSE_ERROR.
            if (pStr.compare("ParagraphStructure"))
                return new NAXBase(pTmp, NXType.xParagraph);
            else if (pStr.compare("ListStructure"))
                return new NAXBase(pTmp, NXType.xList);
            else if (pStr.compare("TableStructure"))
                return new NAXBase(pTmp, NXType.xTable);
            else if (pStr.compare("FigureStructure"))
                return new NAXBase(pTmp, NXType.xFigure);
            throw new Exception("ERR_OBJECT_PARSE_ERROR");
        }

        /// <summary>
        /// Counts every child, including any with a name none of the typed getters match.
        /// </summary>
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }

        /// <summary>
        /// If visit returns false, the children are skipped and leave is not called for this cell.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this))
                return;
            uint pNumChild = mNav.getNumberOfChilds();
            XMLNavigator pTmp = new XMLNavigator(mNav);
            pTmp.toChild(0);
            for (uint i = 0; i < pNumChild; i++)
            {
                // The current child is copied before pTmp moves on, so pNav keeps pointing at the
                // child being visited.
                XMLNavigator pNav = new XMLNavigator(pTmp);
                // pB records that no further sibling exists, which ends the loop after this child
                // even if the count said more.
                bool pB= !pTmp.toSibling();

                XMLString pStr = pNav.getName();
                // Chooses the wrapper by the same name codes the typed getters use, and each
                // wrapper's accept recurses into its own children.
                if (pStr.compare(35u))
                {
                    NAXParagraph pC = new NAXParagraph(pNav);
                    pC.accept(pVisitor);
                }
                else if (pStr.compare(28u))
                {
                    NAXList pC = new NAXList(pNav);
                    pC.accept(pVisitor);
                }
                else if (pStr.compare(63u))
                {
                    NAXTable pC = new NAXTable(pNav);
                    pC.accept(pVisitor);
                }
                else if (pStr.compare(13u))
                {
                    NAXFigure pC = new NAXFigure(pNav);
                    pC.accept(pVisitor);
                }
                else
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                if (pB)
                    break;
            }
            // Called only after all children have been visited, so visitors see enter and leave
            // around the cell's whole subtree.
            pVisitor.leave(this);
        }

    }
}
