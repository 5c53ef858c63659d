/*
 * Reads and writes the entries of a PDF font descriptor dictionary reached through the navigator
 * mNav. Scalar keys get get, has and set methods; FontBBox and the three font-file keys get get,
 * has, create and set methods that work with NAPRectangle and NAPFontProgram wrappers. Every
 * method builds a fresh PDFDictionary over mNav, so the class holds no state beyond that
 * navigator. Getters look the key up, follow one indirect reference if the value is one, and then
 * convert or wrap the value. For a new descriptor, use the parameterless constructor and then
 * initialize, which makes mNav a dictionary before any key is written.
 */
using System;

namespace PDF
{
  /// <summary>
  /// Holds only mNav. Many instances may sit over the same document, since each accessor goes back
  /// to the dictionary through mNav rather than caching values.
  /// </summary>
  class NAPFontDescriptor
  {
    //******************************** member functions
    public NAPFontDescriptor(PDFNavigator pNav)
    {
      // ctor - assumes pNav is valid
      mNav = new PDFNavigator();
      // The descriptor keeps a navigator of its own, set up from pNav, instead of holding pNav
      // itself. Every later accessor reads and writes through mNav.
      mNav.initWithNavigator(pNav);
    }

    //******************************** member functions
    public NAPFontDescriptor()
    {
      // Here mNav is not pointed at any object. Call initialize before the other accessors,
      // because each of them wraps mNav as a dictionary.
      mNav = new PDFNavigator();
    }
    /// <summary>
    /// Pattern shared by every scalar getter below: wrap mNav as a dictionary, fetch the key into a
    /// new navigator, follow an indirect reference if there is one, then convert the value at the
    /// navigator's position.
    /// </summary>
    public string getType()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // A missing Type throws the REQUIRED error code. The other scalar getters throw the OPTIONAL
      // code for a missing key, so callers that tell the codes apart should expect this
      // difference.
      if (!vDict.getKey("Type", subNav))
      {
        throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
      }
      // A value written as an indirect reference such as "7 0 R" must be resolved before
      // conversion. Without this step, asString would read the reference instead of the referenced
      // object.
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        // resolve writes the target into subNav itself, replacing the reference it held. The
        // conversion below therefore works the same for direct and resolved values.
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        // Moves the resolved navigator past the header of the referenced object, so the conversion
        // reads the value and not the header.
        subNav.advanceObjHeader();
      }
      // Only one level of reference is followed. A referenced object that is itself a reference is
      // not resolved again.
      return subNav.asString();
    }
    /// <summary>
    /// Tests only whether the key is present and never resolves a reference. A Type whose reference
    /// cannot be resolved still reports true here, while getType throws.
    /// </summary>
    public bool hasType()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Type", subNav))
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
    /// Writes the value under Type through a fresh dictionary wrapper over mNav. Every setter in
    /// this class passes true as the third argument to setKey.
    /// </summary>
    public void setType(string pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("Type", pObject, true);
    }
    /// <summary>
    /// Returned in PDF name syntax with its leading slash. initialize does not use it, so callers
    /// pass a type value to initialize themselves.
    /// </summary>
    public string getDefaultType()
      { return "/FontDescriptor"; }
    /// <summary>
    /// Same lookup and resolution steps as getType, but a missing FontName throws the OPTIONAL
    /// error code. Calling hasFontName first avoids the exception.
    /// </summary>
    public string getFontName()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontName", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asString();
    }
    /// <summary>
    /// Presence check only, with no resolution and no conversion.
    /// </summary>
    public bool hasFontName()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontName", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeFontName()
    {
      return true;
    }
    /// <summary>
    /// The string is handed to setKey unchanged.
    /// </summary>
    public void setFontName(string pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("FontName", pObject, true);
    }
    /// <summary>
    /// Uses the same lookup as getFontName and returns the value through asString.
    /// </summary>
    public string getFontFamily()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // A missing key ends in an exception rather than a default value.
      if (!vDict.getKey("FontFamily", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asString();
    }
    public bool hasFontFamily()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontFamily", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeFontFamily()
    {
      return true;
    }
    /// <summary>
    /// The third setKey argument is true here, as in the other setters.
    /// </summary>
    public void setFontFamily(string pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("FontFamily", pObject, true);
    }
    /// <summary>
    /// FontStretch is read through asString, the same as the name-type keys above.
    /// </summary>
    public string getFontStretch()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontStretch", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asString();
    }
    public bool hasFontStretch()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontStretch", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeFontStretch()
    {
      return true;
    }
    /// <summary>
    /// Writes the given string under FontStretch with no checking here.
    /// </summary>
    public void setFontStretch(string pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("FontStretch", pObject, true);
    }
    /// <summary>
    /// From this getter on, numeric keys are converted with asNumber and returned as double.
    /// </summary>
    public double getFontWeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // A missing FontWeight throws instead of returning 0, so 0 always means the dictionary holds
      // a zero.
      if (!vDict.getKey("FontWeight", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      // asNumber runs on the resolved navigator, so an indirect number such as "9 0 R" gives the
      // number stored in object 9.
      return subNav.asNumber();
    }
    public bool hasFontWeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontWeight", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeFontWeight()
    {
      return true;
    }
    /// <summary>
    /// Takes a double to match getFontWeight. setKey receives the value unconverted.
    /// </summary>
    public void setFontWeight(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("FontWeight", pObject, true);
    }
    /// <summary>
    /// This is the only scalar getter that converts with asInt32 and returns int. setFlags takes an
    /// int to match.
    /// </summary>
    public int getFlags()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Flags", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      // The value is read as a whole 32-bit integer. This method does not split it into bits.
      return subNav.asInt32();
    }
    public bool hasFlags()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Flags", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeFlags()
    {
      return true;
    }
    /// <summary>
    /// The int is passed to setKey as it is.
    /// </summary>
    public void setFlags(int pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("Flags", pObject, true);
    }
    /// <summary>
    /// Same numeric pattern as getFontWeight, for ItalicAngle.
    /// </summary>
    public double getItalicAngle()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("ItalicAngle", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasItalicAngle()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("ItalicAngle", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeItalicAngle()
    {
      return true;
    }
    /// <summary>
    /// initialize calls this setter with its pItalicAngle argument.
    /// </summary>
    public void setItalicAngle(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("ItalicAngle", pObject, true);
    }
    /// <summary>
    /// Ascent uses the same lookup, reference following and asNumber conversion as the other
    /// numeric getters.
    /// </summary>
    public double getAscent()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Ascent", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasAscent()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Ascent", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeAscent()
    {
      return true;
    }
    /// <summary>
    /// initialize calls this setter with its pAscent argument.
    /// </summary>
    public void setAscent(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("Ascent", pObject, true);
    }
    /// <summary>
    /// Descent is read like Ascent. The code places no constraint on its sign.
    /// </summary>
    public double getDescent()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Descent", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasDescent()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Descent", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeDescent()
    {
      return true;
    }
    /// <summary>
    /// initialize calls this setter with its pDescent argument.
    /// </summary>
    public void setDescent(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("Descent", pObject, true);
    }
    /// <summary>
    /// Leading is read with the same numeric pattern. initialize does not write it, so it throws on
    /// a fresh descriptor until setLeading runs.
    /// </summary>
    public double getLeading()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Leading", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasLeading()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("Leading", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeLeading()
    {
      return true;
    }
    /// <summary>
    /// The double is stored under Leading through setKey.
    /// </summary>
    public void setLeading(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("Leading", pObject, true);
    }
    /// <summary>
    /// CapHeight is one of the keys that initialize writes.
    /// </summary>
    public double getCapHeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("CapHeight", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasCapHeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("CapHeight", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeCapHeight()
    {
      return true;
    }
    /// <summary>
    /// initialize calls this setter with its pCapHeight argument.
    /// </summary>
    public void setCapHeight(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("CapHeight", pObject, true);
    }
    /// <summary>
    /// initialize does not write XHeight, so this throws on a fresh descriptor until setXHeight
    /// runs.
    /// </summary>
    public double getXHeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("XHeight", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasXHeight()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("XHeight", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeXHeight()
    {
      return true;
    }
    /// <summary>
    /// The double is stored under XHeight through setKey.
    /// </summary>
    public void setXHeight(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("XHeight", pObject, true);
    }
    /// <summary>
    /// StemV is one of the seven keys that initialize writes.
    /// </summary>
    public double getStemV()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("StemV", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasStemV()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("StemV", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeStemV()
    {
      return true;
    }
    /// <summary>
    /// initialize calls this setter last, with its pStemV argument.
    /// </summary>
    public void setStemV(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("StemV", pObject, true);
    }
    /// <summary>
    /// StemH is not written by initialize. It uses the same numeric lookup as StemV.
    /// </summary>
    public double getStemH()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("StemH", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasStemH()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("StemH", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeStemH()
    {
      return true;
    }
    public void setStemH(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("StemH", pObject, true);
    }
    /// <summary>
    /// AvgWidth is read with the shared numeric pattern and throws when absent.
    /// </summary>
    public double getAvgWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("AvgWidth", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasAvgWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("AvgWidth", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeAvgWidth()
    {
      return true;
    }
    public void setAvgWidth(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("AvgWidth", pObject, true);
    }
    /// <summary>
    /// MaxWidth is read with the shared numeric pattern and throws when absent.
    /// </summary>
    public double getMaxWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("MaxWidth", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasMaxWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("MaxWidth", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeMaxWidth()
    {
      return true;
    }
    public void setMaxWidth(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("MaxWidth", pObject, true);
    }
    /// <summary>
    /// MissingWidth is read with the shared numeric pattern. Because the key is optional, call
    /// hasMissingWidth before this getter.
    /// </summary>
    public double getMissingWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("MissingWidth", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asNumber();
    }
    public bool hasMissingWidth()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("MissingWidth", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeMissingWidth()
    {
      return true;
    }
    public void setMissingWidth(double pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("MissingWidth", pObject, true);
    }
    /// <summary>
    /// CharSet goes back to asString, like the other string-valued keys.
    /// </summary>
    public string getCharSet()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("CharSet", subNav))
      {
        throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        if (!subNavr.resolve(subNav))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        subNav.advanceObjHeader();
      }
      return subNav.asString();
    }
    public bool hasCharSet()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("CharSet", subNav))
      {
        return false;
      }
      return true;
    }
    public bool removeCharSet()
    {
      return true;
    }
    /// <summary>
    /// The string is stored under CharSet unchanged.
    /// </summary>
    public void setCharSet(string pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      vDict.setKey("CharSet", pObject, true);
    }
    /// <summary>
    /// Returns a NAPRectangle wrapper, not a converted value. A missing key throws the generic
    /// KEY_NOT_FOUND code rather than the OPTIONAL one.
    /// </summary>
    public NAPRectangle getFontBBox()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontBBox", subNav))
      {
        throw new Exception("ERR_PDF_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        // Unlike the scalar getters, resolution goes into a separate navigator n, so subNav stays
        // on the reference.
        PDFNavigator n = new PDFNavigator();
        if (!subNavr.resolve(n))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        n.advanceObjHeader();
        // The rectangle wraps the referenced object, positioned past its header.
        return new NAPRectangle(n);
      }
      // For a direct value, the rectangle wraps the navigator that sits on the value in the
      // descriptor.
      return new NAPRectangle(subNav);
    }
    /// <summary>
    /// Presence check only. It reports nothing about whether getFontBBox would resolve
    /// successfully.
    /// </summary>
    public bool hasFontBBox()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontBBox", subNav))
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Allocates a new object through mNav.mTable, records a reference to it under FontBBox, and
    /// returns a rectangle wrapper for the caller to fill.
    /// </summary>
    public NAPRectangle createFontBBox()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // createObject fills subNav with the new object, and its identifier is read on the next
      // line.
      mNav.mTable.createObject(subNav);
      // The generation is fixed at 0. For new object 15, this gives "15 0 R".
      string objectRef = subNav.mObjectIdentifier.ToString() + " 0 R";
      // This uses createKey, not setKey as the setters do.
      vDict.createKey("FontBBox", objectRef);
      // The returned rectangle points at the new object itself, so values written through it end
      // up in the object the reference names.
      return new NAPRectangle(subNav);
    }
    /// <summary>
    /// Stores a reference to an existing rectangle object, not its values. pObject must therefore
    /// wrap an object that has its own identifier.
    /// </summary>
    public void setFontBBox(NAPRectangle pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      // This takes the generation from the object. Identifier 15 with generation 2 gives "15 2 R",
      // where createFontBBox() would always write 0.
      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      // Any earlier FontBBox value is passed through setKey with the same true flag the scalar
      // setters use.
      vDict.setKey("FontBBox", objectRef, true);
    }
    /// <summary>
    /// Builds the same reference string as setFontBBox, but stores it with createKey.
    /// </summary>
    public void createFontBBox(NAPRectangle pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.createKey("FontBBox", objectRef);
    }
    public bool deleteFontBBox()
    {
      return false;
    }
    /// <summary>
    /// Same structure as getFontBBox, wrapped as a NAPFontProgram instead.
    /// </summary>
    public NAPFontProgram getFontFile()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontFile", subNav))
      {
        throw new Exception("ERR_PDF_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        PDFNavigator n = new PDFNavigator();
        // Resolution goes into the separate navigator n, as in getFontBBox.
        if (!subNavr.resolve(n))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        n.advanceObjHeader();
        // The program wraps the referenced object, not the reference.
        return new NAPFontProgram(n);
      }
      // A direct value is wrapped where it sits in the descriptor.
      return new NAPFontProgram(subNav);
    }
    public bool hasFontFile()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontFile", subNav))
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Creates a new table object for FontFile and stores "id 0 R" under the key. The returned
    /// program refers to that new object.
    /// </summary>
    public NAPFontProgram createFontFile()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // The new object is allocated from the table that mNav carries.
      mNav.mTable.createObject(subNav);
      // The generation is fixed at 0, so new object 8 gives "8 0 R".
      string objectRef = subNav.mObjectIdentifier.ToString() + " 0 R";
      vDict.createKey("FontFile", objectRef);
      return new NAPFontProgram(subNav);
    }
    /// <summary>
    /// Points FontFile at an existing program object, using that object's own identifier and
    /// generation.
    /// </summary>
    public void setFontFile(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      // Identifier 8 with generation 1 gives "8 1 R".
      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.setKey("FontFile", objectRef, true);
    }
    /// <summary>
    /// Same reference string as setFontFile, stored with createKey.
    /// </summary>
    public void createFontFile(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.createKey("FontFile", objectRef);
    }
    public bool deleteFontFile()
    {
      return false;
    }
    /// <summary>
    /// Same lookup as getFontFile, for the FontFile2 key.
    /// </summary>
    public NAPFontProgram getFontFile2()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // A missing FontFile2 throws KEY_NOT_FOUND. Use hasFontFile2 to test for it first.
      if (!vDict.getKey("FontFile2", subNav))
      {
        throw new Exception("ERR_PDF_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        PDFNavigator n = new PDFNavigator();
        if (!subNavr.resolve(n))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        n.advanceObjHeader();
        return new NAPFontProgram(n);
      }
      return new NAPFontProgram(subNav);
    }
    public bool hasFontFile2()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontFile2", subNav))
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Creates and links a new FontFile2 object. The reference always uses generation 0.
    /// </summary>
    public NAPFontProgram createFontFile2()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      mNav.mTable.createObject(subNav);
      string objectRef = subNav.mObjectIdentifier.ToString() + " 0 R";
      vDict.createKey("FontFile2", objectRef);
      return new NAPFontProgram(subNav);
    }
    /// <summary>
    /// Stores a reference built from pObject's identifier and generation under FontFile2.
    /// </summary>
    public void setFontFile2(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.setKey("FontFile2", objectRef, true);
    }
    /// <summary>
    /// Same string as setFontFile2, stored with createKey.
    /// </summary>
    public void createFontFile2(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.createKey("FontFile2", objectRef);
    }
    public bool deleteFontFile2()
    {
      return false;
    }
    /// <summary>
    /// Same lookup as getFontFile, for the FontFile3 key.
    /// </summary>
    public NAPFontProgram getFontFile3()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      // A missing FontFile3 throws KEY_NOT_FOUND.
      if (!vDict.getKey("FontFile3", subNav))
      {
        throw new Exception("ERR_PDF_KEY_NOT_FOUND");
      }
      if (subNav.getType() == PDFObjectType.ePDFIndirectReference)
      {
        PDFIndirectReference subNavr = new PDFIndirectReference();
        subNavr.initialize(subNav);
        PDFNavigator n = new PDFNavigator();
        if (!subNavr.resolve(n))
        {
          throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
        }
        n.advanceObjHeader();
        return new NAPFontProgram(n);
      }
      return new NAPFontProgram(subNav);
    }
    public bool hasFontFile3()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      if (!vDict.getKey("FontFile3", subNav))
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Creates and links a new FontFile3 object, using "id 0 R" as the reference.
    /// </summary>
    public NAPFontProgram createFontFile3()
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);
      PDFNavigator subNav = new PDFNavigator();
      mNav.mTable.createObject(subNav);
      string objectRef = subNav.mObjectIdentifier.ToString() + " 0 R";
      vDict.createKey("FontFile3", objectRef);
      return new NAPFontProgram(subNav);
    }
    /// <summary>
    /// Stores a reference built from pObject's identifier and generation under FontFile3.
    /// </summary>
    public void setFontFile3(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.setKey("FontFile3", objectRef, true);
    }
    /// <summary>
    /// Same string as setFontFile3, stored with createKey.
    /// </summary>
    public void createFontFile3(NAPFontProgram pObject)
    {
      PDFDictionary vDict = new PDFDictionary();
      vDict.initialize(mNav);

      string objectRef = pObject.mNav.mObjectIdentifier.ToString()
        + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
      vDict.createKey("FontFile3", objectRef);
    }
    public bool deleteFontFile3()
    {
      return false;
    }
    /// <summary>
    /// Builds a new descriptor in mNav and writes seven keys. FontFamily, FontStretch, FontWeight,
    /// Flags, Leading, XHeight, StemH, the widths, CharSet, FontBBox and the font files are left
    /// unset, and their getters throw until they are written.
    /// </summary>
    public void initialize(string pType, string pFontName, double pItalicAngle, 
      double pAscent, double pDescent, double pCapHeight, double pStemV)
    {
      // This must run before the setters, because each setter wraps mNav as a dictionary. Called
      // on a navigator that already holds an object, it replaces that object with a dictionary.
      mNav.initializeObject(PDFObjectType.ePDFDictionary);
      // Type is written first from the caller's value. getDefaultType supplies one possible value.
      setType(pType);
      // FontName is stored as given.
      setFontName(pFontName);
      setItalicAngle(pItalicAngle);
      setAscent(pAscent);
      setDescent(pDescent);
      setCapHeight(pCapHeight);
      // After this last call, getStemV and the other six getters for the keys written here return
      // values instead of throwing.
      setStemV(pStemV);
    }

    //******************************** member variables


    public PDFNavigator mNav;
  };
}
