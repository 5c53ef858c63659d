/*
 * Copies a fixed page, with the parts and relationships the visitor is handed, into a destination
 * package as one page of one fixed document. The constructor must run first because it sets up
 * everything the visits share. It reserves the page slot, chooses the resource postfix and
 * computes the page's normalized part name and relationship name. Each visit overload then copies
 * its object under a normalized name, and the page overload also links the copied page into the
 * destination document.
 */
using System;
using NCommon;


namespace FenbeDor
{
    class NAPageExtractVisitor : NAPageVisitor
    {
        public ushort mDestinationDocID;
        public NAPackage mDestinationPackage;
        public uint mDestinationPageNumber;
        public uint mDestinationDocNumber;
        public string mNormalizedPartName;
        public string mNormalizedRelationshipName;
        public NAOPTNormalize mNormalizeOptions;


        public NAPageExtractVisitor(NProgressReporter pProgressReporter, NAPackage pDestinationPackage, ushort pDestinationDocID, uint pDestinationDocNumber, uint pDestinationPageNumber) : base (pProgressReporter)
        {
            mDestinationDocID = pDestinationDocID;
            mDestinationDocNumber = pDestinationDocNumber;
            mDestinationPageNumber = pDestinationPageNumber;
            mDestinationPackage = pDestinationPackage;

            NAFixedDocumentPart lDestinationDoc = (NAFixedDocumentPart)mDestinationPackage.getPart(mDestinationDocID);
            lDestinationDoc.makeSpaceForPage(mDestinationDocNumber, mDestinationPageNumber);

            // An empty document gets postfix 0; otherwise the package supplies one through
            // getUsableResourcePostfix. The count is read after makeSpaceForPage, and the options
            // carry the postfix into every name and content normalization below.
            if (lDestinationDoc.getNumberOfPages() == 0)
            {
                mNormalizeOptions.mResourcePostfix = 0;
            }
            else
            {
                mNormalizeOptions.mResourcePostfix = mDestinationPackage.getUsableResourcePostfix();
            }

            NAFixedPagePart.getNormalizedName(mNormalizeOptions, mDestinationDocNumber, mDestinationPageNumber, out mNormalizedPartName);
            NARelationshipBase.getRelationshipNameForPart(mNormalizedPartName, out mNormalizedRelationshipName);
        }


        public override bool visit(NAPart pObject)
        {
            string lTargetPartName = pObject.getName();
            // The out argument replaces the name read above with one normalized for this document
            // and page, and the part is copied under it.
            NAPackage.getNormalizedPartName(mNormalizeOptions, pObject.getName(), pObject.getType(), mDestinationDocNumber, mDestinationPageNumber, out lTargetPartName, Image.Format.unknown);
            mDestinationPackage.addCopyOf(pObject, lTargetPartName, false);
            return true;
        }


        public override bool visit(NARelationship pObject)
        {
            // Every relationship visited is copied under the single name computed in the
            // constructor, then its copy's content is normalized with the same options and
            // numbers.
            ushort lTargetID = mDestinationPackage.addCopyOf(pObject, mNormalizedRelationshipName, false);
            ((NARelationship)mDestinationPackage.getPart(lTargetID)).normalizeContent(mNormalizeOptions, mDestinationDocNumber, mDestinationPageNumber);
            return true;
        }


        public override bool visit(NAFixedPagePart pObject)
        {
            ushort lTargetID = mDestinationPackage.addCopyOf(pObject, mNormalizedPartName, false);
            ((NAFixedPagePart)mDestinationPackage.getPart(lTargetID)).normalizeContent(mNormalizeOptions, mDestinationDocNumber, mDestinationPageNumber);

            NAPart lDestinationPart = mDestinationPackage.getPart(mDestinationDocID);
            // The destination ID is looked up again and must still name a fixed document, or the
            // visit throws.
            if (lDestinationPart.getType() != Part.Type.FixedDocument) throw new Exception("ERR_OUT_OF_MEMORY");

            NAFixedDocumentPart lDestinationDoc = (NAFixedDocumentPart)lDestinationPart;
            // The copied page is registered at the page number reserved in the constructor, then
            // given the document's package ID.
            lDestinationDoc.addPageContent(lTargetID, mDestinationPageNumber);

            ((NAFixedPagePart)mDestinationPackage.getPart(lTargetID)).setDocumentID(lDestinationDoc.getPackageID());

            return true;
        }
    }
}
