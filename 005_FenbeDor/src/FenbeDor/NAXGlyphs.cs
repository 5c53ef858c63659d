/*
 * Wraps one Glyphs element of an XML tree through the mNav navigator held by NAXBase, and reads
 * and writes its attributes and property child elements in place. Each child lookup walks the
 * children with a copied navigator, so mNav stays on the Glyphs element. Attributes come in
 * get/has/remove/set groups: get either throws or returns a default when the attribute is absent,
 * and set adds the attribute or overwrites it. The static create inserts a new element, intialize
 * fills its four seeded attributes, and accept drives a visitor over the element and its property
 * children.
 */
using System;
using RalleRio;


namespace FenbeDor
{
    class NAXGlyphs : NAXBase
    {
        /// <summary>
        /// Binds no navigator here, so whatever NAXBase's parameterless constructor sets is kept.
        /// </summary>
        public NAXGlyphs()
        {
          
        }

        /// <summary>
        /// Tags the wrapper with xGlyphs without checking the element the navigator points at, so
        /// the caller must pass a navigator that is already on a Glyphs element.
        /// </summary>
        public NAXGlyphs(XMLNavigator pNav) : base(pNav, DravoTiaObjects.NXType.xGlyphs)
        {
            
        }

        /// <summary>
        /// Narrows a generic NAXBase to this type by reusing its navigator and recorded type. A
        /// base tagged with any other type is rejected with ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXGlyphs(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (mType != DravoTiaObjects.NXType.xGlyphs)
            {
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        /// <summary>
        /// Returns the pIndex-th Glyphs.RenderTransform child, counting from zero among matching
        /// children only. The loop runs once per child, compares each name against the NXType code
        /// and advances a copied navigator, so mNav does not move. Example: for children Fill,
        /// RenderTransform, Clip, RenderTransform and pIndex 1, the first match is skipped (lIndex
        /// goes from 0 to 1) and the fourth child is returned. With fewer than pIndex+1 matches,
        /// ERR_OBJECT_NOT_FOUND is thrown.
        /// </summary>
        public NAXCP_Transform getGlyphsRenderTransform(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);
        
            uint lIndex = 0;
            for ( uint i = 0; i < mNav.getNumberOfChilds(); i++ )
            {
                if ( lScan.getName().compare ( (uint)DravoTiaObjects.NXType.xElements_Glyphs_RenderTransform )  )
                {
                    // The post-increment compares using the number of matches seen before this
                    // one, so pIndex 0 selects the first match.
                    if ( lIndex++ == pIndex )
                    {
                        return new NAXCP_Transform(lScan);
                    }
                }
                
                lScan.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Counts Glyphs.RenderTransform children with the same walk as the getter. The result
        /// bounds the valid pIndex values there, so a count of 0 means every get call throws.
        /// </summary>
        public uint getNumGlyphsRenderTransform()
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);

            uint lIndex = 0;
            for (uint i = 0; i < mNav.getNumberOfChilds(); i++)
            {
                if (lScan.getName().compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_RenderTransform))
                {
                    lIndex++;
                }

                lScan.toSibling();
            }
            return lIndex;
        }

        /// <summary>
        /// Delegates to NAXCP_Transform.create on this element's navigator, passing the element
        /// name that the getter and counter match by type code.
        /// </summary>
        public NAXCP_Transform createGlyphsRenderTransform(uint pIndex)
        {
            return NAXCP_Transform.create(mNav, pIndex, "Glyphs.RenderTransform");
        }

        /// <summary>
        /// Unlike the getter, pIndex here is a position among all children, not among
        /// RenderTransform ones, and whatever child sits at that position is removed. Returns false
        /// without deleting when toChild finds no child at that position.
        /// </summary>
        public bool deleteGlyphsRenderTransform(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.toChild(pIndex) && lScan.deleteCurrent(true);
        }


