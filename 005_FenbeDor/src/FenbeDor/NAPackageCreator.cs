using System;
using System.Text;

namespace FenbeDor
{
    /// <summary>
    /// Source of a package made from nothing: initialize adds the content types, the document
    /// sequence, the package relationship to it and, when asked, one empty fixed document. All
    /// parts live in memory.
    /// </summary>
    class NAPackageCreator : NAPackageSource
    {
        public bool mCreateEmptyDocument;

        public NAPackageCreator(NAPackage pPackage, bool pCreateEmptyDocument, String pFilename)
            : base(pPackage, pFilename)
        {
            mCreateEmptyDocument = pCreateEmptyDocument;
        }

        public void initialize()
        {
            // The content types part is added directly and filled from a byte buffer, unlike the
            // other parts made through createNewXMLPart.
            NAXMLPart lContentTypes = NAContentTypesPart.factory(mPackage, NAPart.kPartName_ContentTypes);
            mPackage.addPart(lContentTypes);
            byte[] lTypes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"></Types>");
            lContentTypes.copyBufferInMemory(lTypes, (uint)lTypes.Length);

            mPackage.createNewXMLPart(Part.Type.FixedDocumentSequence, NAPart.kPartName_FixedDocumentSequence,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"></FixedDocumentSequence>");
            // The package relationship, Id "R0", points at the sequence by its absolute name as
            // its FixedRepresentation.
            mPackage.createNewXMLPart(Part.Type.PackageRelationship, NAPart.kPartName_PackageRelationship,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + "<Relationship Type=\"" + NARelationshipBase.getRelationshipTypeString(Relationship.Type.FixedRepresentation)
                + "\" Target=\"/" + NAPart.kPartName_FixedDocumentSequence + "\" Id=\"R0\"/></Relationships>");

            if (mCreateEmptyDocument)
            {
                ushort lDocumentID = mPackage.createNewXMLPart(Part.Type.FixedDocument, NAPart.kPartName_FixedDocument,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                    + "<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\"></FixedDocument>");
                // This must come after the sequence part is created, because
                // getFixedDocumentSequence returns that part.
                mPackage.getFixedDocumentSequence().addFixedDocument(lDocumentID);
            }
        }
    }
}
