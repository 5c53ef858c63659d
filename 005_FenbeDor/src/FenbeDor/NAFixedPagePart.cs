/*
 * Wraps one XPS FixedPage part and provides selection, hit testing, text search and replace,
 * object removal and movement, part-name normalization, notes and page merging over its XML tree.
 * Most editing methods call copyDataToMemory, then walk mXMLDoc with fresh XMLNavigator instances
 * or run visitors over the root from getFixedPage; navigator IDs name objects between calls.
 * Shared page state sits in mSelectionBase (selection and bounding boxes), the cached page size
 * and the link cache. Relationship, image, font and story-fragment parts are reached by ID through
 * the owning package, and pixel overloads scale by page Width and Height before delegating.
 */
namespace FenbeDor
{
    using NCommon;
    using RalleRio;
    using DravoTiaObjects;

    using System;
    using System.IO;

    /// <summary>
    /// Part subclass for a single page; mDocID, set through setDocumentID, is the package ID of the
    /// fixed document part that copyPageOnTop uses to find this page's page and document numbers.
    /// </summary>
    class NAFixedPagePart : NAXMLPart
    {
        /// <summary>
        /// Passes Part.Type.FixedPage to the base part, so the type is the same for every instance
        /// whatever pName says.
        /// </summary>
        public NAFixedPagePart(NAPackage pPackage, string pName)
            : base(pPackage, pName, Part.Type.FixedPage)
        { }

        ~NAFixedPagePart()
        { }

