/** Class for the XPS schema type TableRow.                              **/
/** 																	  **/
namespace FenbeDor {
    /// <summary>
    /// Wraps a TableRow element, reached through an XML navigator, whose only recognised children
    /// are table cells. Cell lookups count only children passing compare(60u), so their index is
    /// zero-based among cells, while create, delete and getChild use raw child positions. accept
    /// visits the row and then each cell in document order, and throws ERR_OBJECT_PARSE_ERROR on
    /// any other child.
    /// </summary>
    internal class NAXTableRow : NAXBase {
        public NAXTableRow() {
        }

        public NAXTableRow(RalleRio.XMLNavigator pNav) : base(pNav, DravoTiaObjects.NXType.xTableRow) {
        }

        /// <summary>
        /// Throws ERR_OBJECT_TYPE_MISMATCH unless the NAXBase is tagged xTableRow.
        /// </summary>
        public NAXTableRow(NAXBase pBase) : base(pBase.mNav, pBase.mType) {
            if (mType != DravoTiaObjects.NXType.xTableRow) {
                throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        public NAXTableCell getTableCellStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // found counts only compare(60u) children. With pIndex 2 the walk returns the third
            // cell, and it throws ERR_OBJECT_NOT_FOUND when the row has fewer cells.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(60u)) {
                    if (found == pIndex) {
                        return new NAXTableCell(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Gives the exclusive bound for the pIndex of getTableCellStructure.
        /// </summary>
        public uint getNumTableCellStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(60u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXTableCell createTableCellStructure(uint pIndex) {
            return NAXTableCell.create(mNav, pIndex, "TableCellStructure");
        }

        public bool deleteTableCellStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            // Deletes at the raw child position. When every child is a cell, as accept requires,
            // that position equals the cell index.
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public static NAXTableRow create(RalleRio.XMLNavigator pNav, uint pIndex, string pName) {
            // No attributes are added, and intialize has an empty body.
            pNav.insertChild(pName, pIndex, true);
            return new NAXTableRow(pNav);
        }

        public void intialize() {
        }

        public NAXBase getChild(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            if (!child.toChild(pIndex)) {
                throw new System.Exception("ERR_OBJECT_NOT_FOUND");
            }
            RalleRio.XMLString name = child.getName();
            // TableCellStructure is the only name mapped; any other name throws
            // ERR_OBJECT_PARSE_ERROR.
            if (name.compare("TableCellStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xTableCell);
            }
            throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }

        public uint getNumChilds() {
            return mNav.getNumberOfChilds();
        }

        public void accept(NAXVisitorBase pVisitor) {
            // A false return from visit skips the cells and leave.
            if (!pVisitor.visit(this)) {
                return;
            }
            uint childCount = mNav.getNumberOfChilds();
            RalleRio.XMLNavigator cursor = new RalleRio.XMLNavigator(mNav);
            cursor.toChild(0u);
            for (uint i = 0u; i < childCount; i++) {
                RalleRio.XMLNavigator current = new RalleRio.XMLNavigator(cursor);
                // Advances the cursor before handling the copy; the break below ends the walk when
                // no sibling is left.
                bool isLast = !cursor.toSibling();
                RalleRio.XMLString name = current.getName();
                if (name.compare(60u)) {
                    NAXTableCell cell = new NAXTableCell(current);
                    cell.accept(pVisitor);
                } else {
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }
                if (isLast) {
                    break;
                }
            }
            // Runs only after the accept of every cell has returned.
            pVisitor.leave(this);
        }
    }
}
