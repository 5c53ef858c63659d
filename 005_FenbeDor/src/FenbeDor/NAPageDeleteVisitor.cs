namespace FenbeDor
{
    //----------------------------------------------------------------------------
    // NAPageDeleteVisitor
    //----------------------------------------------------------------------------
    /// <summary>
    /// Package visitor that removes one page together with its relationships
    /// and its entry in the fixed document.
    /// </summary>
    internal class NAPageDeleteVisitor : NAPackageVisitor
    {
        /// <summary>
        /// Package ID of the page to delete
        /// </summary>
        public ushort mPageToDeleteID;

        public NAPageDeleteVisitor(NCommon.NProgressReporter pProgressReporter, ushort pPageID)
            : base(pProgressReporter)
        {
            mPageToDeleteID = pPageID;
        }

        ~NAPageDeleteVisitor()
        {
        }

        public override bool visit(NAPart pObject)
        {
            return true;
        }

        /// <summary>
        /// The source check runs first, so a relationship part owned by the page is deleted whole
        /// even if it also targets the page. Only relationships from other parts get their target
        /// entry removed.
        /// </summary>
        public override bool visit(NARelationship pObject)
        {
            // Relationship parts owned by the page go with it; references
            // to the page from elsewhere are dropped
            if (pObject.hasSourceRelationship(mPageToDeleteID))
            {
                // Deletes the relationship part by its own package ID, not the page's.
                pObject.getPackage().deletePart(pObject.getPackageID());
            }
            else if (pObject.hasTargetRelationship(mPageToDeleteID))
            {
                pObject.removeTargetRelationship(mPageToDeleteID);
            }
            return true;
        }

        /// <summary>
        /// Only the part whose ID matches is deleted. Every other page is left in the package.
        /// </summary>
        public override bool visit(NAFixedPagePart pObject)
        {
            if (pObject.getPackageID() == mPageToDeleteID)
            {
                pObject.getPackage().deletePart(mPageToDeleteID);
            }
            return true;
        }

        /// <summary>
        /// Runs for every fixed document visited and drops the page's entry from its page list.
        /// </summary>
        public override bool visit(NAFixedDocumentPart pObject)
        {
            pObject.removePageContent(mPageToDeleteID);
            return true;
        }
    }
}
