/*
 * Reads and writes the entries of one shading dictionary reached through mNav: ShadingType,
 * ColorSpace, AntiAlias, BBox, Coords, Function and Extend. Every accessor wraps mNav in a new
 * PDFDictionary and looks up its key by name. When the stored value is an indirect reference, the
 * accessor resolves it once and advances past the object header. ShadingType, ColorSpace and
 * AntiAlias are returned as Int32, string and Boolean. The other four are returned as wrapper
 * classes over a navigator and are written as "id gen R" references. initialize gives the
 * navigator a dictionary and sets only ShadingType, so any other entry must be added through its
 * own setter or create method.
 */
using System;

namespace PDF
{
    class NAPShading
    {
        #region Constructors

        /// <summary>
        /// Navigator on the shading dictionary; each accessor wraps it afresh, and the create
        /// methods allocate new objects through its mTable.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Stores a new navigator initialized from pNav, not the pNav instance itself.
        /// </summary>
        public NAPShading(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// The navigator gets its dictionary only when initialize runs, so call initialize before
        /// any setter.
        /// </summary>
        public NAPShading()
        {
            mNav = new PDFNavigator();
        }

        #endregion
        #region Members

        #endregion
        #region ShadingType

        /// <summary>
        /// Reads ShadingType as Int32; a missing key throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND, so
        /// check hasShadingType first when the entry may be absent.
        /// </summary>
        public Int32 getShadingType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("ShadingType", valueObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);
                // Resolution targets valueObj itself, overwriting the reference with the object it
                // points to.
                if (!refO.resolve(valueObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Advance past the object header so asInt32 reads the value.
                valueObj.advanceObjHeader();
            }
            return valueObj.asInt32();
        }

        /// <summary>
        /// True whenever the key exists, even if its value is a reference that getShadingType would
        /// fail to resolve.
        /// </summary>
        public bool hasShadingType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("ShadingType", valueObj))
            {
                return false;
            }
            return true;
        }

        public bool removeShadingType()
        {
            return true;
        }

        /// <summary>
        /// Writes the integer directly as the entry's value rather than as a reference to a
        /// separate object.
        /// </summary>
        public void setShadingType(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("ShadingType", pObject, true);
        }



        #endregion
        #region ColorSpace

        /// <summary>
        /// Reads ColorSpace as a string through the same single-step resolution as getShadingType.
        /// </summary>
        public String getColorSpace()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("ColorSpace", valueObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);
                if (!refO.resolve(valueObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                valueObj.advanceObjHeader();
            }
            // The value is read with asString, so the entry is handled as a single string value.
            return valueObj.asString();
        }

