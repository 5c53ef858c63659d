using System;

namespace PDF
{
    /// <summary>
    /// GraphicsStateParameter Class
    /// </summary>
    class NAPGraphicsStateParameter
    {

        /// <summary>
        /// Points at the dictionary object itself. Every accessor builds a fresh PDFDictionary on
        /// it, so no parsed state is kept between calls.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        ///  ctor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPGraphicsStateParameter(PDFNavigator pNav)
        {
            // The wrapper gets its own navigator, initialised from pNav, instead of holding pNav
            // itself. Moving either one later does not reposition the other.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        ///  ctor
        /// </summary>
        public NAPGraphicsStateParameter()
        {
            // This navigator is not placed on any object yet. Call initialize() before any
            // accessor.
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// NAME: Type
        /// </summary>
        /// <returns>value</returns>
        public String getType()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("Type", lNavigator))
            {
                return getDefaultType();
            }
            // A Type stored as an indirect reference is followed to its target before it is read
            // as a string.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                // The reference is resolved into the same navigator, which from here on points at
                // the target object.
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Steps past the object header so that asString reads the value rather than the
                // header.
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asString();

        }

        /// <summary>
        /// Check Type existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasType()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("Type", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove Type
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeType()
        {
            return true;
        }

        /// <summary>
        /// Write Type
        /// </summary>
        /// <param name="pObject">value</param>
        public void setType(String pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);
            lcDictionary.setKey("Type", pObject, true);
        }

        /// <summary>
        /// Default Type value
        /// </summary>
        /// <returns>value</returns>
        public String getDefaultType()
        {
            return "/ExtGState";
        }