        /// <summary>
        /// Uses the same walk as getGlyphsRenderTransform. It selects the pIndex-th Glyphs.Clip
        /// child among Clip children only and wraps it as a geometry property. Throws
        /// ERR_OBJECT_NOT_FOUND when there are too few.
        /// </summary>
        public NAXCP_Geometry getGlyphsClip(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);
        
            uint lIndex = 0;
            for ( uint i = 0; i < mNav.getNumberOfChilds(); i++ )
            {
                if ( lScan.getName().compare ( (uint)DravoTiaObjects.NXType.xElements_Glyphs_Clip )  )
                {
                    if ( lIndex++ == pIndex )
                    {
                        return new NAXCP_Geometry(lScan);
                    }
                }
                
                lScan.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Counts Glyphs.Clip children; valid indices for getGlyphsClip are below this value.
        /// </summary>
        public uint getNumGlyphsClip()
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);

            uint lIndex = 0;
            for (uint i = 0; i < mNav.getNumberOfChilds(); i++)
            {
                if (lScan.getName().compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_Clip))
                {
                    lIndex++;
                }

                lScan.toSibling();
            }
            return lIndex;
        }

        /// <summary>
        /// Delegates to NAXCP_Geometry.create with the Glyphs.Clip element name.
        /// </summary>
        public NAXCP_Geometry createGlyphsClip(uint pIndex)
        {
            return NAXCP_Geometry.create(mNav, pIndex, "Glyphs.Clip");
        }

        /// <summary>
        /// pIndex counts all children, so the removed child need not be a Glyphs.Clip. Returns
        /// false when no child exists at that position.
        /// </summary>
        public bool deleteGlyphsClip(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.toChild(pIndex) && lScan.deleteCurrent(true);
        }


        /// <summary>
        /// Selects the pIndex-th Glyphs.OpacityMask child, counted among OpacityMask children only,
        /// and wraps it as a brush property. Throws ERR_OBJECT_NOT_FOUND past the last one.
        /// </summary>
        public NAXCP_Brush getGlyphsOpacityMask(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);
        
            uint lIndex = 0;
            for ( uint i = 0; i < mNav.getNumberOfChilds(); i++ )
            {
                if ( lScan.getName().compare ( (uint)DravoTiaObjects.NXType.xElements_Glyphs_OpacityMask )  )
                {
                    if ( lIndex++ == pIndex )
                    {
                        return new NAXCP_Brush(lScan);
                    }
                }
                
                lScan.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Counts Glyphs.OpacityMask children using the same walk.
        /// </summary>
        public uint getNumGlyphsOpacityMask()
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);

            uint lIndex = 0;
            for (uint i = 0; i < mNav.getNumberOfChilds(); i++)
            {
                if (lScan.getName().compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_OpacityMask))
                {
                    lIndex++;
                }

                lScan.toSibling();
            }
            return lIndex;
        }

        /// <summary>
        /// Delegates to NAXCP_Brush.create with the Glyphs.OpacityMask element name. The Fill
        /// creator uses the same brush type under a different name.
        /// </summary>
        public NAXCP_Brush createGlyphsOpacityMask(uint pIndex)
        {
            return NAXCP_Brush.create(mNav, pIndex, "Glyphs.OpacityMask");
        }

        /// <summary>
        /// As in the other delete methods, pIndex is a position among all children. Returns false
        /// when no child exists there.
        /// </summary>
        public bool deleteGlyphsOpacityMask(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.toChild(pIndex) && lScan.deleteCurrent(true);
        }


        /// <summary>
        /// Selects the pIndex-th Glyphs.Fill child among Fill children only. It shares the brush
        /// wrapper type with OpacityMask, so only the element name tells the two apart.
        /// </summary>
        public NAXCP_Brush getGlyphsFill(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);
        
            uint lIndex = 0;
            for ( uint i = 0; i < mNav.getNumberOfChilds(); i++ )
            {
                if ( lScan.getName().compare ( (uint)DravoTiaObjects.NXType.xElements_Glyphs_Fill )  )
                {
                    if ( lIndex++ == pIndex )
                    {
                        return new NAXCP_Brush(lScan);
                    }
                }
                
                lScan.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Counts Glyphs.Fill children.
        /// </summary>
        public uint getNumGlyphsFill()
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);

            uint lIndex = 0;
            for (uint i = 0; i < mNav.getNumberOfChilds(); i++)
            {
                if (lScan.getName().compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_Fill))
                {
                    lIndex++;
                }

                lScan.toSibling();
            }
            return lIndex;
        }

        public NAXCP_Brush createGlyphsFill(uint pIndex)
        {
            return NAXCP_Brush.create(mNav, pIndex, "Glyphs.Fill");
        }

        /// <summary>
        /// Removes the child at position pIndex among all children, whatever its name. Returns
        /// false when there is none.
        /// </summary>
        public bool deleteGlyphsFill(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.toChild(pIndex) && lScan.deleteCurrent(true);
        }


        /// <summary>
        /// An absent BidiLevel yields getDefaultBidiLevel, which is 0, rather than an exception.
        /// Use hasBidiLevel to tell a stored 0 from a missing attribute.
        /// </summary>
        public Int32 getBidiLevel()
        {
            if (!mNav.hasAttributeValue("BidiLevel"))
            {
                return getDefaultBidiLevel();
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("BidiLevel").asInt();
        }

        public bool hasBidiLevel()
        {
            return mNav.hasAttributeValue("BidiLevel");
        }

        /// <summary>
        /// Returns the result of removeAttribute. After removal, getBidiLevel falls back to the
        /// default.
        /// </summary>
        public bool removeBidiLevel()
        {
            return mNav.removeAttribute("BidiLevel");
        }

        /// <summary>
        /// Adds the attribute when it is absent and overwrites it otherwise. Every setter in this
        /// class follows this pattern and passes the value to the navigator unconverted, except
        /// setIsSideways and setStyleSimulations.
        /// </summary>
        public void setBidiLevel(Int32 pObject)
        {
            if (!mNav.hasAttributeValue("BidiLevel"))
            {
                mNav.addAttribute("BidiLevel", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("BidiLevel", pObject, true);
            }

        }

        /// <summary>
        /// This constant is the value getBidiLevel reports for every element without a BidiLevel
        /// attribute.
        /// </summary>
        public Int32 getDefaultBidiLevel()
        {
            return (Int32)0;
        }


        /// <summary>
        /// CaretStops has no default: reading it while absent throws
        /// ERR_OBJECT_ATTRIBUTE_NOT_FOUND, so check hasCaretStops first. The value is returned as
        /// getDecoded gives it, without further parsing.
        /// </summary>
        public string getCaretStops()
        {
            if (!mNav.hasAttributeValue("CaretStops"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("CaretStops").getDecoded();
        }

        public bool hasCaretStops()
        {
            return mNav.hasAttributeValue("CaretStops");
        }

        public bool removeCaretStops()
        {
            return mNav.removeAttribute("CaretStops");
        }

        public void setCaretStops(string pObject)
        {
            if (!mNav.hasAttributeValue("CaretStops"))
            {
                mNav.addAttribute("CaretStops", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("CaretStops", pObject, true);
            }

        }


        /// <summary>
        /// Throws when the attribute is absent, like the other string attributes that have no
        /// default.
        /// </summary>
        public string getDeviceFontName()
        {
            if (!mNav.hasAttributeValue("DeviceFontName"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("DeviceFontName").getDecoded();
        }

        public bool hasDeviceFontName()
        {
            return mNav.hasAttributeValue("DeviceFontName");
        }

        public bool removeDeviceFontName()
        {
            return mNav.removeAttribute("DeviceFontName");
        }

        public void setDeviceFontName(string pObject)
        {
            if (!mNav.hasAttributeValue("DeviceFontName"))
            {
                mNav.addAttribute("DeviceFontName", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("DeviceFontName", pObject, true);
            }

        }


        /// <summary>
        /// This Fill attribute is separate from the Glyphs.Fill child elements handled above; each
        /// can be read and written independently.
        /// </summary>
        public string getFill()
        {
            if (!mNav.hasAttributeValue("Fill"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("Fill").getDecoded();
        }

        public bool hasFill()
        {
            return mNav.hasAttributeValue("Fill");
        }

        public bool removeFill()
        {
            return mNav.removeAttribute("Fill");
        }

        public void setFill(string pObject)
        {
            if (!mNav.hasAttributeValue("Fill"))
            {
                mNav.addAttribute("Fill", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Fill", pObject, true);
            }

        }


        /// <summary>
        /// This is one of the four attributes that create seeds, so on a new element it exists
        /// before intialize runs. It is read through asDouble and throws if the attribute has been
        /// removed.
        /// </summary>
        public double getFontRenderingEmSize()
        {
            if (!mNav.hasAttributeValue("FontRenderingEmSize"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("FontRenderingEmSize").asDouble();
        }

        public bool hasFontRenderingEmSize()
        {
            return mNav.hasAttributeValue("FontRenderingEmSize");
        }

        public bool removeFontRenderingEmSize()
        {
            return mNav.removeAttribute("FontRenderingEmSize");
        }

        /// <summary>
        /// The double goes to the navigator as is; no conversion happens here.
        /// </summary>
        public void setFontRenderingEmSize(double pObject)
        {
            if (!mNav.hasAttributeValue("FontRenderingEmSize"))
            {
                mNav.addAttribute("FontRenderingEmSize", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("FontRenderingEmSize", pObject, true);
            }

        }


        /// <summary>
        /// Also seeded by create. It throws when absent, for example after removeFontUri.
        /// </summary>
        public string getFontUri()
        {
            if (!mNav.hasAttributeValue("FontUri"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("FontUri").getDecoded();
        }

        public bool hasFontUri()
        {
            return mNav.hasAttributeValue("FontUri");
        }

        public bool removeFontUri()
        {
            return mNav.removeAttribute("FontUri");
        }

        public void setFontUri(string pObject)
        {
            if (!mNav.hasAttributeValue("FontUri"))
            {
                mNav.addAttribute("FontUri", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("FontUri", pObject, true);
            }

        }


        /// <summary>
        /// OriginX and OriginY have no defaults and throw when absent. create and intialize supply
        /// both.
        /// </summary>
        public double getOriginX()
        {
            if (!mNav.hasAttributeValue("OriginX"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("OriginX").asDouble();
        }

        public bool hasOriginX()
        {
            return mNav.hasAttributeValue("OriginX");
        }

        public bool removeOriginX()
        {
            return mNav.removeAttribute("OriginX");
        }

        public void setOriginX(double pObject)
        {
            if (!mNav.hasAttributeValue("OriginX"))
            {
                mNav.addAttribute("OriginX", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("OriginX", pObject, true);
            }

        }


        public double getOriginY()
        {
            if (!mNav.hasAttributeValue("OriginY"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("OriginY").asDouble();
        }

        public bool hasOriginY()
        {
            return mNav.hasAttributeValue("OriginY");
        }

        public bool removeOriginY()
        {
            return mNav.removeAttribute("OriginY");
        }

        public void setOriginY(double pObject)
        {
            if (!mNav.hasAttributeValue("OriginY"))
            {
                mNav.addAttribute("OriginY", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("OriginY", pObject, true);
            }

        }


        /// <summary>
        /// A missing IsSideways attribute reads as false through getDefaultIsSideways. A stored
        /// value is parsed by asBool.
        /// </summary>
        public bool getIsSideways()
        {
            if (!mNav.hasAttributeValue("IsSideways"))
            {
                return getDefaultIsSideways();
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("IsSideways").asBool();
        }

        public bool hasIsSideways()
        {
            return mNav.hasAttributeValue("IsSideways");
        }

        public bool removeIsSideways()
        {
            return mNav.removeAttribute("IsSideways");
        }

        /// <summary>
        /// Converts the flag to the literal text "true" or "false" before storing it, instead of
        /// passing the bool to the navigator the way the numeric setters pass their values.
        /// </summary>
        public void setIsSideways(bool pObject)
        {
            String lValue = "false";
            if (pObject)
            {
                lValue = "true";
            }
            if (!mNav.hasAttributeValue("IsSideways"))
            {
                mNav.addAttribute("IsSideways", lValue, true);
            }
            else
            {
                mNav.setAttributeValueString("IsSideways", lValue, true);
            }

        }

        public bool getDefaultIsSideways()
        {
            return false;
        }


        /// <summary>
        /// Indices is returned as its decoded text; it is not parsed into glyph entries here.
        /// </summary>
        public string getIndices()
        {
            if (!mNav.hasAttributeValue("Indices"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("Indices").getDecoded();
        }

        public bool hasIndices()
        {
            return mNav.hasAttributeValue("Indices");
        }

        public bool removeIndices()
        {
            return mNav.removeAttribute("Indices");
        }

        public void setIndices(string pObject)
        {
            if (!mNav.hasAttributeValue("Indices"))
            {
                mNav.addAttribute("Indices", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Indices", pObject, true);
            }

        }


        /// <summary>
        /// Throws when UnicodeString is absent. The text is returned as getDecoded gives it.
        /// </summary>
        public string getUnicodeString()
        {
            if (!mNav.hasAttributeValue("UnicodeString"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("UnicodeString").getDecoded();
        }

        public bool hasUnicodeString()
        {
            return mNav.hasAttributeValue("UnicodeString");
        }

        public bool removeUnicodeString()
        {
            return mNav.removeAttribute("UnicodeString");
        }

        public void setUnicodeString(string pObject)
        {
            if (!mNav.hasAttributeValue("UnicodeString"))
            {
                mNav.addAttribute("UnicodeString", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("UnicodeString", pObject, true);
            }

        }


        /// <summary>
        /// An absent attribute yields a fresh None value from getDefaultStyleSimulations. A present
        /// one is passed as text to the NAXStyleSimulations string constructor, which decides
        /// whether the text is accepted.
        /// </summary>
        public NAXStyleSimulations getStyleSimulations()
        {
            if (!mNav.hasAttributeValue("StyleSimulations"))
            {
                return getDefaultStyleSimulations();
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return new NAXStyleSimulations(lScan.getAttributeValue("StyleSimulations").getDecoded());
        }

        public bool hasStyleSimulations()
        {
            return mNav.hasAttributeValue("StyleSimulations");
        }

        public bool removeStyleSimulations()
        {
            return mNav.removeAttribute("StyleSimulations");
        }

        /// <summary>
        /// Stores pObject.asString(), the text form that the getter parses back.
        /// </summary>
        public void setStyleSimulations(NAXStyleSimulations pObject)
        {
            if (!mNav.hasAttributeValue("StyleSimulations"))
            {
                mNav.addAttribute("StyleSimulations", pObject.asString(), true);
            }
            else
            {
                mNav.setAttributeValueString("StyleSimulations", pObject.asString(), true);
            }

        }

        /// <summary>
        /// Builds a new instance on each call.
        /// </summary>
        public NAXStyleSimulations getDefaultStyleSimulations()
        {
            return new NAXStyleSimulations(NAXStyleSimulations.NAXStyleSimulationsType.None);
        }


        /// <summary>
        /// This attribute form of RenderTransform is independent of the Glyphs.RenderTransform
        /// child elements. The getter throws when the attribute is absent.
        /// </summary>
        public string getRenderTransform()
        {
            if (!mNav.hasAttributeValue("RenderTransform"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("RenderTransform").getDecoded();
        }

        public bool hasRenderTransform()
        {
            return mNav.hasAttributeValue("RenderTransform");
        }

        public bool removeRenderTransform()
        {
            return mNav.removeAttribute("RenderTransform");
        }

        public void setRenderTransform(string pObject)
        {
            if (!mNav.hasAttributeValue("RenderTransform"))
            {
                mNav.addAttribute("RenderTransform", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("RenderTransform", pObject, true);
            }

        }


        /// <summary>
        /// As with RenderTransform, the Clip attribute and the Glyphs.Clip children are read and
        /// written separately.
        /// </summary>
        public string getClip()
        {
            if (!mNav.hasAttributeValue("Clip"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("Clip").getDecoded();
        }

        public bool hasClip()
        {
            return mNav.hasAttributeValue("Clip");
        }

        public bool removeClip()
        {
            return mNav.removeAttribute("Clip");
        }

        public void setClip(string pObject)
        {
            if (!mNav.hasAttributeValue("Clip"))
            {
                mNav.addAttribute("Clip", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Clip", pObject, true);
            }

        }


        /// <summary>
        /// A missing Opacity attribute reads as 1.0 from getDefaultOpacity. A stored value is
        /// returned as asDouble parses it.
        /// </summary>
        public double getOpacity()
        {
            if (!mNav.hasAttributeValue("Opacity"))
            {
                return getDefaultOpacity();
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("Opacity").asDouble();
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
                mNav.addAttribute("Opacity", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Opacity", pObject, true);
            }

        }

        /// <summary>
        /// 1.0 is the value reported for every element without an Opacity attribute.
        /// </summary>
        public double getDefaultOpacity()
        {
            return 1.0;
        }


        /// <summary>
        /// The OpacityMask attribute is separate from the Glyphs.OpacityMask children. This getter
        /// throws when the attribute is absent.
        /// </summary>
        public string getOpacityMask()
        {
            if (!mNav.hasAttributeValue("OpacityMask"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("OpacityMask").getDecoded();
        }

        public bool hasOpacityMask()
        {
            return mNav.hasAttributeValue("OpacityMask");
        }

        public bool removeOpacityMask()
        {
            return mNav.removeAttribute("OpacityMask");
        }

        public void setOpacityMask(string pObject)
        {
            if (!mNav.hasAttributeValue("OpacityMask"))
            {
                mNav.addAttribute("OpacityMask", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("OpacityMask", pObject, true);
            }

        }


        /// <summary>
        /// Throws when Name is absent, so callers such as NAXVLinkSearch check hasName first.
        /// </summary>
        public string getName()
        {
            if (!mNav.hasAttributeValue("Name"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("Name").getDecoded();
        }

        public bool hasName()
        {
            return mNav.hasAttributeValue("Name");
        }

        public bool removeName()
        {
            return mNav.removeAttribute("Name");
        }

        public void setName(string pObject)
        {
            if (!mNav.hasAttributeValue("Name"))
            {
                mNav.addAttribute("Name", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Name", pObject, true);
            }

        }


        /// <summary>
        /// Reads the attribute whose name carries the FixedPage. prefix. Throws when it is absent.
        /// </summary>
        public string getFixedPageNavigateUri()
        {
            if (!mNav.hasAttributeValue("FixedPage.NavigateUri"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator lScan = new XMLNavigator(mNav);
            return lScan.getAttributeValue("FixedPage.NavigateUri").getDecoded();
        }

        public bool hasFixedPageNavigateUri()
        {
            return mNav.hasAttributeValue("FixedPage.NavigateUri");
        }

        public bool removeFixedPageNavigateUri()
        {
            return mNav.removeAttribute("FixedPage.NavigateUri");
        }

        public void setFixedPageNavigateUri(string pObject)
        {
            if (!mNav.hasAttributeValue("FixedPage.NavigateUri"))
            {
                mNav.addAttribute("FixedPage.NavigateUri", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("FixedPage.NavigateUri", pObject, true);
            }

        }


        /// <summary>
        /// Inserts a child element named pName at position pIndex under pNav, then adds
        /// FontRenderingEmSize, FontUri, OriginX and OriginY with empty values so the wrapper
        /// starts with those attributes present. The returned wrapper is built from pNav after the
        /// insertion, so it points wherever insertChild leaves the navigator. Call intialize next
        /// to give the four attributes real values.
        /// </summary>
        public static NAXGlyphs create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // Glyphs -------------
            pNav.insertChild(pName, pIndex, true);
            {
                pNav.addAttribute("FontRenderingEmSize", "", true);
                pNav.addAttribute("FontUri", "", true);
                pNav.addAttribute("OriginX", "", true);
                pNav.addAttribute("OriginY", "", true);
            }

            return new NAXGlyphs(pNav);
        }

        /// <summary>
        /// Writes the four attributes that create seeds, in order, through the setters. Each setter
        /// overwrites an existing attribute and adds a missing one, so this also works on an
        /// element not made by create.
        /// </summary>
        public void intialize(double pFontRenderingEmSize, String pFontUri, double pOriginX, double pOriginY)
        {
            setFontRenderingEmSize(pFontRenderingEmSize);
            setFontUri(pFontUri);
            setOriginX(pOriginX);
            setOriginY(pOriginY);
        }



        /// <summary>
        /// Indexes all children by position, unlike the typed getters, and returns a generic
        /// NAXBase tagged by element name. RenderTransform maps to xCP_Transform, Clip to
        /// xCP_Geometry, and both OpacityMask and Fill to xCP_Brush. Throws ERR_OBJECT_NOT_FOUND
        /// when no child is at pIndex, and ERR_OBJECT_PARSE_ERROR for any other name.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            XMLNavigator lScan = new XMLNavigator(mNav);
            if (!lScan.toChild(pIndex))
            {
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            }
            XMLString lName = lScan.getName();
            if (lName.compare("Glyphs.RenderTransform"))
            {
                return new NAXBase(lScan, DravoTiaObjects.NXType.xCP_Transform);
            }
            else if (lName.compare("Glyphs.Clip"))
            {
                return new NAXBase(lScan, DravoTiaObjects.NXType.xCP_Geometry);
            }
            else if (lName.compare("Glyphs.OpacityMask"))
            {
                return new NAXBase(lScan, DravoTiaObjects.NXType.xCP_Brush);
            }
            else if (lName.compare("Glyphs.Fill"))
            {
                return new NAXBase(lScan, DravoTiaObjects.NXType.xCP_Brush);
            }
            else
            {
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
        }

        /// <summary>
        /// Counts every child element regardless of name, which matches the index range getChild
        /// accepts.
        /// </summary>
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }


        /// <summary>
        /// Calls visit on this element first; if the visitor returns false, the children are
        /// skipped and leave is not called. Otherwise each child is wrapped according to its name
        /// and visited in document order, then leave runs. Example: children RenderTransform and
        /// Fill produce visit(this), the transform's accept, the brush's accept, then leave(this).
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this))
            {
                return;
            }
            uint lNumChilds = mNav.getNumberOfChilds();

            XMLNavigator lScan = new XMLNavigator(mNav);
            lScan.toChild(0);

            // go through all children
            for (uint i = 0; i < lNumChilds; i++)
            {
                // Copies the current child before advancing, so lScan can move to the next sibling
                // while the copy is handed to the child's accept.
                XMLNavigator lScanBuffer = new XMLNavigator(lScan);
                // toSibling returns false on the last child, and that flag ends the loop even if
                // the child count suggested more passes.
                bool isLastChild = !lScan.toSibling();

                XMLString lName = lScanBuffer.getName();
                if (lName.compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_RenderTransform))
                {
                    new NAXCP_Transform(lScanBuffer).accept(pVisitor);
                }
                else if (lName.compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_Clip))
                {
                    new NAXCP_Geometry(lScanBuffer).accept(pVisitor);
                }
                else if (lName.compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_OpacityMask))
                {
                    new NAXCP_Brush(lScanBuffer).accept(pVisitor);
                }
                else if (lName.compare((uint)DravoTiaObjects.NXType.xElements_Glyphs_Fill))
                {
                    new NAXCP_Brush(lScanBuffer).accept(pVisitor);
                }
                else
                {
                    // An unrecognized child aborts the traversal with an exception, so leave is
                    // not called for this element.
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }
                if (isLastChild)
                {
                    break;
                }
            }

            pVisitor.leave(this);
        }
    }

}
