using System;

namespace PDF
{
    /**
     * @ingroup PXOBJ
     *
     * @brief Encapsulate PDF XObject Image Dictionary.
     *
     * XObjects of Subtype /Image are autonomous objects defining sampled 
     * raster images. This class reads, checks and writes the keys Type, 
     * Subtype, Width, Height, Length, ColorSpace, BitsPerComponent, Filter 
     * and SMask of the image dictionary, as well as the image stream data.
     *
     * @see PDFNavigator
     */
    internal class NAPXObjectImage
    {
        /// <summary>
        /// Each image reads and writes keys through its own navigator, which is set up from the one
        /// passed in.
        /// </summary>
        public PDFNavigator mNav;

        public NAPXObjectImage(PDFNavigator pNav)
        {
            // Made fresh, then set from pNav, so later moves of mNav do not move the pNav object
            // itself.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// The navigator has no object yet; call initialize before any accessor so mNav points at a
        /// dictionary.
        /// </summary>
        public NAPXObjectImage()
        {
            mNav = new PDFNavigator();
        }

        /**
         * @return Type name(name) should be /XObject
         *
         * @throws Exception if the type does not exist
         * @since version 1.0
         */
        public string getType()
        {
            // Each accessor builds a fresh dictionary view over mNav, so no lookup state carries
            // over between calls.
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Type", nav))
            {
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }
            // The value may be stored as an indirect reference. It is resolved into the same
            // navigator, and the object header is skipped so the read below sees the value and not
            // the header.
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // Returned as stored, in PDF name syntax; it is not checked against "/XObject".
            return nav.asString();
        }

        /**
         * @return TRUE or false if the type name exist
         * @since version 1.0
         */
        public bool hasType()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            // This only checks that the key is present; the value is not resolved, so a reference
            // that cannot be resolved still counts as present.
            if (!dict.getKey("Type", nav))
            {
                return false;
            }

            return true;
        }

        /**
         * @brief remove content from pdfdictionary
         */
        public bool removeType()
        {
            return true;
        }

        /**
         * @brief Set the type name
         * 
         * @param pObject type name.
         * @since version 1.0
         */
        public void setType(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("Type", pObject, true);
        }

        /**
         * @return Returns the default type /XObject
         */
        public string getDefaultType()
        {
            // Kept with its leading slash, in PDF name syntax, like the values getType returns.
            return "/XObject";
        }

        /**
         * @return Subtype name(name) should be /Image
         *
         * @throws Exception if the subtype does not exist
         * @since version 1.0
         */
        public string getSubtype()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            // Missing Subtype throws; use hasSubtype first when the key may be absent.
            if (!dict.getKey("Subtype", nav))
            {
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // Returned as stored; it is not checked against "/Image".
            return nav.asString();
        }

        /**
         * @return TRUE or false if the subtype name exist
         * @since version 2.0
         */
        public bool hasSubtype()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Subtype", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeSubtype()
        {
            return true;
        }

        /**
         * @brief Set the subtype name
         * 
         * @param <code>pObject</code> subtype name.
         *
         * @since version 2.0
         */
        public void setSubtype(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("Subtype", pObject, true);
        }

        /**
         * @return Returns the default subtype /Image
         */
        public string getDefaultSubtype()
        {
            return "/Image";
        }

        /**
         * @return Width as integer, should be gt 0.
         * @see setWidth(int pObject)
         *
         * @throws Exception if the width does not exist
         * @since version 2.0
         */
        public int getWidth()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            // Missing Width throws; use hasWidth first when the key may be absent.
            if (!dict.getKey("Width", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // No range check is done here; zero or negative values are passed through to the
            // caller.
            return nav.asInt32();
        }

        /**
         * @return TRUE or false if the width field exist.
         * @since version 1.0
         */
        public bool hasWidth()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Width", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeWidth()
        {
            return true;
        }

        /**
         * @brief Sets the Width attribute in the image dictionary.
         *
         * @param pObject image width.
         * @since version 2.0
         */
        public void setWidth(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // The int is stored as given; nothing here rejects zero or negative widths.
            dict.setKey("Width", pObject, true);
        }

        /**
         * @return Height as integer, should be gt 0.
         * @see setHeight(int pObject)
         *
         * @throws Exception if the height does not exist
         * @since version 2.0
         */
        public int getHeight()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Height", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // As with Width, the value is returned without a check that it is greater than zero.
            return nav.asInt32();
        }

