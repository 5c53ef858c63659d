/*
 * Searches one fixed page for the glyph element with a given object ID and replaces its text.
 * Because the new text can change the glyph's width, it then shifts the glyph to keep its
 * alignment. The bounds in mRect are measured through the base class's visit, both before and
 * after the text changes. Their difference becomes an X offset that applyRenderTransform writes
 * into the element's render transform. For alignment type 1 the right edge is kept; for type 2 the
 * shift is halved.
 */
using NCommon;
using RalleRio;
using DravoTiaObjects;
namespace FenbeDor {
  internal class NAXVAligner : NAXVPageSearch {
    public ushort mObjectID;
    public uint mAlignType;
    public string mReplaceText;
    public double mDeltaX;
    public double mDeltaY;
    
    public NAXVAligner(NAFixedPagePart pPart, uint pObjectID, 
            string pReplaceText, uint pAlign) : 
            base(pPart, "", 0, pObjectID, false) {
      mReplaceText = pReplaceText;
      mAlignType = pAlign;
      mDeltaX = 0;
      mDeltaY = 0;
      mObjectID = ((ushort)(pObjectID));
    }
   
    /// <summary>
    /// The matrix is written as M11,M21,M12,M22 and then the offsets; with no existing transform
    /// the identity 1,0,0,1 is used, and existing offsets are added to the deltas before writing.
    /// </summary>
    private void applyRenderTransform() {
      // do some alignment work here...
      XMLNavigator xNav = new XMLNavigator(mPage.getXMLDoc());
      xNav.setCurrentID(mObjectID);
      {
        NAXPath path = new NAXPath(xNav);
        NStringStream xS = new NStringStream();
        if (path.hasRenderTransform()) {
          string str = path.getRenderTransform();
          NAXMatrixAdapter mtx = new NAXMatrixAdapter(str);
          xS.write(mtx.getM11());
          xS.write(",");
          xS.write(mtx.getM21());
          xS.write(",");
          xS.write(mtx.getM12());
          xS.write(",");
          xS.write(mtx.getM22());
          mDeltaX = (mDeltaX + mtx.getOffsetX());
          mDeltaY = (mDeltaY + mtx.getOffsetY());
        }
        else {
          xS.write("1,0,0,1");
        }
        xS.write(",");
        xS.write(mDeltaX);
        xS.write(",");
        xS.write(mDeltaY);
        path.setRenderTransform(xS.getUTF8String());
      }
    }

    public override bool visit(NAXGlyphs pObject) {
      // The ID check runs before the base visit, so the match is found against the node as given.
      bool foundme = (pObject.mNav.getCurrentID() == mObjectID);
      base.visit(pObject);
      if (foundme) {
        // found the right glyph... 
        // do some aligning after replacing glyphs
        NCommon.doubleRect rectOld = mRect;
        pObject.setUnicodeString(mReplaceText);
        if (pObject.hasIndices()) {
          pObject.setIndices("");
        }
        // The second visit measures the glyph after replacement, so rectNew reflects the new text.
        base.visit(pObject);
        NCommon.doubleRect rectNew = mRect;
        // E.g. old right 100 and new right 80 give deltaX 20 for type 1 and 10 for type 2; other
        // types keep the deltas already held.
        if ((this.mAlignType == 1)) {
          mDeltaX = (rectOld.mRight - rectNew.mRight);
          mDeltaY = 0;
        }
        else if ((this.mAlignType == 2)) {
          mDeltaX = ((rectOld.mRight - rectNew.mRight) 
                    / 2);
          mDeltaY = 0;
        }
        applyRenderTransform();
        matrix_restore();
      }
      return true;
    }
    
    public void getDeltas(double pDeltaX, double pDeltaY) {
      if ((this.mAlignType == 0)) {
        pDeltaX = 0;
        pDeltaY = 0;
      }
      else if ((this.mAlignType == 1)) {
        pDeltaX = mDeltaX;
      }
      else if ((this.mAlignType == 2)) {
        pDeltaX = 0;
        pDeltaY = 0;
      }
    }
  }
}
