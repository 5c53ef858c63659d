using NCommon;
using System;

namespace FenbeDor
{
    class NAFontPart : NAPart
    {
        // members:
        public bool mRestricted;
        public byte[] mFace;
        public string mDeobfuscatedFileName;
        /// <summary>
        /// Created on first use by getFontInterface and reset to null by replace.
        /// </summary>
        public NAXFontFile mFontFile;
        public byte[] mCairoFont;
        public byte[] mFreeTypeBuffer;

        // lifecycle:
        public NAFontPart(NAPackage pPackage, string pName, Part.Type pType) :
            base(pPackage, pName, pType)
        {
            mRestricted = false;
            mFace = null;
            mFreeTypeBuffer = null;
            mCairoFont = null;
            mFontFile = null;
            mDeobfuscatedFileName = "";
        }

        ~NAFontPart()
        {
            if (mFace != null)
            {
                mFace = null;
            }
            setCairoFont(null);
            // A temporary file is deleted only if one was actually created; the empty string means
            // none exists.
            if (mDeobfuscatedFileName != "")
            {
                NFile.removeFile(mDeobfuscatedFileName);
            }
        }

        public void cleanupCairo()
        {
            setCairoFont(null);
        }

        public void setCairoFont(byte[] pFont)
        {
            mCairoFont = pFont;
        }

        public bool isFont(string pName)
        {
            NStringAdapter lName = new NStringAdapter(pName);
            // Only the lowercased last six or four characters are compared, so FONT.ODTTF and
            // font.ttf both match.
            return lName.subStringFrom(lName.length() - 6).toLowerCase().mString == ".odttf"
                || lName.subStringFrom(lName.length() - 4).toLowerCase().mString == ".ttf";
        }

        public static bool isObfuscateName(string pName)
        {
            NStringAdapter lName = new NStringAdapter(pName);
            return lName.subStringFrom(lName.length() - 6).toLowerCase().mString == ".odttf";
        }

        /// <summary>
        /// xors the first 32 bytes of the file with the key taken from the GUID in the part name
        /// </summary>
        /// <param name="pPathToFile">file to be changed in place</param>
        public void deObfuscate(string pPathToFile)
        {
            NFile lFile = new NFile();
            lFile.openReadWriteBinary(pPathToFile);
            if (!lFile.isOpen())
            {
                return;
            }

            byte[] lHeader = new byte[33];
            lFile.setPosition(0);
            // Exactly 32 bytes must be read. A shorter file raises an error instead of being
            // partly transformed.
            int lRead = lFile.readBytes(lHeader, 32);
            if (lRead != 32)
            {
                throw new Exception("ERR_ACCESS_FONT_CANNOT_READ");
            }

            // The key comes from the part's base name. The extension is cut off and every dash is
            // erased, which must leave exactly 32 hex digits.
            NStringAdapter lGuid = new NStringAdapter(getBaseName());
            int lDotPosition = lGuid.rfind(".");
            if (lDotPosition != lGuid.npos())
            {
                lGuid = lGuid.substr(0, lDotPosition);
            }
            while (lGuid.find("-") != lGuid.npos())
            {
                lGuid.erase(lGuid.find("-"), 1);
            }

            if (lGuid.length() != 32)
            {
                throw new Exception("ERR_ACCESS_FONT_ILLEGAL_UUID");
            }

            byte[] lKey = new byte[16];
            // Each pair of hex digits becomes one key byte: digits 0-1 give lKey[0] and digits
            // 30-31 give lKey[15].
            for (int i = 0; i < 16; i++)
            {
                NStringAdapter lByte = lGuid.substr(2 * i, 2);
                lKey[i] = (byte)lByte.parseHex();
            }
            for (int i = 0; i < 32; i++)
            {
                // The key is applied in reverse order and repeated. Byte 0 uses lKey[15], byte 15
                // uses lKey[0], byte 16 uses lKey[15] again, and byte 31 uses lKey[0].
                lHeader[i] = (byte)(lHeader[i] ^ lKey[15 - i % 16]);
            }

            lFile.setPosition(0);
            int lWritten = lFile.writeBytes(lHeader, 32);
            lFile.close();
            // The file is closed before the write count is checked, so a short write still
            // releases the file.
            if (lWritten != 32)
            {
                throw new Exception("ERR_ACCESS_FONT_CANNOT_READ");
            }
        }

