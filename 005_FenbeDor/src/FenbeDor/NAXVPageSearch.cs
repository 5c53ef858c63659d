/*
 * Walks an XPS page with the visitor pattern while tracking the current transform on a matrix
 * stack. The constructor seeds the stack with mMatrix and, in select-all mode, clears the page's
 * existing text selections. Canvas and Glyphs elements push a copy of the top matrix on visit and
 * pop it on leave, so the stack stays balanced while each visit has its leave. A canvas with a
 * RenderTransform replaces its pushed copy with the combined matrix. An image-brush flag marks
 * when the walk is inside an ImageBrush.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;

using PDF;

class NAXVPageSearch : NAXVisitor
{
    public NAFixedPagePart mPage;
    public string mSearchString;
    public uint mNum;
    public uint mCur;
    public uint mID;
    public bool mFound;
    public bool mInImageBrush;
    public NAMatrix mMatrix;
    public NVector<NAMatrix> mMatrixStack = new NVector<NAMatrix>();
    public bool mSelectAll;
    public doubleRect mRect;
    public NMap<uint, NATextSelectionEntry> mTextEntries;

    /// <summary>
    /// The NAXVisitor base receives the package of pPage. The search string, pNum, pID and
    /// pSelectAll are stored as given; mCur starts at 0 and mFound at false.
    /// </summary>
    public NAXVPageSearch(NAFixedPagePart pPage, string pSearchString, uint pNum, uint pID, bool pSelectAll) :
        base(pPage.getPackage())
    {
        mPage = pPage;
        mSearchString = pSearchString;
        mNum = pNum;
        mCur = 0;
        mFound = false;
        mID = pID;
        mSelectAll = pSelectAll;
        mInImageBrush = false;

        // This first entry is the bottom of the stack: matrix_save duplicates the top and
        // matrix_restore pops back toward it.
        mMatrixStack.push_back(mMatrix);
        if (mSelectAll) {
            mPage.getSelectionBase().clearTextSelections();
        }
    }

   ~NAXVPageSearch()
    {}

    public doubleMatrix getMatrix()
    {
        // Built from the mMatrix field, not from the top of mMatrixStack. M11, M12, M21, M22 and
        // the two offsets map to xx, xy, yx, yy, x0 and y0.
        doubleMatrix vRet = new doubleMatrix();
        vRet.xx = mMatrix.mM11;
        vRet.xy = mMatrix.mM12;
        vRet.yx = mMatrix.mM21;
        vRet.yy = mMatrix.mM22;
        vRet.x0 = mMatrix.mOffsetX;
        vRet.y0 = mMatrix.mOffsetY;
        return vRet;
    }

    /// <summary>
    /// Copies the stored matrix values into pMatrix so that the caller sees them.
    /// </summary>
    public void getMatrix(uint pObjectID, NAMatrix pMatrix)
    {
        // When pObjectID has no entry, pMatrix keeps whatever values the caller put in it.
        if (mTextEntries.find(pObjectID).mHasValue) {
            NAMatrix vStored = mTextEntries.getValueForKey(pObjectID).mMatrix;
            pMatrix.mM11 = vStored.mM11;
            pMatrix.mM12 = vStored.mM12;
            pMatrix.mM21 = vStored.mM21;
            pMatrix.mM22 = vStored.mM22;
            pMatrix.mOffsetX = vStored.mOffsetX;
            pMatrix.mOffsetY = vStored.mOffsetY;
        }
    }

    public NMap<uint, NAMatrix> getTextMatrices()
    {
        throw new Exception("ERR_GENERIC_ERROR");
    }

    public void matrix_save()
    {
        // Pushes the current top again, so the new top starts equal to its parent.
        // visit(NAXCanvas) can then replace it without touching the saved entry.
        mMatrixStack.push_back(mMatrixStack.atIndex(mMatrixStack.count()-1));
    }

    public void matrix_restore()
    {
        // Removes only the last entry, so each call pairs with an earlier matrix_save.
        mMatrixStack.RemoveRange(mMatrixStack.count()-1, 1);
    }

    public uint getID()
    {
        return mID;
    }

    public bool getFound()
    {
        return mFound;
    }

    // NAXVisitor interfaces

    public override bool visit(NAXCanvas pObject)
    {
        // Saved before the transform check, so that leave(NAXCanvas) has an entry to pop even when
        // the canvas has no RenderTransform.
        matrix_save();

        if (pObject.hasRenderTransform()) {
            string vTransform = pObject.getRenderTransform();
            // NAXMatrixAdapter parses the RenderTransform attribute string into an NAMatrix.
            NAXMatrixAdapter vMatrixAdapter = new NAXMatrixAdapter(vTransform);

            NAMatrix vMatrix = vMatrixAdapter.getMatrix();

            NAMatrix vCurMatrix = mMatrixStack.atIndex(mMatrixStack.count()-1);
            // The parsed transform goes first and the inherited top second. Swapping them changes
            // the result for any pair of matrices that do not commute.
            vMatrix = NAMatrix.multiply(vMatrix, vCurMatrix);

            // Replaces the duplicate pushed by matrix_save, so there is still one entry per open
            // canvas.
            mMatrixStack.RemoveRange(mMatrixStack.count()-1, 1);
            mMatrixStack.push_back(vMatrix);
        }
        return true;
    }

    public override bool visit(NAXGlyphs pObject)
    {
        // Pushes even though nothing here changes the matrix, so that leave(NAXGlyphs) has an
        // entry to pop.
        matrix_save();
        return true;
    }

    public override bool visit(NAXPath pObject)
    {
        // A false return would make accept skip the children and leave. This override and each
        // visit override below return true, so the whole subtree is walked.
        return true;
    }

    public override bool visit(NAXMatrixTransform pMatrixTransform)
    {
        return true;
    }

    public override bool visit(NAXSolidColorBrush pSolidColorBrush)
    {
        return true;
    }

    public override bool visit(NAXImageBrush pImageBrush)
    {
        // Stays set until leave(NAXImageBrush) clears it.
        mInImageBrush = true;
        return true;
    }

    public override bool visit(NAXVisualBrush pObject)
    {
        return true;
    }

    public override bool visit(NAXLinearGradientBrush pObject)
    {
        return true;
    }

    public override bool visit(NAXRadialGradientBrush pObject)
    {
        return true;
    }

    public override bool visit(NAXGradientStop pObject)
    {
        return true;
    }

    public override bool visit(NAXPathGeometry pObject)
    {
        return true;
    }

    public override bool visit(NAXPathFigure pObject)
    {
        return true;
    }

    public override bool visit(NAXArcSegment pObject)
    {
        return true;
    }

    public override bool visit(NAXPolyQuadraticBezierSegment pObject)
    {
        return true;
    }

    public override bool visit(NAXPolyLineSegment pObject)
    {
        return true;
    }

    public override bool visit(NAXPolyBezierSegment pObject)
    {
        return true;
    }

    public override bool visit(NAXResourceDictionary pObject)
    {
        return true;
    }

    public override bool visit(NAXFixedPage pObject)
    {
        return true;
    }

    public override bool visit(NAXFixedDocument pObject)
    {
        return true;
    }

    public override bool visit(NAXPageContent pObject)
    {
        return true;
    }

    public override bool visit(NAXFixedDocumentSequence pObject)
    {
        return true;
    }

    public override bool visit(NAXDocumentReference pObject)
    {
        return true;
    }

    public override bool visit(NAXLinkTarget pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_LinkTargets pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_Transform pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_Visual pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_GradientStops pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_Geometry pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_Brush pObject)
    {
        return true;
    }

    public override bool visit(NAXCP_Resources pObject)
    {
        return true;
    }

    public override void leave(NAXCanvas pObject)
    {
        // Pops the entry pushed in visit(NAXCanvas), restoring the parent's transform.
        matrix_restore();
    }

    public override void leave(NAXGlyphs pObject)
    {
        // Pops the entry pushed in visit(NAXGlyphs).
        matrix_restore();
    }

    /// <summary>
    /// This leave override and the ones below, except the image-brush one, do nothing, because
    /// their visit counterparts push no state.
    /// </summary>
    public override void leave(NAXPath pObject)
    {}

    public override void leave(NAXMatrixTransform pObject)
    {}

    public override void leave(NAXSolidColorBrush pObject)
    {}

    public override void leave(NAXImageBrush pImageBrush)
    {
        // Clears the flag set in visit(NAXImageBrush).
        mInImageBrush = false;
    }

    public override void leave(NAXVisualBrush pObject)
    {}

    public override void leave(NAXLinearGradientBrush pObject)
    {}

    public override void leave(NAXRadialGradientBrush pObject)
    {}

    public override void leave(NAXGradientStop pObject)
    {}

    public override void leave(NAXPathGeometry pObject)
    {}

    public override void leave(NAXPathFigure pObject)
    {}

    public override void leave(NAXArcSegment pObject)
    {}

    public override void leave(NAXPolyQuadraticBezierSegment pObject)
    {}

    public override void leave(NAXPolyLineSegment pObject)
    {}

    public override void leave(NAXPolyBezierSegment pObject)
    {}

    public override void leave(NAXResourceDictionary pObject)
    {}

    public override void leave(NAXFixedPage pObject)
    {}

    public override void leave(NAXFixedDocument pObject)
    {}

    public override void leave(NAXPageContent pObject)
    {}

    public override void leave(NAXFixedDocumentSequence pObject)
    {}

    public override void leave(NAXDocumentReference pObject)
    {}

    public override void leave(NAXLinkTarget pObject)
    {}

    public override void leave(NAXCP_LinkTargets pObject)
    {}

    public override void leave(NAXCP_Transform pObject)
    {}

    public override void leave(NAXCP_Visual pObject)
    {}

    public override void leave(NAXCP_GradientStops pObject)
    {}

    public override void leave(NAXCP_Geometry pObject)
    {}

    public override void leave(NAXCP_Brush pObject)
    {}

    public override void leave(NAXCP_Resources pObject)
    {}
}
