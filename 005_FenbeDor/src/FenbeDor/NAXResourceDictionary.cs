/*
 * Wraps one resource-dictionary element reached through the inherited navigator mNav and gives
 * typed access to its children, which come in ten element kinds from brushes to Canvas. For each
 * kind, a getter finds the n-th child of that kind by walking siblings from the first child, and a
 * counter uses the same walk. A creator hands off to that kind's static create, and a deleter
 * removes the child at a position counted over all children. getChild and getNumChilds also use
 * raw positions, and accept hands every child to its typed wrapper between the visitor's visit and
 * leave calls.
 */
using System;


using DravoTiaObjects;
using RalleRio;
using NCommon;

namespace FenbeDor
{
	/// <summary>
	/// Lookups move a separate XMLNavigator built from mNav, not mNav itself, so later calls start
	/// again from the dictionary element.
	/// </summary>
	class NAXResourceDictionary : NAXBase
	{	// dictionaries for objects defined somewhere else
		
		/// <summary>
		/// Passes nothing to the base, so mNav and mType hold whatever NAXBase's parameterless
		/// constructor leaves.
		/// </summary>
		public NAXResourceDictionary() {}
		/// <summary>
		/// Tags the given node as a resource dictionary without checking its element name.
		/// </summary>
		public NAXResourceDictionary(XMLNavigator pNav) : base(pNav, NXType.xResourceDictionary) {}
		/// <summary>
		/// Rewraps an existing NAXBase and throws ERR_OBJECT_TYPE_MISMATCH unless its type tag is
		/// already xResourceDictionary, so a generic object can be narrowed to this class only when
		/// it was tagged that way.
		/// </summary>
		public NAXResourceDictionary(NAXBase pBase) : base(pBase.mNav, pBase.mType) { if(mType != NXType.xResourceDictionary) throw new Exception("ERR_OBJECT_TYPE_MISMATCH");}		
		
        /// <summary>
        /// pIndex counts ImageBrush children only, from 0. With children SolidColorBrush,
        /// ImageBrush, ImageBrush, a call with 1 returns the third child. When fewer than pIndex +
        /// 1 matches exist, the method throws ERR_OBJECT_NOT_FOUND.
        /// </summary>
        public NAXImageBrush getImageBrush(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            // The result of toChild is not checked; with no children lNumChilds is 0 and the loop
            // body never runs.
            lNav.toChild(0);
            uint lCount = 0;
            // The count is read from mNav, which stays on the dictionary while lNav moves, and
            // bounds how many siblings are inspected.
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                // Children of other kinds are passed over without advancing lCount.
                if (lNav.getName().compare(NXType.xImageBrush))
                {
                    // lCount is compared before it is incremented, so the first match answers
                    // index 0.
                    if (lCount == pIndex)
                        return new NAXImageBrush(lNav);  
                    lCount++;
                }
                // Advanced after every child, matching or not, so i stays equal to the raw
                // position of lNav.
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Uses the same walk as getImageBrush, so valid getImageBrush indexes run from 0 to this
        /// count minus one; 0 comes back when there are none.
        /// </summary>
        public uint getNumImageBrush()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xImageBrush))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        /// <summary>
        /// Hands this node, pIndex and the element name to NAXImageBrush.create; the static create
        /// in this class follows the same pattern, inserting a child named pName at position
        /// pIndex.
        /// </summary>
        public NAXImageBrush createImageBrush(uint pIndex) { return NAXImageBrush.create(mNav, pIndex, "ImageBrush"); }
        /// <summary>
        /// pIndex here is a raw position among all children, not the per-kind index used by
        /// getImageBrush. With children SolidColorBrush, ImageBrush, a call with 0 lands on the
        /// SolidColorBrush. No kind check is made. The method returns false when toChild fails, and
        /// because &amp;&amp; short-circuits, deleteCurrent is then not called.
        /// </summary>
        public bool deleteImageBrush(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Same per-kind search for LinearGradientBrush. With children ImageBrush,
        /// LinearGradientBrush, index 0 is found at raw position 1.
        /// </summary>
        public NAXLinearGradientBrush getLinearGradientBrush(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xLinearGradientBrush))
                {
                    if (lCount == pIndex)
                        return new NAXLinearGradientBrush(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Returns 0 when the dictionary holds no LinearGradientBrush; this is the bound for
        /// getLinearGradientBrush indexes.
        /// </summary>
        public uint getNumLinearGradientBrush()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xLinearGradientBrush))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXLinearGradientBrush createLinearGradientBrush(uint pIndex) { return NAXLinearGradientBrush.create(mNav, pIndex, "LinearGradientBrush"); }
        /// <summary>
        /// Raw-position delete: the index from getLinearGradientBrush matches this position only if
        /// every earlier child is also a LinearGradientBrush.
        /// </summary>
        public bool deleteLinearGradientBrush(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }
        
