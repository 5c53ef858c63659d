/*
 * Wraps one XML element as a section that holds paragraph, list, table and figure children in any
 * mix and order, with no attributes of its own. Each kind has a positional getter that counts only
 * that kind, a counter, a create that inserts at a child position and a delete by position.
 * getChild and accept instead walk all children and choose the wrapper from the element name. The
 * scans and accept match names with the numeric constants below, whereas create and getChild use
 * the string names.
 */
using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor {
	class NAXSection : NAXBase {
		/// <summary>
		/// Numeric name codes for the four child kinds, used with compare in the scans and in
		/// accept.
		/// </summary>
		private const uint DravoTia_ParagraphStructure = 35;
		private const uint DravoTia_ListStructure = 28;
		private const uint DravoTia_TableStructure = 63;
		private const uint DravoTia_FigureStructure = 13;

		public NAXSection() {
		}

		public NAXSection(XMLNavigator pNav) :
			base(pNav, NXType.xSection) {

		}

		public NAXSection(NAXBase pBase) :
			base(pBase.mNav, pBase.mType) {
			if (mType != NXType.xSection) {
				throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
			}
		}

		/// <summary>
		/// Returns the pIndex-th paragraph among paragraph children only. Example: for children
		/// List, Paragraph, Table, Paragraph with pIndex 1, the scan passes List, counts the first
		/// Paragraph (counter 1), passes Table and returns the last child. Throws
		/// ERR_OBJECT_NOT_FOUND when there are too few paragraphs.
		/// </summary>
		public NAXParagraph getParagraphStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_ParagraphStructure)) {
					if (lCurrentObject == pIndex) {
						return new NAXParagraph(lNav);
					}
					else {
						lCurrentObject++;
					}
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}
		/// <summary>
		/// Counts paragraph children and returns 0 when the section is empty, because the loop
		/// never runs.
		/// </summary>
		public uint getNumParagraphStructure() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_ParagraphStructure)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXParagraph createParagraphStructure(uint pIndex) {
			return NAXParagraph.create(mNav, pIndex, "ParagraphStructure");
		}
		/// <summary>
		/// Deletes the child at pIndex. Returns false when there is no such child, since &amp;&amp;
		/// stops after a failed toChild.
		/// </summary>
		public bool deleteParagraphStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		/// <summary>
		/// The list, table and figure lookups repeat the paragraph scan, each with its own name
		/// code.
		/// </summary>
		public NAXList getListStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_ListStructure)) {
					if (lCurrentObject == pIndex) {
						return new NAXList(lNav);
					}
					else {
						lCurrentObject++;
					}
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}
		public uint getNumListStructure() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_ListStructure)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXList createListStructure(uint pIndex) {
			return NAXList.create(mNav, pIndex, "ListStructure");
		}
		public bool deleteListStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		public NAXTable getTableStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_TableStructure)) {
					if (lCurrentObject == pIndex) {
						return new NAXTable(lNav);
					}
					else {
						lCurrentObject++;
					}
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}
		public uint getNumTableStructure() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_TableStructure)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXTable createTableStructure(uint pIndex) {
			return NAXTable.create(mNav, pIndex, "TableStructure");
		}
		public bool deleteTableStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		public NAXFigure getFigureStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_FigureStructure)) {
					if (lCurrentObject == pIndex) {
						return new NAXFigure(lNav);
					}
					else {
						lCurrentObject++;
					}
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}
		public uint getNumFigureStructure() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_FigureStructure)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXFigure createFigureStructure(uint pIndex) {
			return NAXFigure.create(mNav, pIndex, "FigureStructure");
		}
		public bool deleteFigureStructure(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		/// <summary>
		/// Inserts an empty element named pName at pIndex. A section needs no attributes, so
		/// intialize has nothing to set.
		/// </summary>
		public static NAXSection create(XMLNavigator pNav, uint pIndex, string pName) {
			pNav.insertChild(pName, pIndex, true);

			return new NAXSection(pNav);
		}

		public void intialize() { }
		/// <summary>
		/// Maps the child at position pIndex to a generic NAXBase tagged by its element name. Any
		/// name other than the four kinds throws ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public NAXBase getChild(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			if (!lNav.toChild(pIndex)) {
				throw new Exception("ERR_OBJECT_NOT_FOUND");
			}

			XMLString lName = lNav.getName();
			if (lName.compare("ParagraphStructure")) {
				return new NAXBase(lNav, NXType.xParagraph);
			}
			if (lName.compare("ListStructure")) {
				return new NAXBase(lNav, NXType.xList);
			}
			if (lName.compare("TableStructure")) {
				return new NAXBase(lNav, NXType.xTable);
			}
			if (lName.compare("FigureStructure")) {
				return new NAXBase(lNav, NXType.xFigure);
			}
			throw new Exception("ERR_OBJECT_PARSE_ERROR");
		}
		/// <summary>
		/// Counts every child whatever its kind, which is the range getChild accepts.
		/// </summary>
		public uint getNumChilds() {
			return (uint)(mNav.getNumberOfChilds());
		}
		/// <summary>
		/// Visits children in document order and dispatches each by name to one of the four typed
		/// wrappers. A false visit skips both the children and leave.
		/// </summary>
		public void accept(NAXVisitorBase pVisitor) {
			if (!pVisitor.visit(this)) {
				return;
			}

			uint lNum = mNav.getNumberOfChilds();
			XMLNavigator lChildNav = new XMLNavigator(mNav);
			lChildNav.toChild(0);
			for (uint lPos = 0; lPos < lNum; lPos++) {
				// lNav keeps the current child while lChildNav moves on. lFinal stops the loop
				// after the last sibling even if lNum says more remain.
				XMLNavigator lNav = new XMLNavigator(lChildNav);
				bool lFinal = !(lChildNav.toSibling());

				XMLString lName = lNav.getName();
				if (lName.compare(DravoTia_ParagraphStructure)) {
					NAXParagraph lObject = new NAXParagraph(lNav);
					lObject.accept(pVisitor);
				}
				else if (lName.compare(DravoTia_ListStructure)) {
					NAXList lObject = new NAXList(lNav);
					lObject.accept(pVisitor);
				}
				else if (lName.compare(DravoTia_TableStructure)) {
					NAXTable lObject = new NAXTable(lNav);
					lObject.accept(pVisitor);
				}
				else if (lName.compare(DravoTia_FigureStructure)) {
					NAXFigure lObject = new NAXFigure(lNav);
					lObject.accept(pVisitor);
				}
				else {
					// An unknown child ends the walk here after earlier siblings were visited, and
					// leave is not called.
					throw new Exception("ERR_OBJECT_PARSE_ERROR");
				}

				if (lFinal) {
					break;
				}
			}

			pVisitor.leave(this);
		}
	};
}
