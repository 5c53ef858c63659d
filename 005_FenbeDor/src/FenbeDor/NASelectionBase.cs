/*
 * Provides the fallback selection object for a page. Every operation except selectTextMarquee
 * throws an Exception with the message ERR_GENERIC_ERROR, and selectTextMarquee returns without
 * doing anything. The methods are not declared virtual, so which body runs depends on the static
 * type of the reference used for the call. The class holds no fields, so there is no state to keep
 * consistent and no call order to follow.
 */
using System;

namespace FenbeDor
{
    //----------------------------------------------------------------------------
    // NASelectionBase
    //----------------------------------------------------------------------------
    /// <summary>
    /// Base class for object and text selections on a page. Selection kinds that
    /// support an operation override it; the base rejects it.
    /// </summary>
    internal class NASelectionBase
    {
        /// <summary>
        /// Has no fields, so construction sets nothing up.
        /// </summary>
        public NASelectionBase()
        {
        }

        /// <summary>
        /// Fails even when there is nothing to clear; an empty selection is not treated as already
        /// cleared.
        /// </summary>
        public void clearBoundingBoxes()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void clearTextSelections()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// The call fails before any argument is examined, so a null pObject, any rectangle and
        /// either pReplaceExisting value all give the same exception.
        /// </summary>
        public void addBoundingBox(NAXBase pObject, NCommon.doubleRect pRectangle, bool pReplaceExisting)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public NCommon.NVector<uint> getRemovableObjects()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void getBoundingBox(uint pXMLId, NCommon.doubleRect pBoundingBox)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Both overloads fail the same way; no value such as zero is returned to mean that nothing
        /// lies at the point.
        /// </summary>
        public uint findObjectAtPoint(NCommon.doublePoint pPoint)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public uint findObjectAtPoint(NCommon.doublePoint pPoint, uint pIndex)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public NCommon.NVector<uint> getSelectedObjects()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void moveObject(uint pObjectID, double pDeltaX, double pDeltaY)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Even this query throws instead of answering false, so calling it does not tell whether a
        /// selection kind has bounding boxes.
        /// </summary>
        public bool hasBoundingBoxes()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void selectMarquee(NCommon.doubleRect pBoundingBox, bool pIntersect)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// The only member that returns normally: pPage and pBoundingBox are not read, and the
        /// selection is left as it was.
        /// </summary>
        public void selectTextMarquee(NAFixedPagePart pPage, NCommon.doubleRect pBoundingBox)
        {
        }

        public void swapMarquee(NCommon.doubleRect pBoundingBox)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public NCommon.NVector<NATextSelectionEntry> getTextSelections()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void clearSelection()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void swapSelection(uint pObjectID)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// pIsSelected makes no difference; true and false give the same exception.
        /// </summary>
        public void setSelection(uint pObjectID, bool pIsSelected)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void selectAll()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public void setTextSelection(uint pObjectID, NATextSelectionEntry pEntry)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Like setTextSelection, it throws before pEntry or pObjectID is looked at.
        /// </summary>
        public void addTextSelection(uint pObjectID, NATextSelectionEntry pEntry)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
    }
}
