/*
 * Wraps one XML element as a radial gradient brush. Scalar settings are stored as attributes,
 * while Transform and GradientStops content is stored as child elements that are counted, fetched,
 * created and deleted by position. Attribute getters either fall back to a default (Opacity 1,
 * SRgbLinearInterpolation, Pad) or throw ERR_OBJECT_ATTRIBUTE_NOT_FOUND for the required ones.
 * create inserts the element with five required attributes left empty and intialize then fills
 * them, while accept walks the child elements in order and hands each to its typed wrapper. The
 * child scans match names against the numeric constants below, whereas create and getChild use the
 * string names.
 */
using System;

using RalleRio;
using DravoTiaObjects;

namespace FenbeDor {
	class NAXRadialGradientBrush : NAXBase {
		/// <summary>
		/// Numeric name codes passed to compare in the child scans and in accept. create and
		/// getChild use the string names instead.
		/// </summary>
		private const uint DravoTia_C_RadialGradientBrush_Transform = 52;
		private const uint DravoTia_C_RadialGradientBrush_GradientStops = 51;

		public NAXRadialGradientBrush() {
		}

		public NAXRadialGradientBrush(XMLNavigator pNav) :
			base(pNav, NXType.xRadialGradientBrush) {

		}

		public NAXRadialGradientBrush(NAXBase pBase) :
			base(pBase.mNav, pBase.mType) {
			if (mType != NXType.xRadialGradientBrush) {
				throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
			}
		}