        /// <summary>
        /// Decides from the name alone, without opening any part: the name must be at least 11
        /// characters and end exactly in ".fpage". For "Pages/1.fpage" (13 characters) the result
        /// is true, while "a.fpage" (7 characters) is rejected by the length test even though it
        /// carries the suffix, and "Pages/1.FPAGE" fails the suffix test.
        /// </summary>
        public static bool isFixedPage(string pFilename)
        {
            NStringAdapter lFilename = new NStringAdapter(pFilename);
            // Short names are rejected before the suffix is read, which also keeps the substr
            // start below from going negative.
            if (lFilename.length() < 11)
            {
                return false;
            }

            // Six is the length of ".fpage"; only the final six characters are compared, by plain
            // string inequality, so a differently cased extension does not match.
            if (lFilename.substr(lFilename.length() - 6, 6).mString != ".fpage")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The ID is stored as given and not checked against the package; copyPageOnTop later casts
        /// the part with this ID to NAFixedDocumentPart.
        /// </summary>
        public void setDocumentID(ushort pDocID)
        {
            mDocID = pDocID;
        }

        public ushort getDocumentID()
        {
            return mDocID;
        }

        /// <summary>
        /// Static creation helper taking the same arguments as the constructor.
        /// </summary>
        public static NAFixedPagePart factory(NAPackage pPackage, string pName)
        {
            NAFixedPagePart lPage = new NAFixedPagePart(pPackage, pName);
            if (lPage == null)
            {
                throw new System.Exception("ERR_OUT_OF_MEMORY");
            }
            return lPage;
        }

        /// <summary>
        /// Counterpart of freeMemoryFromImages: both resolve this page's relationship part, ask it
        /// for the IDs of the image parts it lists and make one call on each image part; here each
        /// image gets addCountForFreeing. A page without a relationship part returns at once and
        /// leaves every image untouched.
        /// </summary>
        public void keepCountForFreeingImages()
        {
            ushort lRelationshipId;
            if (!this.getRelationshipID(out lRelationshipId))
            {
                return;
            }

            // The relationship part is cast to NARelationship and each ID from getImages to
            // NAImagePart below, so these IDs must name parts of those kinds or the cast throws
            // InvalidCastException.
            NARelationship lRelationship = (NARelationship)this.getPackage().getPart(lRelationshipId);
            NCommon.NVector<ushort> lImageParts = new NCommon.NVector<ushort>();
            lRelationship.getImages(lImageParts);

            for (uint i = 0; i < lImageParts.count(); i++)
            {
                NAImagePart lImagePart = (NAImagePart)this.getPackage().getPart(lImageParts.atIndex(i));
                lImagePart.addCountForFreeing();
            }
        }

        /// <summary>
        /// Walks the same relationship-to-image path as keepCountForFreeingImages but calls
        /// freeMemory on each image part; a page without a relationship part is a no-op.
        /// </summary>
        public void freeMemoryFromImages()
        {
            ushort lRelationshipId;
            if (!this.getRelationshipID(out lRelationshipId))
            {
                return;
            }

            NARelationship lRelationship = (NARelationship)this.getPackage().getPart(lRelationshipId);
            NCommon.NVector<ushort> lImageParts = new NCommon.NVector<ushort>();
            lRelationship.getImages(lImageParts);

            for (uint i = 0; i < lImageParts.count(); i++)
            {
                NAImagePart lImagePart = (NAImagePart)this.getPackage().getPart(lImageParts.atIndex(i));
                lImagePart.freeMemory();
            }
        }

        /// <summary>
        /// Returns mSelectionBase, the same selection state that deleteSelectedObjects,
        /// removeObject and the marquee methods update.
        /// </summary>
        public NASelectionBase getSelectionBase()
        {
            return mSelectionBase;
        }

        /// <summary>
        /// Builds a fresh selection holding the given Glyphs object and, when that object has a
        /// Name, the other named elements of the same story-fragment paragraph. Fragments and
        /// paragraphs are scanned from last to first; each paragraph's named-element references are
        /// collected, kept if the paragraph contains the glyph's name and discarded otherwise, and
        /// each kept reference is then resolved on the page with a link-search visitor and selected
        /// when found.
        /// </summary>
        public NASelectionBase getObjectsInParagraph(uint pObjectID)
        {
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            lNav.setCurrentID(pObjectID);
            NAXGlyphs lGlyphs = new NAXGlyphs(lNav);
            NASelectionBase lSelection = new NASelectionBase();
            // The starting object is selected before anything else, so the result holds at least
            // this ID even when no paragraph matches.
            lSelection.setSelection(pObjectID, true);

            // Without a Name attribute there is no reference to look for in the story fragments,
            // so only the object itself is returned.
            if (!lGlyphs.hasName())
            {
                return lSelection;
            }

            string lNameReference = lGlyphs.getName();

            NCommon.NVector<string> lNameRefs = new NVector<string>();

            // A page with no story-fragments relationship leaves lNameRefs empty, and the result
            // again holds just the starting object.
            if (this.hasStoryFragments())
            {
                NAXStoryFragments lSF = this.getStoryFragments();
                bool lSFFOUND = false;
                // Indices run from the last fragment down to zero; the int casts let the loop stop
                // at -1 instead of wrapping as an unsigned counter would.
                for (int j = (int)lSF.getNumStoryFragment() - 1; j >= 0; --j)
                {
                    NAXStoryFragment lInvSF = lSF.getStoryFragment((uint)j);
                    for (int k = (int)lInvSF.getNumParagraphStructure() - 1; k >= 0; --k)
                    {
                        NAXParagraph lPS = lInvSF.getParagraphStructure((uint)k);
                        for (int l = (int)lPS.getNumNamedElement() - 1; l >= 0; --l)
                        {
                            NAXNamedElement lNE = lPS.getNamedElement((uint)l);
                            // Every reference of the paragraph is gathered before the match is
                            // known, so the list holds the whole paragraph in reverse order,
                            // including the glyph's own name.
                            lNameRefs.push_back(lNE.getNameReference());
                            if (lNE.getNameReference() == lNameReference)
                            {
                                lSFFOUND = true;
                            }
                        }

                        // Once a paragraph has matched, both loops stop with its references kept;
                        // a non-matching paragraph's references are cleared so they do not carry
                        // into the result. If no paragraph matches, the last clear leaves the list
                        // empty.
                        if (lSFFOUND)
                        {
                            break;
                        }
                        else
                        {
                            lNameRefs.clear();
                        }
                    }

                    if (lSFFOUND)
                    {
                        break;
                    }
                }

            }

            // Each reference triggers a full visit of the page tree; a reference with no element
            // on the page is skipped, and the glyph's own name simply selects it again.
            for (int i = 0; i < lNameRefs.count(); i++)
            {
                NAXVLinkSearch lLinkVisitor = new NAXVLinkSearch(lNameRefs.atIndex(i));
                this.getFixedPage().accept(lLinkVisitor);
                uint lElemID = lLinkVisitor.getID();
                if (lLinkVisitor.getFound())
                {
                    lSelection.setSelection(lElemID, true);
                }
            }

            return lSelection;
        }

        /// <summary>
        /// Does nothing when the selection base already reports bounding boxes. Otherwise it reads
        /// the page size, checks it, allocates a zero-filled buffer of three bytes per pixel at one
        /// pixel per page unit, and passes that buffer with the full page rectangle to
        /// renderPageToImagePartial with anti-aliasing on and outline mode off.
        /// </summary>
        public void ensureBoundingBoxes()
        {
            if (!mSelectionBase.hasBoundingBoxes())
            {
                NCommon.doubleRect lPageRect = new NCommon.doubleRect();

                lPageRect.mTop = 0;
                lPageRect.mLeft = 0;

                this.getPageSize(out lPageRect.mRight, out lPageRect.mBottom);

                // Extents that are NaN, negative or too large for uint after rounding are rejected
                // here, before the casts below.
                if (!isValidPageExtent(lPageRect.mRight) || !isValidPageExtent(lPageRect.mBottom))
                {
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }

                // Adding 0.5 before the truncating cast rounds to the nearest whole unit: a Width
                // of 816.4 gives 816 and 816.6 gives 817.
                uint lWidth = (uint)(lPageRect.mRight + 0.5);
                uint lHeight = (uint)(lPageRect.mBottom + 0.5);

                // Keeps width times height times three within int.MaxValue by dividing instead of
                // multiplying first. For an 816 by 1056 page, (int.MaxValue / 3) / 816 is 877240,
                // far above 1056, so 2585088 bytes are allocated; a zero width skips the test and
                // yields an empty buffer.
                if (lWidth != 0 && lHeight > (uint)(int.MaxValue / 3) / lWidth)
                {
                    throw new System.Exception("ERR_OUT_OF_MEMORY");
                }

                uint lDataSize = lWidth * lHeight * 3;
                byte[] lImageData = new byte[lDataSize];

                if (lImageData == null)
                {
                    throw new System.Exception("ERR_OUT_OF_MEMORY");
                }

                for (int i = 0; i < lDataSize; i++)
                {
                    lImageData[i] = 0;
                }

                this.renderPageToImagePartial(lImageData, lWidth, lHeight, lPageRect, true, false);
            }
        }

        /// <summary>
        /// NaN and negative values fail, and the rounded value must stay below uint.MaxValue, which
        /// also rejects infinity; 0 passes, -1 fails and 4.3e9 fails.
        /// </summary>
        private static bool isValidPageExtent(double pExtent)
        {
            return !double.IsNaN(pExtent) && pExtent >= 0 && pExtent + 0.5 < uint.MaxValue;
        }

        public void ensureBoundingBoxesPDF()
        {
             throw new System.Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Writes a closed four-corner path into a new Path of the canvas and fills it with pColor.
        /// The data starts at (pX,pY) and runs along the right and bottom edges: for pX=10, pY=20,
        /// pWidth=30, pHeight=5 it visits (10,20), (40,20), (40,25) and (10,25) before the closing
        /// z. Negative sizes are not checked and simply flip the corners.
        /// </summary>
        public static void draw_rectangle(NAXCanvas pCanvas, double pX, double pY, double pWidth, double pHeight, string pColor)
        {
            NAXPath lPath = pCanvas.createPath(0);
            lPath.intialize();

            string lFillColor = pColor;

            lPath.setFill(lFillColor);

            MemoryStream lMemStream = new MemoryStream();
            BinaryWriter lBinStreamWriter = new BinaryWriter(lMemStream);
            NOutputStream lStream = new NOutputStream();
            lStream.setStream(lBinStreamWriter);

            // The move command sets the start corner, each following L adds one corner, and the
            // final z closes back to the start, so only four points are written.
            lStream.write("M ");
            lStream.write(pX);
            lStream.write(",");
            lStream.write(pY);
            lStream.write(" ");

            lStream.write("L ");
            lStream.write(pX + pWidth);
            lStream.write(",");
            lStream.write(pY);
            lStream.write(" ");


            lStream.write("L ");
            lStream.write(pX + pWidth);
            lStream.write(",");
            lStream.write(pY + pHeight);
            lStream.write(" ");


            lStream.write("L ");
            lStream.write(pX);
            lStream.write(",");
            lStream.write(pY + pHeight);
            lStream.write(" ");

            lStream.write("z");

            // The stream bytes are decoded as UTF-8 to get the path-data string, with numbers in
            // whatever form NOutputStream.write produces.
            String lData = System.Text.Encoding.UTF8.GetString(lMemStream.ToArray());

            lPath.setData(lData);
        }

        /* Delete Object functions implementation */
        public void deleteSelectedObjects()
        {
            // The selected IDs are read once up front; removeObject clears each object's flag as
            // it goes and the whole selection is cleared at the end.
            NCommon.NVector<uint> lObjects = this.getSelectionBase().getSelectedObjects();

            /* Important record a new checkpoint to allow undo and redo functionality */
            if (lObjects.count() > 0)
            {
                // An empty selection records no checkpoint, so a delete with nothing selected
                // leaves the undo history unchanged.
                this.checkpoint();
            }

            /* remove objects from back to front to keep document structure order */
            for (int i = lObjects.count(); i > 0; i--)
            {
                // The loop counts from count down to 1 and uses i - 1, so every stored index from
                // the last down to 0 is visited once.
                this.removeObject(lObjects.atIndex(i - 1));
            }

            this.getSelectionBase().clearSelection();    //clear the selection
        }

        /// <summary>
        /// Clears the object's selection flag first, so the selection base keeps no flag for an ID
        /// whose node is about to go, then deletes the node through a navigator positioned on it.
        /// No checkpoint is recorded here; deleteSelectedObjects does that.
        /// </summary>
        public void removeObject(uint pObjectID)
        {
            this.getSelectionBase().setSelection(pObjectID, false);  //clear selection state of object 

            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            lNav.setCurrentID(pObjectID);
            lNav.deleteCurrent(false);
        }

        /// <summary>
        /// Rewrites part references inside the page to the names produced by
        /// NAPackage.getNormalizedPartName: ImageBrush ImageSource, Glyphs FontUri,
        /// ResourceDictionary Source, and the profile URI inside ContextColor fills of Path
        /// elements. The first three are resolved against this part's name through NAName before
        /// being passed with pDocNum and pPageNum to the package's naming rule. Each scan uses its
        /// own fresh navigator, so it starts from the top of the tree rather than where the
        /// previous scan stopped.
        /// </summary>
        public void normalizeContent(NAOPTNormalize pOpt, uint pDocNum, uint pPageNum)
        {
            // Loads the part's XML before navigators are built over mXMLDoc; most methods that
            // read or change the tree open with the same call.
            this.copyDataToMemory();

            /* Image URIs */
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);

            // Each ImageBrush with an ImageSource is rewritten in place as an image part name;
            // brushes without one are skipped.
            while (lNav.toNextChildWithName("ImageBrush"))
            {
                RalleRio.XMLNavigator lContentNav = lNav;
                if (lContentNav.hasAttributeValue("ImageSource"))
                {
                    NAName lImagePartName = new NAName(mName, lContentNav.getAttributeValue("ImageSource"), true);

                    string lNewImgPartName;
                    NAPackage.getNormalizedPartName(pOpt, lImagePartName.getUTF8String(), Part.Type.Image, pDocNum,
                            pPageNum, out lNewImgPartName);

                    lContentNav.setAttributeValueString("ImageSource", lNewImgPartName);
                }
            }

            /* Font URIs*/
            RalleRio.XMLNavigator lNav2 = new RalleRio.XMLNavigator(mXMLDoc);
            while (lNav2.toNextChildWithName("Glyphs"))
            {
                RalleRio.XMLNavigator lContentNav = lNav2;
                if (lContentNav.hasAttributeValue("FontUri"))
                {
                    NAName lFontPartName = new NAName(mName, lContentNav.getAttributeValue("FontUri"), true);
                    string lFontPartNameString = lFontPartName.getUTF8String();

                    string lNewFontPartName;

                    // Unlike the other scans, the font part type comes from the package's own
                    // record for the resolved name rather than a fixed type.
                    NAPackage.getNormalizedPartName(pOpt, lFontPartNameString,
                                             getPackage().getPartType(lFontPartNameString), pDocNum, pPageNum, out lNewFontPartName);

                    lContentNav.setAttributeValueString("FontUri", lNewFontPartName);
                }
            }

            /* Resource Dictionary URIs */
            RalleRio.XMLNavigator lNav3 = new RalleRio.XMLNavigator(mXMLDoc);
            // ResourceDictionary Source attributes are normalized as Part.Type.ResourceDictionary.
            while (lNav3.toNextChildWithName("ResourceDictionary"))
            {
                RalleRio.XMLNavigator lContentNav = lNav3;
                if (lContentNav.hasAttributeValue("Source"))
                {
                    NAName lSourcePartName = new NAName(mName, lContentNav.getAttributeValue("Source"), true);

                    string lNewSourcePartName;
                    NAPackage.getNormalizedPartName(pOpt, lSourcePartName.getUTF8String(), Part.Type.ResourceDictionary,
                                                pDocNum, pPageNum, out lNewSourcePartName);

                    lContentNav.setAttributeValueString("Source", lNewSourcePartName);
                }
            }

            /* Resource Color Context */
            RalleRio.XMLNavigator lNavColCon = new RalleRio.XMLNavigator(mXMLDoc);
            while (lNavColCon.toNextChildWithName("Path"))
            {
                RalleRio.XMLNavigator lContentNav = lNavColCon;
                if (lContentNav.hasAttributeValue("Fill"))
                {
                    NCommon.NStringAdapter strAdap = new NCommon.NStringAdapter(lNavColCon.getAttributeValue("Fill").getDecoded());
                    // Only fills that begin with "ContextColor" at position 0 are changed; other
                    // fill values are left alone.
                    if (strAdap.find("ContextColor") == 0)
                    {
                        // Offset 13 skips the 12 characters of "ContextColor" and the one
                        // character after them, and the cut at the first space keeps only the
                        // profile URI. For a Fill of "ContextColor /p.icc 1.0,0.5,0.5,0.5" this
                        // gives "/p.icc", which is then replaced in the full string by the
                        // normalized name and written back.
                        NCommon.NStringAdapter iccAdap = strAdap.substr(13, strAdap.length() - 13);
                        int iE = iccAdap.find(" ");
                        iccAdap = iccAdap.substr(0, iE);
                        string newURI;
                        // This URI is passed as written, without the NAName resolution against
                        // mName used for the other references.
                        NAPackage.getNormalizedPartName(pOpt, iccAdap.mString, Part.Type.ColorProfile, pDocNum,
                                                pPageNum, out newURI);
                        strAdap.replace(iccAdap.mString, newURI);
                        lNavColCon.setAttributeValueString("Fill", strAdap.mString);

                    }
                }
            }
        }

        /// <summary>
        /// Clears the Indices attribute of every Glyphs element whose FontUri, resolved against
        /// this part's name, compares equal to pFontURI. Glyphs lacking either attribute are
        /// skipped, and Indices is set to an empty string rather than removed.
        /// </summary>
        public void stripIndicesForFontURI(string pFontURI)
        {
            this.copyDataToMemory();
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);

            while (lNav.toNextChildWithName("Glyphs"))
            {
                RalleRio.XMLNavigator lContentNav = lNav;
                if (lContentNav.hasAttributeValue("FontUri") && lContentNav.hasAttributeValue("Indices"))
                {
                    NAName lFontPartName = new NAName(mName, lContentNav.getAttributeValue("FontUri"), true);

                    if (lFontPartName.compare(pFontURI))
                    {
                        lContentNav.setAttributeValueString("Indices", "");
                    }
                }
            }

        }

