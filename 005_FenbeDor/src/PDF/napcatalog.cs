/*
 * Reads and writes entries of a PDF document catalog dictionary through the PDFNavigator held in
 * mNav. Each accessor wraps mNav in a fresh PDFDictionary and looks the key up into a scratch
 * navigator. If the value is an indirect reference it is followed, and the result is converted to
 * a string, a boolean or a wrapper object. Depending on the key, a missing entry either throws or
 * falls back to a default. Pages and Outlines values are handed out as NAPPageTree and
 * NAPDocumentOutline wrappers, and new ones can be allocated in the navigator's object table and
 * linked in by reference. initialize builds a fresh catalog dictionary from scratch.
 */
using System;

namespace PDF
{
    /// <summary>
    /// No value is cached: every getter, presence check and setter goes back to the dictionary at
    /// mNav on each call.
    /// </summary>
    class NAPCatalog
    {
        /// <summary>
        /// Public field; createPages and createOutlines also use its mTable to allocate new
        /// objects.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Builds a new navigator and initializes it from pNav rather than keeping pNav itself.
        /// </summary>
        public NAPCatalog(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Leaves mNav blank; initialize is the method here that turns it into a catalog
        /// dictionary.
        /// </summary>
        public NAPCatalog()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Type is treated as required: a missing key throws ERR_PDF_REQUIRED_KEY_NOT_FOUND instead
        /// of returning getDefaultType.
        /// </summary>
        public string getType()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer=new PDFNavigator();
            if (!dict.getKey("Type", buffer))
            {
                throw new System.Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }
            // For an indirect value such as "5 0 R", resolve is given buffer itself as its output,
            // and advanceObjHeader is called on it before the value is read; every scalar getter
            // here keeps that order.
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }

            return buffer.asString();
        }

        /// <summary>
        /// Only tests presence. A key whose reference cannot be resolved still reports true here
        /// while getType would throw.
        /// </summary>
        public bool hasType()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Type", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removeType()
        {
            return true;
        }

        /// <summary>
        /// pObject is written as given and not checked; getDefaultType shows the name form with its
        /// leading slash, "/Catalog".
        /// </summary>
        public void setType(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            dict.setKey("Type", pObject, true);
        }

        public string getDefaultType()
        {
            return "/Catalog";
        }

        /// <summary>
        /// Version is optional yet still throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND when absent, so call
        /// hasVersion first to avoid the exception.
        /// </summary>
        public string getVersion()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Version", buffer))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }

