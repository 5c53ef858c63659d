/*
 * Wraps an XMLNavigator sitting on a LinearGradientBrush element and reads or edits that element
 * in place through the navigator. Attribute accessors come in get/has/remove/set groups: optional
 * attributes return a default when absent, while MappingMode, Transform, StartPoint and EndPoint
 * throw instead. The Transform and GradientStops property elements are found by walking copies of
 * mNav across the children, so the brush's own navigator never moves. accept walks the same
 * children and passes the visitor down into each property element, and an unrecognised child name
 * aborts with ERR_OBJECT_PARSE_ERROR.
 */
using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
	internal class NAXLinearGradientBrush : NAXBase
	{
		public NAXLinearGradientBrush()
		{}

		public NAXLinearGradientBrush(XMLNavigator pNav)
			: base(pNav, DravoTiaObjects.NXType.xLinearGradientBrush)
		{}
		/// <summary>
		/// Re-wraps a generic NAXBase, such as one returned by a getChild method, and rejects it
		/// unless its recorded type is xLinearGradientBrush.
		/// </summary>
		public NAXLinearGradientBrush(NAXBase pBase)
			: base(pBase.mNav, pBase.mType)
		{
			if (mType != DravoTiaObjects.NXType.xLinearGradientBrush) throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
		
		}
		//--------------------------------------------------------------
		//
		// LinearGradientBrush Attribute Opacity
		//
		//--------------------------------------------------------------
		// Child Transform Begin 

		public NAXCP_Transform getLinearGradientBrushTransform(uint pIndex)
		{
			// A copy is walked so that mNav stays on the brush element for the other accessors.
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild((uint)0);
			uint xIndex = 0;
			uint lNumChilds = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChilds; i++)
			{
				//vocabulary key of "LinearGradientBrush.Transform"
				if (lNav.getName().compare(25u))
				{
					// pIndex counts only Transform children: with children [GradientStops,
					// Transform, Transform], pIndex 1 skips position 0 and returns the child at
					// position 2.
					if (xIndex == pIndex) return new NAXCP_Transform(lNav);
					xIndex++;
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}

		public uint getNumLinearGradientBrushTransform()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild((uint)0);
			uint lNumchilds = 0;
			uint lNumChildsTotal = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChildsTotal; i++)
			{
				// The numeric compare strips any prefix, resolves the name to its vocabulary index
				// on first use and caches that index in the table entry, so repeated scans avoid
				// string comparisons.
				if (lNav.getName().compare(25u)) lNumchilds++;
				lNav.toSibling();
			}
			return lNumchilds;
		}

		public NAXCP_Transform createLinearGradientBrushTransform(uint pIndex)
		{
			return NAXCP_Transform.create(mNav, pIndex, "LinearGradientBrush.Transform");
		}

		public bool deleteLinearGradientBrushTransform(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			// Unlike the get method, pIndex here is a position among all children, and whatever
			// child sits there is removed, whatever its kind.
			if (!lNav.toChild(pIndex)) return false;
			if (!lNav.deleteCurrent(true)) return false;
			return true;
		}
		// Child Transform End
		// Child GradientStops Begin 

		public NAXCP_GradientStops getLinearGradientBrushGradientStops(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild((uint)0);
			uint xIndex = 0;
			uint lNumChilds = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChilds; i++)
			{
				//vocabulary key of "LinearGradientBrush.GradientStops"
				if (lNav.getName().compare(24u))
				{
					if (xIndex == pIndex) return new NAXCP_GradientStops(lNav);
					xIndex++;
				}
				lNav.toSibling();
			}
			throw new Exception("ERR_OBJECT_NOT_FOUND");
		}

		public uint getNumLinearGradientBrushGradientStops()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild((uint)0);
			uint lNumchilds = 0;
			uint lNumChildsTotal = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChildsTotal; i++)
			{
				if (lNav.getName().compare(24u)) lNumchilds++;
				lNav.toSibling();
			}
			return lNumchilds;
		}

		public NAXCP_GradientStops createLinearGradientBrushGradientStops(uint pIndex)
		{
			// The property element name is passed through so the shared child type can be created
			// under this brush's element name.
			return NAXCP_GradientStops.create(mNav, pIndex, "LinearGradientBrush.GradientStops");
		}

		public bool deleteLinearGradientBrushGradientStops(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			if (!lNav.toChild(pIndex)) return false;
			if (!lNav.deleteCurrent(true)) return false;
			return true;
		}
		// Child GradientStops End
		//--------------------------------------------------------------

		public double getOpacity()
		{
			// An absent Opacity reads as 1, the same value getDefaultOpacity reports.
			if (!mNav.hasAttributeValue("Opacity")) return 1;

			XMLNavigator lNav = new XMLNavigator(mNav);
			// asDouble parses the raw attribute text, so entities are not decoded here, unlike the
			// enum and string getters below.
			return lNav.getAttributeValue("Opacity").asDouble();
		}
		public bool hasOpacity()
		{
			return mNav.hasAttributeValue("Opacity");
		}
		public bool removeOpacity()
		{
			return mNav.removeAttribute("Opacity");
		}
		public void setOpacity(double pObject)
		{
			if (!mNav.hasAttributeValue("Opacity"))
			{
				mNav.addAttribute("Opacity",pObject, true);
				return;
			}
			mNav.setAttributeValueString("Opacity", pObject, true);
		}
		public double getDefaultOpacity()
		{
			return 1;
		}

		public NAXClrIntMode getColorInterpolationMode()
		{
			if (!mNav.hasAttributeValue("ColorInterpolationMode")) return new NAXClrIntMode(NAXClrIntMode.NAXClrIntModeType.SRgbLinearInterpolation);

			XMLNavigator lNav = new XMLNavigator(mNav);
			// getDecoded expands XML entities and throws ERR_PARSE_BUILTIN_ENTITY when an
			// ampersand has no closing semicolon.
			return new NAXClrIntMode(lNav.getAttributeValue("ColorInterpolationMode").getDecoded());
		}
		public bool hasColorInterpolationMode()
		{
			return mNav.hasAttributeValue("ColorInterpolationMode");
		}
		public bool removeColorInterpolationMode()
		{
			return mNav.removeAttribute("ColorInterpolationMode");
		}
		public void setColorInterpolationMode(NAXClrIntMode pObject)
		{
			if (!mNav.hasAttributeValue("ColorInterpolationMode"))
			{
				mNav.addAttribute("ColorInterpolationMode",pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("ColorInterpolationMode", pObject.asString(), true);
		}
		public NAXClrIntMode getDefaultColorInterpolationMode()
		{
			return new NAXClrIntMode(NAXClrIntMode.NAXClrIntModeType.SRgbLinearInterpolation);
		}

		public NAXSpreadMethod getSpreadMethod()
		{
			if (!mNav.hasAttributeValue("SpreadMethod")) return new NAXSpreadMethod(NAXSpreadMethod.NAXSpreadMethodType.Pad);

			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXSpreadMethod(lNav.getAttributeValue("SpreadMethod").getDecoded());
		}
		public bool hasSpreadMethod()
		{
			return mNav.hasAttributeValue("SpreadMethod");
		}
		public bool removeSpreadMethod()
		{
			return mNav.removeAttribute("SpreadMethod");
		}
		public void setSpreadMethod(NAXSpreadMethod pObject)
		{
			if (!mNav.hasAttributeValue("SpreadMethod"))
			{
				mNav.addAttribute("SpreadMethod",pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("SpreadMethod", pObject.asString(), true);
		}
		public NAXSpreadMethod getDefaultSpreadMethod()
		{
			return new NAXSpreadMethod(NAXSpreadMethod.NAXSpreadMethodType.Pad);
		}

		public NAXMappingMode getMappingMode()
		{
			// MappingMode has no default, so callers should check hasMappingMode first or be ready
			// for ERR_OBJECT_ATTRIBUTE_NOT_FOUND.
			if (!mNav.hasAttributeValue("MappingMode")) throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");

			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXMappingMode(lNav.getAttributeValue("MappingMode").getDecoded());
		}
		public bool hasMappingMode()
		{
			return mNav.hasAttributeValue("MappingMode");
		}
		public bool removeMappingMode()
		{
			return mNav.removeAttribute("MappingMode");
		}
		public void setMappingMode(NAXMappingMode pObject)
		{
			if (!mNav.hasAttributeValue("MappingMode"))
			{
				mNav.addAttribute("MappingMode",pObject.asString(), true);
				return;
			}
			mNav.setAttributeValueString("MappingMode", pObject.asString(), true);
		}

		public string getTransform()
		{
			if (!mNav.hasAttributeValue("Transform")) throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");

			XMLNavigator lNav = new XMLNavigator(mNav);
			// The transform is returned as decoded text and is not parsed into a matrix here.
			return lNav.getAttributeValue("Transform").getDecoded();
		}
		public bool hasTransform()
		{
			return mNav.hasAttributeValue("Transform");
		}
		public bool removeTransform()
		{
			return mNav.removeAttribute("Transform");
		}
		public void setTransform(string pObject)
		{
			if (!mNav.hasAttributeValue("Transform"))
			{
				mNav.addAttribute("Transform",pObject, true);
				return;
			}
			mNav.setAttributeValueString("Transform", pObject, true);
		}

		public string getStartPoint()
		{
			if (!mNav.hasAttributeValue("StartPoint")) throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");

			XMLNavigator lNav = new XMLNavigator(mNav);
			// StartPoint and EndPoint likewise stay as decoded strings, and parsing them is left
			// to the caller.
			return lNav.getAttributeValue("StartPoint").getDecoded();
		}
		public bool hasStartPoint()
		{
			return mNav.hasAttributeValue("StartPoint");
		}
		public bool removeStartPoint()
		{
			return mNav.removeAttribute("StartPoint");
		}
		public void setStartPoint(string pObject)
		{
			if (!mNav.hasAttributeValue("StartPoint"))
			{
				mNav.addAttribute("StartPoint",pObject, true);
				return;
			}
			mNav.setAttributeValueString("StartPoint", pObject, true);
		}

		public string getEndPoint()
		{
			if (!mNav.hasAttributeValue("EndPoint")) throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");

			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("EndPoint").getDecoded();
		}
		public bool hasEndPoint()
		{
			return mNav.hasAttributeValue("EndPoint");
		}
		public bool removeEndPoint()
		{
			return mNav.removeAttribute("EndPoint");
		}
		public void setEndPoint(string pObject)
		{
			if (!mNav.hasAttributeValue("EndPoint"))
			{
				mNav.addAttribute("EndPoint",pObject, true);
				return;
			}
			mNav.setAttributeValueString("EndPoint", pObject, true);
		}

		public static NAXLinearGradientBrush create(XMLNavigator pNav, uint pIndex, string pName)
		{
			// The three attribute calls and the returned wrapper all use pNav as insertChild
			// leaves it, so they act on whatever element it is positioned at after the insert.
			pNav.insertChild(pName, pIndex, true);
			// The required attributes are added with empty values so that their getters do not
			// throw, and intialize is meant to overwrite them.
			pNav.addAttribute("MappingMode","", true);
			pNav.addAttribute("StartPoint","", true);
			pNav.addAttribute("EndPoint","", true);
			return new NAXLinearGradientBrush(pNav);
		}
		public void intialize(NAXMappingMode pMappingMode,string pStartPoint,string pEndPoint)
		{
			// Each setter adds the attribute if it is missing and otherwise replaces its value, so
			// this works after create or on an existing brush.
			setMappingMode(pMappingMode);
			setStartPoint(pStartPoint);
			setEndPoint(pEndPoint);
		}
		public NAXBase getChild(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			// pIndex is a raw child position, and a position past the last child throws
			// ERR_OBJECT_NOT_FOUND.
			if (!lNav.toChild(pIndex)) throw new Exception("ERR_OBJECT_NOT_FOUND");

			XMLString tName = lNav.getName();
			// This string compare is case-insensitive and ignores any namespace prefix, so only
			// the two property element names are accepted.
			if (tName.compare("LinearGradientBrush.Transform"))
			{
				return new NAXBase(lNav, DravoTiaObjects.NXType.xCP_Transform);
			}
			else if (tName.compare("LinearGradientBrush.GradientStops"))
			{
				return new NAXBase(lNav, DravoTiaObjects.NXType.xCP_GradientStops);
			}
			throw new Exception("ERR_OBJECT_PARSE_ERROR");
		}
		/// <summary>
		/// Counts every child, not just the recognised property elements.
		/// </summary>
		public uint getNumChilds()
		{
			return mNav.getNumberOfChilds();
		}
		public void accept(NAXVisitorBase pVisitor)
		{
			// A false result from visit skips both the children and the matching leave call.
			if (!pVisitor.visit(this)) return;
			uint lNumChilds = mNav.getNumberOfChilds();

			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			for (uint i = 0; i < lNumChilds; i++)
			{
				// The current child is kept in old before lNav advances, so each child is visited
				// at its own position while the cursor moves on.
				XMLNavigator old = new XMLNavigator(lNav);
				// When toSibling fails, last is set and the loop stops after this child, even if
				// lNumChilds counted more.
				bool last = !lNav.toSibling();
				XMLString tName = old.getName();
				if (tName.compare(25u))
				{
					NAXCP_Transform lObject = new NAXCP_Transform(old);
					lObject.accept(pVisitor);
				}
				else if (tName.compare(24u))
				{
					NAXCP_GradientStops lObject = new NAXCP_GradientStops(old);
					lObject.accept(pVisitor);
				}
				else
				{
					// Children visited before an unknown name have already been seen by the
					// visitor when this throws, and leave is not called.
					throw new Exception("ERR_OBJECT_PARSE_ERROR");
				}
				if (last) break;
			}
			pVisitor.leave(this);
		}
	}
}
