using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// The FixedDocumentSequence part: its DocumentReference children name the package's fixed
    /// documents in order; document numbers count from 0 in that order.
    /// </summary>
    class NAFixedDocumentSequencePart : NAXMLPart
    {
        public NAFixedDocumentSequencePart(NAPackage pPackage, String pName)
            : base(pPackage, pName, Part.Type.FixedDocumentSequence)
        {
        }

        public static NAFixedDocumentSequencePart factory(NAPackage pPackage, String pName)
        {
            return new NAFixedDocumentSequencePart(pPackage, pName);
        }

        /// <summary>
        /// Creates the fixed document parts that the sequence names.
        /// </summary>
        public override void initialize(uint pReaderID, EncodingType pSourceEncoding, DataSourceType pDataSource)
        {
            // The base part is initialized before its XML is read for document names.
            base.initialize(pReaderID, pSourceEncoding, pDataSource);
            NVector<NAName> lDocuments = getDocumentNames();
            for (int i = 0; i < lDocuments.count(); i++)
            {
                mPackage.getSource().initializePart(lDocuments.atIndex(i), Part.Type.FixedDocument);
            }
        }

        /// <summary>
        /// The Source of each DocumentReference, in order.
        /// </summary>
        public NVector<NAName> getDocumentNames()
        {
            NVector<NAName> lNames = new NVector<NAName>();
            XMLNavigator lNav = getXMLNavigator();
            // A missing root element or a root with no children gives an empty list.
            if (!lNav.toChild("FixedDocumentSequence") || !lNav.toChild(0))
            {
                return lNames;
            }
            do
            {
                // Other children, and references without Source, are skipped, so they never take a
                // document number.
                if (lNav.getName().compare("DocumentReference") && lNav.hasAttributeValue("Source"))
                {
                    // Source is resolved against this part's own name.
                    lNames.push_back(new NAName(mName, lNav.getAttributeValue("Source"), false));
                }
            }
            while (lNav.toSibling());
            return lNames;
        }

        public uint getNumberOfDocuments()
        {
            // Parses the sequence XML again on every call.
            return (uint)getDocumentNames().count();
        }

        public ushort getPartIDForDocument(uint pDocumentNumber)
        {
            NVector<NAName> lNames = getDocumentNames();
            ushort lPartID;
            // An out-of-range number and a name with no part in the package throw the same error.
            if (pDocumentNumber >= lNames.count() || !mPackage.searchInParts(lNames.atIndex(pDocumentNumber), out lPartID))
            {
                throw new Exception("ERR_ACCESS_UNKNOWN_DOCUMENT");
            }
            return lPartID;
        }

        public uint getDocumentNumberOf(ushort pPartID)
        {
            NVector<NAName> lNames = getDocumentNames();
            String lName = mPackage.getPart(pPartID).getName();
            // The first match wins, so a part referenced twice gets the lower number.
            for (int i = 0; i < lNames.count(); i++)
            {
                if (lNames.atIndex(i).compare(lName))
                {
                    return (uint)i;
                }
            }
            // Also thrown for a part that exists in the package but is not in the sequence.
            throw new Exception("ERR_ACCESS_UNKNOWN_DOCUMENT");
        }

        /// <summary>
        /// Appends a DocumentReference to the fixed document part pPartID.
        /// </summary>
        public void addFixedDocument(ushort pPartID)
        {
            XMLNavigator lNav = getXMLNavigator();
            if (!lNav.toChild("FixedDocumentSequence"))
            {
                throw new Exception("ERR_OBJECT_NO_FIXED_DOCUMENT_SEQUENCE");
            }
            // Source is written as an absolute name, "/" plus the part name.
            if (!lNav.addChild("DocumentReference", true) || !lNav.addAttribute("Source", "/" + mPackage.getPart(pPartID).getName()))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }
        }

        public override void accept(NAPackageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NADocumentVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NAPageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }
    }
}
