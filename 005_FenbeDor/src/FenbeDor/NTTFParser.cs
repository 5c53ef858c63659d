/*
 * Reads a font file made of a tagged table directory and big-endian tables, or builds one around a
 * caller-supplied CFF byte buffer. Parsing goes through the path constructor. It reads the
 * directory into mTableOffset and mTableLenght, keyed by tag. Then it runs the HHEA, HEAD, MAXP,
 * HMTX and CMAP readers in an order where later readers use fields stored by earlier ones, which
 * fills AdvanceWidths and the three character-to-glyph maps. Building goes through initFromCFF.
 * Each writeTable method appends one table padded to four bytes and records its offset and
 * unpadded length in the same two maps. initFromCFF then rewrites the directory with checksums and
 * patches one field of the HEAD table from a sum over the whole file.
 */
using System;
using System.Text;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Shared state links the two paths: the per-tag offset and length maps and the hhea/maxp/head
    /// fields are filled by the readers when parsing and by initFromCFF and the writers when
    /// building.
    /// </summary>
    class NTTFParser
    {
        /// <summary>
        /// First four bytes of the file, kept as a raw 32-bit pattern.
        /// </summary>
        uint mVersion;
        /// <summary>
        /// Bounds every directory loop; the build path sets it to 9, one for each writer that
        /// initFromCFF calls.
        /// </summary>
        uint mNumTables;
        /// <summary>
        /// Absolute file position recorded by writeTableHEAD and used at the end of initFromCFF, so
        /// the HEAD writer must run before that final patch.
        /// </summary>
        uint mPosCheckSumAdjustment;
        
        /// <summary>
        /// Reads two bytes with the first byte in the low bits, the reverse of readUSHORT.
        /// </summary>
        ushort readLSB16(NFile pFile)
        {
            int res = pFile.getChar();
            res |= (int)(pFile.getChar())<<8;

            return (ushort)res;
        }

        /// <summary>
        /// Reads four bytes with the first byte in the lowest bits. Table tags are read and written
        /// this way, so the low byte of each tag constant is the tag's first byte in the file,
        /// while every other field uses the big-endian helpers below.
        /// </summary>
        int readLSB32(NFile pFile)
        {
            int res = pFile.getChar();
            res |= (int)(pFile.getChar())<<8;
            res |= (int)(pFile.getChar())<<16;
            res |= (int)(pFile.getChar())<<24;

            return res;
        }

        /// <summary>
        /// Counterpart of readLSB32: each step masks the low byte, writes it and shifts right by 8,
        /// so bytes leave lowest first.
        /// </summary>
        void writeLSB32 (NFile pFile, int cc)
        {
            pFile.putChar (cc&0xFF);
            cc >>= 8;
            pFile.putChar (cc&0xFF);
            cc >>= 8;
            pFile.putChar (cc&0xFF);
            cc >>= 8;
            pFile.putChar (cc&0xFF);
        }

        
        /// <summary>
        /// Big-endian 16-bit read: the bytes 0x03 0xE8 give 1000.
        /// </summary>
        ushort readUSHORT(NFile pFile)
        {
            int res = (int)(pFile.getChar()) << 8;
            res |= (int)(pFile.getChar());

            return (ushort)res;
        }

        /// <summary>
        /// Writes the high byte first; masking to 0xFF before the second write leaves only the low
        /// byte.
        /// </summary>
        void writeUSHORT (NFile pFile, ushort cc)
        {
            pFile.putChar (cc >> 8);
            cc &= (ushort) (0xFF);
            pFile.putChar (cc);
        }

        /// <summary>
        /// Truncating to short turns bit 15 into the sign, so the bytes 0xFF 0x27 give -217.
        /// </summary>
        short readSHORT (NFile pFile)
        {
            int res = (int)(pFile.getChar()) << 8;
            res |= (int)(pFile.getChar());

            return (short)res;
        }

        /// <summary>
        /// Same byte order as writeUSHORT; the shift and mask pick out the high and low byte of the
        /// 16-bit value.
        /// </summary>
        void writeSHORT (NFile pFile, short cc)
        {
            pFile.putChar (cc >> 8);
            cc &= (short) (0xFF);
            pFile.putChar (cc);
        }

        /// <summary>
        /// The value is assembled in an int, and the final uint cast keeps the bit pattern, so a
        /// first byte of 0x80 or more gives a value of 2^31 or more, not a negative one.
        /// </summary>
        uint readULONG(NFile pFile)
        {
            int res = (int)(pFile.getChar())<<24;
            res |= (int)(pFile.getChar())<<16;
            res |= (int)(pFile.getChar())<<8;
            res |= (int)(pFile.getChar());

            return (uint)res;
        }

        /// <summary>
        /// Each mask drops the byte already written, so the next shift leaves exactly one byte:
        /// 0x00010000 goes out as 00 01 00 00.
        /// </summary>
        void writeULONG (NFile pFile, uint cc)
        {
            pFile.putChar (cc >> 24);
            cc &= (uint)(0xFFFFFF);
            pFile.putChar (cc >> 16);
            cc &= (uint)(0xFFFF);
            pFile.putChar (cc >> 8);
            cc &= (uint)(0xFF);
            pFile.putChar (cc);
        }

        /// <summary>
        /// Same byte assembly as readULONG but returned signed.
        /// </summary>
        int readLONG (NFile pFile)
        {
            int res = (int)(pFile.getChar())<<24;
            res |= (int)(pFile.getChar())<<16;
            res |= (int)(pFile.getChar())<<8;
            res |= (int)(pFile.getChar());

            return res;
        }

        /// <summary>
        /// Returns the raw 32-bit pattern unconverted, so 0x00010000 stays that integer rather than
        /// becoming 1.0.
        /// </summary>
        uint readFixed (NFile pFile)
        {
            return readULONG (pFile);
        }

        void writeFixed (NFile pFile, uint pValue)
        {
            writeULONG (pFile, pValue);
        }

        /// <summary>
        /// This and the FWord, uFWord and F2Dot14 helpers below only forward to the 16-bit readers
        /// and writers; no scaling is applied.
        /// </summary>
        ushort readFUnit (NFile pFile)
        {
            return readUSHORT (pFile);
        }

        short readFWord (NFile pFile)
        {
            return readSHORT (pFile);
        }

        void writeFWord (NFile pFile, short pValue)
        {
            writeSHORT (pFile, pValue);
        }

        ushort readuFWord (NFile pFile)
        {
            return readUSHORT (pFile);
        }

        void writeuFWord (NFile pFile, ushort pValue)
        {
            writeUSHORT (pFile, pValue);
        }

        ushort readF2Dot14 (NFile pFile)
        {
            return readUSHORT (pFile);
        }

        /// <summary>
        /// Emits two bytes per character, a zero byte and then the character's value, so the output
        /// length is twice pString.Length; this matches the doubled lengths in the second group of
        /// NAME records.
        /// </summary>
        void writeFakeUTF16 (NFile pFile, string pString)
        {
            int _length = pString.Length;
            for (int n1 = 0; n1 < _length; ++n1)
            {
                pFile.putChar (0x0000);
                pFile.putChar (pString[n1]);
            }
        }
        
        /// <summary>
        /// One entry per horizontal metric, in em units: the advance width divided by
        /// headUnitsPerEm.
        /// </summary>
        public NVector<double> AdvanceWidths = new NVector<double>();
        /// <summary>
        /// The three maps are keyed by character code and hold glyph ids. Platform 3 (or 0)
        /// subtables fill the Windows map, and also the Unicode map for encodings 1 and 10;
        /// subtables of any other platform fill the Macintosh map.
        /// </summary>
        public NMapUInt32UInt32 CharacterToGlyphMapWindows = new NMapUInt32UInt32();
        public NMapUInt32UInt32 CharacterToGlyphMapMacintosh = new NMapUInt32UInt32();
        public NMapUInt32UInt32 CharacterToGlyphMapUnicode = new NMapUInt32UInt32();

        /// <summary>
        /// Tag to absolute file offset and tag to unpadded table length. The directory fills them
        /// when parsing; each writer fills them when building, and the directory pass in
        /// initFromCFF reads them back.
        /// </summary>
        NMapUInt32UInt32        mTableOffset = new NMapUInt32UInt32();
        NMapUInt32UInt32        mTableLenght = new NMapUInt32UInt32();

        /// <summary>
        /// Reads no file, so the maps and AdvanceWidths start empty.
        /// </summary>
        public NTTFParser()
        {
            mVersion = 0;
            mNumTables = 0;
        }

        public NTTFParser (string pPath)
        {
            NFile pFile = new NFile();
            pFile.openReadBinary (pPath);

            // Only the version and table count are read here; initFromFile seeks straight to byte
            // 12, which skips the remaining six header bytes.
            mVersion = readFixed(pFile);
            mNumTables = readUSHORT(pFile);

            initFromFile (pFile, 0);

            // The order matters: HHEA supplies hheaNumberOfHMetrics, HEAD supplies headUnitsPerEm
            // and MAXP supplies maxpNumGlyphs, and readTableHMTX uses all three. A reader whose
            // table is missing throws, so the readers after it never run.
            readTableHHEA (pFile);
            readTableHEAD (pFile);
            readTableMAXP (pFile);
            readTableHMTX (pFile);
            readTableCMAP (pFile);

            pFile.close();
        }

        uint hheaVersion;
        short hheaAscender;
        short hheaDescender;
        short hheaLineGap;
        ushort hheaadvanceWidthMax;
        short hheaminLeftSideBearing;
        short hheaminRightSideBearing;
        short hheaxMaxExtent;
        short hheacaretSlopeRise;
        short hheacaretSlopeRun;
        short hheaMetricDataFormat;
        /// <summary>
        /// Number of advance-width/side-bearing pairs in HMTX; on the build path it is set from the
        /// count of advance widths passed in.
        /// </summary>
        ushort hheaNumberOfHMetrics;


        /// <summary>
        /// When maxpVersion is 0x00005000 only maxpVersion and maxpNumGlyphs get values; the other
        /// fields are read only for longer versions.
        /// </summary>
        uint maxpVersion;
        ushort maxpNumGlyphs;
        ushort maxpMaxPoints;
        ushort maxpMaxContours;
        ushort maxpMaxCompositePoints;
        ushort maxpMaxCompositeContours;
        ushort maxpMaxZones;
        ushort maxpMaxTwilightPoints;
        ushort maxpMaxStorage;
        ushort maxpMaxFunctionDefs;
        ushort maxpMaxInstructionDefs;
        ushort maxpMaxStackElements;
        ushort maxpMaxSizeOfInstructions;
        ushort maxpMaxComponentElements;
        ushort maxpMaxComponentDepth;

        /// <summary>
        /// Derived in readTableHMTX from hheaNumberOfHMetrics and maxpNumGlyphs, not read from the
        /// file.
        /// </summary>
        ushort hmtxNumberOfHMetrics;
        ushort hmtxNumberOfLSB;

        ushort cmapVersion;
        ushort cmapNumberOfEncodings;

        /// <summary>
        /// Divisor that turns HMTX advance widths into em units.
        /// </summary>
        ushort headUnitsPerEm;



        /// <summary>
        /// Writes a complete font to pPath: a 12-byte header, a 144-byte directory and nine tables.
        /// It then fills in the directory and the HEAD adjustment field by reading the written
        /// bytes back.
        /// </summary>
        public void initFromCFF (string pPath, byte[] pCFFBuffer, uint pLen, NVector<ushort> pAdvanceWidths)
        {
            NFile pFile = new NFile();
            // Opened for reading and writing because the checksum passes seek back and read what
            // was just written.
            pFile.openReadWriteBinary (pPath);

            mVersion = 0x4F54544F;
            mNumTables = 9;

            uint n1;
            uint _searchRange, _entrySelector;
            ushort _rangeShift;

            // With n1 = 1: searchRange = 16, entrySelector = log2(1) = 0, and rangeShift = 9*16 -
            // 16 = 128.
            n1 = 1;
            _searchRange = (uint)(n1 * 16);
            _entrySelector = (ushort)(NMath.log2 (n1));
            _rangeShift = (ushort)(mNumTables * 16 - _searchRange);

            // Both fields must be set before writeTableHHEA and writeTableMAXP run, because those
            // writers output them; the count is truncated to 16 bits.
            hheaNumberOfHMetrics = (ushort)(pAdvanceWidths.count());
            maxpNumGlyphs = hheaNumberOfHMetrics;

            writeFixed (pFile, mVersion);
            writeUSHORT (pFile, (ushort) mNumTables);
            writeUSHORT (pFile, (ushort) _searchRange);
            writeUSHORT (pFile, (ushort) _entrySelector);
            writeUSHORT (pFile, _rangeShift);

            // Position 12, where the directory begins; the second directory loop returns here.
            uint _startRecords = pFile.getPosition();

            // Writes 16 bytes per table (144 in all) so that the first table body starts at byte
            // 156. The loop after setPosition(_startRecords) writes over these same bytes.
            for (n1 = 0; n1 < mNumTables; ++n1)
            {
                writeLSB32 (pFile, 1);
                writeULONG (pFile, 2);
                writeULONG (pFile, 3);
                writeULONG (pFile, 4);
            }

            // Each writer returns its tag, so this list holds tags in write order, and the
            // directory records below follow that order. Every writer pads to four bytes, so each
            // table starts on a 4-byte boundary.
            NVector<uint> _tableOffsets = new NVector<uint>();
            _tableOffsets.push_back (writeTableCFF (pFile, pCFFBuffer, pLen));
            _tableOffsets.push_back (writeTableOS2 (pFile));
            _tableOffsets.push_back (writeTableCMAP(pFile));
            _tableOffsets.push_back (writeTableHEAD (pFile));
            _tableOffsets.push_back (writeTableHHEA (pFile));
            _tableOffsets.push_back (writeTableHMTX (pFile, pAdvanceWidths));
            _tableOffsets.push_back (writeTableMAXP (pFile));
            _tableOffsets.push_back (writeTableNAME (pFile));
            _tableOffsets.push_back (writeTablePOST (pFile));

            pFile.setPosition (_startRecords);

            for (n1 = 0; n1<mNumTables; ++n1)
            {
                uint _tag = _tableOffsets.atIndex(n1);
                uint _offset = mTableOffset.getValueForKey (_tag);
                uint _length = mTableLenght.getValueForKey (_tag);
                // The checksum is taken from the bytes already in the file; calcTableChecksum
                // restores the position, so the record writes continue in sequence.
                uint _checksum = calcTableChecksum (pFile, _offset, _length);

                // The tag goes out low byte first, the same way initFromFile reads it with
                // readLSB32.
                writeLSB32 (pFile, (int)_tag);
                writeULONG (pFile, _checksum);
                writeULONG (pFile, _offset);
                writeULONG (pFile, _length);
            }

            // Sums the whole file as big-endian words after the directory is complete and while
            // the HEAD adjustment field still holds the 0 written by writeTableHEAD. The header
            // (12 bytes), the directory (144 bytes) and every padded table are multiples of four,
            // so the reads stay word-aligned.
            pFile.setPosition (0);

            uint tmp = readULONG (pFile);
            while (pFile.eof() == false)
                tmp += readULONG (pFile);
            
            pFile.setPosition (mPosCheckSumAdjustment);
            // The uint subtraction wraps modulo 2^32, so a sum larger than the constant still
            // yields a 32-bit value.
            writeULONG (pFile, 0xB1B0AFBA - tmp);

            pFile.close();
        }

        /// <summary>
        /// Sums a table as big-endian 32-bit words with uint wraparound. The length is rounded up
        /// to whole words: a length of 54 reads 14 words, and the last one includes the two zero
        /// pad bytes that the writers append. The caller's file position is saved and restored.
        /// </summary>
        uint calcTableChecksum (NFile pFile, uint pOffset, uint pLength)
        {
            uint n2, nLongs;
            uint tmp = pFile.getPosition();
            uint val = 0;
            pFile.setPosition (pOffset);

            nLongs = (pLength / 4);
            if (pLength % 4 !=0)
                nLongs ++;

            for (n2 = 0; n2 <nLongs; ++n2)
                val += readULONG (pFile);

            pFile.setPosition (tmp);

            return val;
        }

        /// <summary>
        /// Directory records start 12 bytes after pOffset, and each is 16 bytes: tag, checksum
        /// (skipped), offset and length. The file is re-seeked on each pass. Offsets are stored as
        /// read, without adding pOffset.
        /// </summary>
        void initFromFile (NFile pFile, uint pOffset)
        {
            uint n1;
            uint off = 12 + pOffset;
            for (n1 = 0; n1 <mNumTables; ++n1)
            {
                pFile.setPosition (off);

                uint tag = (uint)readLSB32 (pFile);
                readULONG (pFile);
                uint offset = readULONG (pFile);
                uint lenght = readULONG (pFile);
                off += 16;

                mTableOffset.setValueForKey (offset, tag);
                mTableLenght.setValueForKey (lenght, tag);
            }
        }


        /// <summary>
        /// Throws if the directory has no entry for this tag; otherwise reads the fields in file
        /// order from the table start.
        /// </summary>
        void readTableHHEA (NFile pFile)
        {
            uint n1;
            uint tag = 0x61656868; //HHEA
            if (mTableOffset.find (tag).mHasValue == false)
                throw new Exception ("ERR_GENERIC_ERROR");

            pFile.setPosition (mTableOffset.find (tag).mValue);

            hheaVersion = readFixed (pFile);
            hheaAscender = readFWord (pFile);
            hheaDescender = readFWord (pFile);
            hheaLineGap = readFWord (pFile);
            hheaadvanceWidthMax = readuFWord (pFile); 
            hheaminLeftSideBearing = readFWord (pFile);
            hheaminRightSideBearing = readFWord (pFile);
            hheaxMaxExtent = readFWord (pFile);
            hheacaretSlopeRise = readSHORT (pFile);
            hheacaretSlopeRun = readSHORT (pFile);

            // Skips five 16-bit fields, so the metric data format lands at byte 32 and the metric
            // count at byte 34.
            for (n1=0; n1<5; ++n1)
                readSHORT (pFile);

            hheaMetricDataFormat = readSHORT (pFile);
            hheaNumberOfHMetrics = readUSHORT (pFile);
        }

        /// <summary>
        /// Writes 36 bytes, a multiple of four, so the padding loop adds nothing;
        /// hheaNumberOfHMetrics must already hold the glyph count set by initFromCFF.
        /// </summary>
        uint writeTableHHEA (NFile pFile)
        {
            uint tag = 0x61656868; //HHEA
            uint tmpStart = pFile.getPosition();
            
            // Fixed values, not derived from the CFF buffer or the advance widths.
            hheaVersion = 0x00010000;
            hheaAscender = 742;
            hheaDescender = -217;
            hheaLineGap = 90;
            hheaadvanceWidthMax = 944;
            hheaminLeftSideBearing = 0;
            hheaminRightSideBearing = 0;
            hheaxMaxExtent = 930;
            hheacaretSlopeRise = 1;
            hheacaretSlopeRun = 0;
            hheaMetricDataFormat = 0;

            writeFixed (pFile, hheaVersion);
            writeFWord (pFile, hheaAscender);
            writeFWord (pFile, hheaDescender);
            writeFWord (pFile, hheaLineGap);
            writeuFWord (pFile, hheaadvanceWidthMax);
            writeFWord (pFile, hheaminLeftSideBearing);
            writeFWord (pFile, hheaminRightSideBearing);
            writeFWord (pFile, hheaxMaxExtent);
            writeSHORT (pFile, hheacaretSlopeRise);
            writeSHORT (pFile, hheacaretSlopeRun);

            uint n1;
            for (n1=0; n1<5; ++n1)
                writeSHORT (pFile, 0);

            writeSHORT (pFile, hheaMetricDataFormat);

            writeUSHORT (pFile, hheaNumberOfHMetrics);

            // The length is measured before padding, and the directory records it unpadded. (4 -
            // len%4)%4 gives 2 for a length of 6 and 0 for a length of 36.
            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        /// <summary>
        /// Writes only the version and the glyph count (6 bytes, then 2 pad bytes). This version
        /// value is the short form at which readTableMAXP stops reading.
        /// </summary>
        uint writeTableMAXP (NFile pFile)
        {
            uint tag = 0x7078616D;
            uint tmpStart = pFile.getPosition();

            maxpVersion = 0x00005000;
            writeFixed (pFile, maxpVersion);
            writeUSHORT (pFile, maxpNumGlyphs);

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        void readTableMAXP (NFile pFile)
        {
            uint tag = 0x7078616D;

            if (mTableOffset.find (tag).mHasValue == false)
                throw new Exception ("ERR_GENERIC_ERROR");

            pFile.setPosition (mTableOffset.find (tag).mValue);

            maxpVersion = readFixed (pFile);
            maxpNumGlyphs = readUSHORT (pFile);

            // The short form ends after the glyph count; any other version reads 13 more 16-bit
            // fields.
            if (maxpVersion == 0x00005000)
                return;

            maxpMaxPoints = readUSHORT (pFile);
            maxpMaxContours = readUSHORT (pFile);
            maxpMaxCompositePoints = readUSHORT (pFile);
            maxpMaxCompositeContours = readUSHORT (pFile);
            maxpMaxZones = readUSHORT (pFile);
            maxpMaxTwilightPoints = readUSHORT (pFile);
            maxpMaxStorage = readUSHORT (pFile);
            maxpMaxFunctionDefs = readUSHORT (pFile);
            maxpMaxInstructionDefs = readUSHORT (pFile);
            maxpMaxStackElements = readUSHORT (pFile);
            maxpMaxSizeOfInstructions = readUSHORT (pFile);
            maxpMaxComponentElements = readUSHORT (pFile);
            maxpMaxComponentDepth = readUSHORT (pFile);
        }
   
        /// <summary>
        /// Skips 18 bytes of fields (the labels below), so unitsPerEm is read from byte 18 of the
        /// table.
        /// </summary>
        void readTableHEAD (NFile pFile)
        {
            uint tag = 0x64616568;

            if (mTableOffset.find (tag).mHasValue == false)
                throw new Exception ("ERR_GENERIC_ERROR");

            pFile.setPosition (mTableOffset.find (tag).mValue);
            readFixed (pFile); //version
            readFixed (pFile); //fontRevision
            readULONG (pFile); //checkSumAdjustment
            readULONG (pFile); //magicNumber
            readUSHORT (pFile); //flags
            headUnitsPerEm = readUSHORT (pFile);
        }

        /// <summary>
        /// Writes 54 bytes, so two zero pad bytes follow; the recorded length stays 54.
        /// </summary>
        uint writeTableHEAD (NFile pFile)
        {
            uint tag = 0x64616568;
            uint tmpStart = pFile.getPosition();

            writeFixed (pFile, 0x00010000);
            writeFixed (pFile, 0);
            // The checksum adjustment field is at byte 8 of this table. It is written as 0 so that
            // the directory checksum and the whole-file sum both see zero there before initFromCFF
            // patches it.
            mPosCheckSumAdjustment = pFile.getPosition();
            writeULONG (pFile, 0x00000000);
            writeULONG (pFile, 0x5F0F3CF5);
            writeUSHORT (pFile, 0x000B);
            // Units per em is 1000, at byte 18, the offset readTableHEAD reads it from.
            writeUSHORT (pFile, 1000);
            // Sixteen zero bytes, then four signed 16-bit extents and five more 16-bit fields
            // complete the 54 bytes.
            writeULONG (pFile, 0);
            writeULONG (pFile, 0);
            writeULONG (pFile, 0);
            writeULONG (pFile, 0);
            writeFWord (pFile, 7);
            writeFWord (pFile, -217);
            writeFWord (pFile, 930);
            writeFWord (pFile, 742);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0008);
            writeSHORT (pFile, 0x0002);
            writeSHORT (pFile, 0x0000);
            writeSHORT (pFile, 0x0000);

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        /// <summary>
        /// Writes 96 bytes of fixed values, a multiple of four, so no padding is added.
        /// </summary>
        uint writeTableOS2 (NFile pFile)
        {
            uint tag = 0x322F534F;
            uint tmpStart = pFile.getPosition();

            writeUSHORT (pFile, 0x0003); //version
            writeSHORT (pFile, 583); //XAvgCharWidth
            writeUSHORT (pFile, 700); //usWeightClass
            writeUSHORT (pFile, 0x0005); //usWidthClass
            writeUSHORT (pFile, 0x0000); //fsType
            writeSHORT (pFile, 650); //ySubscriptXSize
            writeSHORT (pFile, 700); //ySubscriptYSize
            writeSHORT (pFile, 0); //ySubscriptXOffset
            writeSHORT (pFile, 140); //ySubscriptYOffset
            writeSHORT (pFile, 650); //ySuperscriptXSize
            writeSHORT (pFile, 700); //ySuperscriptYSize
            writeSHORT (pFile, 0); //ySuperscriptXOffset
            writeSHORT (pFile, 480); //ySuperscriptYOffset
            writeSHORT (pFile, 49); //yStrikeoutSize
            writeSHORT (pFile, 258); //yStrikeoutPosition
            writeSHORT (pFile, 0); //sFamilyClass
            pFile.putChar (0x02); //panose (10 bytes)
            pFile.putChar (0x00);
            pFile.putChar (0x08);
            pFile.putChar (0x03);
            pFile.putChar (0x00);
            pFile.putChar (0x00);
            pFile.putChar (0x00);
            pFile.putChar (0x00);
            pFile.putChar (0x00);
            pFile.putChar (0x00);
            writeULONG (pFile, 0x00000001); //usUnicodeRange1
            writeULONG (pFile, 0x00000000); //usUnicodeRange2
            writeULONG (pFile, 0x00000000); //usUnicodeRange3
            writeULONG (pFile, 0x00000000); //usUnicodeRange4
            writeULONG (pFile, 0x50664564); //achVendID
            writeUSHORT (pFile, 32); //fsSelection
            writeUSHORT (pFile, 32); //usFirstCharIndex
            writeUSHORT (pFile, 121); //usLastCharIndex
            writeSHORT (pFile, 800); //sTypoAscender
            writeSHORT (pFile, -200); //sTypoDescender
            writeSHORT (pFile, 90); //sTypoLineGap
            writeUSHORT (pFile, 742); //usWinAscent
            writeUSHORT (pFile, 217); //usWinDescent
            writeULONG (pFile, 0x00000001); //ulCodePageRange1
            writeULONG (pFile, 0x00000000); //ulCodePageRange2
            writeSHORT (pFile, 532); //sxHeight
            writeSHORT (pFile, 720); //sCapHeight
            writeUSHORT (pFile, 32); //usDefaultChar
            writeUSHORT (pFile, 32); //usBreakChar
            writeUSHORT (pFile, 0x0001); //usMaxContext

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        /// <summary>
        /// Writes 32 bytes of fixed values; no padding is needed.
        /// </summary>
        uint writeTablePOST (NFile pFile)
        {
            uint tag = 0x74736F70;
            uint tmpStart = pFile.getPosition();

            writeFixed (pFile, 0x00030000); //version
            writeFixed (pFile, 0x00000000); //italicAngle
            writeFWord (pFile, -125); //underlinePosition
            writeFWord (pFile, 50); //underlineThickness
            writeULONG (pFile, 0x00000000); //isFixedPitch
            writeULONG (pFile, 0x00000000); //minMemType42
            writeULONG (pFile, 0x00000000); //maxMemType42
            writeULONG (pFile, 0x00000000); //minMemType1
            writeULONG (pFile, 0x00000000); //maxMemType1

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        /// <summary>
        /// Writes a header, 12 fixed-size records and a string storage area. Each record's offset
        /// is relative to the start of the storage area and is accumulated in the same order that
        /// the strings are written at the end.
        /// </summary>
        uint writeTableNAME (NFile pFile)
        {
            uint tag = 0x656D616E;
            uint tmpStart = pFile.getPosition();

            // Each record is six 16-bit fields (12 bytes).
            ushort numberOfNameRecords = 12;
            string name0 = "BDBNLH+Helvetica-Bold";
            string name1 = "Bold";
            string name2 = "FontForge 2.0 : BDBNLH+Helvetica-Bold : 21-10-2010";
            string name5 = "Version 1.0";
            int stringOffset = 0;

            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, numberOfNameRecords);
            // The storage area starts after the 6-byte header and the 12 records: 12*12 + 6 = 150.
            writeUSHORT (pFile, (ushort)(numberOfNameRecords*12+6));

            // The first six records use platform 1, encoding 0, language 0 and name IDs 1 to 6,
            // with single-byte lengths; name0 serves IDs 1, 4 and 6.
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, (ushort)name0.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            // After the first record, stringOffset equals name0.Length, which is the offset the
            // second record stores.
            stringOffset += name0.Length;


            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0002);
            writeUSHORT (pFile, (ushort)name1.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name1.Length;


            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, (ushort)name2.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name2.Length;


            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0004);
            writeUSHORT (pFile, (ushort)name0.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name0.Length;


            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0005);
            writeUSHORT (pFile, (ushort)name5.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name5.Length;


            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, 0x0006);
            writeUSHORT (pFile, (ushort)name0.Length);
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name0.Length;

            // The last six records use platform 3, encoding 1, language 0x0409 and the same name
            // IDs, with lengths doubled for the two-byte form. The first of them starts at the sum
            // of the six single-byte lengths.
            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, (ushort)(name0.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name0.Length*2;


            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0002);
            writeUSHORT (pFile, (ushort)(name1.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name1.Length*2;

            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, (ushort)(name2.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name2.Length*2;

            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0004);
            writeUSHORT (pFile, (ushort)(name0.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name0.Length*2;

            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0005);
            writeUSHORT (pFile, (ushort)(name5.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name5.Length*2;

            writeUSHORT (pFile, 0x0003);
            writeUSHORT (pFile, 0x0001);
            writeUSHORT (pFile, 0x0409);
            writeUSHORT (pFile, 0x0006);
            writeUSHORT (pFile, (ushort)(name0.Length*2));
            writeUSHORT (pFile, (ushort)stringOffset);
            stringOffset += name0.Length*2;

            // The storage order must match the offset order above: the six single-byte strings
            // first, then the same six in two-byte form.
            pFile.writeBytes (Encoding.UTF8.GetBytes (name0), name0.Length);
            pFile.writeBytes (Encoding.UTF8.GetBytes (name1), name1.Length);
            pFile.writeBytes (Encoding.UTF8.GetBytes (name2), name2.Length);
            pFile.writeBytes (Encoding.UTF8.GetBytes (name0), name0.Length);
            pFile.writeBytes (Encoding.UTF8.GetBytes (name5), name5.Length);
            pFile.writeBytes (Encoding.UTF8.GetBytes (name0), name0.Length);

            writeFakeUTF16 (pFile, name0);
            writeFakeUTF16 (pFile, name1);
            writeFakeUTF16 (pFile, name2);
            writeFakeUTF16 (pFile, name0);
            writeFakeUTF16 (pFile, name5);
            writeFakeUTF16 (pFile, name0);

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return tag;
        }

        /// <summary>
        /// Copies pLen bytes from the buffer as the table body and records pLen as its length
        /// before padding.
        /// </summary>
        uint writeTableCFF (NFile pFile, byte[] pCFFBuffer, uint pLen)
        {
            uint tag = 0x20464643;
            uint tmpStart = pFile.getPosition();

            pFile.writeBytes (pCFFBuffer, pLen);

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return (uint)tag;
        }

        /// <summary>
        /// Reads hheaNumberOfHMetrics advance-width/side-bearing pairs, keeps the widths in em
        /// units and discards the side bearings.
        /// </summary>
        void readTableHMTX (NFile pFile)
        {
            uint n1;
            uint tag = 0x78746D68; //hmtx
            if (mTableOffset.find (tag).mHasValue == false)
                throw new Exception ("ERR_GENERIC_ERROR");

            pFile.setPosition (mTableOffset.find (tag).mValue);

            hmtxNumberOfHMetrics = hheaNumberOfHMetrics;
            // Glyphs beyond the pairs have side bearings only, and these are never read; the
            // subtraction is truncated to 16 bits.
            hmtxNumberOfLSB = (ushort)(maxpNumGlyphs-hheaNumberOfHMetrics);

            for (n1 = 0; n1<hmtxNumberOfHMetrics; ++n1)
            {
                ushort advanceWidth = readuFWord (pFile);
                readFWord (pFile);
                // Division is done in double: 500 with 1000 units per em gives 0.5, and a zero
                // headUnitsPerEm gives infinity rather than an exception.
                AdvanceWidths.push_back((double)advanceWidth/headUnitsPerEm);
            }
        }

        /// <summary>
        /// Writes one pair per width with a zero side bearing. At four bytes per glyph the table
        /// never needs padding.
        /// </summary>
        uint writeTableHMTX (NFile pFile, NVector<ushort> pAdvanceWidths)
        {
            uint tag = 0x78746D68; //hmtx
            uint tmpStart = pFile.getPosition();

            for (uint n1 = 0; n1 <pAdvanceWidths.count(); ++n1)
            {
                writeuFWord (pFile, pAdvanceWidths.atIndex(n1));
                writeFWord (pFile, 0);
            }

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return (uint)tag;
        }

        /// <summary>
        /// Writes 18 bytes (a 4-byte header, one 8-byte encoding record and a 6-byte subtable
        /// header), then two pad bytes.
        /// </summary>
        uint writeTableCMAP (NFile pFile)
        {
            uint tag = 0x70616D63;
            uint tmpStart = pFile.getPosition();
            // Despite its name, this value is written as the number of encoding records.
            uint _lastCharacter = 1;

            writeUSHORT (pFile, 0x0000);
            writeUSHORT (pFile, (ushort)_lastCharacter); //numberSubtables
            //subtable
            writeUSHORT (pFile, 3);
            // The encoding record holds platform 3, encoding 1 and a 32-bit subtable offset.
            writeUSHORT (pFile, 1);
            // 12 = 4-byte header + one 8-byte record, so the subtable begins directly after the
            // record.
            writeULONG (pFile, 12);
            // The subtable header holds format 4, a length field of 160 and language 0.
            writeUSHORT (pFile, 4);
            writeUSHORT (pFile, 160);
            writeUSHORT (pFile, 0);

            uint mTableLenghtLenth = pFile.getPosition() - tmpStart;
            for (uint n1 = 0; n1<(4 - mTableLenghtLenth%4)%4; ++n1)
                pFile.putChar(0x00);

            mTableOffset.setValueForKey (tmpStart, tag);
            mTableLenght.setValueForKey (mTableLenghtLenth, tag);

            return (uint)tag;
        }

        void readTableCMAP (NFile pFile)
        {
            uint tag = 0x70616D63;

            if (mTableOffset.find (tag).mHasValue == false)
                throw new Exception ("ERR_GENERIC_ERROR");


            // Subtable offsets in the encoding records are relative to this table start, which is
            // why startTable is kept.
            pFile.setPosition (mTableOffset.find (tag).mValue);
            uint startTable = mTableOffset.find (tag).mValue;

            cmapVersion = readUSHORT (pFile);
            cmapNumberOfEncodings = readUSHORT (pFile);

            ushort n1, NumTables = cmapNumberOfEncodings;
            // Encoding records start after the 4-byte header and are 8 bytes apart. The loop
            // re-seeks each time because readTableSubTable moves the file position.
            uint offsetEncodingRecord = startTable+4;
            for (n1 = 0; n1 <NumTables; ++n1)
            {
                pFile.setPosition (offsetEncodingRecord);

                ushort PlatformID = readUSHORT (pFile);
                ushort EncodingID = readUSHORT (pFile);
                uint SubtableOffset = readULONG (pFile);
                // Only these four platform/encoding pairs are read; records with any other pair
                // are skipped without error.
                if ((PlatformID == 0x0003 && EncodingID == 0x0001) || //Microsoft UGL
                    (PlatformID == 0x0003 && EncodingID == 0x0000) || //Microsoft Symbol
                    (PlatformID == 0x0003 && EncodingID == 0x000a) ||
                    (PlatformID == 0x0001 && EncodingID == 0x0000)) //MAC
                    readTableSubTable (pFile, startTable, SubtableOffset, PlatformID, EncodingID);

                offsetEncodingRecord += 8;
            }
        }

        /// <summary>
        /// Reads the common subtable header, moves offset past it and dispatches on the format.
        /// </summary>
        void readTableSubTable (NFile pFile, uint baseOffset, uint subTableOffset, ushort PlatformID, ushort EncodingID)
        {
            uint offset = (uint)(baseOffset + subTableOffset);
            pFile.setPosition (offset);

            ushort format = readUSHORT (pFile);
            ushort length = 0;
            // Formats up to 6 have a 16-bit length and language (a 6-byte header with the format).
            // Higher formats have a reserved 16-bit word that must be 0, then a 32-bit length and
            // language (12 bytes).
            if (format <= 6)
            {
                length = readUSHORT (pFile);
                readUSHORT (pFile);
                offset += 6;
            }
            else
            {
                if (readUSHORT (pFile) != 0)
                    throw new Exception ("ERR_GENERIC_ERROR");

                readULONG (pFile); //length
                readULONG (pFile); //language
                offset += 12;
            }

            // Only formats 0, 4, 6 and 12 are handled, and any other format throws. A format such
            // as 2 reads its header first and then throws. length is passed only to format 4 and
            // stays 0 for the higher formats.
            switch (format)
            {
                case 0:
                    readTableCMAP0 (pFile, offset, PlatformID, EncodingID);
                    break;
                case 4:
                    readTableCMAP4 (pFile, length, offset, PlatformID, EncodingID);
                    break;
                case 6:
                    readTableCMAP6 (pFile, offset, PlatformID, EncodingID);
                    break;
                case 12:
                    readTableCMAP12 (pFile, offset, PlatformID, EncodingID);
                    break;
                default:
                    throw new Exception ("ERR_GENERIC_ERROR");
            }
        }

        /// <summary>
        /// Reads 256 single-byte glyph ids; the character code is the byte's index.
        /// </summary>
        void readTableCMAP0 (NFile pFile, uint offset, ushort PlatformID, ushort EncodingID)
        {
            pFile.setPosition (offset);
            int n1;
            for (n1 = 0; n1 <256; ++n1)
            {
                uint glyph = (uint)pFile.getChar();
                if (PlatformID == 0x0003 || PlatformID == 0x0000)
                {
                    if (EncodingID == 0x0001 || EncodingID ==0x000a)
                        CharacterToGlyphMapUnicode.
                        setValueForKey (glyph, 
                                        (uint)n1);
                    CharacterToGlyphMapWindows.
                        setValueForKey (glyph,
                                        (uint)n1);
                }
                else
                    CharacterToGlyphMapMacintosh.
                    setValueForKey (glyph,
                                    (uint)n1);

            }
        }

        /// <summary>
        /// Each entry's index n1 is used as its character code, so entry k maps code k.
        /// </summary>
        void readTableCMAP6 (NFile pFile, uint offset, ushort PlatformID, ushort EncodingID)
        {
            pFile.setPosition (offset);
            readUSHORT (pFile); //first code, we know it's 0
            ushort entryCount = readUSHORT (pFile);
            int n1;
            for (n1 = 0; n1 <entryCount; ++n1)
            {
                ushort glyph = readUSHORT (pFile);
                if (PlatformID == 0x0003 || PlatformID == 0x0000)
                {
                    if (EncodingID == 0x0001 || EncodingID ==0x000a)
                        CharacterToGlyphMapUnicode.
                        setValueForKey (glyph, 
                                        (uint)n1);
                    CharacterToGlyphMapWindows.
                        setValueForKey (glyph,
                                        (uint)n1);
                }
                else
                    CharacterToGlyphMapMacintosh.
                    setValueForKey (glyph,
                                    (uint)n1);
            }
        }

        /// <summary>
        /// Each group is 12 bytes: first code, last code and the glyph for the first code. Reading
        /// stops early at end of file.
        /// </summary>
        void readTableCMAP12 (NFile pFile, uint offset, ushort PlatformID, ushort EncodingID)
        {
            pFile.setPosition (offset);

            uint numOfGroups = readULONG (pFile);
            int n1;
            uint nextCharCode = 0;

            for (n1 = 0; n1 <numOfGroups; ++n1)
            {
                if (pFile.eof())
                    break;

                uint startCharCode = readULONG (pFile);
                uint endCharCode = readULONG (pFile);
                uint startGlyphCode = readULONG (pFile);

                // groups are sorted by code point and limited to the Unicode range
                if (endCharCode > 0x10FFFF)
                    endCharCode = 0x10FFFF;
                // Codes below nextCharCode were already mapped by an earlier group and are
                // skipped. With an earlier group ending at 0x43, a group 0x42..0x45 maps only 0x44
                // and 0x45.
                uint firstCharCode = startCharCode < nextCharCode ? nextCharCode : startCharCode;
                if (firstCharCode > endCharCode)
                    continue;
                // A group that is entirely covered hits the continue above, so nextCharCode is
                // never lowered.
                nextCharCode = endCharCode + 1;

                // The clamp above keeps endCharCode at or below 0x10FFFF, so pos cannot wrap past
                // the uint maximum and the loop always ends.
                for (uint pos = firstCharCode; pos <= endCharCode; ++pos)
                {
                    // The glyph is counted from the group's own start, even for skipped codes:
                    // start 0x41, glyph 10 maps 0x43 to 12. Only the low 16 bits are kept.
                    ushort glyph = (ushort)((pos - startCharCode + startGlyphCode) & 0xFFFF);
                    if (PlatformID == 0x0003 || PlatformID == 0x0000)
                    {
                        if (EncodingID == 0x0001 || EncodingID ==0x000a)
                            CharacterToGlyphMapUnicode.
                            setValueForKey (glyph, 
                                            pos);
                        CharacterToGlyphMapWindows.
                            setValueForKey (glyph,
                                            pos);
                    }
                    else
                        CharacterToGlyphMapMacintosh.
                        setValueForKey (glyph,
                                        pos);
                }
            }
        }

        
        /// <summary>
        /// Reads the four parallel segment arrays and the trailing glyph array, then maps every
        /// code of every segment, storing the codes whose glyph is 0 as well.
        /// </summary>
        void readTableCMAP4 (NFile pFile, uint SubtableLength, uint offset, ushort PlatformID, ushort EncodingID)
        {
            ushort segCount;
            ushort segCountX2 = 0;
            NVector<ushort> idRangeOffset = new NVector<ushort>();
            NVector<ushort> endCode = new NVector<ushort>();
            NVector<ushort> idDelta = new NVector<ushort>();
            NVector<ushort> idRangeOffsetRes = new NVector<ushort>();
            NVector<ushort> glypthIndex = new NVector<ushort>();

            pFile.setPosition (offset);

            // segCountX2 is kept whole for the inner loops; segCount is halved below.
            segCountX2 = readUSHORT (pFile);
            segCount = segCountX2;
            // Skips three 16-bit header fields.
            readUSHORT(pFile);
            readUSHORT(pFile);
            readUSHORT(pFile);

            segCount /=2;
            int n1;
            for (n1 = 0; n1 <segCount; ++n1)
                endCode.setAtIndex (n1, readUSHORT (pFile));
            //reservedPad
            readUSHORT(pFile);
            // The array after the pad word goes into idRangeOffset, which the loops below use as
            // each segment's first code.
            for (n1 = 0; n1 <segCount; ++n1)
                idRangeOffset.setAtIndex (n1, readUSHORT (pFile));
            // The next array goes into idRangeOffsetRes, which the lookup adds to the result.
            for (n1 = 0; n1 <segCount; ++n1)
                idRangeOffsetRes.setAtIndex (n1, readUSHORT (pFile));
            // The fourth array goes into idDelta, which the lookup treats as a byte offset: a
            // nonzero value selects the glyph-array path.
            for (n1 = 0; n1 <segCount; ++n1)
                idDelta.setAtIndex (n1, readUSHORT (pFile));

            // Bytes left after the 16 header bytes and the four arrays of segCount 16-bit values,
            // halved to a count of glyph ids. For a length of 48 and segCount 2: (48 - 16 - 16)/2
            // = 8 entries.
            ushort glypthIndexTable = (ushort)((SubtableLength-16) - 4*segCount*2);
            glypthIndexTable /= 2;
            for (n1 = 0; n1 <glypthIndexTable; ++n1)
                glypthIndex.setAtIndex (n1, readUSHORT (pFile));
            
            uint pos;
            for (pos = 0; pos<segCount; ++pos)
            {
                int wch3;
                ushort retCode = 0;

                // wch3 is an int, so a segment ending at 0xFFFF still terminates instead of
                // wrapping.
                for (wch3 = idRangeOffset.atIndex(pos); wch3 <=endCode.atIndex(pos); ++wch3)
                {
                    // Searches all segments for the first one whose range contains the code.
                    for (ushort n2 = 0; n2 < (ushort)(segCountX2/2); ++n2)
                    {
                        if (wch3 <= endCode.atIndex(n2) && wch3 >= idRangeOffset.atIndex(n2))
                        {
                            // When the offset is zero, the result is code plus idRangeOffsetRes
                            // modulo 65536. With 0xFFE3, code 0x41 gives (65 + 65507) mod 65536 =
                            // 36.
                            if (idDelta.atIndex(n2) != 0)
                            {
                                // Turns the byte offset, which is measured from this segment's
                                // slot in its array, into an index into glypthIndex. With segCount
                                // 2, n2 0, value 4 and a code one past the segment start: (4 -
                                // 4)/2 + 1 = 1.
                                ushort ttf_post = (ushort)(idDelta.atIndex(n2) - ((segCountX2/2)-n2)*2);
                                ttf_post = (ushort)(wch3-idRangeOffset.atIndex(n2) + ttf_post/2);
                                if (ttf_post < glypthIndex.count())
                                    retCode = glypthIndex.atIndex(ttf_post);
                                // A zero glyph is kept as 0, without the addition below.
                                if (retCode == 0)
                                    break;
                                // Compound assignment to a ushort, so the sum wraps modulo 65536.
                                retCode += idRangeOffsetRes.atIndex(n2);                            
                            }
                            else
                                retCode = (ushort)(wch3 + idRangeOffsetRes.atIndex(n2));
                            break;     
                        }
                    }
                    // The code is stored whether or not a containing segment or a nonzero glyph
                    // was found.
                    if (PlatformID == 0x0003 || PlatformID == 0x0000)
                    {
                        if (EncodingID == 0x0001 || EncodingID ==0x000a)
                            CharacterToGlyphMapUnicode.setValueForKey (retCode, (uint)wch3);
                        CharacterToGlyphMapWindows.setValueForKey (retCode, (uint)wch3);
                    }
                    else
                        CharacterToGlyphMapMacintosh.setValueForKey (retCode, (uint)wch3);
                }
            }
        }
    }
}
