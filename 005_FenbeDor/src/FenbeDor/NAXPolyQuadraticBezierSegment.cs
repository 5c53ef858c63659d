/*
 * Wraps one XML element as a quadratic Bézier segment and reads and writes its required Points
 * text and optional IsStroked flag as attributes through mNav. create inserts the element with an
 * empty Points attribute, intialize fills it, and accept reports the segment to a visitor, which
 * has no children to descend into.
 */
using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor {
	class NAXPolyQuadraticBezierSegment : NAXBase {
		public NAXPolyQuadraticBezierSegment() {
		}

		public NAXPolyQuadraticBezierSegment(XMLNavigator pNav) :
			base(pNav, NXType.xPolyQuadraticBezierSegment) {

		}

		/// <summary>
		/// Rewraps a generic node, such as one returned by a parent's getChild, and throws if its
		/// type tag is not this segment's.
		/// </summary>
		public NAXPolyQuadraticBezierSegment(NAXBase pBase) :
			base(pBase.mNav, pBase.mType) {
			if (mType != NXType.xPolyQuadraticBezierSegment) {
				throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
			}
		}

		public string getPoints() {
			if (!mNav.hasAttributeValue("Points")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("Points").getDecoded();
		}
		public bool hasPoints() {
			return mNav.hasAttributeValue("Points");
		}
		public bool removePoints() {
			return mNav.removeAttribute("Points");
		}
		public void setPoints(string pObject) {
			// Setters add the attribute when it is missing and overwrite it otherwise, so repeated
			// calls keep a single attribute.
			if (!mNav.hasAttributeValue("Points")) {
				mNav.addAttribute("Points", pObject, true);
				return;
			}
			mNav.setAttributeValueString("Points", pObject, true);
		}



		public bool getIsStroked() {
			// An absent IsStroked reads as true, the same value getDefaultIsStroked reports.
			if (!mNav.hasAttributeValue("IsStroked")) {
				return true;
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("IsStroked").asBool();
		}
		public bool hasIsStroked() {
			return mNav.hasAttributeValue("IsStroked");
		}
		public bool removeIsStroked() {
			return mNav.removeAttribute("IsStroked");
		}
		public void setIsStroked(bool pObject) {
			string lPassObject = "false";
			if (pObject) {
				lPassObject = "true";
			}
			if (!mNav.hasAttributeValue("IsStroked")) {
				mNav.addAttribute("IsStroked", lPassObject, true);
				return;
			}
			mNav.setAttributeValueString("IsStroked", lPassObject, true);
		}
		public bool getDefaultIsStroked() {
			return true;
		}

		public static NAXPolyQuadraticBezierSegment create(XMLNavigator pNav, uint pIndex, string pName) {
			pNav.insertChild(pName, pIndex, true);

			// Points is added as an empty string so that the required attribute exists and
			// getPoints does not throw before intialize sets it.
			pNav.addAttribute("Points", "", true);
			return new NAXPolyQuadraticBezierSegment(pNav);
		}

		public void intialize(string pPoints) {
			setPoints(pPoints);
		}
		public void accept(NAXVisitorBase pVisitor) {
			// A false return from visit skips leave as well.
			if (!pVisitor.visit(this)) {
				return;
			}


			pVisitor.leave(this);
		}
	};
}