        /* Replaces the text identified by its ID with pReplaceString */
        public bool replace(uint pTextID, string pSearchString, string pReplaceString, NAHSearchResultsReporter pReporter,
                            ref uint pReplaced, NCommon.NMap<ushort, uint> pSkipped, bool pDryRun, bool pForceReplace)
        {
            // Works on the one element at pTextID and returns true when its UnicodeString matched,
            // even if the match was then skipped or only a dry run; the reporter, the counter
            // pReplaced and the per-font counts in pSkipped carry the rest of the outcome. With
            // pDryRun set, matches are found, skips are counted and the reporter is called, but
            // the XML is not changed and pReplaced stays as it was.
            this.copyDataToMemory();
            bool lHasFoundSomething = false;

            // the search string may contain encodable chars
            NStringAdapter lSearchStringEncoded = new NStringAdapter();
            // The search text is entity-encoded so it can be compared with, and spliced into, the
            // encoded attribute value.
            NStringAdapter.encodeEntities(pSearchString, out lSearchStringEncoded.mString);

            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            lNav.setCurrentID(pTextID);

            // An element without UnicodeString returns false with no side effects.
            if (lNav.hasAttributeValue("UnicodeString"))
            {
                uint lStrPos;
                // An empty search string matches any element that has a UnicodeString, so the
                // whole attribute becomes the target.
                if (pSearchString == "" || lNav.getAttributeValue("UnicodeString").contains(lSearchStringEncoded.mString, out lStrPos, false))
                {
                    lHasFoundSomething = true;

                    // The decoded old text is kept for the reporter, which sees the characters as
                    // displayed rather than entity escapes.
                    string lOldUcStr = lNav.getAttributeValue("UnicodeString").getDecoded();  // search string with chars as displayed
                    if (pSearchString == "")
                    {
                        lSearchStringEncoded.mString = lOldUcStr;
                    }

                    /* we have found something. Let's see what we can do about it */
                    NCommon.NStringAdapter lNewUcStr = new NStringAdapter();

                    bool lSkip = false;
                    // An empty replacement string changes nothing: the match is only reported,
                    // with the skip flag false and an empty new string.
                    if (pReplaceString != "")
                    {
                        NAName lFontURIName = new NAName(this.mName, lNav.getAttributeValue("FontUri"), false);
                        ushort lFontPackageId;
                        // The FontUri must resolve to a part in the package; otherwise the call
                        // throws, even on a dry run.
                        if (!this.getPackage().searchInParts(lFontURIName, out lFontPackageId))
                        {
                            throw new System.Exception("ERR_ACCESS_PART_NOT_FOUND");
                        }
                        NAFontPart lFontPart = (NAFontPart)this.getPackage().getPart(lFontPackageId);

                        // Unless forced, a replacement the font has no glyphs for is skipped;
                        // searchAndReplace always passes false for pForceReplace.
                        if (!pForceReplace && !lFontPart.hasGlyphsFor(pReplaceString))
                        {
                            lSkip = true;
                            // pSkipped counts skipped matches per font package ID, and
                            // setValueForKey takes the value first and the key second. The first
                            // skip for a font stores 0 and then raises it to 1; a third skip for
                            // the same font leaves 3.
                            if (!pSkipped.find(lFontPart.getPackageID()).mHasValue)
                            {
                                pSkipped.setValueForKey(0, lFontPart.getPackageID());
                            }

                            pSkipped.setValueForKey(pSkipped.getValueForKey(lFontPart.getPackageID()) + 1,
                                                        lFontPart.getPackageID());
                        }
                        else if (!pDryRun)
                        {
                            // build new unicode string
                            NStringAdapter lGlyphIdsAdapter = new NStringAdapter();
                            // The replacement is entity-encoded like the search string so it can
                            // be spliced into the raw attribute value.
                            NStringAdapter.encodeEntities(pReplaceString, out lGlyphIdsAdapter.mString);


                            NStringAdapter lNewUcAdapter = new NStringAdapter();
                            // Splicing works on the raw value rather than the decoded one, so
                            // encoded entities elsewhere in the text stay as they are.
                            lNewUcAdapter.initWithString(lNav.getAttributeValue("UnicodeString").getRaw());

                            // Both sides are lower-cased before finding, so matching ignores case
                            // while unmatched text keeps its casing. For raw "Foo and foo", search
                            // "foo" and replacement "bar", the match at 0 gives "bar and foo", the
                            // search resumes at 3 and finds 8, giving "bar and bar" and adding 2
                            // to pReplaced.
                            int lIndex = lNewUcAdapter.toLowerCase().find(lSearchStringEncoded.toLowerCase().mString);
                            while (lIndex != lNewUcAdapter.npos())
                            {
                                // The new value is the text before lIndex, the encoded
                                // replacement, and the text after the matched length.
                                lNewUcAdapter.initWithString(lNewUcAdapter.substr(0, lIndex).mString + lGlyphIdsAdapter.mString +
                                                             lNewUcAdapter.substr(lIndex + lSearchStringEncoded.length(),
                                                                                  lNewUcAdapter.length() - lIndex - lSearchStringEncoded.length()).mString);



                                lNewUcStr = lNewUcAdapter;
                                // The search goes on after the inserted text, so a replacement that
                                // contains the search string is not matched again.
                                lIndex = lIndex + lGlyphIdsAdapter.length();
                                lIndex = lNewUcAdapter.toLowerCase().mString.IndexOf(lSearchStringEncoded.toLowerCase().mString, lIndex);

                                // pReplaced counts each single substitution and is passed by ref,
                                // so searchAndReplace accumulates one total across all elements of
                                // the page.
                                ++(pReplaced);
                            }

                            // The spliced text is the raw, already encoded attribute value.
                            lNav.setAttributeValueString("UnicodeString", lNewUcAdapter.mString, false);

                            // Any Indices value is emptied once the text changes, the same step
                            // stripIndicesForFontURI performs for a whole font.
                            if (lNav.hasAttributeValue("Indices"))
                            {
                                lNav.setAttributeValueString("Indices", "");
                            }
                        }
                    }

                    // The reporter is optional and is called once per matching element, skipped
                    // and dry-run matches included, with the old decoded text, the new raw text
                    // (empty unless a substitution happened) and the skip flag.
                    if (pReporter != null)
                    {
                        pReporter.report(lOldUcStr, lNewUcStr.mString, lSkip);
                    }
                }
            }

            // True whenever the element matched, whether or not it was changed.
            return lHasFoundSomething;
        }