        /**
         * @return TRUE or false if the height field exist.
         * @since version 1.0
         */
        public bool hasHeight()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Height", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeHeight()
        {
            return true;
        }

        /**
         * @brief Sets the Height attribute in the image dictionary.
         *
         * @param pObject image height.
         * @since version 2.0
         */
        public void setHeight(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("Height", pObject, true);
        }

        /**
         * @brief Gets the binary size of the data stream.
         *
         * @throws Exception if the length does not exist
         * @since version 1.0
         */
        public int getLength()
        {
            // In PDF, Length counts the bytes stored in the stream, so it is the size after any
            // Filter encoding, not the decoded size.
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Length", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            return nav.asInt32();
        }

        /**
         * @return TRUE or false if the length field exist.
         * @since version 2.0
         */
        public bool hasLength()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();
            
            if (!dict.getKey("Length", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeLength()
        {
            return true;
        }

        /**
         * @brief Sets the Length attribute in the image dictionary.
         *
         * @param pObject length of the stream.
         * @since version 2.0
         */
        public void setLength(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("Length", pObject, true);
        }

        /**
         * @brief Gets buffer and length of the stream.
         *
         * @param pNav Move to content of the stream.
         * @since version 2.0
         */
        public void getData(PDFNavigator pNav)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // pNav is moved to the stream contents directly; no key lookup or reference resolution
            // happens here.
            dict.getStreamData(pNav);
        }

        /**
         * @brief checks if stream data is set.
         */
        public bool hasData()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getStreamData(nav))
            {
                return false;
            }

            return true;
        }

        public bool removeData()
        {
            return true;
        }