		/// <summary>
		/// Finds the pIndex-th Transform child, counting only children of that kind in document
		/// order. Example: for children Transform, GradientStops, Transform with pIndex 1, the
		/// first Transform raises the counter to 1, GradientStops is passed over, and the second
		/// Transform is returned. Throws ERR_OBJECT_NOT_FOUND when there are too few matches,
		/// including when the element has no children and the loop never runs.
		/// </summary>
		public NAXCP_Transform getRadialGradientBrushTransform(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			// The loop is bounded by the child count read from mNav, while lNav, built from mNav,
			// steps across the siblings.
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_C_RadialGradientBrush_Transform)) {
					if (lCurrentObject == pIndex) {
						return new NAXCP_Transform(lNav);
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
		/// Counts Transform children only; getNumChilds counts every child of either kind.
		/// </summary>
		public uint getNumRadialGradientBrushTransform() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_C_RadialGradientBrush_Transform)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXCP_Transform createRadialGradientBrushTransform(uint pIndex) {
			return NAXCP_Transform.create(mNav, pIndex, "RadialGradientBrush.Transform");
		}
		/// <summary>
		/// Moves to the child at pIndex and deletes it. Returns false without deleting when toChild
		/// fails, because &amp;&amp; short-circuits.
		/// </summary>
		public bool deleteRadialGradientBrushTransform(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}

		/// <summary>
		/// Uses the same positional scan as the Transform lookup, for GradientStops children.
		/// pIndex 0 returns the first such child wherever it sits among Transform children.
		/// </summary>
		public NAXCP_GradientStops getRadialGradientBrushGradientStops(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_C_RadialGradientBrush_GradientStops)) {
					if (lCurrentObject == pIndex) {
						return new NAXCP_GradientStops(lNav);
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
		/// Counts GradientStops children and returns 0 for an element with no children.
		/// </summary>
		public uint getNumRadialGradientBrushGradientStops() {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);

			uint lCurrentObject = 0;
			for (uint lPos = 0, lNum = mNav.getNumberOfChilds(); lPos != lNum; lPos++) {
				if (lNav.getName().compare(DravoTia_C_RadialGradientBrush_GradientStops)) {
					lCurrentObject++;
				}
				lNav.toSibling();
			}
			return lCurrentObject;
		}
		public NAXCP_GradientStops createRadialGradientBrushGradientStops(uint pIndex) {
			return NAXCP_GradientStops.create(mNav, pIndex, "RadialGradientBrush.GradientStops");
		}
		public bool deleteRadialGradientBrushGradientStops(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.toChild(pIndex)
				&& lNav.deleteCurrent(true);
		}


		public double getOpacity() {
			// An absent Opacity reads as 1, the same as getDefaultOpacity, so hasOpacity is the
			// only way to tell a stored 1 from a missing attribute.
			if (!mNav.hasAttributeValue("Opacity")) {
				return 1d;
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("Opacity").asDouble();
		}
		public bool hasOpacity() {
			return mNav.hasAttributeValue("Opacity");
		}
		public bool removeOpacity() {
			return mNav.removeAttribute("Opacity");
		}
		/// <summary>
		/// Adds the attribute on first use and overwrites it after that, so repeated calls keep one
		/// Opacity attribute.
		/// </summary>
		public void setOpacity(double pObject) {
			if (!mNav.hasAttributeValue("Opacity")) {
				mNav.addAttribute("Opacity", pObject, true);
				return;
			}
			mNav.setAttributeValueString("Opacity", pObject, true);
		}
		public double getDefaultOpacity() {
			return 1d;
		}
		public NAXClrIntMode getColorInterpolationMode() {
			// A missing value falls back to SRgbLinearInterpolation. A present value is decoded
			// and handed to the NAXClrIntMode string constructor.
			if (!mNav.hasAttributeValue("ColorInterpolationMode")) {
				return new NAXClrIntMode(NAXClrIntMode.NAXClrIntModeType.SRgbLinearInterpolation);
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return new NAXClrIntMode(lAttributeNav.getAttributeValue("ColorInterpolationMode").getDecoded());
		}
		public bool hasColorInterpolationMode() {
			return mNav.hasAttributeValue("ColorInterpolationMode");
		}
		public bool removeColorInterpolationMode() {
			return mNav.removeAttribute("ColorInterpolationMode");
		}
		public void setColorInterpolationMode(NAXClrIntMode pObject) {
			if (!mNav.hasAttributeValue("ColorInterpolationMode")) {
				// Stores the mode's asString label, which is the text the getter decodes back into
				// a mode.
				mNav.addAttribute("ColorInterpolationMode", pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("ColorInterpolationMode", pObject.asString(), true);
		}
		public NAXClrIntMode getDefaultColorInterpolationMode() {
			return new NAXClrIntMode(NAXClrIntMode.NAXClrIntModeType.SRgbLinearInterpolation);
		}
		public NAXSpreadMethod getSpreadMethod() {
			// A missing value falls back to Pad, the same as getDefaultSpreadMethod.
			if (!mNav.hasAttributeValue("SpreadMethod")) {
				return new NAXSpreadMethod(NAXSpreadMethod.NAXSpreadMethodType.Pad);
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return new NAXSpreadMethod(lAttributeNav.getAttributeValue("SpreadMethod").getDecoded());
		}
		public bool hasSpreadMethod() {
			return mNav.hasAttributeValue("SpreadMethod");
		}
		public bool removeSpreadMethod() {
			return mNav.removeAttribute("SpreadMethod");
		}
		public void setSpreadMethod(NAXSpreadMethod pObject) {
			if (!mNav.hasAttributeValue("SpreadMethod")) {
				mNav.addAttribute("SpreadMethod", pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("SpreadMethod", pObject.asString(), true);
		}
		public NAXSpreadMethod getDefaultSpreadMethod() {
			return new NAXSpreadMethod(NAXSpreadMethod.NAXSpreadMethodType.Pad);
		}
		public NAXMappingMode getMappingMode() {
			// MappingMode has no default and throws when absent; calling hasMappingMode first
			// avoids the exception.
			if (!mNav.hasAttributeValue("MappingMode")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return new NAXMappingMode(lAttributeNav.getAttributeValue("MappingMode").getDecoded());
		}
		public bool hasMappingMode() {
			return mNav.hasAttributeValue("MappingMode");
		}
		public bool removeMappingMode() {
			return mNav.removeAttribute("MappingMode");
		}
		public void setMappingMode(NAXMappingMode pObject) {
			if (!mNav.hasAttributeValue("MappingMode")) {
				mNav.addAttribute("MappingMode", pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("MappingMode", pObject.asString(), true);
		}
		public string getTransform() {
			// Reads the Transform attribute, which is separate from the Transform child elements
			// handled above. create does not add it, so on a newly created brush this throws until
			// setTransform runs.
			if (!mNav.hasAttributeValue("Transform")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("Transform").getDecoded();
		}
		public bool hasTransform() {
			return mNav.hasAttributeValue("Transform");
		}
		public bool removeTransform() {
			return mNav.removeAttribute("Transform");
		}
		public void setTransform(string pObject) {
			if (!mNav.hasAttributeValue("Transform")) {
				mNav.addAttribute("Transform", pObject, true);
				return;
			}
			mNav.setAttributeValueString("Transform", pObject, true);
		}
		public string getCenter() {
			// Center, GradientOrigin and both radii are required in the same way and throw when
			// absent. create adds each of them as an empty string.
			if (!mNav.hasAttributeValue("Center")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("Center").getDecoded();
		}
		public bool hasCenter() {
			return mNav.hasAttributeValue("Center");
		}
		public bool removeCenter() {
			return mNav.removeAttribute("Center");
		}
		public void setCenter(string pObject) {
			if (!mNav.hasAttributeValue("Center")) {
				mNav.addAttribute("Center", pObject, true);
				return;
			}
			mNav.setAttributeValueString("Center", pObject, true);
		}
		public string getGradientOrigin() {
			if (!mNav.hasAttributeValue("GradientOrigin")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("GradientOrigin").getDecoded();
		}
		public bool hasGradientOrigin() {
			return mNav.hasAttributeValue("GradientOrigin");
		}
		public bool removeGradientOrigin() {
			return mNav.removeAttribute("GradientOrigin");
		}
		public void setGradientOrigin(string pObject) {
			if (!mNav.hasAttributeValue("GradientOrigin")) {
				mNav.addAttribute("GradientOrigin", pObject, true);
				return;
			}
			mNav.setAttributeValueString("GradientOrigin", pObject, true);
		}
		public double getRadiusX() {
			if (!mNav.hasAttributeValue("RadiusX")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("RadiusX").asDouble();
		}
		public bool hasRadiusX() {
			return mNav.hasAttributeValue("RadiusX");
		}
		public bool removeRadiusX() {
			return mNav.removeAttribute("RadiusX");
		}
		public void setRadiusX(double pObject) {
			if (!mNav.hasAttributeValue("RadiusX")) {
				mNav.addAttribute("RadiusX", pObject, true);
				return;
			}
			mNav.setAttributeValueString("RadiusX", pObject, true);
		}
		public double getRadiusY() {
			if (!mNav.hasAttributeValue("RadiusY")) {
				throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			}
			XMLNavigator lAttributeNav = new XMLNavigator(mNav);
			return lAttributeNav.getAttributeValue("RadiusY").asDouble();
		}
		public bool hasRadiusY() {
			return mNav.hasAttributeValue("RadiusY");
		}
		public bool removeRadiusY() {
			return mNav.removeAttribute("RadiusY");
		}
		public void setRadiusY(double pObject) {
			if (!mNav.hasAttributeValue("RadiusY")) {
				mNav.addAttribute("RadiusY", pObject, true);
				return;
			}
			mNav.setAttributeValueString("RadiusY", pObject, true);
		}

		/// <summary>
		/// Inserts a child named pName at pIndex, then adds the five required attributes as empty
		/// strings so the required getters find them. The Transform attribute and the optional
		/// attributes are left out.
		/// </summary>
		public static NAXRadialGradientBrush create(XMLNavigator pNav, uint pIndex, string pName) {
			pNav.insertChild(pName, pIndex, true);

			pNav.addAttribute("MappingMode", "", true);
			pNav.addAttribute("Center", "", true);
			pNav.addAttribute("GradientOrigin", "", true);
			pNav.addAttribute("RadiusX", "", true);
			pNav.addAttribute("RadiusY", "", true);
			return new NAXRadialGradientBrush(pNav);
		}

		/// <summary>
		/// Each setter finds the attribute that create added and overwrites it, so calling
		/// intialize after create leaves no required value empty.
		/// </summary>
		public void intialize(NAXMappingMode pMappingMode, string pCenter, string pGradientOrigin, double pRadiusX, double pRadiusY) {
			setMappingMode(pMappingMode);
			setCenter(pCenter);
			setGradientOrigin(pGradientOrigin);
			setRadiusX(pRadiusX);
			setRadiusY(pRadiusY);
		}
		/// <summary>
		/// pIndex counts all children. The element name alone picks the type tag of the returned
		/// generic NAXBase, which can be rewrapped through a type-checking constructor like this
		/// class's own. Any other name throws ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public NAXBase getChild(uint pIndex) {
			XMLNavigator lNav = new XMLNavigator(mNav);
			if (!lNav.toChild(pIndex)) {
				throw new Exception("ERR_OBJECT_NOT_FOUND");
			}

			XMLString lName = lNav.getName();
			if (lName.compare("RadialGradientBrush.Transform")) {
				return new NAXBase(lNav, NXType.xCP_Transform);
			}
			if (lName.compare("RadialGradientBrush.GradientStops")) {
				return new NAXBase(lNav, NXType.xCP_GradientStops);
			}
			throw new Exception("ERR_OBJECT_PARSE_ERROR");
		}
		public uint getNumChilds() {
			return (uint)(mNav.getNumberOfChilds());
		}
		public void accept(NAXVisitorBase pVisitor) {
			// If visit returns false, neither the children nor leave are visited.
			if (!pVisitor.visit(this)) {
				return;
			}

			uint lNum = mNav.getNumberOfChilds();
			XMLNavigator lChildNav = new XMLNavigator(mNav);
			lChildNav.toChild(0);
			for (uint lPos = 0; lPos < lNum; lPos++) {
				// lNav keeps the current child before lChildNav advances, and lFinal records
				// whether a next sibling existed. This lets the loop end at the last real sibling
				// even if the stored count is larger.
				XMLNavigator lNav = new XMLNavigator(lChildNav);
				bool lFinal = !(lChildNav.toSibling());

				XMLString lName = lNav.getName();
				if (lName.compare(DravoTia_C_RadialGradientBrush_Transform)) {
					NAXCP_Transform lObject = new NAXCP_Transform(lNav);
					lObject.accept(pVisitor);
				}
				else if (lName.compare(DravoTia_C_RadialGradientBrush_GradientStops)) {
					NAXCP_GradientStops lObject = new NAXCP_GradientStops(lNav);
					lObject.accept(pVisitor);
				}
				else {
					// An unrecognized child aborts the walk with ERR_OBJECT_PARSE_ERROR after
					// earlier children were already visited, and leave is not called.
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