        /// <summary>
        /// Per-kind search for RadialGradientBrush, matched through NXType.xRadialGradientBrush; it
        /// throws ERR_OBJECT_NOT_FOUND past the last match.
        /// </summary>
        public NAXRadialGradientBrush getRadialGradientBrush(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xRadialGradientBrush))
                {
                    if (lCount == pIndex)
                        return new NAXRadialGradientBrush(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Counts RadialGradientBrush children only; other kinds add nothing.
        /// </summary>
        public uint getNumRadialGradientBrush()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xRadialGradientBrush))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXRadialGradientBrush createRadialGradientBrush(uint pIndex) { return NAXRadialGradientBrush.create(mNav, pIndex, "RadialGradientBrush"); }
        /// <summary>
        /// Deletes by raw position over all children, like the other delete methods.
        /// </summary>
        public bool deleteRadialGradientBrush(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for VisualBrush. With children VisualBrush, Path, VisualBrush, index 1
        /// returns raw child 2.
        /// </summary>
        public NAXVisualBrush getVisualBrush(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xVisualBrush))
                {
                    if (lCount == pIndex)
                        return new NAXVisualBrush(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Counts VisualBrush children; the example above gives 2.
        /// </summary>
        public uint getNumVisualBrush()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xVisualBrush))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXVisualBrush createVisualBrush(uint pIndex) { return NAXVisualBrush.create(mNav, pIndex, "VisualBrush"); }
        public bool deleteVisualBrush(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for SolidColorBrush; an index equal to getNumSolidColorBrush or larger
        /// throws.
        /// </summary>
        public NAXSolidColorBrush getSolidColorBrush(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xSolidColorBrush))
                {
                    if (lCount == pIndex)
                        return new NAXSolidColorBrush(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumSolidColorBrush()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xSolidColorBrush))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXSolidColorBrush createSolidColorBrush(uint pIndex) { return NAXSolidColorBrush.create(mNav, pIndex, "SolidColorBrush"); }
        /// <summary>
        /// pIndex counts every child, whatever its kind.
        /// </summary>
        public bool deleteSolidColorBrush(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }
        
        /// <summary>
        /// Per-kind search for MatrixTransform children.
        /// </summary>
        public NAXMatrixTransform getMatrixTransform(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xMatrixTransform))
                {
                    if (lCount == pIndex)
                        return new NAXMatrixTransform(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Zero when no MatrixTransform child exists, in which case getMatrixTransform always
        /// throws.
        /// </summary>
        public uint getNumMatrixTransform()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xMatrixTransform))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXMatrixTransform createMatrixTransform(uint pIndex) { return NAXMatrixTransform.create(mNav, pIndex, "MatrixTransform"); }
        public bool deleteMatrixTransform(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for PathGeometry, matched through NXType.xPathGeometry.
        /// </summary>
        public NAXPathGeometry getPathGeometry(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xPathGeometry))
                {
                    if (lCount == pIndex)
                        return new NAXPathGeometry(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumPathGeometry()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xPathGeometry))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXPathGeometry createPathGeometry(uint pIndex) { return NAXPathGeometry.create(mNav, pIndex, "PathGeometry"); }
        public bool deletePathGeometry(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for Path, matched through NXType.xPath.
        /// </summary>
        public NAXPath getPath(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xPath))
                {
                    if (lCount == pIndex)
                        return new NAXPath(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Same count walk as the other kinds, matching NXType.xPath.
        /// </summary>
        public uint getNumPath()
        {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lCount = 0;
			uint lNumChilds = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChilds; i++) {
				if (lNav.getName().compare(NXType.xPath))
				{
					lCount++;
				}
				lNav.toSibling();
			}
			return lCount;
        }
        public NAXPath createPath(uint pIndex) { return NAXPath.create(mNav, pIndex, "Path"); }
        public bool deletePath(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for Glyphs children.
        /// </summary>
        public NAXGlyphs getGlyphs(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xGlyphs))
                {
                    if (lCount == pIndex)
                        return new NAXGlyphs(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Counts Glyphs children; it bounds getGlyphs indexes.
        /// </summary>
        public uint getNumGlyphs()
        {
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			uint lCount = 0;
			uint lNumChilds = mNav.getNumberOfChilds();
			for (uint i = 0; i < lNumChilds; i++) {
				if (lNav.getName().compare(NXType.xGlyphs))
				{
					lCount++;
				}
				lNav.toSibling();
			}
			return lCount;
        }
        public NAXGlyphs createGlyphs(uint pIndex) { return NAXGlyphs.create(mNav, pIndex, "Glyphs"); }
        public bool deleteGlyphs(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Per-kind search for Canvas. A Canvas wrapper gets its own navigator position, so its
        /// nested content is reached through that wrapper.
        /// </summary>
        public NAXCanvas getCanvas(uint pIndex)
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xCanvas))
                {
                    if (lCount == pIndex)
                        return new NAXCanvas(lNav);
                    lCount++;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumCanvas()
        {
            XMLNavigator lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCount = 0;
            uint lNumChilds = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChilds; i++)
            {
                if (lNav.getName().compare(NXType.xCanvas))
                {
                    lCount++;
                }
                lNav.toSibling();
            }
            return lCount;
        }
        public NAXCanvas createCanvas(uint pIndex) { return NAXCanvas.create(mNav, pIndex, "Canvas"); }
        /// <summary>
        /// Deletes by raw position, the same numbering that getChild and getNumChilds use.
        /// </summary>
        public bool deleteCanvas(uint pIndex) { XMLNavigator lNav = new XMLNavigator(mNav); return (lNav.toChild(pIndex)) && lNav.deleteCurrent(true); }

        /// <summary>
        /// Throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND when Source is absent, so check hasSource first.
        /// Otherwise it returns the decoded attribute value.
        /// </summary>
        public string getSource() { if (!mNav.hasAttributeValue("Source")) throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND"); XMLNavigator lNav = new XMLNavigator(mNav); return lNav.getAttributeValue("Source").getDecoded(); }
        public bool hasSource() { return mNav.hasAttributeValue("Source"); }
        /// <summary>
        /// Passes on whatever removeAttribute reports.
        /// </summary>
        public bool removeSource() { return mNav.removeAttribute("Source"); }
        /// <summary>
        /// Adds the attribute when it is absent and overwrites it when present, so a second call
        /// takes the set branch instead of adding again.
        /// </summary>
        public void setSource(string pObject) { if (!mNav.hasAttributeValue("Source")) mNav.addAttribute("Source", pObject); else mNav.setAttributeValueString("Source", pObject); }

		/// <summary>
		/// Inserts an element named pName at child position pIndex of pNav, then wraps pNav through
		/// the constructor that tags it xResourceDictionary without checking its name.
		/// </summary>
		public static NAXResourceDictionary create(XMLNavigator pNav, uint pIndex, string pName)
		{
			pNav.insertChild(pName, pIndex);
			return new NAXResourceDictionary(pNav);
		}

		public void intialize(){
		}
		
		/// <summary>
		/// pIndex is a raw child position, and the element name decides the NXType tag of the
		/// returned generic NAXBase. A position out of range throws ERR_OBJECT_NOT_FOUND, and any
		/// unlisted name throws ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public NAXBase getChild(uint pIndex)
		{
            XMLNavigator lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            XMLString lName = lNav.getName();
            if (lName.compare("ImageBrush")) return new NAXBase(lNav, NXType.xImageBrush);
			if (lName.compare("LinearGradientBrush")) return new NAXBase(lNav, NXType.xLinearGradientBrush);
			if (lName.compare("RadialGradientBrush")) return new NAXBase(lNav, NXType.xRadialGradientBrush);
			if (lName.compare("VisualBrush")) return new NAXBase(lNav, NXType.xVisualBrush);
			if (lName.compare("SolidColorBrush")) return new NAXBase(lNav, NXType.xSolidColorBrush);
			if (lName.compare("MatrixTransform")) return new NAXBase(lNav, NXType.xMatrixTransform);
			if (lName.compare("PathGeometry")) return new NAXBase(lNav, NXType.xPathGeometry);
			if (lName.compare("Path")) return new NAXBase(lNav, NXType.xPath);
			if (lName.compare("Glyphs")) return new NAXBase(lNav, NXType.xGlyphs);
			if (lName.compare("Canvas")) return new NAXBase(lNav, NXType.xCanvas);
			throw new Exception("ERR_OBJECT_PARSE_ERROR");
		}
		/// <summary>
		/// Counts children of every kind, so it bounds getChild and the delete methods, not the
		/// per-kind getters.
		/// </summary>
		public uint getNumChilds()
		{
			return mNav.getNumberOfChilds();
		}
		/// <summary>
		/// When visit returns false, the children are skipped and leave is not called. Otherwise
		/// each child's own accept runs in turn, so nested elements are visited depth first and
		/// leave for the dictionary follows all of them.
		/// </summary>
		public void accept(NAXVisitorBase pVisitor)
		{
			if (!pVisitor.visit(this)) {
				return;
			}			
			bool lBreak = false;
			uint lNumChilds = mNav.getNumberOfChilds();
			XMLNavigator lNav = new XMLNavigator(mNav);
			lNav.toChild(0);
			for (uint i = 0; i < lNumChilds; i++) {
				// lChildNav keeps the current child while lNav steps ahead, so the child's accept
				// works on its own navigator.
				XMLNavigator lChildNav = new XMLNavigator(lNav);
				// Records that no next sibling exists, which ends the loop after this child even
				// if lNumChilds reported more.
				lBreak = !lNav.toSibling();
				XMLString lName = lChildNav.getName();
				if (lName.compare(NXType.xImageBrush)) {
					NAXImageBrush lImageBrush = new NAXImageBrush(lChildNav);
					lImageBrush.accept(pVisitor);
				} else
				if (lName.compare(NXType.xLinearGradientBrush)) {
					NAXLinearGradientBrush lLinearGradientBrush = new NAXLinearGradientBrush(lChildNav);
					lLinearGradientBrush.accept(pVisitor);
				} else
				if (lName.compare(NXType.xRadialGradientBrush)) {
					NAXRadialGradientBrush lRadialGradientBrush = new NAXRadialGradientBrush(lChildNav);
					lRadialGradientBrush.accept(pVisitor);
				} else
				if (lName.compare(NXType.xVisualBrush)) {
					NAXVisualBrush lVisualBrush = new NAXVisualBrush(lChildNav);
					lVisualBrush.accept(pVisitor);
				} else
				if (lName.compare(NXType.xSolidColorBrush)) {
					NAXSolidColorBrush lSolidColorBrush = new NAXSolidColorBrush(lChildNav);
					lSolidColorBrush.accept(pVisitor);
				} else
				if (lName.compare(NXType.xMatrixTransform)) {
					NAXMatrixTransform lMatrixTransform = new NAXMatrixTransform(lChildNav);
					lMatrixTransform.accept(pVisitor);
				} else
				if (lName.compare(NXType.xPathGeometry)) {
					NAXPathGeometry lPathGeometry = new NAXPathGeometry(lChildNav);
					lPathGeometry.accept(pVisitor);
				} else
				if (lName.compare(NXType.xPath)) {
					NAXPath lPath = new NAXPath(lChildNav);
					lPath.accept(pVisitor);
				} else
				if (lName.compare(NXType.xGlyphs)) {
					NAXGlyphs lGlyphs = new NAXGlyphs(lChildNav);
					lGlyphs.accept(pVisitor);
				} else
				if (lName.compare(NXType.xCanvas)) {
					NAXCanvas lCanvas = new NAXCanvas(lChildNav);
					lCanvas.accept(pVisitor);
				} else {
					// An unrecognised element name stops the walk after the earlier children were
					// already visited, and leave for this dictionary is never called.
					throw new Exception("ERR_OBJECT_PARSE_ERROR");
				}
				if (lBreak) {
					break;
				}
			}
			pVisitor.leave(this);
		}
	}
}
