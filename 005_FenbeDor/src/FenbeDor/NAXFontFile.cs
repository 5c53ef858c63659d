/*
 * Holds one font, identified by a numeric ID, and answers glyph and width queries through an
 * NTTFParser built from a file path. Only the path constructor creates that parser. The glyph,
 * width and advance methods dereference mTTFParser, so they need an instance built that way.
 * getLength and getData also open the file at mPath, which stays empty for the other constructors.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;


class NAXFontFile
{
    public byte[] mBuffer;
    public uint mBufferLength;
    string mPath = "";
    uint mID;

    NTTFParser mTTFParser;

    public NAXFontFile() {
        mID = 0;
    }

    public NAXFontFile(uint pID) {
        mID = pID;
    }

    public NAXFontFile(string pPath, uint pID) {
        mPath = pPath;
        mID = pID;
        mTTFParser = new NTTFParser(pPath);
    }

    public NAXFontFile(byte[] pInBuffer, uint pInLen, uint pID) {
        mID = pID;
        mBuffer = pInBuffer;
        mBufferLength = pInLen;
    }

   ~NAXFontFile()
    {}

    public uint getFontID()
    {
        return mID;
    }

    public uint getLength()
    {
        NFile vFile = new NFile(mPath);
        return vFile.getLength();
    }

    public uint getGlyphIndex(uint pChar)
    {
        // The Windows character map is tried first, then the Macintosh one. A character found in
        // neither throws ERR_GENERIC_ERROR.
        NNullable<uint> vGlyphIndex = mTTFParser.CharacterToGlyphMapWindows.find(pChar);
        if (vGlyphIndex.mHasValue) {
            return vGlyphIndex.mValue;
        }
        vGlyphIndex = mTTFParser.CharacterToGlyphMapMacintosh.find(pChar);
        if (vGlyphIndex.mHasValue) {
            return vGlyphIndex.mValue;
        }
        throw new Exception("ERR_GENERIC_ERROR");
    }

    public NMap<uint, double> getWidths()
    {
        NMap<uint, double> vRet = new NMap<uint, double>();
        // Iterates the Windows character map's keys and looks each one up again to get its glyph
        // index.
        NVector<uint> vUnicodeChar = mTTFParser.CharacterToGlyphMapWindows.allKeys();
        int vTotalSortedGlyphs = vUnicodeChar.count();
        int vTotalAWGlyphs = mTTFParser.AdvanceWidths.count();
        int vAWGlyphsPointer = 0;
        for (vAWGlyphsPointer = 0; vAWGlyphsPointer < vTotalSortedGlyphs; ++vAWGlyphsPointer) {
            uint vGlyphIndex = mTTFParser.CharacterToGlyphMapWindows.getValueForKey(vUnicodeChar.atIndex(vAWGlyphsPointer));
            if (vGlyphIndex != 0) {                                 // Ignore missing glyph.
                if (vGlyphIndex >= vTotalAWGlyphs) {                // Monospaced (there's a single entry)
                    // Example: with 3 advance widths, glyph 5 takes the entry at index 2.
                    vRet.setValueForKey(mTTFParser.AdvanceWidths.atIndex(vTotalAWGlyphs - 1), vGlyphIndex);
                } else {
                    vRet.setValueForKey(mTTFParser.AdvanceWidths.atIndex(vGlyphIndex), vGlyphIndex);
                }
            }
        }
        return vRet;
    }

    /// <summary>
    /// Result maps each Unicode character to its glyph index in the Windows cmap; characters
    /// without a glyph are left out.
    /// </summary>
    public NMap<uint, uint> getCharactersToGlyphs()
    {
        NMap<uint, uint> vRet = new NMap<uint, uint>();
        // Keys come from the Unicode map, but each is looked up in the Windows map, and a zero
        // result there is skipped.
        NVector<uint> vGlyphIndex = mTTFParser.CharacterToGlyphMapUnicode.allKeys();
        int vTotalGlyphs = vGlyphIndex.count();
        for (int vGlyphIndexPointer = 0; vGlyphIndexPointer < vTotalGlyphs; ++vGlyphIndexPointer) {
            uint vUnicode = vGlyphIndex.atIndex(vGlyphIndexPointer);
            uint vSortedGlyphIndex = mTTFParser.CharacterToGlyphMapWindows.getValueForKey(vUnicode);
            if (vSortedGlyphIndex != 0) {
                vRet.setValueForKey(vSortedGlyphIndex, vUnicode);
            }
        }
        return vRet;
    }

    public double getCharAdvanceX(uint pUTF32Char) {
        // The argument indexes the advance-width table directly. Any value at or past its count
        // gets the last entry, so a one-entry table gives that width for every input.
        if (pUTF32Char >= mTTFParser.AdvanceWidths.count()) {
            return mTTFParser.AdvanceWidths.last();
        }
        return mTTFParser.AdvanceWidths.atIndex(pUTF32Char);
    }

    public double getCharAdvanceY(uint pUTF32Char) {
        // Same table, lookup and fallback as getCharAdvanceX.
        if (pUTF32Char >= mTTFParser.AdvanceWidths.count()) {
            return mTTFParser.AdvanceWidths.last();
        }
        return mTTFParser.AdvanceWidths.atIndex(pUTF32Char);
    }

    public void getData(byte[] pData, uint pLength)
    {
        // Opens the file at mPath on each call and requests pLength bytes into pData.
        NFile vFile = new NFile(mPath);
        vFile.getData(pData, pLength);
    }

    public string getFontOnDisk()
    {
        // Empty unless the path constructor was used.
        return mPath;
    }

    public uint getFontType()
    {
        // Always returns 0.
        return 0;
    }
}
