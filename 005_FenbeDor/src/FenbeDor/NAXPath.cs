/*
 * Gives typed access to one path element held by the inherited navigator mNav. Child property
 * elements are found by walking the children and matching a numeric name code, then wrapped as
 * NAXCP_Transform, NAXCP_Geometry or NAXCP_Brush. Attributes get get, has, remove and set methods,
 * and some getters fall back to a default that a matching getDefault method repeats. Lookups build
 * a fresh XMLNavigator from mNav and move that one instead of mNav. getChild maps children by
 * string name instead, and accept drives a visitor over the path and then over each recognised
 * child in order.
 */
using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
	class NAXPath : NAXBase
	{
		public NAXPath() { }
		/// <summary>
		/// Wraps a navigator and tags the object with type xPath.
		/// </summary>
		public NAXPath(XMLNavigator pNav) : base(pNav, NXType.xPath) { }
		/// <summary>
		/// Reinterprets a generic NAXBase as a path, keeping its navigator and type tag; any tag
		/// other than xPath throws ERR_OBJECT_TYPE_MISMATCH.
		/// </summary>
		public NAXPath(NAXBase pBase)
			: base(pBase.mNav, pBase.mType)
		{
			if(mType != NXType.xPath)
				throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
		}

		/// <summary>
		/// Returns the pIndex-th child whose name matches code 42, counting from zero and only
		/// among matching children. For children coded [42, 38, 42] and pIndex 1, the first child
		/// moves lIndex from 0 to 1, the 38 is skipped and the third child is returned. Too few
		/// matches throws ERR_OBJECT_NOT_FOUND.
		/// </summary>
		public NAXCP_Transform getPathRenderTransform(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			// The loop runs once per child of mNav, testing the current child and then stepping
			// lNav with toSibling; with no children the body never runs.
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(42))
				{
					if (lIndex == pIndex)
						return new NAXCP_Transform(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts the children matching code 42 with the same walk as getPathRenderTransform, so
		/// valid indexes for that getter are 0 up to this count minus one.
		/// </summary>
		public uint getNumPathRenderTransform()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(42))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Hands pIndex and the element name to NAXCP_Transform.create unchanged; unlike the
		/// getter, this pIndex is not counted among matching children here.
		/// </summary>
		public NAXCP_Transform createPathRenderTransform( uint pIndex )
		{
			return NAXCP_Transform.create( mNav, pIndex, "Path.RenderTransform" );
		}
		/// <summary>
		/// pIndex counts all children of the path and no name check is made, so whichever child
		/// sits there is deleted. When toChild fails, &amp;&amp; skips deleteCurrent and the result
		/// is false.
		/// </summary>
		public bool deletePathRenderTransform( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}



		/// <summary>
		/// Same walk as getPathRenderTransform, but it matches code 38 and wraps the hit as
		/// NAXCP_Geometry.
		/// </summary>
		public NAXCP_Geometry getPathClip(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(38))
				{
					if (lIndex == pIndex)
						return new NAXCP_Geometry(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts children matching code 38, the bound for getPathClip.
		/// </summary>
		public uint getNumPathClip()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(38))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Passes pIndex unchanged to NAXCP_Geometry.create with the clip element name.
		/// </summary>
		public NAXCP_Geometry createPathClip( uint pIndex )
		{
			return NAXCP_Geometry.create( mNav, pIndex, "Path.Clip" );
		}
		/// <summary>
		/// Deletes the child at position pIndex among all children, whatever its name; false when
		/// no child is there.
		/// </summary>
		public bool deletePathClip( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}



		/// <summary>
		/// Same walk, matching code 41 and wrapping the hit as NAXCP_Brush; the fill and stroke
		/// getters also return NAXCP_Brush, so only the code tells these three apart.
		/// </summary>
		public NAXCP_Brush getPathOpacityMask(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(41))
				{
					if (lIndex == pIndex)
						return new NAXCP_Brush(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts children matching code 41, the bound for getPathOpacityMask.
		/// </summary>
		public uint getNumPathOpacityMask()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(41))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Passes pIndex unchanged to NAXCP_Brush.create with the opacity-mask element name.
		/// </summary>
		public NAXCP_Brush createPathOpacityMask( uint pIndex )
		{
			return NAXCP_Brush.create( mNav, pIndex, "Path.OpacityMask" );
		}
		/// <summary>
		/// Positional delete over all children, with no name check.
		/// </summary>
		public bool deletePathOpacityMask( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}



		/// <summary>
		/// Same walk, matching code 40 and wrapping the hit as NAXCP_Brush.
		/// </summary>
		public NAXCP_Brush getPathFill(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(40))
				{
					if (lIndex == pIndex)
						return new NAXCP_Brush(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts children matching code 40, the bound for getPathFill.
		/// </summary>
		public uint getNumPathFill()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(40))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Passes pIndex unchanged to NAXCP_Brush.create with the fill element name.
		/// </summary>
		public NAXCP_Brush createPathFill( uint pIndex )
		{
			return NAXCP_Brush.create( mNav, pIndex, "Path.Fill" );
		}
		/// <summary>
		/// Positional delete over all children, with no name check.
		/// </summary>
		public bool deletePathFill( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}



		/// <summary>
		/// Same walk, matching code 43 and wrapping the hit as NAXCP_Brush.
		/// </summary>
		public NAXCP_Brush getPathStroke(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(43))
				{
					if (lIndex == pIndex)
						return new NAXCP_Brush(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts children matching code 43, the bound for getPathStroke.
		/// </summary>
		public uint getNumPathStroke()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(43))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Passes pIndex unchanged to NAXCP_Brush.create with the stroke element name.
		/// </summary>
		public NAXCP_Brush createPathStroke( uint pIndex )
		{
			return NAXCP_Brush.create( mNav, pIndex, "Path.Stroke" );
		}
		/// <summary>
		/// Positional delete over all children, with no name check.
		/// </summary>
		public bool deletePathStroke( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}



		/// <summary>
		/// Same walk, matching code 39 and wrapping the hit as NAXCP_Geometry.
		/// </summary>
		public NAXCP_Geometry getPathData(uint pIndex)
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(39))
				{
					if (lIndex == pIndex)
						return new NAXCP_Geometry(lNav);
					lIndex++;
				}
				lNav.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}

		/// <summary>
		/// Counts children matching code 39, the bound for getPathData.
		/// </summary>
		public uint getNumPathData()
		{
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lIndex = 0;
			for (uint i=0, iEnd=mNav.getNumberOfChilds(); i<iEnd; i++)
			{
				if (lNav.getName().compare(39))
				{
					lIndex++;
				}
				lNav.toSibling();
			}
			return lIndex;
		}

		/// <summary>
		/// Passes pIndex unchanged to NAXCP_Geometry.create with the data element name.
		/// </summary>
		public NAXCP_Geometry createPathData( uint pIndex )
		{
			return NAXCP_Geometry.create( mNav, pIndex, "Path.Data" );
		}
		/// <summary>
		/// Positional delete over all children, with no name check.
		/// </summary>
		public bool deletePathData( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			return (lNav.toChild( pIndex ) && lNav.deleteCurrent( true ));
		}

		/// <summary>
		/// Has no default, so a missing Data attribute throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND;
		/// callers can test hasData first. A present value is returned through getDecoded.
		/// </summary>
		public string getData()
		{
			if(!mNav.hasAttributeValue("Data"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Data").getDecoded();
		}
		public bool hasData()
		{
			return (mNav.hasAttributeValue("Data"));
		}
		/// <summary>
		/// Returns whatever removeAttribute reports.
		/// </summary>
		public bool removeData()
		{
			return (mNav.removeAttribute("Data"));
		}
		/// <summary>
		/// Adds the attribute when it is absent and overwrites it otherwise, so a repeated call
		/// leaves one Data attribute.
		/// </summary>
		public void setData(string pObject)
		{
			if(!mNav.hasAttributeValue("Data"))
				mNav.addAttribute("Data", pObject, true);
			else
				mNav.setAttributeValueString("Data", pObject, true);
		}

		/// <summary>
		/// Reads the Fill attribute text; nothing here keeps it exclusive of Path.Fill child
		/// elements, which getPathFill reads separately.
		/// </summary>
		public string getFill()
		{
			if(!mNav.hasAttributeValue("Fill"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Fill").getDecoded();
		}
		public bool hasFill()
		{
			return (mNav.hasAttributeValue("Fill"));
		}
		public bool removeFill()
		{
			return (mNav.removeAttribute("Fill"));
		}
		public void setFill(string pObject)
		{
			if(!mNav.hasAttributeValue("Fill"))
				mNav.addAttribute("Fill", pObject, true);
			else
				mNav.setAttributeValueString("Fill", pObject, true);
		}

		/// <summary>
		/// String form of the render transform, separate from the Path.RenderTransform child
		/// elements; it throws when absent.
		/// </summary>
		public string getRenderTransform()
		{
			if(!mNav.hasAttributeValue("RenderTransform"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("RenderTransform").getDecoded();
		}
		public bool hasRenderTransform()
		{
			return (mNav.hasAttributeValue("RenderTransform"));
		}
		public bool removeRenderTransform()
		{
			return (mNav.removeAttribute("RenderTransform"));
		}
		public void setRenderTransform(string pObject)
		{
			if(!mNav.hasAttributeValue("RenderTransform"))
				mNav.addAttribute("RenderTransform", pObject, true);
			else
				mNav.setAttributeValueString("RenderTransform", pObject, true);
		}

		/// <summary>
		/// String form of the clip, separate from the Path.Clip children; it throws when absent.
		/// </summary>
		public string getClip()
		{
			if(!mNav.hasAttributeValue("Clip"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Clip").getDecoded();
		}
		public bool hasClip()
		{
			return (mNav.hasAttributeValue("Clip"));
		}
		public bool removeClip()
		{
			return (mNav.removeAttribute("Clip"));
		}
		public void setClip(string pObject)
		{
			if(!mNav.hasAttributeValue("Clip"))
				mNav.addAttribute("Clip", pObject, true);
			else
				mNav.setAttributeValueString("Clip", pObject, true);
		}

		/// <summary>
		/// A missing Opacity reads as 1, the same as getDefaultOpacity, so an absent value and an
		/// explicit 1 look alike here; hasOpacity tells them apart. A present value is parsed with
		/// asDouble.
		/// </summary>
		public double getOpacity()
		{
			if(!mNav.hasAttributeValue("Opacity"))
				return 1;
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Opacity").asDouble();
		}
		public bool hasOpacity()
		{
			return (mNav.hasAttributeValue("Opacity"));
		}
		public bool removeOpacity()
		{
			return (mNav.removeAttribute("Opacity"));
		}
		/// <summary>
		/// Passes the double straight to the attribute calls, so how it is written as text depends
		/// on those overloads.
		/// </summary>
		public void setOpacity(double pObject)
		{
			if(!mNav.hasAttributeValue("Opacity"))
				mNav.addAttribute("Opacity", pObject, true);
			else
				mNav.setAttributeValueString("Opacity", pObject, true);
		}
		/// <summary>
		/// Must stay equal to the fallback in getOpacity.
		/// </summary>
		public double getDefaultOpacity()
		{
			return 1;
		}

		/// <summary>
		/// String form of the opacity mask, separate from the Path.OpacityMask children; it throws
		/// when absent.
		/// </summary>
		public string getOpacityMask()
		{
			if(!mNav.hasAttributeValue("OpacityMask"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("OpacityMask").getDecoded();
		}
		public bool hasOpacityMask()
		{
			return (mNav.hasAttributeValue("OpacityMask"));
		}
		public bool removeOpacityMask()
		{
			return (mNav.removeAttribute("OpacityMask"));
		}
		public void setOpacityMask(string pObject)
		{
			if(!mNav.hasAttributeValue("OpacityMask"))
				mNav.addAttribute("OpacityMask", pObject, true);
			else
				mNav.setAttributeValueString("OpacityMask", pObject, true);
		}

		/// <summary>
		/// String form of the stroke, separate from the Path.Stroke children; it throws when
		/// absent.
		/// </summary>
		public string getStroke()
		{
			if(!mNav.hasAttributeValue("Stroke"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Stroke").getDecoded();
		}
		public bool hasStroke()
		{
			return (mNav.hasAttributeValue("Stroke"));
		}
		public bool removeStroke()
		{
			return (mNav.removeAttribute("Stroke"));
		}
		public void setStroke(string pObject)
		{
			if(!mNav.hasAttributeValue("Stroke"))
				mNav.addAttribute("Stroke", pObject, true);
			else
				mNav.setAttributeValueString("Stroke", pObject, true);
		}

		/// <summary>
		/// Returned as raw decoded text, with no parsing into numbers; it throws when absent.
		/// </summary>
		public string getStrokeDashArray()
		{
			if(!mNav.hasAttributeValue("StrokeDashArray"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("StrokeDashArray").getDecoded();
		}
		public bool hasStrokeDashArray()
		{
			return (mNav.hasAttributeValue("StrokeDashArray"));
		}
		public bool removeStrokeDashArray()
		{
			return (mNav.removeAttribute("StrokeDashArray"));
		}
		public void setStrokeDashArray(string pObject)
		{
			if(!mNav.hasAttributeValue("StrokeDashArray"))
				mNav.addAttribute("StrokeDashArray", pObject, true);
			else
				mNav.setAttributeValueString("StrokeDashArray", pObject, true);
		}

		/// <summary>
		/// A missing attribute gives Flat; a present one has its decoded label handed to
		/// NAXDashCap's string constructor.
		/// </summary>
		public NAXDashCap getStrokeDashCap()
		{
			if(!mNav.hasAttributeValue("StrokeDashCap"))
				return new NAXDashCap(NAXDashCap.NAXDashCapType.Flat);
			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXDashCap(lNav.getAttributeValue("StrokeDashCap").getDecoded());
		}
		public bool hasStrokeDashCap()
		{
			return (mNav.hasAttributeValue("StrokeDashCap"));
		}
		public bool removeStrokeDashCap()
		{
			return (mNav.removeAttribute("StrokeDashCap"));
		}
		/// <summary>
		/// Stores the label from asString, which is the form the getter parses back.
		/// </summary>
		public void setStrokeDashCap(NAXDashCap pObject)
		{
			if(!mNav.hasAttributeValue("StrokeDashCap"))
				mNav.addAttribute("StrokeDashCap", pObject.asString(), true);
			else
				mNav.setAttributeValueString("StrokeDashCap", pObject.asString(), true);
		}
		public NAXDashCap getDefaultStrokeDashCap()
		{
			return new NAXDashCap(NAXDashCap.NAXDashCapType.Flat);
		}

		/// <summary>
		/// A missing offset reads as 0, matching getDefaultStrokeDashOffset.
		/// </summary>
		public double getStrokeDashOffset()
		{
			if(!mNav.hasAttributeValue("StrokeDashOffset"))
				return 0;
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("StrokeDashOffset").asDouble();
		}
		public bool hasStrokeDashOffset()
		{
			return (mNav.hasAttributeValue("StrokeDashOffset"));
		}
		public bool removeStrokeDashOffset()
		{
			return (mNav.removeAttribute("StrokeDashOffset"));
		}
		public void setStrokeDashOffset(double pObject)
		{
			if(!mNav.hasAttributeValue("StrokeDashOffset"))
				mNav.addAttribute("StrokeDashOffset", pObject, true);
			else
				mNav.setAttributeValueString("StrokeDashOffset", pObject, true);
		}
		public double getDefaultStrokeDashOffset()
		{
			return 0;
		}

		/// <summary>
		/// A missing attribute gives Flat. A present label must exactly match an entry of
		/// NAXLineCap.sLabels, so "round" in lower case throws ERR_PDF_VALUE_NOT_RECOGNIZED from
		/// the string constructor.
		/// </summary>
		public NAXLineCap getStrokeEndLineCap()
		{
			if(!mNav.hasAttributeValue("StrokeEndLineCap"))
				return new NAXLineCap(NAXLineCap.NAXLineCapType.Flat);
			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXLineCap(lNav.getAttributeValue("StrokeEndLineCap").getDecoded());
		}
		public bool hasStrokeEndLineCap()
		{
			return (mNav.hasAttributeValue("StrokeEndLineCap"));
		}
		public bool removeStrokeEndLineCap()
		{
			return (mNav.removeAttribute("StrokeEndLineCap"));
		}
		/// <summary>
		/// Writes the sLabels text from asString, so the value round-trips through
		/// getStrokeEndLineCap.
		/// </summary>
		public void setStrokeEndLineCap(NAXLineCap pObject)
		{
			if(!mNav.hasAttributeValue("StrokeEndLineCap"))
				mNav.addAttribute("StrokeEndLineCap", pObject.asString(), true);
			else
				mNav.setAttributeValueString("StrokeEndLineCap", pObject.asString(), true);
		}
		public NAXLineCap getDefaultStrokeEndLineCap()
		{
			return new NAXLineCap(NAXLineCap.NAXLineCapType.Flat);
		}

		/// <summary>
		/// Same rules as the end cap: Flat when absent, and an exact label match when present.
		/// </summary>
		public NAXLineCap getStrokeStartLineCap()
		{
			if(!mNav.hasAttributeValue("StrokeStartLineCap"))
				return new NAXLineCap(NAXLineCap.NAXLineCapType.Flat);
			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXLineCap(lNav.getAttributeValue("StrokeStartLineCap").getDecoded());
		}
		public bool hasStrokeStartLineCap()
		{
			return (mNav.hasAttributeValue("StrokeStartLineCap"));
		}
		public bool removeStrokeStartLineCap()
		{
			return (mNav.removeAttribute("StrokeStartLineCap"));
		}
		/// <summary>
		/// Writes the sLabels text, which round-trips through getStrokeStartLineCap.
		/// </summary>
		public void setStrokeStartLineCap(NAXLineCap pObject)
		{
			if(!mNav.hasAttributeValue("StrokeStartLineCap"))
				mNav.addAttribute("StrokeStartLineCap", pObject.asString(), true);
			else
				mNav.setAttributeValueString("StrokeStartLineCap", pObject.asString(), true);
		}
		public NAXLineCap getDefaultStrokeStartLineCap()
		{
			return new NAXLineCap(NAXLineCap.NAXLineCapType.Flat);
		}

		/// <summary>
		/// A missing attribute gives Miter, and a present label goes to NAXLineJoin's string
		/// constructor.
		/// </summary>
		public NAXLineJoin getStrokeLineJoin()
		{
			if(!mNav.hasAttributeValue("StrokeLineJoin"))
				return new NAXLineJoin(NAXLineJoin.NAXLineJoinType.Miter);
			XMLNavigator lNav = new XMLNavigator(mNav);
			return new NAXLineJoin(lNav.getAttributeValue("StrokeLineJoin").getDecoded());
		}
		public bool hasStrokeLineJoin()
		{
			return (mNav.hasAttributeValue("StrokeLineJoin"));
		}
		public bool removeStrokeLineJoin()
		{
			return (mNav.removeAttribute("StrokeLineJoin"));
		}
		/// <summary>
		/// Stores the label from asString so that the getter can parse it back.
		/// </summary>
		public void setStrokeLineJoin(NAXLineJoin pObject)
		{
			if(!mNav.hasAttributeValue("StrokeLineJoin"))
				mNav.addAttribute("StrokeLineJoin", pObject.asString(), true);
			else
				mNav.setAttributeValueString("StrokeLineJoin", pObject.asString(), true);
		}
		public NAXLineJoin getDefaultStrokeLineJoin()
		{
			return new NAXLineJoin(NAXLineJoin.NAXLineJoinType.Miter);
		}

		/// <summary>
		/// A missing miter limit reads as 10, matching getDefaultStrokeMiterLimit.
		/// </summary>
		public double getStrokeMiterLimit()
		{
			if(!mNav.hasAttributeValue("StrokeMiterLimit"))
				return 10;
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("StrokeMiterLimit").asDouble();
		}
		public bool hasStrokeMiterLimit()
		{
			return (mNav.hasAttributeValue("StrokeMiterLimit"));
		}
		public bool removeStrokeMiterLimit()
		{
			return (mNav.removeAttribute("StrokeMiterLimit"));
		}
		public void setStrokeMiterLimit(double pObject)
		{
			if(!mNav.hasAttributeValue("StrokeMiterLimit"))
				mNav.addAttribute("StrokeMiterLimit", pObject, true);
			else
				mNav.setAttributeValueString("StrokeMiterLimit", pObject, true);
		}
		public double getDefaultStrokeMiterLimit()
		{
			return 10;
		}

		/// <summary>
		/// A missing thickness reads as 1, matching getDefaultStrokeThickness.
		/// </summary>
		public double getStrokeThickness()
		{
			if(!mNav.hasAttributeValue("StrokeThickness"))
				return 1;
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("StrokeThickness").asDouble();
		}
		public bool hasStrokeThickness()
		{
			return (mNav.hasAttributeValue("StrokeThickness"));
		}
		public bool removeStrokeThickness()
		{
			return (mNav.removeAttribute("StrokeThickness"));
		}
		public void setStrokeThickness(double pObject)
		{
			if(!mNav.hasAttributeValue("StrokeThickness"))
				mNav.addAttribute("StrokeThickness", pObject, true);
			else
				mNav.setAttributeValueString("StrokeThickness", pObject, true);
		}
		public double getDefaultStrokeThickness()
		{
			return 1;
		}

		/// <summary>
		/// Reads the path's Name attribute, not the XML element name; it throws when absent.
		/// </summary>
		public string getName()
		{
			if(!mNav.hasAttributeValue("Name"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("Name").getDecoded();
		}
		public bool hasName()
		{
			return (mNav.hasAttributeValue("Name"));
		}
		public bool removeName()
		{
			return (mNav.removeAttribute("Name"));
		}
		public void setName(string pObject)
		{
			if(!mNav.hasAttributeValue("Name"))
				mNav.addAttribute("Name", pObject, true);
			else
				mNav.setAttributeValueString("Name", pObject, true);
		}

		/// <summary>
		/// Has no default, so a missing attribute throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND.
		/// </summary>
		public string getFixedPageNavigateUri()
		{
			if(!mNav.hasAttributeValue("FixedPage.NavigateUri"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("FixedPage.NavigateUri").getDecoded();
		}
		public bool hasFixedPageNavigateUri()
		{
			return (mNav.hasAttributeValue("FixedPage.NavigateUri"));
		}
		public bool removeFixedPageNavigateUri()
		{
			return (mNav.removeAttribute("FixedPage.NavigateUri"));
		}
		public void setFixedPageNavigateUri(string pObject)
		{
			if(!mNav.hasAttributeValue("FixedPage.NavigateUri"))
				mNav.addAttribute("FixedPage.NavigateUri", pObject, true);
			else
				mNav.setAttributeValueString("FixedPage.NavigateUri", pObject, true);
		}

		/// <summary>
		/// Has no default, so a missing attribute throws.
		/// </summary>
		public string getAutomationPropertiesName()
		{
			if(!mNav.hasAttributeValue("AutomationProperties.Name"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("AutomationProperties.Name").getDecoded();
		}
		public bool hasAutomationPropertiesName()
		{
			return (mNav.hasAttributeValue("AutomationProperties.Name"));
		}
		public bool removeAutomationPropertiesName()
		{
			return (mNav.removeAttribute("AutomationProperties.Name"));
		}
		public void setAutomationPropertiesName(string pObject)
		{
			if(!mNav.hasAttributeValue("AutomationProperties.Name"))
				mNav.addAttribute("AutomationProperties.Name", pObject, true);
			else
				mNav.setAttributeValueString("AutomationProperties.Name", pObject, true);
		}

		/// <summary>
		/// Has no default, so a missing attribute throws.
		/// </summary>
		public string getAutomationPropertiesHelpText()
		{
			if(!mNav.hasAttributeValue("AutomationProperties.HelpText"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("AutomationProperties.HelpText").getDecoded();
		}
		public bool hasAutomationPropertiesHelpText()
		{
			return (mNav.hasAttributeValue("AutomationProperties.HelpText"));
		}
		public bool removeAutomationPropertiesHelpText()
		{
			return (mNav.removeAttribute("AutomationProperties.HelpText"));
		}
		public void setAutomationPropertiesHelpText(string pObject)
		{
			if(!mNav.hasAttributeValue("AutomationProperties.HelpText"))
				mNav.addAttribute("AutomationProperties.HelpText", pObject, true);
			else
				mNav.setAttributeValueString("AutomationProperties.HelpText", pObject, true);
		}

		/// <summary>
		/// Unlike the other flag-like values, there is no default: a missing attribute throws. A
		/// present value is parsed with asBool.
		/// </summary>
		public bool getSnapsToDevicePixels()
		{
			if(!mNav.hasAttributeValue("SnapsToDevicePixels"))
				throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
			XMLNavigator lNav = new XMLNavigator(mNav);
			return lNav.getAttributeValue("SnapsToDevicePixels").asBool();
		}
		public bool hasSnapsToDevicePixels()
		{
			return (mNav.hasAttributeValue("SnapsToDevicePixels"));
		}
		public bool removeSnapsToDevicePixels()
		{
			return (mNav.removeAttribute("SnapsToDevicePixels"));
		}
		/// <summary>
		/// Writes the literal text "true" or "false" instead of passing the bool through.
		/// </summary>
		public void setSnapsToDevicePixels(bool pObject)
		{
			string lValue = "false";
			if (pObject)
				lValue = "true";
			if(!mNav.hasAttributeValue("SnapsToDevicePixels"))
				mNav.addAttribute("SnapsToDevicePixels", lValue, true);
			else
				mNav.setAttributeValueString("SnapsToDevicePixels", lValue, true);
		}




		/// <summary>
		/// Inserts a child element named pName at position pIndex under pNav, then wraps pNav
		/// itself as a path with type xPath.
		/// </summary>
		public static NAXPath create( XMLNavigator pNav, uint pIndex, string pName )
		{
			pNav.insertChild( pName, pIndex, true );
			return new NAXPath( pNav );
		}
		/// <summary>
		/// Does nothing, so calling it has no effect on the element.
		/// </summary>
		public void intialize()
		{
		}
		/// <summary>
		/// Picks the child by position among all children and returns a generic NAXBase whose type
		/// tag comes from its element name. Clip and Data map to geometry, and OpacityMask, Fill
		/// and Stroke all map to brush. A missing position throws ERR_OBJECT_NOT_FOUND and an
		/// unknown name throws ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public NAXBase getChild( uint pIndex )
		{
			XMLNavigator lNav = new XMLNavigator( mNav );
			if (!lNav.toChild( pIndex ))
				throw new System.Exception( "ERR_OBJECT_NOT_FOUND" );
			XMLString lName = lNav.getName();
			if (lName.compare( "Path.RenderTransform" ))
				return new NAXBase( lNav, NXType.xCP_Transform );
			if (lName.compare( "Path.Clip" ))
				return new NAXBase( lNav, NXType.xCP_Geometry );
			if (lName.compare( "Path.OpacityMask" ))
				return new NAXBase( lNav, NXType.xCP_Brush );
			if (lName.compare( "Path.Fill" ))
				return new NAXBase( lNav, NXType.xCP_Brush );
			if (lName.compare( "Path.Stroke" ))
				return new NAXBase( lNav, NXType.xCP_Brush );
			if (lName.compare( "Path.Data" ))
				return new NAXBase( lNav, NXType.xCP_Geometry );
			throw new System.Exception( "ERR_OBJECT_PARSE_ERROR" );
		}
		/// <summary>
		/// Counts every child regardless of name, which gives the index range for getChild.
		/// </summary>
		public uint getNumChilds()
		{
			return mNav.getNumberOfChilds();
		}
		/// <summary>
		/// Visits this path first; when visit returns false, the children are skipped and leave is
		/// not called either.
		/// </summary>
		public void accept( NAXVisitorBase pVisitor )
		{
			if (!pVisitor.visit( this ))
				return;
			uint lNum = mNav.getNumberOfChilds();
			XMLNavigator lNav = new XMLNavigator( mNav );
			lNav.toChild( 0 );
			for (uint i = 0; i < lNum; i++)
			{
				// lChildNav is made from lNav before lNav moves on with toSibling, and it is the
				// one handed to the child object. lLast records that no sibling follows.
				XMLNavigator lChildNav = new XMLNavigator( lNav );
				bool lLast = !lNav.toSibling();
				XMLString lName = lChildNav.getName();
				if (lName.compare( 42 ))
				{
					NAXCP_Transform lObject = new NAXCP_Transform( lChildNav );
					lObject.accept( pVisitor );
				}
				else if (lName.compare( 38 ))
				{
					NAXCP_Geometry lObject = new NAXCP_Geometry( lChildNav );
					lObject.accept( pVisitor );
				}
				else if (lName.compare( 41 ))
				{
					NAXCP_Brush lObject = new NAXCP_Brush( lChildNav );
					lObject.accept( pVisitor );
				}
				else if (lName.compare( 40 ))
				{
					NAXCP_Brush lObject = new NAXCP_Brush( lChildNav );
					lObject.accept( pVisitor );
				}
				else if (lName.compare( 43 ))
				{
					NAXCP_Brush lObject = new NAXCP_Brush( lChildNav );
					lObject.accept( pVisitor );
				}
				else if (lName.compare( 39 ))
				{
					NAXCP_Geometry lObject = new NAXCP_Geometry( lChildNav );
					lObject.accept( pVisitor );
				}
				else
					throw new System.Exception( "ERR_OBJECT_PARSE_ERROR" );
				// Stops once no sibling remains, even if lNum would allow more passes.
				if (lLast) break;
			}
			// Runs only after every child has been visited, so the visitor sees the path close
			// after its children.
			pVisitor.leave( this );
		}
	}
}
