using System;
using System.Globalization;

namespace FenbeDor
{
    /// <summary>
    /// Moves the Canvas, Path or Glyphs element whose XML ID is mObjectID by (mDeltaX, mDeltaY):
    /// the offset of its RenderTransform grows by the deltas.
    /// </summary>
    class NAXVisitorMover : NAXVisitorBase
    {
        public NAFixedPagePart mPage;
        public uint mObjectID;
        public double mDeltaX;
        public double mDeltaY;

        public NAXVisitorMover(NAFixedPagePart pPage, uint pObjectID, double pDeltaX, double pDeltaY)
        {
            mPage = pPage;
            mObjectID = pObjectID;
            mDeltaX = pDeltaX;
            mDeltaY = pDeltaY;
        }

        /// <summary>
        /// "m11,m12,m21,m22,x,y" with x and y moved; no transform counts as the identity.
        /// </summary>
        public string getMovedTransform(bool pHasTransform, string pTransform)
        {
            // A missing transform counts as the identity, so deltas 5 and -2 give "1,0,0,1,5,-2".
            string[] lValues = (pHasTransform ? pTransform : "1,0,0,1,0,0").Split(',');
            // Only exactly six comma-separated values are accepted. Any other count throws a parse
            // error.
            if (lValues.Length != 6)
            {
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            // Invariant culture on both parse and format keeps '.' as the decimal mark. "R"
            // round-trips the double, so repeated moves lose no precision in the text.
            lValues[4] = (double.Parse(lValues[4], CultureInfo.InvariantCulture) + mDeltaX).ToString("R", CultureInfo.InvariantCulture);
            lValues[5] = (double.Parse(lValues[5], CultureInfo.InvariantCulture) + mDeltaY).ToString("R", CultureInfo.InvariantCulture);
            return String.Join(",", lValues);
        }

        /// <summary>
        /// Non-matching canvases return true so the target can still be found inside them. At the
        /// match, false stops descent below the moved canvas.
        /// </summary>
        public override bool visit(NAXCanvas pObject)
        {
            if (pObject.mNav.getCurrentID() != mObjectID)
            {
                return true;
            }
            pObject.setRenderTransform(getMovedTransform(pObject.hasRenderTransform(), pObject.hasRenderTransform() ? pObject.getRenderTransform() : ""));
            return false;
        }

        /// <summary>
        /// Returns false either way, so this visitor never visits anything inside a Path.
        /// </summary>
        public override bool visit(NAXPath pObject)
        {
            if (pObject.mNav.getCurrentID() == mObjectID)
            {
                pObject.setRenderTransform(getMovedTransform(pObject.hasRenderTransform(), pObject.hasRenderTransform() ? pObject.getRenderTransform() : ""));
            }
            return false;
        }

        /// <summary>
        /// Returns false either way, so this visitor never visits anything inside a Glyphs element.
        /// </summary>
        public override bool visit(NAXGlyphs pObject)
        {
            if (pObject.mNav.getCurrentID() == mObjectID)
            {
                pObject.setRenderTransform(getMovedTransform(pObject.hasRenderTransform(), pObject.hasRenderTransform() ? pObject.getRenderTransform() : ""));
            }
            return false;
        }
    }
}
