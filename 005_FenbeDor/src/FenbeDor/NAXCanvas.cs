/*
 * Wraps a Canvas element of the XML tree, reached through an XMLNavigator, and gives typed access
 * to its children and attributes. Each child kind (Canvas.Resources, Canvas.RenderTransform,
 * Canvas.Clip, Canvas.OpacityMask, Path, Glyphs and nested Canvas) has get, count, create and
 * delete methods. The get and count methods scan the children and match on element type; create
 * and delete take a position among all children. Each attribute has read, test, remove and
 * add-or-update methods; reads throw when the attribute is missing, except Opacity, which falls
 * back to 1. accept walks the children in order, wraps each in its typed class and passes the
 * visitor down recursively.
 */
using System;
using System.Linq;
using RalleRio;
using DravoTiaObjects;
namespace FenbeDor
{
    class NAXCanvas : NAXBase
    {
        /// default constructor
        public NAXCanvas() : base() { }

        /// constructor
        public NAXCanvas(RalleRio.XMLNavigator pNav) : base(pNav, DravoTiaObjects.NXType.xCanvas) { }

        /// constructor from NAXBase
        public NAXCanvas(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            // Rejects a base object of any other type, so a Path or Glyphs wrapper cannot become a
            // canvas.
            if (mType != NXType.xCanvas)
            {
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }



        //
        //  CANVASRESOURCES
        //

        /// get Canvas.Resources
        public NAXCP_Resources getCanvasResources(uint pIndex)
        {
            // Scans the children in order, counts only Canvas.Resources elements, and returns the
            // pIndex-th one. With children [Path, Canvas.Resources, Canvas.Resources], pIndex 1
            // returns the child at position 2. With no children, or too few matches, the loop ends
            // and ERR_OBJECT_NOT_FOUND is thrown.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Resources))
                {
                    if (result == pIndex)
                    {
                        return new NAXCP_Resources(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Canvas.Resources
        public uint getNumCanvasResources()
        {
            // Uses the same scan as the getter but only counts. A canvas with no children gives 0,
            // because the loop bound is the child count.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Resources))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create new Canvas.Resources
        public NAXCP_Resources createCanvasResources(uint pIndex)
        {
            // pIndex is the insertion position among all children of this canvas, not among
            // Canvas.Resources elements.
            return NAXCP_Resources.create(mNav, pIndex, "Canvas.Resources");
        }

        public bool deleteCanvasResources(uint pIndex)
        {
            // pIndex here is the position among all children, and the child there is deleted
            // whatever its element type. An index from getCanvasResources therefore does not fit;
            // use one from a full child walk such as getChild. Returns false when no child exists
            // at pIndex.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }

        public NAXCP_Transform getCanvasRenderTransform(uint pIndex)
        {
            // Same typed scan as getCanvasResources, matching Canvas.RenderTransform children by
            // element type; throws ERR_OBJECT_NOT_FOUND when fewer than pIndex + 1 of them exist.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Transform))
                {
                    if (result == pIndex)
                    {
                        return new NAXCP_Transform(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Canvas.RenderTransform
        public uint getNumCanvasRenderTransform()
        {
            // Counts only Canvas.RenderTransform children, and 0 for an empty canvas.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Transform))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create new Canvas.RenderTransform
        public NAXCP_Transform createCanvasRenderTransform(uint pIndex)
        {
            // Inserts at position pIndex among all children under the element name
            // Canvas.RenderTransform.
            return NAXCP_Transform.create(mNav, pIndex, "Canvas.RenderTransform");
        }

        public bool deleteCanvasRenderTransform(uint pIndex)
        {
            // Deletes by position among all children, not among render transforms, and returns
            // false if that position is empty.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }

        public NAXCP_Geometry getCanvasClip(uint pIndex)
        {
            // Typed scan for Canvas.Clip children: only elements of that type advance the match
            // counter compared with pIndex.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Geometry))
                {
                    if (result == pIndex)
                    {
                        return new NAXCP_Geometry(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Canvas.Clip
        public uint getNumCanvasClip()
        {
            // Counts only Canvas.Clip children.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Geometry))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create new Canvas.Clip
        public NAXCP_Geometry createCanvasClip(uint pIndex)
        {
            // pIndex is the position among all children where the new Canvas.Clip element is
            // inserted.
            return NAXCP_Geometry.create(mNav, pIndex, "Canvas.Clip");
        }

        public bool deleteCanvasClip(uint pIndex)
        {
            // The child at position pIndex among all children is removed, whatever its type.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }

        public NAXCP_Brush getCanvasOpacityMask(uint pIndex)
        {
            // Typed scan for Canvas.OpacityMask children, returned as brush wrappers; throws when
            // the requested match does not exist.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Brush))
                {
                    if (result == pIndex)
                    {
                        return new NAXCP_Brush(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Canvas.OpacityMask
        public uint getNumCanvasOpacityMask()
        {
            // Counts only Canvas.OpacityMask children.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCP_Brush))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create new Canvas.OpacityMask
        public NAXCP_Brush createCanvasOpacityMask(uint pIndex)
        {
            // The opacity mask element is inserted at position pIndex among all children.
            return NAXCP_Brush.create(mNav, pIndex, "Canvas.OpacityMask");
        }

        public bool deleteCanvasOpacityMask(uint pIndex)
        {
            // Deletes by position among all children, like the other delete methods.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }



        //
        //  PATH
        //

        public NAXPath getPath(uint pIndex)
        {
            // pIndex counts Path children only: with [Canvas.Resources, Path, Glyphs], getPath(0)
            // returns position 1. NANote finds its outline through index 0.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xPath))
                {
                    if (result == pIndex)
                    {
                        return new NAXPath(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Path elements
        public uint getNumPath()
        {
            // NANote's constructor draws an outline only when this returns 0.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xPath))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create a new Path element
        public NAXPath createPath(uint pIndex)
        {
            // pIndex is the position among all children; NANote passes 0 so its outline comes
            // first.
            return NAXPath.create(mNav, pIndex, "Path");
        }

        public bool deletePath(uint pIndex)
        {
            // Removes the child at position pIndex among all children, which may not be a Path.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }



        //
        //  GLYPHS
        //

        public NAXGlyphs getGlyphs(uint pIndex)
        {
            // pIndex counts Glyphs only: with [Path, Glyphs, Glyphs], getGlyphs(1) returns
            // position 2.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xGlyphs))
                {
                    if (result == pIndex)
                    {
                        return new NAXGlyphs(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Glyphs elements
        public uint getNumGlyphs()
        {
            // NANote.getText uses this count to read every Glyphs from the last back to the first.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xGlyphs))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create a new Glyphs element
        public NAXGlyphs createGlyphs(uint pIndex)
        {
            // Inserts at position pIndex among all children; NANote.setText starts at 1 so the
            // glyphs follow its outline path.
            return NAXGlyphs.create(mNav, pIndex, "Glyphs");
        }

        public bool deleteGlyphs(uint pIndex)
        {
            // With [Path, Glyphs, Glyphs], deleteGlyphs(1) deletes the first Glyphs, at position
            // 1, because the index counts all children.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }



        //
        //  CANVAS
        //

        public NAXCanvas getCanvas(uint pIndex)
        {
            // With [Path, Canvas, Glyphs, Canvas], getCanvas(1) passes the first Canvas (match 0),
            // skips Glyphs, and returns the second Canvas at position 3.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCanvas))
                {
                    if (result == pIndex)
                    {
                        return new NAXCanvas(nav);
                    }
                    ++result;
                }
                nav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// get number of Canvas elements
        public uint getNumCanvas()
        {
            // Counts only direct Canvas children; createNote scans exactly this many when checking
            // marker names.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            uint result = 0;
            uint num = mNav.getNumberOfChilds();
            for (uint i = 0; i < num; ++i)
            {
                if (nav.getName().compare((uint)NXType.xCanvas))
                {
                    ++result;
                }
                nav.toSibling();
            }
            return result;
        }

        /// create a new Canvas element
        public NAXCanvas createCanvas(uint pIndex)
        {
            // Calls this class's own static create, which inserts the element and wraps it as a
            // canvas.
            return create(mNav, pIndex, "Canvas");
        }

        public bool deleteCanvas(uint pIndex)
        {
            // With [Path, Canvas, Glyphs, Canvas], deleteCanvas(1) deletes the first Canvas, at
            // position 1; NANote.removeSelf passes such a full-child position.
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.toChild(pIndex) &&
                   nav.deleteCurrent();
        }



        //
        //  RENDERTRANSFORM
        //

        /// get attribute RenderTransform
        public String getRenderTransform()
        {
            // Throws instead of returning a default, so a caller that may meet a canvas without
            // this attribute must test hasRenderTransform first. The value is returned decoded.
            if (!mNav.hasAttributeValue("RenderTransform"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("RenderTransform").getDecoded();
        }

        /// check existence of attribute RenderTransform
        public bool hasRenderTransform()
        {
            return mNav.hasAttributeValue("RenderTransform");
        }

        /// delete attribute RenderTransform
        public bool removeRenderTransform()
        {
            // Returns the navigator's own result for the removal.
            return mNav.removeAttribute("RenderTransform");
        }

        /// set attribute RenderTransform
        public void setRenderTransform(String pObject)
        {
            // Adds the attribute the first time and overwrites it afterwards, so repeated calls
            // update the one attribute instead of adding another.
            if (!mNav.hasAttributeValue("RenderTransform"))
            {
                mNav.addAttribute("RenderTransform", pObject);
            }
            else
            {
                mNav.setAttributeValueString("RenderTransform", pObject);
            }
        }



        //
        //  CLIP
        //

        /// get attribute Clip
        public String getClip()
        {
            // Throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND when there is no Clip; otherwise returns the
            // decoded value.
            if (!mNav.hasAttributeValue("Clip"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("Clip").getDecoded();
        }

        /// check existence of attribute Clip
        public bool hasClip()
        {
            return mNav.hasAttributeValue("Clip");
        }

        /// delete attribute Clip
        public bool removeClip()
        {
            return mNav.removeAttribute("Clip");
        }

        /// set attribute Clip
        public void setClip(String pObject)
        {
            // Same add-or-update rule as the other setters.
            if (!mNav.hasAttributeValue("Clip"))
            {
                mNav.addAttribute("Clip", pObject);
            }
            else
            {
                mNav.setAttributeValueString("Clip", pObject);
            }
        }



        //
        //  OPACITY
        //

        /// get attribute Opacity
        public double getOpacity()
        {
            // A missing Opacity reads as getDefaultOpacity, 1, so a canvas without the attribute
            // reports full opacity. After createNote sets 0.7, this returns 0.7.
            if (!mNav.hasAttributeValue("Opacity"))
            {
                return getDefaultOpacity();
            }
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.getAttributeValue("Opacity").asDouble();
        }

        /// check existence of attribute Opacity
        public bool hasOpacity()
        {
            return mNav.hasAttributeValue("Opacity");
        }

        /// delete attribute Opacity
        public bool removeOpacity()
        {
            return mNav.removeAttribute("Opacity");
        }

        /// set attribute Opacity
        public void setOpacity(double pObject)
        {
            // Passes the double straight to the navigator, under the same add-or-update rule as
            // the string attributes.
            if (!mNav.hasAttributeValue("Opacity"))
            {
                mNav.addAttribute("Opacity", pObject);
            }
            else
            {
                mNav.setAttributeValueString("Opacity", pObject);
            }
        }

        /// get default of attribute Opacity
        public double getDefaultOpacity()
        {
            return 1;
        }



        //
        //  OPACITYMASK
        //

        /// get attribute OpacityMask
        public String getOpacityMask()
        {
            // Throws when OpacityMask is absent; test hasOpacityMask first if the attribute is
            // optional.
            if (!mNav.hasAttributeValue("OpacityMask"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("OpacityMask").getDecoded();
        }

        /// check existence of attribute OpacityMask
        public bool hasOpacityMask()
        {
            return mNav.hasAttributeValue("OpacityMask");
        }

        /// delete attribute OpacityMask
        public bool removeOpacityMask()
        {
            return mNav.removeAttribute("OpacityMask");
        }

        /// set attribute OpacityMask
        public void setOpacityMask(String pObject)
        {
            if (!mNav.hasAttributeValue("OpacityMask"))
            {
                mNav.addAttribute("OpacityMask", pObject);
            }
            else
            {
                mNav.setAttributeValueString("OpacityMask", pObject);
            }
        }



        //
        //  NAME
        //

        /// get attribute Name
        public String getName()
        {
            // Throws when Name is absent, which is why createNote checks hasName before comparing
            // names.
            if (!mNav.hasAttributeValue("Name"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("Name").getDecoded();
        }

        /// check existence of attribute Name
        public bool hasName()
        {
            return mNav.hasAttributeValue("Name");
        }

        /// delete attribute Name
        public bool removeName()
        {
            return mNav.removeAttribute("Name");
        }

        /// set attribute Name
        public void setName(String pObject)
        {
            // createNote calls this once on a fresh canvas, so the add branch writes the marker
            // name.
            if (!mNav.hasAttributeValue("Name"))
            {
                mNav.addAttribute("Name", pObject);
            }
            else
            {
                mNav.setAttributeValueString("Name", pObject);
            }
        }



        //
        //  RENDEROPTIONSEDGEMODE
        //

        /// get attribute RenderOptionsEdgeMode
        public NAXEdgeMode getRenderOptionsEdgeMode()
        {
            // Wraps the decoded attribute text in NAXEdgeMode; the setter writes it back through
            // asString, so values round-trip as text.
            if (!mNav.hasAttributeValue("RenderOptions.EdgeMode"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new XMLNavigator(mNav);
            return new NAXEdgeMode(nav.getAttributeValue("RenderOptions.EdgeMode").getDecoded());
        }

        /// check existence of attribute RenderOptionsEdgeMode
        public bool hasRenderOptionsEdgeMode()
        {
            return mNav.hasAttributeValue("RenderOptions.EdgeMode");
        }

        /// delete attribute RenderOptionsEdgeMode
        public bool removeRenderOptionsEdgeMode()
        {
            return mNav.removeAttribute("RenderOptions.EdgeMode");
        }

        /// set attribute RenderOptionsEdgeMode
        public void setRenderOptionsEdgeMode(NAXEdgeMode pObject)
        {
            if (!mNav.hasAttributeValue("RenderOptions.EdgeMode"))
            {
                mNav.addAttribute("RenderOptions.EdgeMode", pObject.asString());
            }
            else
            {
                mNav.setAttributeValueString("RenderOptions.EdgeMode", pObject.asString());
            }
        }



        //
        //  FIXEDPAGENAVIGATEURI
        //

        /// get attribute FixedPageNavigateUri
        public String getFixedPageNavigateUri()
        {
            // Throws when FixedPage.NavigateUri is absent; otherwise returns the decoded value.
            if (!mNav.hasAttributeValue("FixedPage.NavigateUri"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("FixedPage.NavigateUri").getDecoded();
        }

        /// check existence of attribute FixedPageNavigateUri
        public bool hasFixedPageNavigateUri()
        {
            return mNav.hasAttributeValue("FixedPage.NavigateUri");
        }

        /// delete attribute FixedPageNavigateUri
        public bool removeFixedPageNavigateUri()
        {
            return mNav.removeAttribute("FixedPage.NavigateUri");
        }

        /// set attribute FixedPageNavigateUri
        public void setFixedPageNavigateUri(String pObject)
        {
            if (!mNav.hasAttributeValue("FixedPage.NavigateUri"))
            {
                mNav.addAttribute("FixedPage.NavigateUri", pObject);
            }
            else
            {
                mNav.setAttributeValueString("FixedPage.NavigateUri", pObject);
            }
        }



        //
        //  AUTOMATIONPROPERTIESNAME
        //

        /// get attribute AutomationPropertiesName
        public String getAutomationPropertiesName()
        {
            // Throws when AutomationProperties.Name is absent; otherwise returns the decoded
            // value.
            if (!mNav.hasAttributeValue("AutomationProperties.Name"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("AutomationProperties.Name").getDecoded();
        }

        /// check existence of attribute AutomationPropertiesName
        public bool hasAutomationPropertiesName()
        {
            return mNav.hasAttributeValue("AutomationProperties.Name");
        }

        /// delete attribute AutomationPropertiesName
        public bool removeAutomationPropertiesName()
        {
            return mNav.removeAttribute("AutomationProperties.Name");
        }

        /// set attribute AutomationPropertiesName
        public void setAutomationPropertiesName(String pObject)
        {
            if (!mNav.hasAttributeValue("AutomationProperties.Name"))
            {
                mNav.addAttribute("AutomationProperties.Name", pObject);
            }
            else
            {
                mNav.setAttributeValueString("AutomationProperties.Name", pObject);
            }
        }



        //
        //  AUTOMATIONPROPERTIESHELPTEXT
        //

        /// get attribute AutomationPropertiesHelpText
        public String getAutomationPropertiesHelpText()
        {
            // Throws when AutomationProperties.HelpText is absent; otherwise returns the decoded
            // value.
            if (!mNav.hasAttributeValue("AutomationProperties.HelpText"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("AutomationProperties.HelpText").getDecoded();
        }

        /// check existence of attribute AutomationPropertiesHelpText
        public bool hasAutomationPropertiesHelpText()
        {
            return mNav.hasAttributeValue("AutomationProperties.HelpText");
        }

        /// delete attribute AutomationPropertiesHelpText
        public bool removeAutomationPropertiesHelpText()
        {
            return mNav.removeAttribute("AutomationProperties.HelpText");
        }

        /// set attribute AutomationPropertiesHelpText
        public void setAutomationPropertiesHelpText(String pObject)
        {
            if (!mNav.hasAttributeValue("AutomationProperties.HelpText"))
            {
                mNav.addAttribute("AutomationProperties.HelpText", pObject);
            }
            else
            {
                mNav.setAttributeValueString("AutomationProperties.HelpText", pObject);
            }
        }



        //
        //  CREATE
        //

        public static NAXCanvas create(RalleRio.XMLNavigator pNav, uint pIndex, string pName)
        {
            // Inserts an element named pName at child position pIndex of pNav and wraps the new
            // element, as the other element wrappers do.
            pNav.insertChild(pName, pIndex, true);
            return new NAXCanvas(pNav);
        }

        /// <summary>
        /// Does nothing; createNote still calls it right after createCanvas.
        /// </summary>
        public void intialize()
        {
            return;
        }

        // returns the child at the given index, typed according to its element name
        public NAXBase getChild(uint pIndex)
        {
            // pIndex is the position among all children; an index past the last child throws
            // ERR_OBJECT_NOT_FOUND. The element name is compared as text against the seven known
            // child names, and the result is a plain NAXBase tagged with the matching type, which
            // the NAXCanvas(NAXBase) constructor accepts only for Canvas. Any other name throws
            // ERR_OBJECT_PARSE_ERROR.
            XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (!nav.toChild(pIndex))
            {
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            }

            RalleRio.XMLString name = nav.getName();
            if (name.compare("Canvas.Resources"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCP_Resources);
            }
            else if (name.compare("Canvas.RenderTransform"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCP_Transform);
            }
            else if (name.compare("Canvas.Clip"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCP_Geometry);
            }
            else if (name.compare("Canvas.OpacityMask"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCP_Brush);
            }
            else if (name.compare("Path"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xPath);
            }
            else if (name.compare("Glyphs"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xGlyphs);
            }
            else if (name.compare("Canvas"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCanvas);
            }
            else
            {
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
        }

        /// get number of childs
        public uint getNumChilds()
        {
            // Counts children of every kind, unlike the typed count methods, so its range matches
            // getChild and the delete methods.
            return mNav.getNumberOfChilds();
        }

        /// accept visitor
        public new void accept(NAXVisitorBase pVisitor)
        {
            // When the visitor returns false, this canvas's children are skipped and leave is not
            // called for it.
            if (!pVisitor.visit(this))
            {
                return;
            }

            uint num = mNav.getNumberOfChilds();

            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            for (uint i = 0; i < num; ++i)
            {
                // Takes the current child before nav advances, so isLast records whether a
                // following sibling exists.
                XMLNavigator currentNav = new XMLNavigator(nav);
                bool isLast = !nav.toSibling();

                RalleRio.XMLString name = currentNav.getName();
                // Each child is wrapped in its typed class and visited in turn, recursing into
                // nested canvases; an unknown element throws and ends the whole walk.
                if (name.compare((uint)NXType.xCP_Resources))
                {
                    NAXCP_Resources childObject = new NAXCP_Resources(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xCP_Transform))
                {
                    NAXCP_Transform childObject = new NAXCP_Transform(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xCP_Geometry))
                {
                    NAXCP_Geometry childObject = new NAXCP_Geometry(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xCP_Brush))
                {
                    NAXCP_Brush childObject = new NAXCP_Brush(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xPath))
                {
                    NAXPath childObject = new NAXPath(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xGlyphs))
                {
                    NAXGlyphs childObject = new NAXGlyphs(currentNav);
                    childObject.accept(pVisitor);
                }
                else if (name.compare((uint)NXType.xCanvas))
                {
                    NAXCanvas childObject = new NAXCanvas(currentNav);
                    childObject.accept(pVisitor);
                }
                else
                {
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }

                // Stops as soon as there is no next sibling, even if the child count read before
                // the loop was larger.
                if (isLast)
                {
                    break;
                }
            }

            // Runs only after every child has been visited.
            pVisitor.leave(this);
        }
    }
}
