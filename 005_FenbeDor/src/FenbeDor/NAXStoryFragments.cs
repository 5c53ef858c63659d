/*
 * Wraps one XML element as a container whose only valid children are story fragments. It offers
 * positional lookup, counting, insertion and deletion of those children, plus a visitor walk that
 * hands each child to NAXStoryFragment.
 */
using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor {
	class NAXStoryFragments : NAXBase {
		private const uint DravoTia_StoryFragment = 58;

		public NAXStoryFragments() {
		}

		public NAXStoryFragments(XMLNavigator pNav) :
			base(pNav, NXType.xStoryFragments) {

		}

		public NAXStoryFragments(NAXBase pBase) :
			base(pBase.mNav, pBase.mType) {
			if (mType != NXType.xStoryFragments) {
				throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
			}
		}

		/// <summary>
		/// Returns the pIndex-th child whose name matches the StoryFragment code. Throws
		/// ERR_OBJECT_NOT_FOUND when pIndex is at or beyond the number of matches.
		/// </summary>
		public NAXStoryFragment getStoryFragment(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_StoryFragment)) {
					if (lCurrentObject == pIndex) {
						return new NAXStoryFragment(lNav);
					}
					else {
						lCurrentObject++;
					}
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}
		public uint getNumStoryFragment() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_StoryFragment)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXStoryFragment createStoryFragment(uint pIndex) {
			return NAXStoryFragment.create(mNav, pIndex, "StoryFragment");
		}
		/// <summary>
		/// Returns false without deleting when there is no child at pIndex.
		/// </summary>
		public bool deleteStoryFragment(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		/// <summary>
		/// Inserts an empty container named pName at pIndex. No attributes are required, so
		/// intialize is empty.
		/// </summary>
		public static NAXStoryFragments create(XMLNavigator pNav, uint pIndex, string pName) {
			pNav.insertChild(pName, pIndex, true);

			return new NAXStoryFragments(pNav);
		}

		public void intialize() { }
		/// <summary>
		/// Any child not named StoryFragment throws ERR_OBJECT_PARSE_ERROR, which is the same rule
		/// accept applies.
		/// </summary>
		public NAXBase getChild(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			if (!lNav.toChild(pIndex)) {
				throw new Exception("ERR_OBJECT_NOT_FOUND");
			}

			XMLString lName = lNav.getName();
			if (lName.compare("StoryFragment")) {
				return new NAXBase(lNav, NXType.xStoryFragment);
			}
			throw new Exception("ERR_OBJECT_PARSE_ERROR");
		}
		public uint getNumChilds() {
			return (uint)(mNav.getNumberOfChilds());
		}
		/// <summary>
		/// Visits each StoryFragment child in order, and lFinal ends the loop at the last sibling.
		/// A non-matching child throws before leave, and a false visit skips both the children and
		/// leave.
		/// </summary>
		public void accept(NAXVisitorBase pVisitor) {
			if (!pVisitor.visit(this)) {
				return;
			}

			uint lNum = mNav.getNumberOfChilds();
			XMLNavigator lChildNav = new XMLNavigator(mNav);
			lChildNav.toChild(0);
			for (uint lPos = 0; lPos < lNum; lPos++) {
				XMLNavigator lNav = new XMLNavigator(lChildNav);
				bool lFinal = !(lChildNav.toSibling());

				XMLString lName = lNav.getName();
				if (lName.compare(DravoTia_StoryFragment)) {
					NAXStoryFragment lObject = new NAXStoryFragment(lNav);
					lObject.accept(pVisitor);
				}
				else {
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