        /* Replaces the text identified by its ID with pReplaceString and repositions the text */
        public void replaceWithAlignment(uint pTextID, string pReplaceString, uint pAlign)
        {
            // Builds an NAXVAligner from the text ID, the new string and pAlign, lets it visit the
            // page to compute the shift, then moves the text's entry in mSelectionBase by those
            // deltas.
            double lDeltaX = 0;
            double lDeltaY = 0;

            /* Compute positioning deltas */
            NAXVAligner lAligner = new NAXVAligner(this, pTextID, pReplaceString, pAlign);
            this.getFixedPage().accept(lAligner);
            lAligner.getDeltas(lDeltaX, lDeltaY);

            /* move text */
            this.mSelectionBase.moveObject(pTextID, lDeltaX, lDeltaY);
        }

        /* returns wheather the search string matched at all */
        public bool searchAndReplace(string pSearchString, string pReplaceString, NAHSearchResultsReporter pReporter,
                                        ref uint pReplaced, NCommon.NMap<ushort, uint> pSkipped, bool pDryRun)
        {
            // Runs replace on every Glyphs element of the page in document order, with
            // pForceReplace false, and returns true if any of them matched. The |= keeps the loop
            // going after the first match, so every element is processed.
            this.copyDataToMemory();

            bool lSearchedPhraseFound = false;

            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            while (lNav.toNextChildWithName("Glyphs"))
            {
                lSearchedPhraseFound |= replace(lNav.getCurrentID(), pSearchString, pReplaceString, pReporter,
                                                    ref pReplaced, pSkipped, pDryRun, false);
            }

            return lSearchedPhraseFound;
        }

        /* Add additional XPS content (as a buffer) to the page */
        public void addRawContent(string pBuffer)
        {
            // The buffer goes in as markup under the root FixedPage element; a tree without that
            // root throws before anything is added.
            copyDataToMemory();
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            if (!lNav.toChild("FixedPage"))
            {
                throw new System.Exception("ERR_INIT_PARSE_ERROR");
            }
            lNav.addChild(pBuffer, false, true);
        }

        /// <summary>
        /// Builds the base name from the one-based page number, pPageNum + 1, followed by ".fpage",
        /// then lets NAPackage.getNormalizedPartName turn it into the final FixedPage part name for
        /// pDocNum and pPageNum.
        /// </summary>
        public static void getNormalizedName(NAOPTNormalize pOpt, uint pDocNum, uint pPageNum, out string pNormalizedName)
        {
            MemoryStream lMemStream = new MemoryStream();
            BinaryWriter lBinStreamWriter = new BinaryWriter(lMemStream);
            NOutputStream lStream = new NOutputStream();
            lStream.setStream(lBinStreamWriter);

            lStream.write(pPageNum + 1);
            lStream.write(".fpage");

            string lData = System.Text.Encoding.UTF8.GetString(lMemStream.ToArray());

            NAPackage.getNormalizedPartName(pOpt, lData, Part.Type.FixedPage, pDocNum, pPageNum,
                                             out pNormalizedName);
        }

        /// <summary>
        /// Returns the ID of this page's relationship part, creating it when absent, so repeated
        /// calls give the same part. A new part is named by
        /// NARelationshipBase.getRelationshipNameForPart and starts with an empty Relationships
        /// root in the package relationships namespace.
        /// </summary>
        public ushort createRelationshipPart()
        {
            string lRelationshipPartName;
            NARelationshipBase.getRelationshipNameForPart(this.mName, out lRelationshipPartName);

            ushort lPackageID;
            if (mPackage.searchInParts(lRelationshipPartName, out lPackageID))
            {
                return lPackageID;
            }

            string lRelationshipString =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"></Relationships>";

            /* insert relationship into package*/
            return mPackage.createNewXMLPart(Part.Type.Relationship, lRelationshipPartName,
                                            lRelationshipString);
        }

        /// <summary>
        /// Follows this page's StoryFragments relationship to that part and wraps its root, which
        /// must be StoryFragments or the call throws. The relationship's presence is not checked
        /// here, so callers test hasStoryFragments first, as getObjectsInParagraph does.
        /// </summary>
        public NAXStoryFragments getStoryFragments()
        {
            ushort lSFPartID = getPartIDOfPartWithRelationshipToThisPartOfType(Relationship.Type.StoryFragments);
            RalleRio.XMLNavigator lNav = ((NAXMLPart)mPackage.getPart(lSFPartID)).getXMLNavigator();
            if (!lNav.toChild("StoryFragments"))
            {
                throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
            }
            NAXStoryFragments lSF = new NAXStoryFragments(lNav);
            return lSF;
        }


        /// <summary>
        /// True when a StoryFragments target is related to this page.
        /// </summary>
        public bool hasStoryFragments()
        {
            return hasPartIDOfPartWithRelationshipToThisPartOfType(Relationship.Type.StoryFragments);
        }

        /* This(FixedPage) Visitor accepts a FixedPageVisitor*/
        public override void accept(NAPackageVisitor pVisitor)
        {
            // Package visitors see only this page; its relationship part is not visited.
            pVisitor.visit(this);
        }