        public void obfuscate(string pFile)
        {
            deObfuscate(pFile);
        }

        public static byte[] getFontLibrary()
        {
            return null;
        }

        public byte[] getFontFace(byte[] pLibrary)
        {
            saveAndDeObfuscate();
            if (mFace == null)
            {
                uint lSize = NFile.getFileSizeOf(mDeobfuscatedFileName);
                byte[] lBuffer = new byte[lSize];
                NFile.copyFileToBuffer(mDeobfuscatedFileName, lBuffer, lSize);
                throw new Exception("ERR_ACCESS_FONT_CANNOT_READ");
            }
            return mFace;
        }

        public byte[] getFontFace()
        {
            return null;
        }

        public string getFontOnDisk()
        {
            saveAndDeObfuscate();
            return mDeobfuscatedFileName;
        }

        public NAXFontFile getFontInterface()
        {
            if (mFontFile == null)
            {
                string lFontFile = getFontOnDisk();
                mFontFile = new NAXFontFile(lFontFile, (uint)getPackageID());
            }
            return mFontFile;
        }

        public string getFontFamilyName()
        {
            saveAndDeObfuscate();
            return "unknown";
        }

        public string getFontStyleName()
        {
            saveAndDeObfuscate();
            return "unknown";
        }

        public void saveAndDeObfuscate()
        {
            if (mDeobfuscatedFileName.Length == 0)
            {
                // The copy is written and unmasked only once. Later calls return at once until
                // replace clears the path.
                mDeobfuscatedFileName = NFile.getTemporaryFilename();
                copyDataToFile(mDeobfuscatedFileName);
                if (isObfuscated())
                {
                    deObfuscate(mDeobfuscatedFileName);
                }
            }
        }

        /// <summary>
        /// True when the font maps every character of the string to a glyph other than 0.
        /// </summary>
        public bool hasGlyphsFor(string pStringPointer)
        {
            saveAndDeObfuscate();
            NVector<UInt32> lCharacters = new NVector<UInt32>();
            // The UTF-8 text is split into code points, and each code point is looked up on its
            // own.
            NStringAdapter.ConvertUTF8toUTF32CharVector(pStringPointer, lCharacters);
            for (int i = 0; i < lCharacters.count(); i++)
            {
                try
                {
                    // Glyph index 0 means no glyph. One unmapped character, or any lookup that
                    // throws, makes the whole answer false. An empty string yields true.
                    if (getFontInterface().getGlyphIndex(lCharacters.atIndex(i)) == 0)
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        public bool isRestricted()
        {
            return mRestricted;
        }

        public bool isObfuscated()
        {
            return isObfuscateName(getName());
        }

        public void setRestricted(bool pRestricted)
        {
            mRestricted = pRestricted;
        }

        public static bool isValidFontFile(string pFontFile)
        {
            return false;
        }

        public static NAFontPart factory(NAPackage pPackage, string pName)
        {
            return new NAFontPart(pPackage, pName, Part.Type.Font);
        }

        public void replace(string pFile)
        {
            copyDataToFile();
            // The masked state is read from the name before any data changes. The cached face,
            // font interface and Cairo data are then dropped, so nothing keeps describing the old
            // font.
            bool lObfuscated = isObfuscated();
            mFace = null;
            mFontFile = null;
            setCairoFont(null);
            // The new file overwrites the external file and is then masked in place when the name
            // ends in .odttf, so the stored part keeps its masked form.
            NFile.copyFile(pFile, getExternalFile());
            if (lObfuscated)
            {
                obfuscate(getExternalFile());
            }
            mDeobfuscatedFileName = "";
        }

        // visiting:
        public override void accept(NAPackageVisitor pVisitor)
        {
            // Passing this typed as NAFontPart lets overload resolution choose the visitor's most
            // specific visit for fonts.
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

        public static double calc_width_of_glyphs(byte[] pFace, double pFontSize, string pUnicodeString)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }

        public byte[] getCairoFont()
        {
            return mCairoFont;
        }
    }
}
