/*
 * Wraps the XML part that lists a fixed document's pages and keeps that list in step with the
 * package's FixedPage parts. Every page operation loads the part's XML into memory first, finds
 * the FixedDocument root and then walks its child elements by index. Each PageContent child's
 * Source attribute is resolved against this part's own name and looked up in mPackage to reach a
 * page part ID. Page positions are child indices, so every child counts, PageContent or not. Edits
 * such as inserting, renumbering or creating pages change both the XML and the package's part
 * list.
 */
using System;

using NCommon;
using RalleRio;

namespace FenbeDor
{

    internal class NAFixedDocumentPart : NAXMLPart
    {


        public NAFixedDocumentPart(NAPackage pPackage,
                                   string   pName)
            : base(pPackage, pName, Part.Type.FixedDocument)
        {

        }

        ~NAFixedDocumentPart()
        {
        }

        /// <summary>
        /// Tests only the name, never the content: it needs at least eleven characters and a final
        /// ".fdoc". For example, "Doc/1.fdoc" is ten characters long and is rejected.
        /// </summary>
        public bool isFixedDocument(string pFilename)
        {
            NStringAdapter p = new NStringAdapter(pFilename);
            if (p.length() < 11)
                return false;
            if (p.substr(p.length() - 5, 5).mString != ".fdoc")
                return false;
            return true;
        }

        /// <summary>
        /// Builds a part bound to pPackage under pName; the null test after the constructor throws
        /// ERR_OUT_OF_MEMORY.
        /// </summary>
        public static NAFixedDocumentPart factory(NAPackage pPackage,
                                                  string pName)
        {
            NAFixedDocumentPart lFixedDocumentPart = new NAFixedDocumentPart(pPackage, pName);
            if (lFixedDocumentPart == null)
                throw new Exception("ERR_OUT_OF_MEMORY");
            return lFixedDocumentPart;


        }



        /// <summary>
        /// After the base setup, registers every page the document lists with the package and
        /// stamps each one with this document's package ID.
        /// </summary>
        public override void initialize(uint pReaderID, 
                               NCommon.EncodingType pSourceEncoding,
                               NAPart.DataSourceType pDataSource)
        {
            base.initialize(pReaderID, pSourceEncoding, pDataSource);

            // The navigator below reads mXMLDoc, so the data must sit in memory before the walk
            // starts.
            copyDataToMemory();

            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);

            // With no FixedDocument root, no pages are registered and nothing is reported.
            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                return;                
            }

            uint lPageCounter = 0;

            RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor;

