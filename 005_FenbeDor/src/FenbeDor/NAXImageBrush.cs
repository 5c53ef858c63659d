/*
 * Gives typed access to an ImageBrush XML element: its attributes and its ImageBrush.Transform
 * children. For each attribute there is a get, has, remove and set method. Getters for Opacity and
 * TileMode fall back to defaults when the attribute is absent, while the other getters throw
 * ERR_OBJECT_ATTRIBUTE_NOT_FOUND. Setters add the attribute when absent and overwrite it
 * otherwise. create inserts the element with five empty attributes, and intialize then fills them.
 * Child access walks copies of mNav, counting only ImageBrush.Transform elements by name, and each
 * one is wrapped as an NAXCP_Transform.
 */
using System;
using NCommon;
using RalleRio;
using DravoTiaObjects;
namespace FenbeDor {
  internal class NAXImageBrush : NAXBase {
    
    // Constructors
    public NAXImageBrush() {
    }
    
    public NAXImageBrush(XMLNavigator pNav) : 
            base(pNav, NXType.xImageBrush) {
    }
    
    /// <summary>
    /// Converts a generic wrapper, such as one returned by getChild, and rejects any whose type tag
    /// is not xImageBrush.
    /// </summary>
    public NAXImageBrush(NAXBase pBase) : 
            base(pBase.mNav, pBase.mType) {
      if ((mType != NXType.xImageBrush)) {
        throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
      }
    }
    
      // Get ImageBrushTransform
    public NAXCP_Transform getImageBrushTransform(uint pIndex) {
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      uint lIndex = 0;
      uint lNum = mNav.getNumberOfChilds();
      for (uint i = 0; (i < lNum); i = (i + 1)) {
        if (xNav.getName().compare("ImageBrush.Transform")) {
          if ((lIndex == pIndex)) {
            return new NAXCP_Transform(xNav);
          }
          lIndex = (lIndex + 1);
        }
        xNav.toSibling();
      }
      throw new System.Exception("ERR_OBJECT_NOT_FOUND");
    }
    
      // Num ImageBrushTransform
    public uint getNumImageBrushTransform() {
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      uint lIndex = 0;
      uint lNum = mNav.getNumberOfChilds();
      for (uint i = 0; (i < lNum); i = (i + 1)) {
        if (xNav.getName().compare("ImageBrush.Transform")) {
          lIndex = (lIndex + 1);
        }
        xNav.toSibling();
      }
      return lIndex;
    }
    
      // Create ImageBrushTransform
    public NAXCP_Transform createImageBrushTransform(uint pIndex) {
      return NAXCP_Transform.create(mNav, pIndex, "ImageBrush.Transform");
    }
    
      // Delete ImageBrushTransform
    public bool deleteImageBrushTransform(uint pIndex) {
      XMLNavigator xNav = new XMLNavigator(mNav);
      if (xNav.toChild(pIndex)) {
        return xNav.deleteCurrent(true);
      }
      return false;
    }
    