        /// <summary>
        /// NAME: LW
        /// Line Width (Optional) An integer or real number specifying the line width to be used in
        /// the graphics state
        /// </summary>
        /// <returns>value</returns>
        public double getLW()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LW", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // An indirect value is followed, and the header is skipped, before the number is read.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                // A reference that cannot be resolved is an error rather than a missing key, so it
                // gets its own exception text.
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            // Integers and reals are both read as a double.
            return lNavigator.asNumber();

        }

        /// <summary>
        /// Check LW existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasLW()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LW", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove LW
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeLW()
        {
            return true;
        }

        /// <summary>
        /// Write LW
        /// </summary>
        /// <param name="pObject">value</param>
        public void setLW(double pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("LW", pObject, true);
        }


        /// <summary>
        /// NAME: LC
        /// Line Cap (Optional; PDF 1.3 ) An integer specifying the
        /// line cap style to be used in the graphics state
        /// </summary>
        /// <returns>value</returns>
        public int getLC()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LC", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            // Read as a 32-bit integer. No range check is done here.
            return lNavigator.asInt32();
        }

        /// <summary>
        /// Check LC existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasLC()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LC", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove LC
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeLC()
        {
            return true;
        }


        /// <summary>
        /// Write LC
        /// </summary>
        /// <param name="pObject">value</param>
        public void setLC(int pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("LC", pObject, true);
        }
        /// <summary>
        /// NAME: LJ
        /// Line Join (Optional; PDF 1.3 ) An integer specifying the
        /// line join style to be used in the graphics state
        /// </summary>
        /// <returns>value</returns>
        public int getLJ()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LJ", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            // Read as a 32-bit integer. No range check is done here.
            return lNavigator.asInt32();
        }

        /// <summary>
        /// Check LJ existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasLJ()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("LJ", lNavigator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Remove LJ
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeLJ()
        {
            return true;
        }


        /// <summary>
        /// Write LJ
        /// </summary>
        /// <param name="pObject">value</param>
        public void setLJ(int pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("LJ", pObject, true);
        }

        /// <summary>
        /// NAME: ML
        /// Miter Limit (Optional; PDF 1.3) An number specifying the
        /// miter limit to be used in the graphics state
        /// </summary>
        /// <returns>value</returns>
        public double getML()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("ML", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asNumber();
        }

        /// <summary>
        /// Check ML existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasML()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("ML", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove ML
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeML()
        {
            return true;
        }

        /// <summary>
        /// Write ML
        /// </summary>
        /// <param name="pObject">value</param>
        public void setML(double pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("ML", pObject, true);
        }



        /// <summary>
        /// NAME: RI
        /// Rendering Intent (Optional) The name of the rendering intent to be used in the  graphics state.
        /// </summary>
        /// <returns>value</returns>
        public String getRI()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("RI", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getType does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            // Returned as the stored text. The name is not validated against any list.
            return lNavigator.asString();

        }

        /// <summary>
        /// Check RI existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasRI()
        {



            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("RI", lNavigator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Remove RI
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeRI()
        {
            return true;
        }

        /// <summary>
        /// Write RI
        /// </summary>
        /// <param name="pObject">value</param>
        public void setRI(String pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("RI", pObject, true);
        }

        /// <summary>
        /// NAME: OP
        /// Overprint (Optional) A flag specifying whether to apply overprint. 
        /// In PDF 1.2 and earlier there is a single overprint parameter that applies to all painting operations. 
        /// Beginning with PDF 1.3 , there can be separate 
        /// overprint parameters for painting operations that 
        /// stroke the path and those that fill the path, as specified by the OP and op entries, 
        /// and this entry sets both of them only when op is not present in the graphics state parameter dictionary. 
        /// Only valid when overprinting is being done in a PDF 1.2 or earlier consumer:
        ///  
        /// If true, painting in one colorant also paints unspecified colorants. If false, 
        /// it lowers unspecified colorants. When consumer supports overprinting in PDF 1.3 or later and supports separate 
        /// OP and op parameters, OP shall have no effect on fills. Overprintable painting operations are 
        /// to use op regardless their colour space family.
        /// 
        /// </summary>
        /// <returns>value</returns>
        public Boolean getOP()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("OP", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            // A value that is not a boolean is handled however asBoolean handles it. No check is
            // done here.
            return lNavigator.asBoolean();

        }

        /// <summary>
        /// Check OP existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasOP()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("OP", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove OP
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeOP()
        {
            return true;
        }

        /// <summary>
        /// Write OP
        /// </summary>
        /// <param name="pObject">value</param>
        public void setOP(Boolean pObject)
        {



            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("OP", pObject, true);
        }


        /// <summary>
        /// NAME: op
        /// (Optional; PDF 1.3 ) A flag specifying whether to apply overprint 
        /// for painting operations other than stroking.
        /// </summary>
        /// <returns>value</returns>
        public Boolean getop()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("op", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asBoolean();
        }

        /// <summary>
        /// Check op existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasop()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("op", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove op
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeop()
        {
            return true;
        }

        /// <summary>
        /// Write op
        /// </summary>
        /// <param name="pObject">value</param>
        public void setop(Boolean pObject)
        {




            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("op", pObject, true);
        }


        /// <summary>
        /// NAME: OPM
        /// value: 1 or 0
        /// (Optional; PDF 1.3) An integer (0 or 1) specifying the overprint mode to be 
        /// used.
        /// </summary>
        /// <returns>value</returns>
        public int getOPM()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("OPM", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asInt32();
        }

        /// <summary>
        /// Check OPM existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasOPM()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("OPM", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove OPM
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeOPM()
        {
            return true;
        }

        /// <summary>
        /// Write OPM
        /// </summary>
        /// <param name="pObject">value</param>
        public void setOPM(int pObject)
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("OPM", pObject, true);
        }

        /// <summary>
        /// NAME: FL
        /// Flatness (Optional; PDF 1.3 ) A number in the range 0 to 100 specifying the precision
        /// with which curves shall be rendered on the output device; see “Flatness Tolerance”
        /// in Section 6.5.1, “Overview of Rendering,” in the PDF Reference, Fifth
        /// Edition, for the interpretation of this parameter.
        /// </summary>
        /// <returns>value</returns>
        public double getFL()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("FL", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asNumber();
        }

        /// <summary>
        /// Check FL existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasFL()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("FL", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove FL
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeFL()
        {
            return true;
        }

        /// <summary>
        /// Write FL
        /// </summary>
        /// <param name="pObject">value</param>
        public void setFL(double pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("FL", pObject, true);
        }

        /// <summary>
        /// NAME: SM
        /// (Optional; PDF 1.3 ) A positive number between 0.0 and 1.0, 
        /// indicating the percentage of accuracy to which curves are to 
        /// approximate the original shapes, 0 is for optimum quality and 1 for low quality
        /// </summary>
        /// <returns>value</returns>
        public double getSM()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SM", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asNumber();
        }

        /// <summary>
        /// Check SM existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasSM()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SM", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove SM
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeSM()
        {
            return true;
        }

        /// <summary>
        /// Write SM
        /// </summary>
        /// <param name="pObject">value</param>
        public void setSM(double pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("SM", pObject, true);
        }

        /// <summary>
        /// NAME: SA
        /// (Optional) A flag specifying whether to lead strokes by automatically executing 
        /// the m operator at the beginning of each segment of a stroked path.
        /// </summary>
        /// <returns>value</returns>
        public Boolean getSA()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SA", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asBoolean();

        }

        /// <summary>
        /// Check SA existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasSA()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SA", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove SA
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeSA()
        {
            return true;
        }

        /// <summary>
        /// Write SA
        /// </summary>
        /// <param name="pObject">value</param>
        public void setSA(Boolean pObject)
        {



            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("SA", pObject, true);
        }



        /// <summary>
        /// NAME: CA
        /// (PDF 1.4 ) The current stroking alpha constant(PDF 1.4 ) The constant shape or constant opacity value to be used for stroking operations in the transparent imaging model
        /// </summary>
        /// <returns>value</returns>
        public double getCA()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("CA", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asNumber();
        }

        /// <summary>
        /// Check CA existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasCA()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("CA", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove CA
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeCA()
        {
            return true;
        }

        /// <summary>
        /// Write CA
        /// </summary>
        /// <param name="pObject">value</param>
        public void setCA(double pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("CA", pObject, true);
        }

        /// <summary>
        /// NAME: ca
        /// (PDF 1.4 ) 
        /// The current non-stroking alpha constant (PDF 1.4 )
        /// The constant shape or constant opacity value to be used for non-stroking operations in the transparent imaging model.
        /// </summary>
        /// <returns>value</returns>
        public double getca()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("ca", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asNumber();
        }

        /// <summary>
        /// Check ca existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasca()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("ca", lNavigator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Remove ca
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeca()
        {
            return true;
        }

        /// <summary>
        /// Write ca
        /// </summary>
        /// <param name="pObject">value</param>
        public void setca(double pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);
            lcDictionary.setKey("ca", pObject, true);
        }


        /// <summary>
        /// NAME: AIS
        /// (Optional; PDF 1.4 ) A flag specifying whether the alpha shape parameters are to be used as alpha or alpha shape.
        /// </summary>
        /// <returns>value</returns>
        public Boolean getAIS()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("AIS", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asBoolean();

        }

        /// <summary>
        /// Check AIS existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasAIS()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("AIS", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove AIS
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeAIS()
        {
            return true;
        }

        /// <summary>
        /// Write AIS
        /// </summary>
        /// <param name="pObject">value</param>
        public void setAIS(Boolean pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("AIS", pObject, true);
        }



        /// <summary>
        /// NAME: TK
        /// (Optional) A flag specifying whether the current soft mask and alpha constant are to be 
        /// interpreted as shape (TK = false) or as opacity (TK = true).
        /// </summary>
        /// <returns>value</returns>
        public Boolean getTK()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("TK", lNavigator))
            {
                throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // Follows an indirect value the same way getLW does.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);
                if (!lIndirect.resolve(lNavigator))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNavigator.advanceObjHeader();
            }
            return lNavigator.asBoolean();

        }

        /// <summary>
        /// Check TK existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasTK()
        {



            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("TK", lNavigator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove TK
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean removeTK()
        {
            return true;
        }

        /// <summary>
        /// Write TK
        /// </summary>
        /// <param name="pObject">value</param>
        public void setTK(Boolean pObject)
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);


            lcDictionary.setKey("TK", pObject, true);
        }



        /// <summary>
        /// NAME: Font
        /// Font (Optional) An array consisting of a font dictionary and a size
        /// specified in text space units. 
        /// NOTE 
        /// The font dictionary is the parsed form of the 
        /// font which represents it; see Section 5.5.3, "Named Resources," 
        /// in the PDF Reference, Fifth Edition, for information about 
        /// including the actual font.
        /// </summary>
        /// <returns>value</returns>
        public NAPGraphicsStateParameterFont getFont()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("Font", lNavigator))
            {
                throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            // An indirect Font is wrapped at its resolved target. A direct value is wrapped where
            // it sits in this dictionary.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);

                // A separate navigator receives the target, so lNavigator keeps pointing at the
                // reference.
                PDFNavigator lResolved = new PDFNavigator();

                if (!lIndirect.resolve(lResolved))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // The wrapper must start at the object body, so the header is skipped before
                // wrapping.
                lResolved.advanceObjHeader();

                return new NAPGraphicsStateParameterFont(lResolved);

            }
            return new NAPGraphicsStateParameterFont(lNavigator);

        }

        /// <summary>
        /// Check Font existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasFont()
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("Font", lNavigator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Create Font
        /// </summary>
        /// <returns>value which has created</returns>
        public NAPGraphicsStateParameterFont createFont()
        {


            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();


            // The new object is created in the same table as this dictionary, so the reference
            // points within this document.
            mNav.mTable.createObject(lNavigator);

            // The generation is always written as 0. For example, object 12 gives "12 0 R".
            String lRef = lNavigator.mObjectIdentifier.ToString() + " 0 R";

            // Uses createKey, not setKey with true as the writers do.
            lcDictionary.createKey("Font", lRef);
            return new NAPGraphicsStateParameterFont(lNavigator);


        }


        /// <summary>
        /// Write Font
        /// </summary>
        /// <param name="pObject">value</param>
        public void setFont(NAPGraphicsStateParameterFont pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            // Carries the object's own generation. For example, object 12 generation 3 gives "12 3
            // R".
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";

            lcDictionary.setKey("Font", lString, true);
        }

        /// <summary>
        /// Same reference text as setFont, but added through createKey rather than setKey.
        /// </summary>
        public void createFont(NAPGraphicsStateParameterFont pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";

            lcDictionary.createKey("Font", lString);
        }

        /// <summary>
        /// Delete Font
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean deleteFont()
        {
            return false;
        }



        /// <summary>
        /// NAME: SMask
        /// (Optional) The current soft mask, specifying the mask shape or mask 
        /// opacity values to be used in the transparent imaging model. 
        /// The value of this entry shall be either the name None or a soft-mask dictionary.
        /// </summary>
        /// <returns>value</returns>
        public NAPGraphicsStateParameterSMask getSMask()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SMask", lNavigator))
            {
                throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            // An indirect SMask is resolved into its own navigator and wrapped at the target body.
            if (lNavigator.getType() == PDFObjectType.ePDFIndirectReference)
            {

                PDFIndirectReference lIndirect = new PDFIndirectReference();
                lIndirect.initialize(lNavigator);

                PDFNavigator lResolved = new PDFNavigator();

                if (!lIndirect.resolve(lResolved))
                {
                    throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // The header is skipped so the wrapper starts at the dictionary itself.
                lResolved.advanceObjHeader();

                return new NAPGraphicsStateParameterSMask(lResolved);

            }
            return new NAPGraphicsStateParameterSMask(lNavigator);

        }

        /// <summary>
        /// Check SMask existance
        /// </summary>
        /// <returns>true if exist</returns>
        public Boolean hasSMask()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();

            if (!lcDictionary.getKey("SMask", lNavigator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Create SMask
        /// </summary>
        /// <returns>value which has created</returns>
        public NAPGraphicsStateParameterSMask createSMask()
        {

            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            PDFNavigator lNavigator = new PDFNavigator();


            mNav.mTable.createObject(lNavigator);

            String lRef = lNavigator.mObjectIdentifier.ToString() + " 0 R";

            // Uses createKey, not setKey with true as the writers do.
            lcDictionary.createKey("SMask", lRef);
            return new NAPGraphicsStateParameterSMask(lNavigator);


        }


        /// <summary>
        /// Write SMask
        /// </summary>
        /// <param name="pObject">value</param>
        public void setSMask(NAPGraphicsStateParameterSMask pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";

            lcDictionary.setKey("SMask", lString, true);
        }

        /// <summary>
        /// Same reference text as setSMask, but added through createKey rather than setKey.
        /// </summary>
        public void createSMask(NAPGraphicsStateParameterSMask pObject)
        {
            PDFDictionary lcDictionary = new PDFDictionary();
            lcDictionary.initialize(mNav);

            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";

            lcDictionary.createKey("SMask", lString);
        }

        /// <summary>
        /// Delete SMask
        /// </summary>
        /// <returns>true if succeeded</returns>
        public Boolean deleteSMask()
        {
            return false;
        }



        /// <summary>
        /// Initialize
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }

    }
}