            // toChild(0) fails on an empty root, and the do-while below needs a current child
            // before it starts.
            if (!lPageNavigator.toChild(0))
                return;
            do
            {
                if ((lPageNavigator.getName().getRaw() == "PageContent") && lPageNavigator.hasAttributeValue("Source"))
                {                    
                    // Source may be relative, so it is resolved against this part's name. For
                    // example, "Pages/1.fpage" under "/Documents/1/FixedDoc.fdoc" gives a name
                    // under that part's location.
                    NAName lPartName = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false);

                    // The source registers the part as a FixedPage and returns its ID; the cast
                    // assumes that ID belongs to an NAFixedPagePart.
                    ushort lPartID = mPackage.getSource().initializePart(lPartName, Part.Type.FixedPage);
                    (mPackage.getPart(lPartID) as NAFixedPagePart).setDocumentID(getPackageID());                    
                }
                lPageCounter++;
            }
            while (lPageNavigator.toSibling());            
        }

        /// <summary>
        /// Deletes every PageContent whose resolved Source matches the name of part pID. The page
        /// part itself stays in the package.
        /// </summary>
        public void removePageContent(ushort pID)
        {
            string lPartName = mPackage.getPart(pID).getName();
            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);

            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                return;
            }

            // getNumberOfChilds() is evaluated again on each pass, so a deletion changes the bound
            // for the rest of the loop.
            for (uint i = 0; i < lXMLNavigtor.getNumberOfChilds(); i++)
            {
                        RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor;
                        lPageNavigator.toChild(i);
                        if (lPageNavigator.getName().compare("PageContent") && lPageNavigator.hasAttributeValue("Source"))
                        {
                            NAName lTempContent = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false);
                            if (lTempContent.compare(lPartName))
                            {
                                lPageNavigator.deleteCurrent(false);
                            }
                        }
            }



        }


        /// <summary>
        /// Inserts a new PageContent at child index pLocation that points at part pID, and throws
        /// when the root is missing or the element or attribute cannot be created.
        /// </summary>
        public void addPageContent(ushort pID, uint pLocation)
        {
            NStringAdapter pPartName = new NStringAdapter();
            pPartName.initWithString(mPackage.getPart(pID).getName());

            // insertChild works on mXMLDoc, so the in-memory copy must exist before the XML is
            // changed.
            copyDataToMemory();

            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);

            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                // Error case
                throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
            }
            
            if (!lXMLNavigtor.insertChild("PageContent", pLocation, true))
            {
                throw new Exception("ERR_ACCESS_CANNOT_CREATE");
            }

            NStringAdapter lPageName = new NStringAdapter();
            // Source always gets an absolute form. For example, "Pages/3.fpage" becomes
            // "/Pages/3.fpage", while "/Pages/3.fpage" is used unchanged.
            if (pPartName.characterAt(0) != '/')
            {
                lPageName.initWithString("/");
                lPageName.appendString(pPartName.mString);
            }
            else
                lPageName = pPartName;

            if (!lXMLNavigtor.addAttribute("Source", lPageName.mString, false))
            { 
                throw new Exception("ERR_ACCESS_CANNOT_CREATE"); 
            }
        }

        /// <summary>
        /// Appends the part ID of each PageContent to pInfo in document order. Children that are
        /// not PageContent add nothing.
        /// </summary>
        public void writePageListTo(NAPackageInfo pInfo)
        { 
            if(mDataSource != DataSourceType.Memory){ 
                copyDataToMemory(); 
            } 
 
            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);

            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                return;
            }

            for (uint i = 0; i < lXMLNavigtor.getNumberOfChilds(); i++)
            {
                RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor;
                lPageNavigator.toChild(i);
                if (lPageNavigator.getName().compare("PageContent") && lPageNavigator.hasAttributeValue("Source"))
                {
                    NAName lTempContent = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false);
                    ushort lTempPageID;
                    // The result of searchInParts is ignored, so whatever it leaves in lTempPageID
                    // is added.
                    mPackage.searchInParts(lTempContent,out lTempPageID);
                    pInfo.addPage(lTempPageID);
                }
            }
        }

        /// <summary>
        /// Counts every child of FixedDocument, not only PageContent elements, and returns 0 when
        /// the root is missing. The other methods use the same count as their page range.
        /// </summary>
        public uint getNumberOfPages()
        {
            copyDataToMemory(); 

            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc); 

            if(!lXMLNavigtor.toChild("FixedDocument")){                         
                return 0; 
            } 
 
            return lXMLNavigtor.getNumberOfChilds(); 

        }

        /// <summary>
        /// Maps a zero-based child index to a page part ID. It throws ERR_INIT_PARSE_ERROR when the
        /// root is missing or that child is not a PageContent with a Source, and
        /// ERR_INTERNAL_OVERFLOW when the index is out of range. For example, with 3 children,
        /// pPage 3 throws.
        /// </summary>
        public ushort getPartIDForPage(uint pPage)
        {
            if (mDataSource != DataSourceType.Memory)
                copyDataToMemory();

            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);
            
            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                // Error case
                throw new Exception("ERR_INIT_PARSE_ERROR");
            }

            if (pPage >= lXMLNavigtor.getNumberOfChilds())
            {
                throw new Exception("ERR_INTERNAL_OVERFLOW");
            }

            lXMLNavigtor.toChild(pPage);

            if (lXMLNavigtor.getName().compare("PageContent") && lXMLNavigtor.hasAttributeValue("Source"))
            {
                NAName lTempContent = new NAName(mName, lXMLNavigtor.getAttributeValue("Source"), false);
                ushort lTempPageID;
                mPackage.searchInParts(lTempContent, out lTempPageID);
                return lTempPageID;
            }
            else
                throw new Exception("ERR_INIT_PARSE_ERROR");

        }

        /// <summary>
        /// Rewrites each Source to the normalized page name for document pDocNum and child index i.
        /// Only the attribute changes here; the page parts are not renamed.
        /// </summary>
        public void normalizeContent(NAOPTNormalize pOpt, uint pDocNum) {
            copyDataToMemory(); 
            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc); 
 
            if(!lXMLNavigtor.toChild("FixedDocument")){                         
                return; 
            } 

            for (uint i = 0; i < lXMLNavigtor.getNumberOfChilds();i++ )
            {
                RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor;
                lPageNavigator.toChild(i);
                if (lPageNavigator.getName().compare("PageContent") && lPageNavigator.hasAttributeValue("Source"))
                {
                    NAName lTempContent = new NAName(mName, lPageNavigator.getAttributeValue("Source"), true);
                    string lNormalizedPartName;
                    // The child index i is passed as the page number, so a non-PageContent child
                    // still uses up a number.
                    NAPackage.getNormalizedPartName(pOpt, lTempContent.getUTF8String(),
                                                           Part.Type.FixedPage,
                                                           pDocNum,
                                                           i,
                                                           out lNormalizedPartName,
                                                           Image.Format.unknown);
                    lPageNavigator.setAttributeValueString("Source", lNormalizedPartName, false);
                }
            }
        }

        /// <summary>
        /// Inverse of getPartIDForPage: it returns the child index whose Source resolves to the
        /// name of part pPageID, and throws ERR_ACCESS_UNKNOWN_PAGE when the root is missing, empty
        /// or has no match.
        /// </summary>
        public uint getPageNumberOf(ushort pPageID){            
            copyDataToMemory(); 

            string lTempContent = mPackage.getPart(pPageID).getName(); 
            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc); 
 
            if(!lXMLNavigtor.toChild("FixedDocument")){
                throw new Exception("ERR_ACCESS_UNKNOWN_PAGE"); 
            } 

            uint lPageCounter = 0; 
            RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor; 
 
            if(!lPageNavigator.toChild(0)) 
                throw new Exception("ERR_ACCESS_UNKNOWN_PAGE");

            do{ 
                if((lPageNavigator.getName().getRaw()=="PageContent") && lPageNavigator.hasAttributeValue("Source")){              
                    NAName foo = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false); 
                    if (foo.compare(lTempContent)) { 
                        return lPageCounter; 
                    } 
                } 
                // Counts every child, so the result lines up with the indices that
                // getPartIDForPage and getPage take.
                lPageCounter++; 
            } 
            while(lPageNavigator.toSibling());
            throw new Exception("ERR_ACCESS_UNKNOWN_PAGE"); 
        }

        /// <summary>
        /// Frees child index pPageNum by moving every page at or after it one number up. Each moved
        /// page is renamed, its relationship part is renamed, and its Source attribute is updated.
        /// </summary>
        public void makeSpaceForPage(uint pDocNum, uint pPageNum) {
            copyDataToMemory();
            RalleRio.XMLNavigator lXMLNavigtor = new RalleRio.XMLNavigator(mXMLDoc);

            if (!lXMLNavigtor.toChild("FixedDocument"))
            {
                // Error case
                throw new Exception("ERR_ACCESS_UNKNOWN_PAGE");
            }

            // On an empty root, getNumberOfChilds()-1 would wrap around the uint range, so the
            // method returns early.
            if(lXMLNavigtor.getNumberOfChilds() == 0){
                return;
            }

            // The loop walks from the last child down, so child i+1 already holds the name for i+2
            // before child i takes the name for i+1.
            for (uint i = lXMLNavigtor.getNumberOfChilds()-1; i >= pPageNum; i--)
            {
                RalleRio.XMLNavigator lPageNavigator = lXMLNavigtor;
                lPageNavigator.toChild(i);
                if (lPageNavigator.getName().compare("PageContent") && lPageNavigator.hasAttributeValue("Source"))
                {
                    NAName lTempContent = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false);
                    NAOPTNormalize opt = new NAOPTNormalize();
                    string lNormalizedPartName;
                    // The new name is the normalized name for the same document at index i+1,
                    // built with default normalize options.
                    NAFixedPagePart.getNormalizedName(opt, pDocNum, i + 1, out lNormalizedPartName);

                    string lNewRelName;
                    if (!NARelationshipBase.getRelationshipNameForPart(lNormalizedPartName, out lNewRelName)){
                        throw new Exception("ERR_INIT_CANNOT_CREATE_RELATIONSHIP_NAME");
                    }

                    ushort lInnerPageID;
                    if (!mPackage.searchInParts(lTempContent, out lInnerPageID))
                    {
                        throw new Exception("ERR_ACCESS_UNKNOWN_PAGE");
                    }
                    NAFixedPagePart lInnerPage = (NAFixedPagePart)mPackage.getPart(lInnerPageID);
                    ushort lRelID;
                    // A page with no relationship part gets only the part rename and the Source
                    // update.
                    bool lHasRel = lInnerPage.getRelationshipID(out lRelID);

                    NARelationship lRelationship = lHasRel ? (NARelationship)mPackage.getPart(lRelID) : null;


                    lInnerPage.rename(lNormalizedPartName);
                    if (lRelationship != null)
                        lRelationship.rename(lNewRelName);
                    lPageNavigator.setAttributeValueString("Source", lNormalizedPartName, false);                
                }
                // With a uint index and pPageNum 0, the condition i >= pPageNum is always true.
                // This break stops the loop before i wraps past zero.
                if(i == 0){
                    break;
                }
            }
        }

        /// <summary>
        /// Appends an empty FixedPage after the last page. It builds a part from fixed XML under
        /// the normalized name for the next page number, tags it with this document's ID, adds its
        /// PageContent at the end and reinitializes the package.
        /// </summary>
        public ushort createFixedPage() {
            uint lDocNum = mPackage.getFixedDocumentSequence().getDocumentNumberOf(getPackageID());
            uint lPageNum = getNumberOfPages();
            string newXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" xmlns:x=\"http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key\" xml:lang=\"en-us\"></FixedPage>";

            System.IO.MemoryStream str = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(str);

            NOutputStream lStream = new NOutputStream();
            lStream.setStream(bw);

            // The bytes NOutputStream writes for lPageNum + 1 and ".fpage" are then read back as
            // UTF-8 to form the name passed on for normalization.
            lStream.write(lPageNum + 1);
            lStream.write(".fpage");

            string lPageName = System.Text.Encoding.UTF8.GetString(str.ToArray());

            string lNormalizedName;
            NAOPTNormalize lOptNormal = new NAOPTNormalize();
            NAPackage.getNormalizedPartName(lOptNormal, lPageName, Part.Type.FixedPage, lDocNum, lPageNum, out lNormalizedName, Image.Format.unknown);

            ushort lNewPageID = mPackage.createNewXMLPart(Part.Type.FixedPage, lNormalizedName, newXml);
            (mPackage.getPart(lNewPageID) as NAFixedPagePart).setDocumentID(getPackageID());
            // The current page count is the insert index, so the new PageContent becomes the last
            // child.
            this.addPageContent(lNewPageID, lPageNum);
            mPackage.reInitialize();

            return lNewPageID;
        }


        /// <summary>
        /// Always throws ERR_GENERIC_ERROR. PDF output goes through exportToPDFWithBackend.
        /// </summary>
        public uint exportToPDF(byte[] pFileName, NAProgressReporter pReporter) {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Renders every page in order through a PDFPainter writing to pStream, closes the painter
        /// and then reports 100. It always returns 0.
        /// </summary>
        public uint exportToPDFWithBackend(NOutputStream pStream, NAProgressReporter pReporter, bool pDeflateStreams){

            PDF.PDFPainter lPainter = new PDF.PDFPainter(pStream, pDeflateStreams);
            NAXVisitorRendererWithBackend r = new NAXVisitorRendererWithBackend(lPainter, getPackage());

            uint lPageID = 0;
            uint lNumberOfPages = getNumberOfPages();

            for (lPageID = 0; lPageID < lNumberOfPages; lPageID++)
            {
                // The progress is taken before each page. For example, with 4 pages it reports 0,
                // 25, 50 and 75, then 100 after close. With 0 pages the loop does not run, so
                // nothing is divided by zero.
                pReporter.setProgress(lPageID * 100 / lNumberOfPages);
                NAFixedPagePart lCurrentPage = (NAFixedPagePart)getPackage().getPart(getPartIDForPage(lPageID));
                r.renderPage(lCurrentPage, false);
            }
            lPainter.close();
            pReporter.setProgress(100);
            return 0;
        }


        /// <summary>
        /// Always throws ERR_GENERIC_ERROR.
        /// </summary>
        public uint exportToPDF(byte[] pBuffer, 
                               uint pBufSize,
                               out uint pPDFSize,
                               NAProgressReporter pReporter) {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        
        /// <summary>
        /// The DocumentStructure part is found by part type across the whole package, not through
        /// this document's relationships. The method throws when that part or its root element is
        /// missing.
        /// </summary>
        public NAXDocumentStructure getDocumentStructure() {
            ushort lDocStructPartID;
            if (!mPackage.searchInParts(Part.Type.DocumentStructure, out lDocStructPartID)){
                throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
            }
            RalleRio.XMLNavigator lXML = ((NAXMLPart)mPackage.getPart(lDocStructPartID)).getXMLNavigator();
            if (!lXML.toChild("DocumentStructure")){
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            NAXDocumentStructure lNewRoot = new NAXDocumentStructure(lXML);
            return lNewRoot;
        }

        /// <summary>
        /// Runs the same lookup as getDocumentStructure but returns false where that method throws.
        /// </summary>
        public bool hasDocumentStructure(){
            ushort lDocStructPartID;
            if (!mPackage.searchInParts(Part.Type.DocumentStructure, out lDocStructPartID)){
                return false;
            }
            if (!((NAXMLPart)mPackage.getPart(lDocStructPartID)).getXMLNavigator().toChild("DocumentStructure")){
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the FixedDocument root of the in-memory XML, and throws ERR_OBJECT_PARSE_ERROR
        /// when the root is missing.
        /// </summary>
        public NAXFixedDocument getFixedDocument() {
            copyDataToMemory();
            RalleRio.XMLNavigator lXML = new RalleRio.XMLNavigator(mXMLDoc);
            if (!lXML.toChild("FixedDocument"))
            {
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            NAXFixedDocument fixed_doc = new NAXFixedDocument(lXML);
            return fixed_doc;
        }

        /// <summary>
        /// The page and object the link points to are handed back in pPageID and pObjectID.
        /// </summary>
        public bool resolveLink(string pString, ref ushort pPageID, ref uint pObjectID) {
            
            // This starting value is always overwritten by the package's resolveLink through its
            // out parameter.
            ushort lDoc = getPackageID();
            string lObjectName;
            // The package resolves the link to a document ID, a page part ID and a named object.
            // The page is then searched for that name.
            bool lFound = getPackage().resolveLink(pString, out lDoc, out pPageID, out lObjectName);
            if (lFound){
                NAFixedPagePart lPage = (NAFixedPagePart)getPackage().getPart(pPageID);
                NAXFixedPage lPageAnchor = lPage.getFixedPage();
                NAXVLinkSearch lSeacher = new NAXVLinkSearch(lObjectName);
                lPageAnchor.accept(lSeacher);
                // pObjectID, and pPageID above, are written even when the method goes on to return
                // false.
                pObjectID = lSeacher.getID();
                lFound = lSeacher.getFound();
            }
            if (!lFound){
                return false;
            }
            // A link that resolves into another document counts as not found here.
            if (lDoc != getPackageID()){
                return false;
            }
            return lFound;
        }



        public override void accept(NAPackageVisitor pVisitor) {
            pVisitor.visit(this);
        }


        /// <summary>
        /// Sends the visitor through the relationship part, then through each listed page in order,
        /// then through this part itself, and finally reports 100.
        /// </summary>
        public override void accept(NADocumentVisitor pVisitor)
        {
            ushort lRefID;
            // The relationships are visited before any page.
            if (getRelationshipID(out lRefID)){
                NARelationship lRel = (NARelationship)getPackage().getPart(lRefID);
                lRel.accept(pVisitor);
            }
            
            if (mDataSource != DataSourceType.Memory)
                copyDataToMemory();
            RalleRio.XMLNavigator lXML = new RalleRio.XMLNavigator(mXMLDoc);
            if (!lXML.toChild("FixedDocument")){
                return;
            }
            uint lChildCnt = lXML.getNumberOfChilds();
            for (uint i = 0; i < lChildCnt; i++)
            {
                RalleRio.XMLNavigator lPageNavigator = lXML;
                lPageNavigator.toChild(i);
                if (lPageNavigator.getName().compare("PageContent") && lPageNavigator.hasAttributeValue("Source"))
                {
                    NAName lTempContent = new NAName(mName, lPageNavigator.getAttributeValue("Source"), false);
                    ushort lTempPageID;
                    // A PageContent whose Source has no matching part stops the whole visit with
                    // ERR_ACCESS_PART_NOT_FOUND.
                    if (!mPackage.searchInParts(lTempContent, out lTempPageID)){
                        throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
                    }
                    NAFixedPagePart page = (NAFixedPagePart)getPackage().getPart(lTempPageID);
                    pVisitor.setCurrentPageNumber(i);
                    // The page number and progress come from the child index over all children.
                    // For example, with 5 children the pages report 0, 20, 40, 60 and 80.
                    pVisitor.setProgress((i * 100) / lChildCnt);
                    page.accept(pVisitor);
                }
            }
            pVisitor.visit(this);   
            pVisitor.setProgress(100);
        }


        public override void accept(NAPageVisitor pVisitor) {
            pVisitor.visit(this);
        }


        /// <summary>
        /// Resolves a child index with getPartIDForPage, so it throws in the same cases, and casts
        /// the result to a page part.
        /// </summary>
        public NAFixedPagePart getPage(uint pPosition)
        {
            ushort lPageID = getPartIDForPage(pPosition);
            NAFixedPagePart lPageObj = (NAFixedPagePart)getPackage().getPart(lPageID);
            return lPageObj;
        }
               

        /// <summary>
        /// Copies pSourcePart into this document at pPosition. An NAPageExtractVisitor set up with
        /// this package, this document's ID and number and the position is driven over the source
        /// part's package. After the package is reinitialized, the page now at pPosition is
        /// returned.
        /// </summary>
        public NAFixedPagePart insertPage(NAFixedPagePart pSourcePart, uint pPosition)
        {
            NProgressReporter rep = new NProgressReporter();
            NAPageExtractVisitor lPageVisitor = new NAPageExtractVisitor(rep, 
                                                                         getPackage(), 
                                                                         getPackageID(), 
                                                                         getPackage().getFixedDocumentSequence().getDocumentNumberOf(getPackageID()), 
                                                                         pPosition);
            pSourcePart.getPackage().accept(lPageVisitor, pSourcePart.getPackageID());
            getPackage().reInitialize();
            return getPage(pPosition);
        }

    }
}