      // Get Opacity
    public double getOpacity() {
      if ((!mNav.hasAttributeValue("Opacity"))) {
        return getDefaultOpacity();
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return xNav.getAttributeValue("Opacity").asDouble();
    }
    
      // Has Opacity
    public bool hasOpacity() {
      return mNav.hasAttributeValue("Opacity");
    }
    
      // Remove Opacity
    public bool removeOpacity() {
      return mNav.removeAttribute("Opacity");
    }
    
      // Set Opacity
    public void setOpacity(double pObject) {
      if ((!mNav.hasAttributeValue("Opacity"))) {
        mNav.addAttribute("Opacity", pObject, true);
      }
      else {
        mNav.setAttributeValueString("Opacity", pObject, true);
      }
    }
    
      // Get Default Opacity
    public double getDefaultOpacity() {
      return 1;
    }
    
      // Get Transform
    public string getTransform() {
      if ((!mNav.hasAttributeValue("Transform"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return xNav.getAttributeValue("Transform").getDecoded();
    }
    
      // Has Transform
    public bool hasTransform() {
      return mNav.hasAttributeValue("Transform");
    }
    
      // Remove Transform
    public bool removeTransform() {
      return mNav.removeAttribute("Transform");
    }
    
      // Set Transform
    public void setTransform(string pObject) {
      if ((!mNav.hasAttributeValue("Transform"))) {
        mNav.addAttribute("Transform", pObject, true);
      }
      else {
        mNav.setAttributeValueString("Transform", pObject, true);
      }
    }
    
      // Get Viewbox
    public string getViewbox() {
      if ((!mNav.hasAttributeValue("Viewbox"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return xNav.getAttributeValue("Viewbox").getDecoded();
    }
    
      // Has Viewbox
    public bool hasViewbox() {
      return mNav.hasAttributeValue("Viewbox");
    }
    
      // Remove Viewbox
    public bool removeViewbox() {
      return mNav.removeAttribute("Viewbox");
    }
    
      // Set Viewbox
    public void setViewbox(string pObject) {
      if ((!mNav.hasAttributeValue("Viewbox"))) {
        mNav.addAttribute("Viewbox", pObject, true);
      }
      else {
        mNav.setAttributeValueString("Viewbox", pObject, true);
      }
    }
    
      // Get Viewport
    public string getViewport() {
      if ((!mNav.hasAttributeValue("Viewport"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return xNav.getAttributeValue("Viewport").getDecoded();
    }
    
      // Has Viewport
    public bool hasViewport() {
      return mNav.hasAttributeValue("Viewport");
    }
    
      // Remove Viewport
    public bool removeViewport() {
      return mNav.removeAttribute("Viewport");
    }
    
      // Set Viewport
    public void setViewport(string pObject) {
      if ((!mNav.hasAttributeValue("Viewport"))) {
        mNav.addAttribute("Viewport", pObject, true);
      }
      else {
        mNav.setAttributeValueString("Viewport", pObject, true);
      }
    }
    
      // Get TileMode
    public NAXTileMode getTileMode() {
      if ((!mNav.hasAttributeValue("TileMode"))) {
        return getDefaultTileMode();
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return new NAXTileMode(xNav.getAttributeValue("TileMode").getDecoded());
    }
    
      // Has TileMode
    public bool hasTileMode() {
      return mNav.hasAttributeValue("TileMode");
    }
    
      // Remove TileMode
    public bool removeTileMode() {
      return mNav.removeAttribute("TileMode");
    }
    
      // Set TileMode
    public void setTileMode(NAXTileMode pObject) {
      if ((!mNav.hasAttributeValue("TileMode"))) {
        mNav.addAttribute("TileMode", pObject.asString(), true);
      }
      else {
        mNav.setAttributeValueString("TileMode", pObject.asString(), true);
      }
    }
    
      // Get Default TileMode
    public NAXTileMode getDefaultTileMode() {
      return new NAXTileMode(NAXTileMode.NAXTileModeType.None);
    }
    
      // Get ViewboxUnits
    public NAXViewUnits getViewboxUnits() {
      if ((!mNav.hasAttributeValue("ViewboxUnits"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return new NAXViewUnits(xNav.getAttributeValue("ViewboxUnits").getDecoded());
    }
    
      // Has ViewboxUnits
    public bool hasViewboxUnits() {
      return mNav.hasAttributeValue("ViewboxUnits");
    }
    
      // Remove ViewboxUnits
    public bool removeViewboxUnits() {
      return mNav.removeAttribute("ViewboxUnits");
    }
    
      // Set ViewboxUnits
    public void setViewboxUnits(NAXViewUnits pObject) {
      if ((!mNav.hasAttributeValue("ViewboxUnits"))) {
        mNav.addAttribute("ViewboxUnits", pObject.asString(), true);
      }
      else {
        mNav.setAttributeValueString("ViewboxUnits", pObject.asString(), true);
      }
    }
    
      // Get ViewportUnits
    public NAXViewUnits getViewportUnits() {
      if ((!mNav.hasAttributeValue("ViewportUnits"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return new NAXViewUnits(xNav.getAttributeValue("ViewportUnits").getDecoded());
    }
    
      // Has ViewportUnits
    public bool hasViewportUnits() {
      return mNav.hasAttributeValue("ViewportUnits");
    }
    
      // Remove ViewportUnits
    public bool removeViewportUnits() {
      return mNav.removeAttribute("ViewportUnits");
    }
    
      // Set ViewportUnits
    public void setViewportUnits(NAXViewUnits pObject) {
      if ((!mNav.hasAttributeValue("ViewportUnits"))) {
        mNav.addAttribute("ViewportUnits", pObject.asString(), true);
      }
      else {
        mNav.setAttributeValueString("ViewportUnits", pObject.asString(), true);
      }
    }
    
      // Get ImageSource
    public string getImageSource() {
      if ((!mNav.hasAttributeValue("ImageSource"))) {
        throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
      }
      XMLNavigator xNav = new XMLNavigator(mNav);
      return xNav.getAttributeValue("ImageSource").getDecoded();
    }
    
      // Has ImageSource
    public bool hasImageSource() {
      return mNav.hasAttributeValue("ImageSource");
    }
    
      // Remove ImageSource
    public bool removeImageSource() {
      return mNav.removeAttribute("ImageSource");
    }
    
      // Set ImageSource
    public void setImageSource(string pObject) {
      if ((!mNav.hasAttributeValue("ImageSource"))) {
        mNav.addAttribute("ImageSource", pObject, true);
      }
      else {
        mNav.setAttributeValueString("ImageSource", pObject, true);
      }
    }
    
    /// <summary>
    /// Only the five attributes added here start present and empty; Opacity, Transform and TileMode
    /// stay absent, so their getters give defaults or throw.
    /// </summary>
    public static NAXImageBrush create(XMLNavigator pNav, uint pIndex, 
            string pName) {
      // create Node
      pNav.insertChild(pName, pIndex, true);
      // add attributes ...
      pNav.addAttribute("Viewbox", "", true);
      // The attributes are added through pNav after insertChild, the same navigator the returned
      // wrapper uses.
      pNav.addAttribute("Viewport", "", true);
      pNav.addAttribute("ViewboxUnits", "", true);
      pNav.addAttribute("ViewportUnits", "", true);
      pNav.addAttribute("ImageSource", "", true);
      return new NAXImageBrush(pNav);
    }
    
    /// <summary>
    /// After create the attributes already exist, so each setter takes its overwrite branch.
    /// </summary>
    public void intialize(string pViewbox, string pViewport, 
            NAXViewUnits pViewboxUnits, NAXViewUnits pViewportUnits,
            string pImageSource) {
      setViewbox(pViewbox);
      setViewport(pViewport);
      setViewboxUnits(pViewboxUnits);
      setViewportUnits(pViewportUnits);
      setImageSource(pImageSource);
    }
    
    // getChild
    public NAXBase getChild(uint pIndex) {
      XMLNavigator xNav = new XMLNavigator(mNav);
      if ((!xNav.toChild(pIndex))) {
        throw new System.Exception("ERR_OBJECT_NOT_FOUND");
      }
      XMLString xStr = xNav.getName();
      if (xStr.compare("ImageBrush.Transform")) {
        return new NAXBase(xNav, NXType.xCP_Transform);
      }
      throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
    }
    
    // getNumChilds
    public uint getNumChilds() {
      return mNav.getNumberOfChilds();
    }

    /// <summary>
    /// When visit returns false, children and leave are both skipped; any child not named
    /// ImageBrush.Transform throws ERR_OBJECT_PARSE_ERROR.
    /// </summary>
    public void accept(NAXVisitorBase pVisitor) {
      if ((!pVisitor.visit(this))) {
        return;
      }
      uint lNumber = mNav.getNumberOfChilds();
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      for (uint i = 0; (i < lNumber); i = (i + 1)) {
        XMLNavigator xNav2 = new XMLNavigator(xNav);
        bool isLast = (!xNav.toSibling());
        XMLString xStr = xNav2.getName();
        if (xStr.compare("ImageBrush.Transform")) {
          NAXCP_Transform obj = new NAXCP_Transform(xNav2);
          obj.accept(pVisitor);
        }
        else {
          throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }
        if (isLast) break;
      }
      pVisitor.leave(this);
    }
  }
}