        /// <summary>
        /// Checks presence only; nothing is resolved or read.
        /// </summary>
        public bool hasColorSpace()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("ColorSpace", valueObj))
            {
                return false;
            }
            return true;
        }

        public bool removeColorSpace()
        {
            return true;
        }

        /// <summary>
        /// The string is stored as the entry's value itself, not turned into a reference.
        /// </summary>
        public void setColorSpace(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("ColorSpace", pObject, true);
        }



        #endregion
        #region AntiAlias

        /// <summary>
        /// Reads AntiAlias as a Boolean; a missing key throws rather than returning a default.
        /// </summary>
        public Boolean getAntiAlias()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("AntiAlias", valueObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);
                if (!refO.resolve(valueObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                valueObj.advanceObjHeader();
            }
            // The read happens only after any reference has been resolved and its header skipped.
            return valueObj.asBoolean();
        }

        public bool hasAntiAlias()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("AntiAlias", valueObj))
            {
                return false;
            }
            return true;
        }

        public bool removeAntiAlias()
        {
            return true;
        }

        /// <summary>
        /// Stores the Boolean directly under AntiAlias with setKey.
        /// </summary>
        public void setAntiAlias(Boolean pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("AntiAlias", pObject, true);
        }



        #endregion
        #region BBox

        /// <summary>
        /// Returns BBox as a NAPRectangle; a missing key throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPRectangle getBBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("BBox", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                // A separate navigator receives the resolved object, so valueObj keeps holding the
                // reference.
                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                // The header is skipped before wrapping, so the rectangle wrapper starts at the
                // object's value.
                return new NAPRectangle(objR);
            }
            else
            {
                // A direct value is wrapped where it sits in this dictionary.
                return new NAPRectangle(valueObj);
            }
        }

        /// <summary>
        /// Presence test only; the value is not resolved.
        /// </summary>
        public bool hasBBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("BBox", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a new object, links BBox to it and returns a rectangle wrapper over that
        /// object, which is not a value inside this dictionary.
        /// </summary>
        public NAPRectangle createBBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            // The generation is always 0 here; for example, new object 7 gives "7 0 R".
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("BBox", temp);
            return new NAPRectangle(valueObj);
        }

        public void setBBox(NAPRectangle pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Uses pObject's own generation number, so object 7 with generation 2 gives "7 2 R";
            // pObject must not be null.
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("BBox", temp, true);
        }

        /// <summary>
        /// Builds the same reference as setBBox but writes it with createKey instead of setKey.
        /// </summary>
        public void createBBox(NAPRectangle pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("BBox", temp);
        }

        public Boolean deleteBBox()
        {
            return false;
        }



        #endregion
        #region Coords

        /// <summary>
        /// Returns Coords wrapped as NAPCoords, resolving one indirect reference into a separate
        /// navigator first.
        /// </summary>
        public NAPCoords getCoords()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Coords", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPCoords(objR);
            }
            else
            {
                return new NAPCoords(valueObj);
            }
        }

        /// <summary>
        /// True when the Coords key is present, whatever its value.
        /// </summary>
        public bool hasCoords()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Coords", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a new object for the coordinates and links Coords to it as "id 0 R".
        /// </summary>
        public NAPCoords createCoords()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Coords", temp);
            return new NAPCoords(valueObj);
        }

        /// <summary>
        /// Links Coords to pObject's object using its identifier and generation.
        /// </summary>
        public void setCoords(NAPCoords pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Coords", temp, true);
        }

        /// <summary>
        /// Same reference as setCoords, written through createKey.
        /// </summary>
        public void createCoords(NAPCoords pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Coords", temp);
        }

        public Boolean deleteCoords()
        {
            return false;
        }



        #endregion
        #region Function

        /// <summary>
        /// Returns Function wrapped as NAPFunction; a direct value and a resolved reference are
        /// both wrapped after any header is skipped.
        /// </summary>
        public NAPFunction getFunction()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Function", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                // Resolve into a fresh navigator so the reference in valueObj stays untouched.
                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPFunction(objR);
            }
            else
            {
                return new NAPFunction(valueObj);
            }
        }

        /// <summary>
        /// Only tests for the key; a reference under it is not followed.
        /// </summary>
        public bool hasFunction()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Function", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a new function object and links Function to it with generation 0.
        /// </summary>
        public NAPFunction createFunction()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Function", temp);
            return new NAPFunction(valueObj);
        }

        /// <summary>
        /// Replaces or adds Function as a reference to pObject, which must not be null.
        /// </summary>
        public void setFunction(NAPFunction pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Function", temp, true);
        }

        /// <summary>
        /// Writes the same reference as setFunction, but through createKey.
        /// </summary>
        public void createFunction(NAPFunction pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Function", temp);
        }

        public Boolean deleteFunction()
        {
            return false;
        }



        #endregion
        #region Extend

        /// <summary>
        /// Returns Extend wrapped as NAPExtend, following one indirect reference if present; a
        /// missing key throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPExtend getExtend()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Extend", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPExtend(objR);
            }
            else
            {
                return new NAPExtend(valueObj);
            }
        }

        public bool hasExtend()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Extend", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a new object for Extend and links to it as "id 0 R"; the returned wrapper sits
        /// over the new object.
        /// </summary>
        public NAPExtend createExtend()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Extend", temp);
            return new NAPExtend(valueObj);
        }

        /// <summary>
        /// Links Extend to pObject's object, including its generation number.
        /// </summary>
        public void setExtend(NAPExtend pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Extend", temp, true);
        }

        /// <summary>
        /// Same reference as setExtend, written with createKey instead of setKey.
        /// </summary>
        public void createExtend(NAPExtend pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Extend", temp);
        }

        public Boolean deleteExtend()
        {
            return false;
        }



        #endregion

        /// <summary>
        /// Sets up a minimal shading: the navigator becomes a dictionary, then ShadingType is
        /// written.
        /// </summary>
        public void initialize(Int32 pShadingType)
        {
            // Must run before setShadingType, since the setter writes into the dictionary this
            // creates.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setShadingType(pShadingType);
        }
    }
}
