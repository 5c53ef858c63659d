/*
 * Visits a document's parts and runs search-and-replace on each fixed page, passing the search and
 * replace strings, the optional reporter and the dry-run flag down to the page. Totals build up in
 * mReplaced and in the per-key counts of mSkipped, which callers read through getNumReplaced and
 * getNumSkipped after the traversal.
 */
using System;

namespace FenbeDor
{
    class NAVDocumentSearchAndReplace : NADocumentVisitor
    {
        public Boolean mDryRun;
        public String mSearchString;
        public String mReplaceString;
        public NAHSearchResultsReporter mSearchReporter;
        public UInt32 mReplaced;
        public NCommon.NMap<UInt16, UInt32> mSkipped;

        public NAVDocumentSearchAndReplace(NCommon.NProgressReporter pProgressReporter, String pSearchString, String pReplaceString, NAHSearchResultsReporter pSearchReporter, Boolean pDryRun)
            : base(pProgressReporter)
        {
            mSearchString = pSearchString;
            mReplaceString = pReplaceString;
            mSearchReporter = pSearchReporter;
            mDryRun = pDryRun;
            mReplaced = 0;
            mSkipped = new NCommon.NMap<UInt16, UInt32>();
        }

        ~NAVDocumentSearchAndReplace()
        {
        }

        public UInt32 getNumReplaced()
        {
            return mReplaced;
        }

        public NCommon.NMap<UInt16, UInt32> getNumSkipped()
        {
            return mSkipped;
        }



        public override bool visit(NAPart pObject)
        {
            // Returning true lets the traversal continue past parts that are not fixed pages.
            return true;
        }

        /// visit FixedPage
        public override bool visit(NAFixedPagePart pObject)
        {

            if (mSearchReporter != null)
            {
                // The reporter is optional; when present it is told the current page before that
                // page is searched.
                mSearchReporter.toPage(mCurrentPageNumber);
            }
            // mReplaced is passed by reference, so it accumulates across pages. Because the total
            // is cumulative, once any page has replaced text, every later page visit outside a dry
            // run also marks the package dirty.
            pObject.searchAndReplace(mSearchString, mReplaceString, mSearchReporter, ref mReplaced, mSkipped, mDryRun);
            if ((mReplaced != 0) && !mDryRun)
            {
                pObject.getPackage().setDirty(true);
            }

            return true;
        }
    }
}