            return buffer.asString();
        }

        public bool hasVersion()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Version", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removeVersion()
        {
            return true;
        }

        public void setVersion(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            dict.setKey("Version", pObject, true);
        }

        /// <summary>
        /// A missing PageLayout does not throw: the default, SinglePage, is returned. The result
        /// therefore cannot tell an absent key from an explicit SinglePage; use hasPageLayout for
        /// that.
        /// </summary>
        public NAPPageLayout getPageLayout()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("PageLayout", buffer))
            {
                return getDefaultPageLayout();
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }
            return new NAPPageLayout(buffer.asString());
        }

        public bool hasPageLayout()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("PageLayout", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removePageLayout()
        {
            return true;
        }

        public void setPageLayout(NAPPageLayout pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            dict.setKey("PageLayout", pObject.asString(), true);
        }

        public NAPPageLayout getDefaultPageLayout()
        {
            return new NAPPageLayout("SinglePage");
        }

        /// <summary>
        /// Same pattern as getPageLayout, with UseNone returned when PageMode is absent.
        /// </summary>
        public NAPPageMode getPageMode()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("PageMode", buffer))
            {
                return getDefaultPageMode();
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }

            return new NAPPageMode(buffer.asString());
        }

        public bool hasPageMode()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("PageMode", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removePageMode()
        {
            return true;
        }

        public void setPageMode(NAPPageMode pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            dict.setKey("PageMode", pObject.asString(), true);
        }

        public NAPPageMode getDefaultPageMode()
        {
            return new NAPPageMode("UseNone");
        }

        /// <summary>
        /// Like getVersion, an absent Lang throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND, so check hasLang
        /// first.
        /// </summary>
        public string getLang()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Lang", buffer))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }

            return buffer.asString();
        }

        public bool hasLang()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Lang", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removeLang()
        {
            return true;
        }

        public void setLang(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            dict.setKey("Lang", pObject, true);
        }

        /// <summary>
        /// The value is read with asBoolean. An absent key throws rather than yielding false, so
        /// check hasNeedsRendering first.
        /// </summary>
        public bool getNeedsRendering()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("NeedsRendering", buffer))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                if (!indirect.resolve(buffer))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                buffer.advanceObjHeader();
            }

            return buffer.asBoolean();
        }

        public bool hasNeedsRendering()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("NeedsRendering", buffer))
            {
                return false;
            }
            return true;
        }

        public bool removeNeedsRendering()
        {
            return true;
        }

        public void setNeedsRendering(bool pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            // This setKey call takes the bool directly, while the other setters pass strings.
            dict.setKey("NeedsRendering", pObject, true);
        }

        /// <summary>
        /// Pages is resolved differently from the scalar getters: the referenced object is loaded
        /// into a separate navigator, parent, and that navigator becomes the page tree's position.
        /// A direct value is wrapped at buffer instead. A missing key throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPPageTree getPages()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Pages", buffer))
            {
                throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                PDFNavigator parent = new PDFNavigator();
                if (!indirect.resolve(parent))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                parent.advanceObjHeader();
                return new NAPPageTree(parent);
            }
            return new NAPPageTree(buffer);
        }

        public bool hasPages()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Pages", buffer))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a new object in mNav.mTable, links it under Pages by reference and returns a
        /// page tree wrapper at the new object.
        /// </summary>
        public NAPPageTree createPages()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer=new PDFNavigator();
            mNav.mTable.createObject(buffer);
            // The reference always uses generation 0, whatever mGenerationNumber the new navigator
            // holds; object identifier 12 yields "12 0 R".
            string str = buffer.mObjectIdentifier.ToString()+" 0 R";
            // Written with createKey, whereas setPages writes through setKey.
            dict.createKey("Pages",str);
            return new NAPPageTree(buffer);
        }

        public void setPages(NAPPageTree pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            // The reference is built from the page tree's own identifier and generation;
            // identifier 7 with generation 2 gives "7 2 R".
            string str = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+ " R";
            dict.setKey("Pages",str, true);
        }

        /// <summary>
        /// Same reference string as setPages, but written with createKey like the allocating
        /// createPages overload; no new object is allocated.
        /// </summary>
        public void createPages(NAPPageTree pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string str = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("Pages", str);
        }

        public bool deletePages()
        {
            return false;
        }

        /// <summary>
        /// Mirrors getPages for the Outlines key, including the separate navigator for a resolved
        /// reference and ERR_PDF_KEY_NOT_FOUND when the key is absent.
        /// </summary>
        public NAPDocumentOutline getOutlines()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);

            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Outlines", buffer))
            {
                throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            if (buffer.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(buffer);
                PDFNavigator parent = new PDFNavigator();
                if (!indirect.resolve(parent))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                parent.advanceObjHeader();
                return new NAPDocumentOutline(parent);
            }
            return new NAPDocumentOutline(buffer);
        }

        public bool hasOutlines()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            if (!dict.getKey("Outlines", buffer))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors the allocating createPages: a new object in mNav.mTable, a reference with
        /// generation 0, and a wrapper returned at the new object.
        /// </summary>
        public NAPDocumentOutline createOutlines()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            PDFNavigator buffer = new PDFNavigator();
            mNav.mTable.createObject(buffer);
            string str = buffer.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("Outlines", str);
            return new NAPDocumentOutline(buffer);
        }

        public void setOutlines(NAPDocumentOutline pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            // As in setPages, the reference carries the outline's own generation number rather
            // than 0.
            string str = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("Outlines", str, true);
        }

        public void createOutlines(NAPDocumentOutline pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string str = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("Outlines", str);
        }

        public bool deleteOutlines()
        {
            return false;
        }

        /// <summary>
        /// Builds a catalog from scratch. mNav is first made a dictionary object, and only then are
        /// Type and Pages written, because both setters wrap mNav in a PDFDictionary. pPages'
        /// identifier and generation are read by setPages to form the Pages reference.
        /// </summary>
        public void initialize(string pType /* Name */, NAPPageTree pPages)
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            // Pass the type in name form, e.g. getDefaultType's "/Catalog", since setType writes
            // the string as given.
            setType(pType);
            setPages(pPages);
        }
    }
}