        /* This(FixedPage) Visitor accepts a DocumentVisitor*/
        public override void accept(NADocumentVisitor pVisitor)
        {
            // Document visitors visit this page's relationship part first, when one exists, and
            // the page second, so relationship handlers run before the page handler.
            ushort lRelationshipID;
            if (this.getRelationshipID(out lRelationshipID))
            {
                NARelationship lParentRelationship = (NARelationship)getPackage().getPart(lRelationshipID);
                lParentRelationship.accept(pVisitor);
            }
            pVisitor.visit(this);
        }
        /* This(FixedPage) Visitor accepts a PageVisitor*/
        public override void accept(NAPageVisitor pVisitor)
        {
            // Same order as the document-visitor overload: relationship part first when present,
            // then the page.
            ushort lRelationshipID;
            if (this.getRelationshipID(out lRelationshipID))
            {
                NARelationship lParentRelationship = (NARelationship)getPackage().getPart(lRelationshipID);
                lParentRelationship.accept(pVisitor);
            }
            pVisitor.visit(this);
        }


        /* returns the page size in XPS micro points*/
        public void getPageSize(out double pWidth, out double pHeight)
        {
            // Reads Width and Height as doubles from the root element on every call, so edits to
            // the tree are seen; a root other than FixedPage throws.
            this.copyDataToMemory();
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);

            if (!lNav.toChild("FixedPage"))
            {
                throw new System.Exception("ERR_OBJECT_PARSE_ERROR_ENUM");
            }

            pWidth = lNav.getAttributeValueAsDouble("Width");
            pHeight = lNav.getAttributeValueAsDouble("Height");
        }

        /// <summary>
        /// Returns what cachePageSize last stored; before the first cachePageSize both are 0, and
        /// later edits to Width or Height are not seen until it is called again.
        /// </summary>
        public void getCachedPageSize(out double pWidth, out double pHeight)
        {
            pWidth = mCachedWidth;
            pHeight = mCachedHeight;
        }

        public void cachePageSize()
        {
            getPageSize(out mCachedWidth, out mCachedHeight);
        }


        public uint renderPageToImage(Byte[] pBuffer, uint pImageWidth, uint pImageHeight,
                                       bool pAntiAliasing, bool pOutlineMode, bool pDirect)
        {
            throw new System.Exception("ERR_GENERIC_ERROR");
        }

        public uint renderPageToImagePartial(Byte[] pBuffer, uint pImageWidth, uint pImageHeight, doubleRect pXPSRect,
                                       bool pAntiAliasing, bool pOutlineMode)
        {
            throw new System.Exception("ERR_GENERIC_ERROR");
        }