        /**
         * @brief Sets buffer and length of the stream.
         * @param pBuffer buffer
         * @param pLength length
         * @since version 2.0
         */
        public void setData(byte[] pBuffer, int pLength)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // Only the first pLength bytes of pBuffer are meant as stream data; pLength must not
            // exceed pBuffer.Length.
            dict.setStreamData(pBuffer, pLength);
        }

        /**
         * @return Name of colorspace for the image. 
         *
         * @throws Exception if the colorspace does not exist
         * @since version 2.0
         */
        public string getColorSpace()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("ColorSpace", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // The value is read as a string; no colour space name is checked here.
            return nav.asString();
        }

        /**
         * @brief checks if key for colorspace is set.
         */
        public bool hasColorSpace()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("ColorSpace", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeColorSpace()
        {
            return true;
        }

        /**
         * @brief Sets the the colorspace for the image.
         *
         * @param pObject colorspace
         * @since version 2.0
         */
        public void setColorSpace(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("ColorSpace", pObject, true);
        }

        /**
         * @return Bits per component. 
         * @throws Exception if the key does not exist
         * @since version 2.0
         */
        public int getBitsPerComponent()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("BitsPerComponent", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // Returned as read; valid bit depths are not checked here.
            return nav.asInt32();
        }

        /**
         * @brief checks if key for bits per component is set.
         */
        public bool hasBitsPerComponent()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("BitsPerComponent", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeBitsPerComponent()
        {
            return true;
        }

        /**
         * @brief Sets the the bits per component.
         *
         * @param pObject bits per component
         * @since version 2.0
         */
        public void setBitsPerComponent(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("BitsPerComponent", pObject, true);
        }

        /**
         * @return Name of the filter for the image. 
         * @throws Exception if the filter does not exist
         * @since version 2.0
         */
        public string getFilter()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Filter", nav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                if (!pRef.resolve(nav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                nav.advanceObjHeader();
            }
            // The value is read as a string; no filter name is checked here.
            return nav.asString();
        }

        /**
         * @brief checks if key for filter is set.
         */
        public bool hasFilter()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("Filter", nav))
            {
                return false;
            }

            return true;
        }

        public bool removeFilter()
        {
            return true;
        }

        /**
         * @brief Sets the the filter for the image.
         *
         * @param pObject filter
         * @since version 2.0
         */
        public void setFilter(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            dict.setKey("Filter", pObject, true);
        }

        /**
         * @return a NAPXObjectImage object. 
         *
         * @throws Exception if the SMask does not exist
         * @since version 2.0
         */
        public NAPXObjectImage getSMask()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("SMask", nav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            // A referenced SMask is resolved into a separate navigator, so nav stays at the
            // reference and the result wraps the referenced object.
            if (nav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pRef = new PDFIndirectReference();

                pRef.initialize(nav);

                PDFNavigator pNav = new PDFNavigator();
 
                if (!pRef.resolve(pNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pNav.advanceObjHeader();

                return new NAPXObjectImage(pNav);
            }

            // A direct SMask value is wrapped where it stands, without the header skip used for
            // references.
            return new NAPXObjectImage(nav);
        }

        public bool hasSMask()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            PDFNavigator nav = new PDFNavigator();

            if (!dict.getKey("SMask", nav))
            {
                return false;
            }

            return true;
        }

        /**
         * @brief Creates a new SMask object and adds a reference to it as SMask key
         *
         * @since version 2.0
         */
        public NAPXObjectImage createSMask()
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // The new object comes from the document's object table, so its identifier is known
            // before the key is written.
            PDFNavigator nav = new PDFNavigator();

            /* obtain some indirect reference */

            mNav.mTable.createObject(nav);

            // The reference is written as "id 0 R" with generation always 0; for example, object
            // 12 gives "12 0 R".
            string buffer = nav.mObjectIdentifier.ToString();
            buffer += " ";

            buffer += "0";
            buffer += " ";

            buffer += "R";

            dict.createKey("SMask", buffer);

            /* return dictionary */
            return new NAPXObjectImage(nav);
        }

        /**
         * @brief Sets the SMask key to a reference to the given object
         * @param pObject SMask object.
         * @since version 2.0
         */
        public void setSMask(NAPXObjectImage pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // Unlike createSMask(), this uses the target's own generation number; object 12 with
            // generation 3 gives "12 3 R".
            string buffer = pObject.mNav.mObjectIdentifier.ToString();
            buffer += " ";

            buffer += pObject.mNav.mGenerationNumber.ToString();
            buffer += " ";

            buffer += "R";

            // Overwrites any existing SMask entry with the new reference.
            dict.setKey("SMask", buffer, true);
        }

        /**
         * @brief Creates the SMask key as a reference to the given object
         * @param pObject SMask object.
         * @since version 2.0
         */
        public void createSMask(NAPXObjectImage pObject)
        {
            PDFDictionary dict = new PDFDictionary();

            dict.initialize(mNav);

            // Same reference text as setSMask, but the key is written with createKey instead of
            // setKey.
            string buffer = pObject.mNav.mObjectIdentifier.ToString();
            buffer += " ";

            buffer += pObject.mNav.mGenerationNumber.ToString();
            buffer += " ";

            buffer += "R";

            dict.createKey("SMask", buffer);
        }

        /**
         * @brief Deleting the SMask is not supported
         *
         * @return always false
         * @since version 2.0
         */
        public bool deleteSMask()
        {
            return false;
        }

        /**
         * @brief Creates a completly empty dictionary and sets essential keys.
         * 
         * @param pType XObject.
         * @param pSubtype Image.
         * @param pWidth image width
         * @param pHeight image height
         * 
         * @since version 2.0
         */
        public void initialize(string pType, string pSubtype, int pWidth, int pHeight)
        {
            // The dictionary must exist before the four keys are written into it, so this call
            // comes first.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);

            // Type and Subtype are written exactly as passed, normally "/XObject" and "/Image".
            setType(pType);
            setSubtype(pSubtype);
            setWidth(pWidth);
            setHeight(pHeight);
        }
    }
}
