/*
 * Maps package part names to part types and records content types in the package's content-types
 * XML part. A fixed table of twenty extension, MIME and type entries (getDefaultContentType) is
 * the fallback for every lookup. Searches by extension or by MIME string scan that table from
 * index 0 until the entry with an empty string. getPartType and the register methods each call
 * copyDataToMemory before walking mXMLDoc under its Types root, so the document is read or
 * extended in memory. registerContentTypeOfPart ties these together when a part is renamed: it
 * copies an override entry to the new name and ensures a default entry for the old extension.
 */
using System;
using NCommon;
namespace FenbeDor 
{
    internal class NAContentTypesPart:NAXMLPart
    {
        public NAContentTypesPart(NAPackage pPackage, string pName):base(pPackage,pName,Part.Type.ContentTypes){}
        ~NAContentTypesPart(){}
        public new static NAContentTypesPart factory(NAPackage pPackage,String pName) 
        {
	        NAContentTypesPart aPtr = new NAContentTypesPart( pPackage, pName);
	        if (aPtr == null) 
	        {
		        throw new Exception("ERR_OUT_OF_MEMORY");
	        }
	        return aPtr;
        }
        /// <summary>
        /// Index table: 0 to 19 each give an extension, a MIME string and a part type, and any
        /// other index gives empty strings with UnknownResource. The empty extension is what ends
        /// every scan over the table. Some MIME strings repeat (jpg/jpeg, tif/tiff, icc/icm,
        /// xaml/dict), so one type can be reached from several indexes.
        /// </summary>
        public static ExtensionTypePair getDefaultContentType(uint pNum)
        {
            ExtensionTypePair lReturn = default(ExtensionTypePair);
	        switch(pNum)
	        {
		        case 0:
			        lReturn.mExtension="rels";
			        lReturn.mString="application/vnd.openxmlformats-package.relationships+xml";                
			        lReturn.mType=Part.Type.Relationship;                
			        break;
		        case 1:
			        lReturn.mExtension="fdseq";
			        lReturn.mString="application/vnd.ms-package.xps-fixeddocumentsequence+xml";
			        lReturn.mType=Part.Type.FixedDocumentSequence;
			        break;
		        case 2:
			        lReturn.mExtension="xml";
			        lReturn.mString="application/vnd.ms-printing.printticket+xml";
			        lReturn.mType=Part.Type.PrintTicket;
			        break;
		        case 3:
			        lReturn.mExtension="fdoc";
			        lReturn.mString="application/vnd.ms-package.xps-fixeddocument+xml";
			        lReturn.mType=Part.Type.FixedDocument;
			        break;
		        case 4:
			        lReturn.mExtension="fpage";
			        lReturn.mString="application/vnd.ms-package.xps-fixedpage+xml";
			        lReturn.mType=Part.Type.FixedPage;
			        break;
		        case 5:
			        lReturn.mExtension="odttf";
			        lReturn.mString="application/vnd.ms-package.obfuscated-opentype";
			        lReturn.mType=Part.Type.Font;
			        break;
		        case 6:
			        lReturn.mExtension="ttf";
			        lReturn.mString="application/vnd.ms-opentype";
			        lReturn.mType=Part.Type.Font;
			        break;
		        case 7:
			        lReturn.mExtension="jpg";
			        lReturn.mString="image/jpeg";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 8:
			        lReturn.mExtension="jpeg";
			        lReturn.mString="image/jpeg";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 9:
			        lReturn.mExtension="png";
			        lReturn.mString="image/png";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 10:
			        lReturn.mExtension="tif";
			        lReturn.mString="image/tiff";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 11:
			        lReturn.mExtension="tiff";
			        lReturn.mString="image/tiff";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 12:
			        lReturn.mExtension="frag";
			        lReturn.mString="application/vnd.ms-package.xps-storyfragments+xml";
			        lReturn.mType=Part.Type.StoryFragments;
			        break;
		        case 13:
			        lReturn.mExtension="icc";
			        lReturn.mString="application/vnd.ms-color.iccprofile";
			        lReturn.mType=Part.Type.ColorProfile;
			        break;
		        case 14:
			        lReturn.mExtension="icm";
			        lReturn.mString="application/vnd.ms-color.iccprofile";
			        lReturn.mType=Part.Type.ColorProfile;
			        break;
		        case 15:
			        lReturn.mExtension="wdp";
			        lReturn.mString="image/vnd.ms-photo";
			        lReturn.mType=Part.Type.Image;
			        break;
		        case 16:
			        lReturn.mExtension="xaml";
			        lReturn.mString="application/vnd.ms-package.xps-resourcedictionary+xml";
			        lReturn.mType=Part.Type.ResourceDictionary;
			        break;
		        case 17:
			        lReturn.mExtension="struct";
			        lReturn.mString="application/vnd.ms-package.xps-documentstructure+xml";
			        lReturn.mType=Part.Type.DocumentStructure;
			        break;
		        case 18:
			        lReturn.mExtension="dict";
			        lReturn.mString="application/vnd.ms-package.xps-resourcedictionary+xml";
			        lReturn.mType=Part.Type.ResourceDictionary;
			        break;
		        case 19:
			        lReturn.mExtension="coreprop";
			        lReturn.mString="application/vnd.openxmlformats-package.core-properties+xml";
			        lReturn.mType=Part.Type.CoreProperties;
			        break;
		        // Sentinel entry. Index 20 is the first value to land here, and it is what the
		        // lookups stop at or return when nothing matches.
		        default:
			        lReturn.mExtension="";
			        lReturn.mString="";
			        lReturn.mType=Part.Type.UnknownResource;
			        break;
	        }
	        return lReturn;
        }
        /// <summary>
        /// Takes the text after the last '.' of pName, or all of pName when there is no '.',
        /// lower-cases it and returns the first table index with that extension. Example:
        /// "Pages/1.FPAGE" gives "fpage" and index 4. "x.gif" matches nothing, so the loop stops at
        /// the empty sentinel and 20 is returned, which getDefaultContentType turns into
        /// UnknownResource with empty strings.
        /// </summary>
        public uint getContentTypeIDByExtension(String pName)
        {
            NStringAdapter lName = new NStringAdapter();
	        NStringAdapter lNameExt = new NStringAdapter();
	        lName.initWithString(pName);
	        int lPos=lName.rfind(".");
	        if (lPos == lName.npos())
	        {
		        lNameExt=lName;
	        } else 
	        {
		        // The substring is everything after the dot: for "a.png" lPos is 1, so it starts
		        // at 2 with length 5-1-1 = 3, giving "png".
		        lNameExt=lName.substr(lPos+1, lName.length()-lPos-1);
	        }
	        uint lCounter=0;
	        for (lCounter=0; getDefaultContentType(lCounter).mExtension != ""; lCounter++)
	        {
                if (lNameExt.toLowerCase().mString == getDefaultContentType(lCounter).mExtension)
		        {
			        return lCounter;
		        }
	        }
	        return lCounter; // invalid (index)
        }
        /// <summary>
        /// Returns the type of the first table entry whose MIME string matches lStr. A MIME string
        /// not in the table yields Part.Type.Unknown, not the UnknownResource that the table's
        /// sentinel carries.
        /// </summary>
        public Part.Type getContentTypeByMimeType(RalleRio.XMLString lStr)
        {
            uint lCounter;
	        for (lCounter=0; getDefaultContentType(lCounter).mString != ""; lCounter++)
	        {
		        if (lStr.compare(getDefaultContentType(lCounter).mString, false))
		        {
			        return getDefaultContentType(lCounter).mType;
		        }
	        }
	        return Part.Type.Unknown; // other
        }
        /// <summary>
        /// Resolution order: first, an element matching pName by part name wins. Next, only if
        /// pName starts with character 0x2e, an element whose numbered extension attribute equals
        /// the rest of pName. Otherwise the built-in extension table decides from pName alone.
        /// Throws when the document has no Types root.
        /// </summary>
        public Part.Type getPartType(String pName)
        {
            // Runs before mXMLDoc is read, as in every method of this class that walks the
            // document.
            copyDataToMemory();
	        RalleRio.XMLNavigator lXMLNav=new RalleRio.XMLNavigator(mXMLDoc);
            if (!lXMLNav.toChild("Types"))
	        {
		        throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
	        }
            uint lCounter = 0;
            uint lMax = lXMLNav.getNumberOfChilds();
            RalleRio.XMLNavigator lElementNav=lXMLNav;
            lElementNav.toChild(0u);
            for (lCounter=0; lCounter < lMax; lCounter++)
	        {
		        // The element name and attribute identifiers are passed as numbers. The name must
		        // match and both attributes must be present, or the element is skipped.
		        if (lElementNav.getName().compare(32u) && lElementNav.hasAttributeValue(36u) && lElementNav.hasAttributeValue(7u))
		        {
			        RalleRio.XMLString lPartName = lElementNav.getAttributeValue(36u);
			        // A stored name "/Documents/1/FixedDocument.fdoc" is compared from its second
			        // character, so it matches a pName of "Documents/1/FixedDocument.fdoc" given
			        // without the leading '/'.
			        if (lPartName.getCharacterAt(0)==0x2f)
			        {
				        // partnames always have to start with '/' according to the standard
				        if (lPartName.compareSkipFirstChar(pName, false))
				        {
					        return getContentTypeByMimeType(lElementNav.getAttributeValue(7u));
				        }
			        } else
			        {
				        // also accept partnames that don't start with the '/'
				        if (lPartName.compare(pName, false))
				        {
					        return getContentTypeByMimeType(lElementNav.getAttributeValue(7u));
				        }
			        }
		        }
		        // Steps to the next element; the loop bound lMax was taken before the scan began.
		        lElementNav.toSibling();
	        }                    
	        NStringAdapter lName=new NStringAdapter(pName);                            
	        NStringAdapter lNameExt;
	        // The second pass runs only for names beginning with character 0x2e, and that first
	        // character is dropped before comparing against the extension attribute.
	        if (lName.getCharacter(0)==0x2e)
	        {
		        lNameExt=lName.subStringFrom(1);
                // Restarts at the first child of the Types element and walks all of its children
                // again.
                for (lCounter = 0, lMax = lXMLNav.getNumberOfChilds(), lElementNav = lXMLNav, lElementNav.toChild(0u), lCounter = 0; lCounter < lMax; lCounter++)
		        {
			        if (lElementNav.getName().compare(8u) && 
				        lElementNav.hasAttributeValue(12u) && 
				        lElementNav.hasAttributeValue(7u))
			        {
				        if (lElementNav.getAttributeValue(12u).compare(lNameExt.mString, false))
				        {
					        return getContentTypeByMimeType(lElementNav.getAttributeValue(7u));					
				        }
			        }
			        lElementNav.toSibling();
		        }
	        }
	        // Fallback: an extension not in the table reaches the sentinel entry and yields
	        // UnknownResource.
	        uint lC = getContentTypeIDByExtension(pName);
	        return getDefaultContentType(lC).mType;
        }