        /// <summary>
        /// Decides whether a Path draws nothing visible. The fill counts as transparent only when a
        /// non-resource Fill attribute, or the first solid-color brush of the first path fill, has
        /// alpha 0; then the path is transparent when its stroke thickness or stroke alpha is 0. A
        /// path whose fill is opaque, absent or a resource reference is never reported transparent.
        /// </summary>
        public static bool isTransparentObject(NAXPath pPath)
        {
            // lA only ever changes to 0, so it works as a flag: one zero-alpha fill source is
            // enough even if the other is opaque.
            double lA = 1;
            if (pPath.hasFill())
            {
                string lFill = pPath.getFill();
                if (!NAXBase.isRscRef(lFill))
                {
                    NAXColorAdapter lColor = new NAXColorAdapter(lFill);
                    if (lColor.getA() == 0)
                    {
                        lA = lColor.getA();
                    }
                }
            }
            if (pPath.getNumPathFill() > 0)
            {
                NAXCP_Brush lBrushP = pPath.getPathFill(0);
                if (lBrushP.getNumSolidColorBrush() > 0)
                {
                    NAXSolidColorBrush lSCB = lBrushP.getSolidColorBrush(0);
                    if (lSCB.hasColor())
                    {
                        string lColor = lSCB.getColor();
                        NAXColorAdapter lColorA = new NAXColorAdapter(lColor);
                        if (lColorA.getA() == 0)
                        {
                            lA = lColorA.getA();
                        }
                    }
                }
            }
            if (lA == 0)
            {
                // Both stroke values default to 0, so a transparent-fill path with no stroke, or
                // with no StrokeThickness attribute, counts as transparent. For example, Fill with
                // alpha 0 and an opaque Stroke but no StrokeThickness leaves lTh at 0 and returns
                // true.
                double lAS = 0; double lTh = 0;
                if (pPath.hasStroke())
                {
                    string lStroke = pPath.getStroke();
                    if (!NAXBase.isRscRef(lStroke))
                    {
                        NAXColorAdapter lColor = new NAXColorAdapter(lStroke);
                        lAS = lColor.getA();
                    }
                }
                // Solid brushes of the first stroke brush element are read in order until one has
                // a non-zero alpha; resource references are skipped, and a value found here
                // replaces the one from the Stroke attribute.
                if (pPath.getNumPathStroke() != 0)
                {
                    NAXCP_Brush lBrushP = pPath.getPathStroke(0);
                    if (lBrushP.getNumSolidColorBrush() > 0)
                    {
                        for (uint i = 0; i < lBrushP.getNumSolidColorBrush(); ++i)
                        {
                            NAXSolidColorBrush lSCB = lBrushP.getSolidColorBrush(i);
                            string lColor = lSCB.getColor();
                            if (!NAXBase.isRscRef(lColor))
                            {
                                NAXColorAdapter lColorA = new NAXColorAdapter(lColor);
                                lAS = lColorA.getA();
                                if (lAS != 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                if (pPath.hasStrokeThickness())
                {
                    lTh = pPath.getStrokeThickness();
                }
                if (lTh == 0 || lAS == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Fill attribute wins when present; otherwise each fill brush's first solid-color
        /// brush is read in order and the scan stops at the first non-zero alpha. The text is
        /// transparent only when the last alpha read is 0; with no usable color, lA keeps its
        /// initial 1 and the glyphs count as visible.
        /// </summary>
        public static bool isTransparentObject(NAXGlyphs pGlyphs)
        {
            double lA = 1;
            if (pGlyphs.hasFill())
            {
                string lFill = pGlyphs.getFill();
                if (!NAXBase.isRscRef(lFill))
                {
                    NAXColorAdapter lColor = new NAXColorAdapter(lFill);
                    lA = lColor.getA();
                }
            }
            else
            {
                if (pGlyphs.getNumGlyphsFill() > 0)
                {
                    for (uint i = 0; i < pGlyphs.getNumGlyphsFill(); ++i)
                    {
                        NAXCP_Brush lBrushP = pGlyphs.getGlyphsFill(i);
                        if (lBrushP.getNumSolidColorBrush() > 0)
                        {
                            NAXSolidColorBrush lSCB = lBrushP.getSolidColorBrush(0);
                            if (lSCB.hasColor())
                            {
                                string lColor = lSCB.getColor();
                                if (!NAXBase.isRscRef(lColor))
                                {
                                    NAXColorAdapter lColorA = new NAXColorAdapter(lColor);
                                    lA = lColorA.getA();
                                    if (lA != 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return (lA == 0);
        }

        /// <summary>
        /// A canvas is transparent when each Canvas, Path and Glyphs child is transparent, checked
        /// recursively; other child kinds are ignored and the first visible child ends the scan. A
        /// canvas with no such children, an empty one included, counts as transparent.
        /// </summary>
        public static bool isTransparentObject(NAXCanvas pCanvas)
        {
            // i holds the child count, read once before the loop, and j is the index.
            for (uint i = pCanvas.getNumChilds(), j = 0; j < i; j++)
            {
                NAXBase lObj = pCanvas.getChild(j);
                switch (lObj.mType)
                {
                    case NXType.xCanvas:
                        {
                            NAXCanvas lCanvas = new NAXCanvas(lObj);
                            if (!isTransparentObject(lCanvas))
                            {
                                return false;
                            }
                            break;
                        }
                    case NXType.xPath:
                        {
                            NAXPath lPath = new NAXPath(lObj);
                            if (!isTransparentObject(lPath))
                            {
                                return false;
                            }
                            break;
                        }
                    case NXType.xGlyphs:
                        {
                            NAXGlyphs lGlyphs = new NAXGlyphs(lObj);
                            if (!isTransparentObject(lGlyphs))
                            {
                                return false;
                            }
                            break;
                        }
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up the element by ID and dispatches to the matching static overload; any element
        /// other than Canvas, Path or Glyphs returns false.
        /// </summary>
        public bool isTransparentObject(uint pId)
        {
            NXType lType = getObjectType(pId);
            NAXBase lObj = getObject(pId, lType);

            switch (lType)
            {
                case NXType.xCanvas:
                    {
                        NAXCanvas lCanvas = new NAXCanvas(lObj);
                        return isTransparentObject(lCanvas);
                    }
                case NXType.xPath:
                    {
                        NAXPath lPath = new NAXPath(lObj);
                        return isTransparentObject(lPath);
                    }
                case NXType.xGlyphs:
                    {
                        NAXGlyphs lGlyphs = new NAXGlyphs(lObj);
                        return isTransparentObject(lGlyphs);
                    }
            }
            return false;
        }

        /*Helper needed for removing redundant areas*/
        public bool isRectangularObject(uint pId)
        {
            // Tests whether a Path's data is one axis-aligned rectangle: a start point, three L
            // segments each keeping x or y of the previous corner, then either a fourth L back to
            // the start that ends the data, or a Z or z (after that optional L) with nothing
            // following. For M 0,0 L 10,0 L 10,5 L 0,5 z, the first L sets lX1 to 10, the second
            // sets lY1 to 5, the third reaches (lX0,lY1), and z ends the data: true.
            NXType lType = getObjectType(pId);
            NAXBase lObj = getObject(pId, lType);
            if (lType != NXType.xPath)
            {
                return false;
            }

            NAXPath lPath = new NAXPath(lObj);
            if (!lPath.hasData())
            {
                return false;
            }

            string lData = lPath.getData();
            NAXPathAdapter lPAdap = new NAXPathAdapter(lData);
            double lX0 = 0, lY0 = 0, lX1 = 0, lY1 = 0;
            double lTmpD;
            if (lPAdap.getID() == 70)
            {
                lPAdap.getValue(out lTmpD);//skip fill-rule
            }
            lPAdap.toNextSegment();
            // When the current segment has ID 77 its point becomes the start corner (lX0,lY0), and
            // lX1,lY1 begin there to track the opposite corner; otherwise the start stays at 0,0.
            if (lPAdap.getID() == 77)
            {
                lPAdap.getPoint(out lX0, out lY0);
                lX1 = lX0; lY1 = lY0;
            }

            lPAdap.toNextSegment();
            // Corners are compared with exact double equality, so any rounding difference makes
            // the path non-rectangular.
            for (uint i = 0; i < 3; ++i)
            {
                if (lPAdap.getID() == 76)// 'L'
                {
                    double lX, lY;
                    lPAdap.getPoint(out lX, out lY);
                    switch (i)
                    {
                        // The first edge must be vertical or horizontal from the start, and
                        // whichever coordinate changes is recorded in lX1 or lY1.
                        case 0:
                            {
                                if (lX == lX0)
                                {
                                    lY1 = lY;
                                    break;
                                }
                                else if (lY == lY0)
                                {
                                    lX1 = lX;
                                    break;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        // The second point must share x or y with the current opposite-corner
                        // estimate and updates the other coordinate.
                        case 1:
                            {
                                if (lX == lX1)
                                {
                                    lY1 = lY;
                                    break;
                                }
                                else if (lY == lY1)
                                {
                                    lX1 = lX;
                                    break;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        // The third point must be the remaining corner, either (lX1,lY0) or
                        // (lX0,lY1), depending on the direction the path was drawn.
                        case 2:
                            {
                                if ((lX == lX1 && lY == lY0) || (lX == lX0 && lY == lY1))
                                {
                                    break;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        default:
                            {
                                return false;
                            }
                    }
                }
                else
                {
                    return false;
                }
                lPAdap.toNextSegment();
            }
            // A fourth L must return exactly to the start; if it is the last segment, the
            // rectangle is complete without a close command.
            if (lPAdap.getID() == 76) // 'L'
            {
                double lX, lY;
                lPAdap.getPoint(out lX, out lY);
                if (lX != lX0 || lY != lY0)
                {
                    return false;
                }
                if (!lPAdap.toNextSegment())
                {
                    return true;
                }
            }
            // inc steps past the close command, and any segment after it makes the path
            // non-rectangular.
            if (lPAdap.getID() == 90 || lPAdap.getID() == 122)
            {
                // 'Z' 'z'
                lPAdap.inc();
                if (lPAdap.toNextSegment())
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public uint exportToSVG(Byte[] pFileName)
        {
            throw new System.Exception("ERR_GENERIC_ERROR");
        }

        /* HTML search specific Method */
        public uint findObjectAt(uint pXPos, uint pYPos, uint pWidth, uint pHeight)
        {
            // Scales a pixel position in a pWidth by pHeight image to page units and asks
            // mSelectionBase for the object there. With a page 816 wide and an image 408 pixels
            // wide, pXPos 100 becomes 200. The arithmetic is in double, so a zero pWidth or
            // pHeight gives an infinite or NaN coordinate rather than an exception.
            uint id = 0;
            double lPageWidth, lPageHeight;
            this.getPageSize(out lPageWidth, out lPageHeight);

            /* Compute transformation factor */
            NCommon.doublePoint lPosPoint = new NCommon.doublePoint(lPageWidth * pXPos / pWidth, lPageHeight * pYPos / pHeight);
            /* Get Object at position */
            id = mSelectionBase.findObjectAtPoint(lPosPoint);
            return id;
        }

        /* HTML search specific Method */
        public uint findObjectAt(uint pXPos, uint pYPos, uint pWidth, uint pHeight, uint pIndex)
        {
            // Same scaling as the overload above; pIndex is passed on to findObjectAtPoint.
            uint id = 0;
            double lPageWidth, lPageHeight;
            this.getPageSize(out lPageWidth, out lPageHeight);

            /* Compute transformation factor */
            NCommon.doublePoint lPosPoint = new NCommon.doublePoint(lPageWidth * pXPos / pWidth, lPageHeight * pYPos / pHeight);

            /* Get Object at position */
            id = mSelectionBase.findObjectAtPoint(lPosPoint, pIndex);

            return id;
        }

        /* Marquee swap method */
        public void selectMarquee(NCommon.doubleRect pRect, bool pSwap, bool pIntersect)
        {
            // Bounding boxes are built on demand before the marquee is tested against them; pSwap
            // selects swapMarquee, otherwise pIntersect goes to selectMarquee.
            this.ensureBoundingBoxes();

            if (pSwap)
            {
                mSelectionBase.swapMarquee(pRect);
            }
            else
            {
                mSelectionBase.selectMarquee(pRect, pIntersect);
            }
        }

        /* Marquee swap method taking pixel data*/
        public void selectMarquee(uint pLeft, uint pTop, uint pRight, uint pBottom, uint pWidth, uint pHeight,
                                    bool pSwap, bool pIntersect)
        {
            /* Compute transformation factor */
            double lPageWidth, lPageHeight;
            // Each rectangle edge is scaled from pixels to page units as in findObjectAt; unlike
            // the page-unit overload, this one does not call ensureBoundingBoxes first.
            this.getPageSize(out lPageWidth, out lPageHeight);

            NCommon.doubleRect lRect = new doubleRect(lPageWidth * pLeft / pWidth, lPageHeight * pTop / pHeight,
                                lPageWidth * pRight / pWidth, lPageHeight * pBottom / pHeight);

            if (pSwap)
            {
                mSelectionBase.swapMarquee(lRect);
            }
            else
            {
                mSelectionBase.selectMarquee(lRect, pIntersect);
            }
        }


        /* Select all objects on this page */
        public void selectAll()
        {
            // Boxes are built on demand before every object is selected.
            this.ensureBoundingBoxes();
            mSelectionBase.selectAll();
        }

        /* Move an object by pixel deltas */
        public void moveObject(uint pObjectID, double pDeltaX, double pDeltaY, uint pWidth, uint pHeight)
        {
            /* Compute transformation factor */
            double lPageWidth, lPageHeight;
            // Deltas are scaled by page size over pixel size: a 10-pixel drag on a 408-pixel-wide
            // image of an 816-wide page moves the object 20 units.
            this.getPageSize(out lPageWidth, out lPageHeight);

            /* move */
            this.moveObject(pObjectID, pDeltaX * lPageWidth / pWidth, pDeltaY * lPageHeight / pHeight);
        }

        /* Move an object*/
        public void moveObject(uint pObjectID, double pDeltaX, double pDeltaY)
        {
            // The mover visitor changes the element in the page tree, then mSelectionBase gets the
            // same deltas so its stored box stays aligned with the moved object.
            NAXVisitorMover lMover = new NAXVisitorMover(this, pObjectID, pDeltaX, pDeltaY);
            this.getFixedPage().accept(lMover);
            /* update selection state */
            mSelectionBase.moveObject(pObjectID, pDeltaX, pDeltaY);
        }

        public void selectTextMarquee(NCommon.doubleRect pRectangle)
        {
            // Builds boxes on demand, as selectMarquee does, then hands this page and the
            // rectangle to the selection base.
            this.ensureBoundingBoxes();
            mSelectionBase.selectTextMarquee(this, pRectangle);
        }

        /* Returns the corners pX1,pY1 .. pX4,pY4 of the requested text in XPS micro points
         * and its transformed text size in pTextSize */
        public void getTextProperties(uint pTextID, out double pX1, out double pY1, out double pX2, out double pY2,
                                        out double pX3, out double pY3, out double pX4, out double pY4, out double pTextSize)
        {
            // The search visitor is run over the page so that getMatrix can afterwards supply the
            // matrix recorded for pTextID.
            NAXVPageSearch lSearch = new NAXVPageSearch(this, "", 0, 0, false);
            this.getFixedPage().accept(lSearch);

            NAMatrix lMat = new NAMatrix();

            lSearch.getMatrix((uint)pTextID, lMat);
            // The matrix is inverted before the corners of lRect are transformed, in the order
            // top-left, top-right, bottom-right, bottom-left.
            lMat.invert();
            doubleRect lRect = new doubleRect();

            XMLNavigator lNav = new XMLNavigator(this.mXMLDoc);
            lNav.setCurrentID((uint)pTextID);

            NAXGlyphs lGlyphs = new NAXGlyphs(lNav);

            pX1 = lRect.mLeft;
            pY1 = lRect.mTop;
            lMat.transformPoint(ref pX1, ref pY1);

            pX2 = lRect.mRight;
            pY2 = lRect.mTop;
            lMat.transformPoint(ref pX2, ref pY2);

            pX3 = lRect.mRight;
            pY3 = lRect.mBottom;
            lMat.transformPoint(ref pX3, ref pY3);

            pX4 = lRect.mLeft;
            pY4 = lRect.mBottom;
            lMat.transformPoint(ref pX4, ref pY4);

            // The reported size is FontRenderingEmSize times the inverted matrix's M22 entry; a
            // size of 12 with M22 of 0.5 gives 6.
            pTextSize = lGlyphs.getFontRenderingEmSize();
            pTextSize = pTextSize * lMat.mM22;
        }

        public doubleRect getBoundingBox(uint pObjectID)
        {
            doubleRect lRect = new doubleRect();
            // The selection base writes its stored box for the object into a fresh rectangle,
            // which is returned.
            mSelectionBase.getBoundingBox(pObjectID, lRect);
            return lRect;
        }


        /* Retrieves the root node for the XLM tree in this page*/
        public NAXFixedPage getFixedPage()
        {
            // Loads the part data, then wraps the root FixedPage element; each call builds a new
            // wrapper over the same tree, and a different root throws.
            this.copyDataToMemory();
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(mXMLDoc);
            if (!lNav.toChild("FixedPage"))
            {
                throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
            }
            NAXFixedPage lFP = new NAXFixedPage(lNav);

            return lFP;
        }

        public NXType getObjectType(uint pID)
        {
            NXType lType = NXType.xUnknown;
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(getXMLDoc());
            lNav.setCurrentID(pID);
            // The type is decided by the element's raw name; any name other than Glyphs, Path or
            // Canvas gives xUnknown, which the transparency and rectangle tests answer with false.
            string lStr = lNav.getName().getRaw();
            if (lStr == "Glyphs")
                lType = NXType.xGlyphs;
            else if (lStr == "Path")
                lType = NXType.xPath;
            else if (lStr == "Canvas")
                lType = NXType.xCanvas;
            return lType;
        }

        public NAXBase getObject(uint pID, NXType pType)
        {
            // The wrapper is built for whatever type the caller passes, with no check against the
            // element's name, so callers pair it with getObjectType as isTransparentObject does.
            RalleRio.XMLNavigator lNav = new RalleRio.XMLNavigator(getXMLDoc());
            lNav.setCurrentID(pID);
            NAXBase lBase = new NAXBase(lNav, pType);
            return lBase;
        }

        public string getContent()
        {
            // A content-collector visitor walks the page tree and its gathered text is returned as
            // one string.
            NAVDocumentContentCollector lCollector = new NAVDocumentContentCollector();
            /* Collect content of page*/
            this.getFixedPage().accept(lCollector);
            return lCollector.getCollectedString();
        }

        /// <summary>
        /// Merges another page onto this one as a Canvas appended to this page and returns it.
        /// pInPage is copied into a temporary package; if the copy has a relationship part, its
        /// RequiredResource and RestrictedFont targets are copied into this package under
        /// normalized names and linked from this page, and the copy's references are renamed to
        /// match. The copy's resource entries then go into the canvas's resources, its Canvas, Path
        /// and Glyphs children into the canvas, and the package is re-initialized.
        /// </summary>
        public NAXCanvas copyPageOnTop(NAFixedPagePart pInPage)
        {
            /* create a new package xps with the outpage as the only element (as copy)*/
            NAPackage lPackage = NAPackage.createPackage(true, "");
            NAFixedDocumentPart lDoc = lPackage.getDocument(0);
            // Inserting pInPage as page 0 of the temporary package's first document produces the
            // copy that is renamed and moved below.
            NAFixedPagePart lCopyOutPage = lDoc.insertPage(pInPage, 0);

            // The new canvas is created on this page, after all its existing children.
            NAXFixedPage lCopyOutFixPage = getFixedPage();

            /* Add a canvas to the page to be returned*/
            NAXCanvas lPageCanvas = lCopyOutFixPage.createCanvas(lCopyOutFixPage.getNumChilds());

            /* create the new canvas node and initialize it with default settings*/
            lPageCanvas.intialize();

            // This page's page and document numbers come from mDocID and this part's package ID,
            // and feed the naming of copied resources.
            uint lPageNumber = ((NAFixedDocumentPart)mPackage.getPart(getDocumentID())).getPageNumberOf(getPackageID());
            uint lDocumentNumber = mPackage.getFixedDocumentSequence().getDocumentNumberOf(getDocumentID());

            /* search for the relationship part of the copied page */
            ushort lRelationshipID;
            if (lCopyOutPage.getRelationshipID(out lRelationshipID))
            {
                NARelationship lSourceRelationshipPart = (NARelationship)lCopyOutPage.getPackage().getPart(lRelationshipID);
                /* Search for the target relationship part*/
                ushort lTargetRelationshipID;
                // A relationship part is created for this page only when the copy has one, since
                // only then are resources linked.
                if (!this.getRelationshipID(out lTargetRelationshipID))
                {
                    lTargetRelationshipID = this.createRelationshipPart();
                }
                NARelationship lTargetRelationshipPart = (NARelationship)this.getPackage().getPart(lTargetRelationshipID);
                /* Obtain a list of all resources in relationsparts*/
                NCommon.NVector<ushort> lResourceRelationsVector = new NVector<ushort>();
                // Both relationship kinds go into one vector, and every gathered resource is
                // linked below as RequiredResource.
                lSourceRelationshipPart.getTargetRelationshipsOfType(Relationship.Type.RequiredResource, lResourceRelationsVector);
                lSourceRelationshipPart.getTargetRelationshipsOfType(Relationship.Type.RestrictedFont, lResourceRelationsVector);

                string lResource;
                NAOPTNormalize lOpt = new NAOPTNormalize();
                lOpt.setReferencePackage(mPackage);
                // The copy's ImageSource, FontUri, Source and ContextColor references are renamed
                // with options pointing at this package, so they match the names under which the
                // resources are copied next.
                lCopyOutPage.normalizeContent(lOpt, lPageNumber, lDocumentNumber);

                for (uint i = 0; i < lResourceRelationsVector.count(); i++)
                {
                    NAPart lReferencedResource = lCopyOutPage.getPackage().getPart(lResourceRelationsVector.atIndex(i));
                    NAPackage.getNormalizedPartName(lOpt, lReferencedResource.getName(), lReferencedResource.getType(), lPageNumber,
                                                       lDocumentNumber, out lResource);
                    // The value returned by addCopyOf is used as the new part's package ID in the
                    // relationship added next.
                    uint lOutNumpages = this.mPackage.addCopyOf(lReferencedResource, lResource, false);
                    lTargetRelationshipPart.addTargetRelationship((ushort)lOutNumpages, Relationship.Type.RequiredResource);
                }
            }

            // The copy's root children are walked once, with i holding the child count read before
            // the loop.
            NAXFixedPage lXpsRef99 = lCopyOutPage.getFixedPage();
            for (uint i = lXpsRef99.getNumChilds(), j = 0; j < i; j++)
            {
                NAXBase lBase = lXpsRef99.getChild(j);
                // Resource blocks are merged into one resources element of the canvas, created on
                // first need, by inserting each entry separately.
                if (lBase.mType == NXType.xCP_Resources)
                {
                    if (lPageCanvas.getNumCanvasResources() == 0)
                    {
                        lPageCanvas.createCanvasResources(0);
                    }
                    NAXCP_Resources lResource = lPageCanvas.getCanvasResources(0);
                    NAXCP_Resources lResourcesCP = new NAXCP_Resources(lBase);
                    for (uint iCR = lResourcesCP.getNumChilds(), jCR = 0; jCR < iCR; ++jCR)
                    {
                        NAXBase lCR = lResourcesCP.getChild(jCR);
                        lResource.mNav.insertAsChild(lCR.mNav);
                    }
                }
                // Only drawable children are moved; other children of the copy's root, apart from
                // resources, are left out.
                if (lBase.mType == NXType.xCanvas || lBase.mType == NXType.xPath || lBase.mType == NXType.xGlyphs)
                    lPageCanvas.mNav.insertAsChild(lBase.mNav);

            }
            // The package is re-initialized after the tree changes and before the canvas is
            // returned.
            this.mPackage.reInitialize();
            return lPageCanvas;
        }

        /// <summary>
        /// Only the last Canvas child of the page root is examined, and it counts as the markup
        /// canvas only when its Name is exactly "nixpsmarkup", so a markup canvas followed by
        /// another canvas is not found. With pCreate, a new named canvas is appended after all
        /// children and returned; false means none was found and none was created, and pCanvas is
        /// then unchanged.
        /// </summary>
        public bool getMarkUpCanvas(ref NAXBase pCanvas/*must be a NAXBase, not a NAXCanvas*/, bool pCreate)
        {
            NAXFixedPage lFixedPage = getFixedPage();
            uint lPos = 0;
            uint lIter = lFixedPage.getNumCanvas();
            if (lIter > 0)
            {
                lPos = lIter - 1;
                NAXCanvas lLastPageCanvas = lFixedPage.getCanvas(lPos);

                if (lLastPageCanvas.hasName())
                {
                    if (lLastPageCanvas.getName() == "nixpsmarkup")
                    {
                        pCanvas = lLastPageCanvas;
                        return true;
                    }
                }
            }

            //If desired, create a new one
            if (pCreate)
            {
                // The created canvas goes after all children, so a later search finds it as the
                // last canvas unless another canvas is added behind it.
                NAXCanvas lPageCanvas = lFixedPage.createCanvas(lFixedPage.getNumChilds());
                lPageCanvas.intialize();
                string lName = "nixpsmarkup";
                lPageCanvas.setName(lName);

                pCanvas = lPageCanvas;

                return true;
            }
            return false;
        }


        /// <summary>
        /// Stores the object's current navigator ID under lLink in mLinkCache, for getCacheLink to
        /// return later.
        /// </summary>
        public void setCacheLink(string lLink, NAXBase pObject)
        {
            mLinkCache.setValueForKey(pObject.mNav.getCurrentID(), lLink);
        }



        /* returns the number of notes embedded as absolute objects with the 
         * note:markup tree structure. Empty if no such structure is present in
         * the FixedPage object tree (returns 0) */
        public uint getNumberOfNotes()
        {
            // lBase starts as the page root because a ref argument must be initialized; it is
            // replaced when the markup canvas is found, and each Canvas child of that canvas
            // counts as one note.
            NAXFixedPage lFP = this.getFixedPage();
            NAXBase lBase = lFP;
            if (getMarkUpCanvas(ref lBase, false))
            {
                NAXCanvas lCanvas = (NAXCanvas)lBase;
                return lCanvas.getNumCanvas();
            }
            return 0;
        }

        public void assureFontPresent()
        {
            throw new System.Exception("ERR_GENERIC_ERROR");
        }

        /* adds a note onto this page and returns this note object*/
        public NANote addNote()
        {
            // The markup canvas is created if absent, then assureFontPresent runs before
            // NANote.createNote adds the note to that canvas.
            NAXFixedPage lFP = this.getFixedPage();
            NAXBase lBase = lFP;
            getMarkUpCanvas(ref lBase, true);
            NAXCanvas lCanvas = (NAXCanvas)lBase;

            this.assureFontPresent();

            NANote lAppended = NANote.createNote(lCanvas);
            return lAppended;
        }

        /* getNote
         * returns the note at pIndex from a fixedpage. Will throw an 
         * exception if no markup canvas is available */
        public NANote getNote(uint pIndex)
        {
            NAXFixedPage lFP = this.getFixedPage();
            NAXBase lBase = lFP;
            // Without a markup canvas the call throws ERR_ACCESS_PART_ID_OUT_OF_RANGE; pIndex is
            // not range-checked here and goes straight to getCanvas.
            if (!getMarkUpCanvas(ref lBase, false))
            {
                throw new System.Exception("ERR_ACCESS_PART_ID_OUT_OF_RANGE");
            }
            NAXCanvas lCanvas = (NAXCanvas)lBase;
            NAXCanvas lReturnNote = lCanvas.getCanvas(pIndex);

            NANote lReturnValue = new NANote(lReturnNote);
            return lReturnValue;
        }

        public void clearCacheLink()
        {
            // Empties the link cache; entries otherwise live as long as the page object.
            mLinkCache.clear();
        }

        /// <summary>
        /// Returns false on a miss and leaves pObjectID unchanged, so callers keep their own
        /// default value.
        /// </summary>
        public bool getCacheLink(string lLink, ref uint pObjectID)
        {
            if (!mLinkCache.find(lLink).mHasValue)
            {
                return false;
            }
            else
            {
                //Cache entry found
                pObjectID = mLinkCache.getValueForKey(lLink);
                return true;
            }
        }

        /// <summary>
        /// Package ID of the owning fixed document part, as set by setDocumentID and read through
        /// getDocumentID by copyPageOnTop.
        /// </summary>
        public ushort mDocID;

        /* cache the page size, used for performance reasons*/
        public double mCachedWidth;
        /// <summary>
        /// Both cached values are written only by cachePageSize and read only by getCachedPageSize.
        /// </summary>
        public double mCachedHeight;

        /// <summary>
        /// Holds this page's selection flags and bounding boxes; selection, hit testing, moving and
        /// deletion all go through it.
        /// </summary>
        public NASelectionBase mSelectionBase = new NASelectionBase();
        public NCommon.NVector<NANote> mNotes = new NVector<NANote>();

        /*caches a link that was previously searched or created during this lifetime*/
        public NCommon.NMap<string, uint> mLinkCache = new NCommon.NMap<string, uint>();
    }
}
