/** Class for the XPS schema type StoryFragment.                         **/
/** 																	  **/
namespace FenbeDor {
    /// <summary>
    /// Wraps a StoryFragment element, reached through an XML navigator, and gives typed access to
    /// six kinds of children (story breaks, sections, paragraphs, lists, tables and figures) and
    /// three attributes. Each kind of child has the same four operations: a lookup that counts only
    /// the children passing its compare code, a counter, a create that delegates to the child
    /// type's static create, and a delete by raw child position. StoryName and FragmentName are
    /// plain strings, while FragmentType is parsed into NAXFragmentType; all three getters throw
    /// when their attribute is absent. create adds an empty FragmentType straight after inserting
    /// the element, intialize then sets the real value, and accept walks the children depth-first
    /// in document order.
    /// </summary>
    internal class NAXStoryFragment : NAXBase {
        public NAXStoryFragment() {
        }

        /// <summary>
        /// Tags the wrapper as xStoryFragment without checking the name of the element under pNav.
        /// </summary>
        public NAXStoryFragment(RalleRio.XMLNavigator pNav) : base(pNav, DravoTiaObjects.NXType.xStoryFragment) {
        }

        /// <summary>
        /// Accepts only a NAXBase tagged xStoryFragment. A result from this class's own getChild
        /// carries a child tag such as xParagraph, so passing it here throws
        /// ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXStoryFragment(NAXBase pBase) : base(pBase.mNav, pBase.mType) {
            if (mType != DravoTiaObjects.NXType.xStoryFragment) {
                throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        public NAXBreak getStoryBreak(uint pIndex) {
            // Works on a copy so mNav stays on the fragment element; with no children total is 0
            // and child is never read.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // found counts only compare(57u) children, which accept wraps as NAXBreak. Example:
            // with [Paragraph, Break, Break] and pIndex 1, the walk skips the paragraph and the
            // first break and returns the third child.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(57u)) {
                    if (found == pIndex) {
                        return new NAXBreak(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            // Also thrown for an empty fragment, where the loop body never runs.
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumStoryBreak() {
            // Counts the same children that getStoryBreak indexes, so its valid indexes run from 0
            // to this count minus 1.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(57u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXBreak createStoryBreak(uint pIndex) {
            // pIndex is a raw position among all children, not among breaks.
            return NAXBreak.create(mNav, pIndex, "StoryBreak");
        }

        public bool deleteStoryBreak(uint pIndex) {
            // Deletes the child at raw position pIndex, whatever its name: with [Section, Break],
            // removing break 0 takes pIndex 1. Returns false and deletes nothing when no child is
            // there.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXSection getSectionStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Same walk as getStoryBreak, but it matches compare(54u), which accept wraps as
            // NAXSection.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(54u)) {
                    if (found == pIndex) {
                        return new NAXSection(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumSectionStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Other kinds of children interleaved with sections are skipped, not counted.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(54u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXSection createSectionStructure(uint pIndex) {
            // SectionStructure is the same literal that getChild maps to xSection.
            return NAXSection.create(mNav, pIndex, "SectionStructure");
        }

        public bool deleteSectionStructure(uint pIndex) {
            // Raw position again, so the section count is not a valid bound for pIndex when other
            // kinds of children come first.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXParagraph getParagraphStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Matches compare(35u), which accept wraps as NAXParagraph. With [Section, Paragraph],
            // pIndex 0 returns the second child.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(35u)) {
                    if (found == pIndex) {
                        return new NAXParagraph(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumParagraphStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Counts only the compare(35u) children.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(35u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXParagraph createParagraphStructure(uint pIndex) {
            // ParagraphStructure is the same literal that getChild maps to xParagraph.
            return NAXParagraph.create(mNav, pIndex, "ParagraphStructure");
        }

        public bool deleteParagraphStructure(uint pIndex) {
            // With [Section, Paragraph], removing paragraph 0 takes pIndex 1; pIndex 0 would
            // remove the section.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXList getListStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Matches compare(28u), which accept wraps as NAXList.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(28u)) {
                    if (found == pIndex) {
                        return new NAXList(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumListStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(28u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXList createListStructure(uint pIndex) {
            // ListStructure is the same literal that getChild maps to xList.
            return NAXList.create(mNav, pIndex, "ListStructure");
        }

        public bool deleteListStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXTable getTableStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Matches compare(63u), which accept wraps as NAXTable.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(63u)) {
                    if (found == pIndex) {
                        return new NAXTable(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumTableStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(63u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXTable createTableStructure(uint pIndex) {
            // TableStructure is the same literal that getChild maps to xTable.
            return NAXTable.create(mNav, pIndex, "TableStructure");
        }

        public bool deleteTableStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXFigure getFigureStructure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Matches compare(13u), which accept wraps as NAXFigure.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(13u)) {
                    if (found == pIndex) {
                        return new NAXFigure(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumFigureStructure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(13u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXFigure createFigureStructure(uint pIndex) {
            // FigureStructure is the same literal that getChild maps to xFigure.
            return NAXFigure.create(mNav, pIndex, "FigureStructure");
        }

        public bool deleteFigureStructure(uint pIndex) {
            // Removes any kind of child at that raw position, not only a figure.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public string getStoryName() {
            // There is no default, so callers check hasStoryName first to avoid
            // ERR_OBJECT_ATTRIBUTE_NOT_FOUND.
            if (!mNav.hasAttributeValue("StoryName")) {
                throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            // The stored text is passed through getDecoded before it is returned.
            return nav.getAttributeValue("StoryName").getDecoded();
        }

        public bool hasStoryName() {
            return mNav.hasAttributeValue("StoryName");
        }

        public bool removeStoryName() {
            return mNav.removeAttribute("StoryName");
        }

        public void setStoryName(string pObject) {
            // Adds the attribute when it is absent and overwrites it otherwise, so repeated calls
            // keep a single value.
            if (!mNav.hasAttributeValue("StoryName")) {
                mNav.addAttribute("StoryName", pObject, true);
                return;
            }
            mNav.setAttributeValueString("StoryName", pObject, true);
        }

        public string getFragmentName() {
            // FragmentName follows the StoryName pattern: it throws when absent and decodes when
            // present.
            if (!mNav.hasAttributeValue("FragmentName")) {
                throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("FragmentName").getDecoded();
        }

        public bool hasFragmentName() {
            return mNav.hasAttributeValue("FragmentName");
        }

        public bool removeFragmentName() {
            return mNav.removeAttribute("FragmentName");
        }

        public void setFragmentName(string pObject) {
            if (!mNav.hasAttributeValue("FragmentName")) {
                mNav.addAttribute("FragmentName", pObject, true);
                return;
            }
            mNav.setAttributeValueString("FragmentName", pObject, true);
        }

        public NAXFragmentType getFragmentType() {
            // Also throws when absent. Right after create the attribute holds an empty string, so
            // reading it before intialize passes empty text to the NAXFragmentType constructor.
            if (!mNav.hasAttributeValue("FragmentType")) {
                throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            // The decoded text is parsed by the string constructor of NAXFragmentType.
            return new NAXFragmentType(nav.getAttributeValue("FragmentType").getDecoded());
        }

        public bool hasFragmentType() {
            return mNav.hasAttributeValue("FragmentType");
        }

        public bool removeFragmentType() {
            return mNav.removeAttribute("FragmentType");
        }

        public void setFragmentType(NAXFragmentType pObject) {
            if (!mNav.hasAttributeValue("FragmentType")) {
                // Stored as the asString text of the value, the form that getFragmentType parses
                // back.
                mNav.addAttribute("FragmentType", pObject.asString(), true);
                return;
            }
            mNav.setAttributeValueString("FragmentType", pObject.asString(), true);
        }

        public static NAXStoryFragment create(RalleRio.XMLNavigator pNav, uint pIndex, string pName) {
            // After inserting the element, adds FragmentType as an empty value on pNav; intialize
            // then writes the real value.
            pNav.insertChild(pName, pIndex, true);
            pNav.addAttribute("FragmentType", "", true);
            return new NAXStoryFragment(pNav);
        }

        /// <summary>
        /// Call after create so the empty FragmentType is replaced; setFragmentType overwrites it
        /// when it is present.
        /// </summary>
        public void intialize(NAXFragmentType pFragmentType) {
            setFragmentType(pFragmentType);
        }

        public NAXBase getChild(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            // pIndex is a raw child position; a position past the end throws ERR_OBJECT_NOT_FOUND.
            if (!child.toChild(pIndex)) {
                throw new System.Exception("ERR_OBJECT_NOT_FOUND");
            }
            RalleRio.XMLString name = child.getName();
            // Each literal name maps to one type tag, and the returned NAXBase can be re-wrapped
            // by the matching typed constructor, which checks the tag. Unmatched names throw
            // ERR_OBJECT_PARSE_ERROR.
            if (name.compare("StoryBreak")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xBreak);
            }
            if (name.compare("SectionStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xSection);
            }
            if (name.compare("ParagraphStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xParagraph);
            }
            if (name.compare("ListStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xList);
            }
            if (name.compare("TableStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xTable);
            }
            if (name.compare("FigureStructure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xFigure);
            }
            throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }

        public uint getNumChilds() {
            // Counts children of every name, not only the six kinds.
            return mNav.getNumberOfChilds();
        }

        public void accept(NAXVisitorBase pVisitor) {
            // A false return from visit skips both the children and leave.
            if (!pVisitor.visit(this)) {
                return;
            }
            uint childCount = mNav.getNumberOfChilds();
            RalleRio.XMLNavigator cursor = new RalleRio.XMLNavigator(mNav);
            cursor.toChild(0u);
            for (uint i = 0u; i < childCount; i++) {
                // Copies the cursor before advancing it, so current keeps this child while cursor
                // moves to the next sibling.
                RalleRio.XMLNavigator current = new RalleRio.XMLNavigator(cursor);
                // When no sibling follows, the break below ends the walk after this child.
                bool isLast = !cursor.toSibling();
                RalleRio.XMLString name = current.getName();
                // The codes are tested in the same order as the getters (break, section,
                // paragraph, list, table, figure), and the first match decides the wrapper.
                if (name.compare(57u)) {
                    NAXBreak storyBreak = new NAXBreak(current);
                    storyBreak.accept(pVisitor);
                } else if (name.compare(54u)) {
                    NAXSection section = new NAXSection(current);
                    section.accept(pVisitor);
                } else if (name.compare(35u)) {
                    NAXParagraph paragraph = new NAXParagraph(current);
                    paragraph.accept(pVisitor);
                } else if (name.compare(28u)) {
                    NAXList list = new NAXList(current);
                    list.accept(pVisitor);
                } else if (name.compare(63u)) {
                    NAXTable table = new NAXTable(current);
                    table.accept(pVisitor);
                } else if (name.compare(13u)) {
                    NAXFigure figure = new NAXFigure(current);
                    figure.accept(pVisitor);
                } else {
                    // Any other child ends the walk with an exception after earlier children were
                    // visited, and leave is not called.
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }
                if (isLast) {
                    break;
                }
            }
            // Runs only after the accept of every child has returned.
            pVisitor.leave(this);
        }
    }
}