        /// <summary>
        /// Adds a Default entry unless one with the same extension already exists. The ContentType
        /// and Extension written both come from the table entry found for pExtension's extension.
        /// </summary>
        public void registerDefaultContentType(String pExtension, String pType)
        {
            // Empty input leaves the document unchanged.
            if (pExtension == "" || pType == "")
	        {
		        return;
	        }
	        copyDataToMemory();
	        uint lPartId = getContentTypeIDByExtension(pExtension);
            RalleRio.XMLNavigator lXMLNav=new RalleRio.XMLNavigator(mXMLDoc);	        
            if (!lXMLNav.toChild("Types"))
	        {
		        throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
	        }
            uint lCounter = 0;
            for (lCounter = 0; lCounter < lXMLNav.getNumberOfChilds(); lCounter++)
	        {
		        RalleRio.XMLNavigator lElementNav=lXMLNav;
                lElementNav.toChild(lCounter);
                // An existing element with the numbered name, both attributes and the same
                // Extension makes the call a no-op, so repeated registration adds no duplicate.
                if (lElementNav.getName().compare(8u) && 
			        lElementNav.hasAttributeValue("Extension") && 
			        lElementNav.hasAttributeValue("ContentType") && 
			        lElementNav.getAttributeValue("Extension").compare(getDefaultContentType(lPartId).mExtension, false))
		        {
			        return; // already there
		        }
	        }
	        // The new element and its two attributes are added through lXMLNav; any failed step
	        // throws.
	        if (!lXMLNav.addChild("Default",true))
	        {
		        throw new Exception("ERR_ACCESS_CANNOT_CREATE");
	        }
	        if (!lXMLNav.addAttribute("ContentType",getDefaultContentType(lPartId).mString, false))
	        {
		        throw new Exception("ERR_ACCESS_CANNOT_CREATE");
	        }
	        if (!lXMLNav.addAttribute("Extension", getDefaultContentType(lPartId).mExtension, false))
	        {
		        throw new Exception("ERR_ACCESS_CANNOT_CREATE");
	        }	        
        }
        public void registerOverrideContentType(String pName, String pType)
        {
            copyDataToMemory();
            uint lPartId = getContentTypeIDByExtension(pName);
            RalleRio.XMLNavigator lXMLNav=new RalleRio.XMLNavigator(mXMLDoc);
            if (!lXMLNav.toChild("Types"))
            {
                throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
            }
            uint lCounter = 0;
            for (lCounter = 0; lCounter < lXMLNav.getNumberOfChilds(); lCounter++)
            {
                RalleRio.XMLNavigator lElementNav=lXMLNav;
                lElementNav.toChild(lCounter);
                // Unlike the lookups, PartName is compared with pName as given, without skipping a
                // leading '/'.
                if (lElementNav.getName().compare(32u) && 
                    lElementNav.hasAttributeValue("PartName") && 
                    lElementNav.hasAttributeValue("ContentType") && 
                    lElementNav.getAttributeValue("PartName").compare(pName, false))
                {
                    return; // already there
                }
            }
            if (!lXMLNav.addChild("Override",true))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }
            if (!lXMLNav.addAttribute("PartName",pName, false))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }
            if (!lXMLNav.addAttribute("ContentType",getDefaultContentType(lPartId).mString, false))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }
        }
        /// <summary>
        /// Returns true with the raw ContentType of the first element whose PartName names pPart.
        /// Returns false, with pContentType left empty, when no element matches.
        /// </summary>
        public bool hasOverrideContentType(NAPart pPart, out String pContentType)
        {
            // Set first so the out value is empty on the false path.
            pContentType="";
            copyDataToMemory();

            String lPartName=pPart.getName();
	        RalleRio.XMLNavigator lXMLNav=new RalleRio.XMLNavigator(mXMLDoc);
            if (!lXMLNav.toChild("Types"))
	        {
		        throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
	        }
            uint lCounter = 0;
            for (lCounter = 0; lCounter < lXMLNav.getNumberOfChilds(); lCounter++)
	        {
		        RalleRio.XMLNavigator lElementNav=lXMLNav;
                lElementNav.toChild(lCounter);
                if (lElementNav.getName().compare(32u) && 
			        lElementNav.hasAttributeValue("PartName") && 
			        lElementNav.hasAttributeValue("ContentType"))
		        {
			        RalleRio.XMLString lPartTypeName = lElementNav.getAttributeValue("PartName");
                    String lP=lPartTypeName.getRaw();
                    // Names stored with a leading '/' are compared from their second character, so
                    // "/Pages/1.fpage" matches a part named "Pages/1.fpage".
                    if (lP[0]=='/')
			        {
				        if (lPartTypeName.compareSkipFirstChar(lPartName, false))
				        {
					        pContentType=lElementNav.getAttributeValue("ContentType").getRaw();
					        return true;
				        }
			        } else
			        {
				        if (lPartTypeName.compare(lPartName, false)) // sometimes written without /				
				        {
					        pContentType=lElementNav.getAttributeValue("ContentType").getRaw();
					        return true;
				        }
			        }
		        }		        
	        }

	        // nothing found return false
	        return false;
        }
        /// <summary>
        /// The override lookup runs on the package's registered content-types part, found through
        /// searchInParts, while new entries are written into this instance. A default entry is
        /// always attempted for the old name's extension. If that extension is not in the table,
        /// its entry is empty and registerDefaultContentType returns without changes.
        /// </summary>
        public void registerContentTypeOfPart(NAPart pPart, String pNewName)
        {
            String lPartNameOld = pPart.getName();
	        // Table index of the old name's extension, or 20 when the extension is unknown.
	        uint lPartTypeOld = getContentTypeIDByExtension(lPartNameOld);
	        ushort lContentTypesPart;
	        if (!pPart.getPackage().searchInParts(NAPart.kPartName_ContentTypes, out lContentTypesPart))
	        {
		        throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
	        }
	        // The cast requires the part found under kPartName_ContentTypes to be an
	        // NAContentTypesPart; any other type throws InvalidCastException.
	        NAContentTypesPart lCTpart = (NAContentTypesPart)pPart.getPackage().getPart(lContentTypesPart);

            String lContentType;
	        if (lCTpart.hasOverrideContentType(pPart, out lContentType))
	        {
		        // The override is re-registered under pNewName, and its ContentType comes from
		        // pNewName's extension in the table.
		        registerOverrideContentType(pNewName,lContentType);
	        }

	        // always try to set the default content type for safety
	        registerDefaultContentType(getDefaultContentType(lPartTypeOld).mExtension, getDefaultContentType(lPartTypeOld).mString);
        }
        /// <summary>
        /// Each accept overload dispatches to the visitor's visit overload for this class.
        /// </summary>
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
