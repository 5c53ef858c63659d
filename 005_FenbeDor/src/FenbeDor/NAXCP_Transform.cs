/*
 * Wraps an XML transform node whose only allowed children are MatrixTransform elements, and gives
 * indexed access to them. Every read copies mNav into a fresh XMLNavigator, so the wrapper's own
 * position never moves. Lookup and counting walk the children in order and count only
 * MatrixTransform names. Deletion and getChild use the raw child position instead. accept drives a
 * visitor through each child and throws on any other element name.
 */
using System;
using NCommon;
using RalleRio;
using DravoTiaObjects;
namespace FenbeDor {
  internal class NAXCP_Transform : NAXBase {
    
    // Constructors
    public NAXCP_Transform() {
    }
    
    public NAXCP_Transform(XMLNavigator pNav) : 
            base(pNav, NXType.xCP_Transform) {
    }
    
    /// <summary>
    /// Converts a generic node wrapper and rejects any whose type tag is not xCP_Transform.
    /// </summary>
    public NAXCP_Transform(NAXBase pBase) : 
            base(pBase.mNav, pBase.mType) {
      if ((mType != NXType.xCP_Transform)) {
        throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
      }
    }
    
      // Get MatrixTransform
    public NAXMatrixTransform getMatrixTransform(uint pIndex) {
      // pIndex counts only MatrixTransform children; with children [Other, MatrixTransform,
      // MatrixTransform], pIndex 1 returns the third child, and pIndex 2 throws
      // ERR_OBJECT_NOT_FOUND.
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      uint lIndex = 0;
      uint lNum = mNav.getNumberOfChilds();
      for (uint i = 0; (i < lNum); i = (i + 1)) {
        if (xNav.getName().compare("MatrixTransform")) {
          if ((lIndex == pIndex)) {
            return new NAXMatrixTransform(xNav);
          }
          lIndex = (lIndex + 1);
        }
        xNav.toSibling();
      }
      throw new System.Exception("ERR_OBJECT_NOT_FOUND");
    }
    
      // Num MatrixTransform
    public uint getNumMatrixTransform() {
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      uint lIndex = 0;
      uint lNum = mNav.getNumberOfChilds();
      for (uint i = 0; (i < lNum); i = (i + 1)) {
        if (xNav.getName().compare("MatrixTransform")) {
          lIndex = (lIndex + 1);
        }
        xNav.toSibling();
      }
      return lIndex;
    }
    
      // Create MatrixTransform
    public NAXMatrixTransform createMatrixTransform(uint pIndex) {
      return NAXMatrixTransform.create(mNav, pIndex, "MatrixTransform");
    }
    
      // Delete MatrixTransform
    public bool deleteMatrixTransform(uint pIndex) {
      XMLNavigator xNav = new XMLNavigator(mNav);
      if (xNav.toChild(pIndex)) {
        return xNav.deleteCurrent(true);
      }
      return false;
    }
    
    // getChild
    public NAXBase getChild(uint pIndex) {
      XMLNavigator xNav = new XMLNavigator(mNav);
      if ((!xNav.toChild(pIndex))) {
        throw new System.Exception("ERR_OBJECT_NOT_FOUND");
      }
      XMLString xStr = xNav.getName();
      if (xStr.compare("MatrixTransform")) {
        return new NAXBase(xNav, NXType.xMatrixTransform);
      }
      throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
    }
    
    // getNumChilds
    public uint getNumChilds() {
      return mNav.getNumberOfChilds();
    }
     
    /// <summary>
    /// When visit returns false, the children and leave are both skipped.
    /// </summary>
    public void accept(NAXVisitorBase pVisitor) {
      if ((!pVisitor.visit(this))) {
        return;
      }
      uint lNumber = mNav.getNumberOfChilds();
      XMLNavigator xNav = new XMLNavigator(mNav);
      xNav.toChild(0);
      for (uint i = 0; (i < lNumber); i = (i + 1)) {
        // The copy keeps the current child while xNav moves ahead, and the move reports whether a
        // next sibling exists, so the loop stops after the last child even if the count
        // overshoots.
        XMLNavigator xNav2 = new XMLNavigator(xNav);
        bool isLast = (!xNav.toSibling());
        XMLString xStr = xNav2.getName();
        if (xStr.compare("MatrixTransform")) {
          NAXMatrixTransform obj = new NAXMatrixTransform(xNav2);
          obj.accept(pVisitor);
        }
        else {
          throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }
        if (isLast) break;
      }
      pVisitor.leave(this);
    }

    /// <summary>
    /// The node is inserted under pNav at position pIndex, and the returned wrapper is built on
    /// pNav as it stands after insertChild.
    /// </summary>
    public static NAXCP_Transform create(XMLNavigator pNav, uint pIndex, 
            string pName) {
      // create Node
      pNav.insertChild(pName, pIndex, true);
      return new NAXCP_Transform(pNav);
    }
    
    public void intialize() {
    }
  }  
}
