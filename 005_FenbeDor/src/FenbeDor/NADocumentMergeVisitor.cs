/*
 * Copies the parts of one document into a target package as an added fixed document. The
 * constructor records how many documents the target's fixed document sequence already holds. Every
 * visit passes that count to the package's name normalization and to the copied part's content
 * normalization, so renamed parts and the references inside them use the same number. Fixed
 * documents are also appended to the target sequence, after their copy has been normalized.
 */
using NCommon;
using System;

namespace FenbeDor
{
    class NADocumentMergeVisitor : NADocumentVisitor
    {
        // members:
        public NAPackage mMergeIntoPackage;
        public ushort mDocID;
        /// <summary>
        /// Number of documents in the target sequence at construction time. It does not change
        /// during the merge, so every part of the inserted document is renamed with the same value.
        /// </summary>
        public uint mInsertedDocNumber;
        public NAOPTNormalize mNormalizeOptions;

        // lifecycle:
        public NADocumentMergeVisitor(NProgressReporter pProgressReporter, NAOPTNormalize pNormalizeOptions, ushort pDocID, NAPackage pMergeIntoPackage) :
            base(pProgressReporter)
        {
            mDocID = pDocID;
            mMergeIntoPackage = pMergeIntoPackage;
            mNormalizeOptions = pNormalizeOptions;

            
            ushort lDocSequenceID;
            // A target without a fixed document sequence is rejected up front, because the
            // inserted document would have no sequence to be listed in.
            if (!mMergeIntoPackage.searchInParts(Part.Type.FixedDocumentSequence, out lDocSequenceID))
            {
                throw new Exception("ERR_OBJECT_NO_FIXED_DOCUMENT_SEQUENCE");
            }
            mInsertedDocNumber = ((NAFixedDocumentSequencePart)mMergeIntoPackage.getPart(lDocSequenceID)).getNumberOfDocuments();
        }

        // visiting:
        public override bool visit(NAPart pObject)
        {
            string lPartName;

            // The name is normalized before anything else, so the font check below compares
            // against the name the copy would get in the target.
            NAPackage.getNormalizedPartName(mNormalizeOptions, pObject.getName(), pObject.getType(), mInsertedDocNumber, 0, out lPartName, Image.Format.unknown);
            ushort lPartID;
            // When package-wide fonts are enabled, a font whose normalized name already exists in
            // the target is not copied again and the existing part is kept. Parts of other types
            // are always copied.
            if (mNormalizeOptions.mMoveFontsPackageWide && (pObject.getType() == Part.Type.Font) && mMergeIntoPackage.searchInParts(lPartName, out lPartID))
            {
                return true; // avoids to overwrite of existing files
            }

            mMergeIntoPackage.addCopyOf(pObject, lPartName, false);

            return true;
        }

        public override bool visit(NAFixedDocumentPart pObject)
        {
            string lPartName;

            NAPackage.getNormalizedPartName(mNormalizeOptions, pObject.getName(), Part.Type.FixedDocument, mInsertedDocNumber, 0, out lPartName, Image.Format.unknown);
            // addCopyOf returns the ID of the new copy. That ID is what gets normalized and then
            // listed in the sequence below.
            ushort lNewFixedDocSeqPartID = mMergeIntoPackage.addCopyOf(pObject, lPartName, false);

            ushort lFixedDocSeqPartID;
            // If no sequence is found at this point, the copy stays in the package but is neither
            // normalized nor listed.
            if (!mMergeIntoPackage.searchInParts(Part.Type.FixedDocumentSequence, out lFixedDocSeqPartID))
            {
                return true;
            }
            ((NAFixedDocumentPart)mMergeIntoPackage.getPart(lNewFixedDocSeqPartID))
                .normalizeContent(mNormalizeOptions, mInsertedDocNumber);

            NAFixedDocumentSequencePart lFixedDocSeqPart = (NAFixedDocumentSequencePart)mMergeIntoPackage.getPart(lFixedDocSeqPartID);
            // Listing happens after normalization, so the sequence only receives the already
            // rewritten document.
            lFixedDocSeqPart.addFixedDocument(lNewFixedDocSeqPartID);

            return true;
        }

        public override bool visit(NAFixedPagePart pObject)
        {
            string lPartName;

            NAPackage.getNormalizedPartName(mNormalizeOptions, pObject.getName(), Part.Type.FixedPage, mInsertedDocNumber, 0, out lPartName, Image.Format.unknown);
            ushort lPartID = mMergeIntoPackage.addCopyOf(pObject, lPartName, false);

            ((NAFixedPagePart)mMergeIntoPackage.getPart(lPartID))
                .normalizeContent(mNormalizeOptions, mInsertedDocNumber, 0);

            return true;
        }

        public override bool visit(NARelationship pObject)
        {
            string lRelationshipName;

            // Relationship names are derived from the type of their source part, with the same
            // inserted-document number as the other parts.
            NAPackage.getNormalizedRelationshipName(pObject.getName(), pObject.getSource().getType(), mInsertedDocNumber, out lRelationshipName);
            ushort lPartID = mMergeIntoPackage.addCopyOf(pObject, lRelationshipName, false);

            ((NARelationship)mMergeIntoPackage.getPart(lPartID))
                .normalizeContent(mNormalizeOptions, mInsertedDocNumber, 0);
            return true;
        }
    }
}
