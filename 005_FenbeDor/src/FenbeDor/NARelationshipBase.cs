using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// A relationships part ("_rels/x.rels"). Its Relationship elements point from the part it
    /// belongs to at other parts; mReferencedParts holds the package IDs of those targets.
    /// </summary>
    class NARelationshipBase : NAXMLPart
    {
        /// <summary>
        /// A target of the relationships part.
        /// </summary>
        public class ReferencedPart
        {
            public ushort mReferencedIDX;
            public Relationship.Type mType;
        }

        /// <summary>
        /// Entry i is the URI for (Relationship.Type)i, so the order must follow the enum. Entry 0
        /// is never matched by getRelationshipType.
        /// </summary>
        public static string[] sTypeStrings = {
            "",
            "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation",
            "http://schemas.microsoft.com/xps/2005/06/required-resource",
            "http://schemas.microsoft.com/xps/2005/06/restricted-font",
            "http://schemas.microsoft.com/xps/2005/06/storyfragments",
            "http://schemas.microsoft.com/xps/2005/06/documentstructure",
            "http://schemas.microsoft.com/xps/2005/06/printticket",
            "http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail",
            "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties" };

        public NVector<ReferencedPart> mReferencedParts = new NVector<ReferencedPart>();

        public NARelationshipBase(NAPackage pPackage, String pName, Part.Type pType)
            : base(pPackage, pName, pType)
        {
        }

        /// <summary>
        /// "Documents/1/Pages/1.fpage" gives "Documents/1/Pages/_rels/1.fpage.rels"; false for a
        /// name that ends in '/'.
        /// </summary>
        public static bool getRelationshipNameForPart(String pPartName, out String pRelationshipName)
        {
            // A name with no '/' gives k = -1 and an empty folder: "a.xml" becomes
            // "_rels/a.xml.rels".
            int k = pPartName.LastIndexOf('/');
            String lFile = pPartName.Substring(k + 1);
            pRelationshipName = pPartName.Substring(0, k + 1) + "_rels/" + lFile + ".rels";
            // pRelationshipName is set even when the result is false.
            return lFile.Length > 0;
        }

        /// <summary>
        /// The inverse of getRelationshipNameForPart.
        /// </summary>
        public static void getRelationshipSourceName(String pRelationshipName, out String pSourceName)
        {
            // "Documents/1/Pages/_rels/1.fpage.rels" gives "Documents/1/Pages/1.fpage". ".rels" is
            // cut only when present.
            int k = pRelationshipName.LastIndexOf("_rels/");
            String lFile = pRelationshipName.Substring(k + 6);
            if (lFile.EndsWith(".rels"))
            {
                lFile = lFile.Substring(0, lFile.Length - 5);
            }
            pSourceName = pRelationshipName.Substring(0, Math.Max(k, 0)) + lFile;
        }

        public static Relationship.Type getRelationshipType(XMLString pType)
        {
            for (int i = 1; i < sTypeStrings.Length; i++)
            {
                if (pType.compare(sTypeStrings[i], false))
                {
                    return (Relationship.Type)i;
                }
            }
            return Relationship.Type.Unknown;
        }

        public static String getRelationshipTypeString(Relationship.Type pType)
        {
            // A type value outside the table throws IndexOutOfRangeException.
            return sTypeStrings[(int)pType];
        }

        public override void initialize(uint pReaderID, EncodingType pSourceEncoding, DataSourceType pDataSource)
        {
            base.initialize(pReaderID, pSourceEncoding, pDataSource);
            readReferencedParts();
        }

        /// <summary>
        /// Rebuilds mReferencedParts from the Relationship elements. Targets that the package does
        /// not hold yet are created from its source; targets found nowhere are left out.
        /// </summary>
        public void readReferencedParts()
        {
            // Cleared first so that reading again does not duplicate entries.
            mReferencedParts.clear();
            XMLNavigator lNav = getXMLNavigator();
            if (!lNav.toChild("Relationships") || !lNav.toChild(0))
            {
                return;
            }
            do
            {
                if (lNav.getName().compare("Relationship") && lNav.hasAttributeValue("Target") && lNav.hasAttributeValue("Type"))
                {
                    // The Target is resolved against this relationships part's own name.
                    NAName lTarget = new NAName(mName, lNav.getAttributeValue("Target"), true);
                    ushort lID;
                    if (!mPackage.searchInParts(lTarget, out lID))
                    {
                        ushort lReaderID;
                        NAPackageSource lSource = mPackage.getSource();
                        if (lSource == null || !lSource.searchInPartNames(lTarget.getUTF8String(), out lReaderID))
                        {
                            // In a do-while, continue jumps to the toSibling condition, so the
                            // walk still moves to the next element.
                            continue;
                        }
                        // Reading relationships can add parts to the package from its source.
                        lID = lSource.initializePart(lReaderID, mPackage.getPartType(lTarget.getUTF8String()));
                    }
                    ReferencedPart lPart = new ReferencedPart();
                    lPart.mReferencedIDX = lID;
                    // An unknown type string becomes Relationship.Type.Unknown, but the target is
                    // still recorded.
                    lPart.mType = getRelationshipType(lNav.getAttributeValue("Type"));
                    mReferencedParts.push_back(lPart);
                }
            }
            while (lNav.toSibling());
        }

        public void getTargetRelationshipsOfType(Relationship.Type pType, NVector<ushort> pPartIDs)
        {
            initIfNotAlready();
            for (int i = 0; i < mReferencedParts.count(); i++)
            {
                if (mReferencedParts.atIndex(i).mType == pType)
                {
                    pPartIDs.push_back(mReferencedParts.atIndex(i).mReferencedIDX);
                }
            }
        }

        public bool hasTargetRelationship(ushort pPartID)
        {
            initIfNotAlready();
            for (int i = 0; i < mReferencedParts.count(); i++)
            {
                if (mReferencedParts.atIndex(i).mReferencedIDX == pPartID)
                {
                    return true;
                }
            }
            return false;
        }

        public void addTargetRelationship(ushort pPartID, Relationship.Type pType)
        {
            initIfNotAlready();
            XMLNavigator lNav = getXMLNavigator();
            if (!lNav.toChild("Relationships"))
            {
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            NStringStream lId = new NStringStream();
            lId.write("R");
            // The Id comes from the current child count: with 3 children it is "R3".
            lId.write(lNav.getNumberOfChilds());
            if (!lNav.addChild("Relationship", true)
                || !lNav.addAttribute("Type", getRelationshipTypeString(pType))
                || !lNav.addAttribute("Target", "/" + mPackage.getPart(pPartID).getName())
                || !lNav.addAttribute("Id", lId.getUTF8String()))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }
            // The list is extended directly here, not re-read from the XML.
            ReferencedPart lPart = new ReferencedPart();
            lPart.mReferencedIDX = pPartID;
            lPart.mType = pType;
            mReferencedParts.push_back(lPart);
        }

        /// <summary>
        /// Deletes every Relationship element whose target is the part pPartID.
        /// </summary>
        public void removeTargetRelationship(ushort pPartID)
        {
            initIfNotAlready();
            XMLNavigator lNav = getXMLNavigator();
            if (!lNav.toChild("Relationships"))
            {
                return;
            }
            String lName = mPackage.getPart(pPartID).getName();
            // Walks from the last child to the first, so deleting a child leaves the indexes still
            // to visit unchanged.
            for (uint i = lNav.getNumberOfChilds(); i > 0; i--)
            {
                XMLNavigator lChild = lNav;
                lChild.toChild(i - 1);
                // Any child with a matching Target is deleted, whatever its element name or type.
                if (lChild.hasAttributeValue("Target") && new NAName(mName, lChild.getAttributeValue("Target"), true).compare(lName))
                {
                    lChild.deleteCurrent();
                }
            }
            // Re-read so that mReferencedParts matches the children that remain.
            readReferencedParts();
        }

        /// <summary>
        /// Rewrites each Target to the name getNormalizedPartName gives its part for document
        /// pDocNum and page pPageNum, as the parts are renamed when they are copied.
        /// </summary>
        public void normalizeContent(NAOPTNormalize pOpt, uint pDocNum, uint pPageNum)
        {
            XMLNavigator lNav = getXMLNavigator();
            if (!lNav.toChild("Relationships") || !lNav.toChild(0))
            {
                return;
            }
            do
            {
                if (lNav.hasAttributeValue("Target"))
                {
                    // Relative targets are made absolute before normalizing, and the result is
                    // written back as the new Target.
                    String lTarget = NAName.getAbsoluteName(mName, lNav.getAttributeValue("Target").getDecoded(), true);
                    String lNormalized;
                    NAPackage.getNormalizedPartName(pOpt, lTarget, mPackage.getPartType(lTarget), pDocNum, pPageNum, out lNormalized);
                    lNav.setAttributeValueString("Target", lNormalized);
                }
            }
            while (lNav.toSibling());
        }
    }
}
