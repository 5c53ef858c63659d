using System;
using System.Collections.Generic;
using System.Text;
using NCommon;

namespace PDF
{
    /// <summary>
    /// The cross-reference table of a PDF: one entry per object number (index = object number,
    /// entry 0 is the head of the free list). An entry points either at the object's offset in the
    /// file or, once the object is created or modified, at an in-memory copy of the whole object
    /// ("N G obj ... endobj").
    /// </summary>
    internal class NiXRefTable
    {
        class Entry
        {
            public int mOffset;
            public int mGeneration;
            public bool mInUse;
            public NiRandomAccessMemoryBuffer mModified;
        }

        /// <summary>
        /// Offset of the table in the file (the startxref value).
        /// </summary>
        public int mPosition;
        NiRandomAccessInterface mFile;
        List<Entry> mEntries = new List<Entry>();

        /// <summary>
        /// Reads the table at pStartXRef and the older sections its trailers name with /Prev. A
        /// file with no classic table there is scanned for its "N G obj" headers instead.
        /// </summary>
        public void initialize(NiRandomAccessInterface pFile, int pStartXRef)
        {
            mFile = pFile;
            mPosition = pStartXRef;
            mEntries.Clear();
            int lSection = pStartXRef;
            HashSet<int> lVisited = new HashSet<int>();
            while (lSection > 0 && lVisited.Add(lSection) && pFile.startsWith(pFile.skipWhites(lSection), "xref"))
            {
                lSection = readSection(pFile.skipWhites(lSection) + 4);
            }
            if (mEntries.Count == 0)
            {
                rebuild();
            }
            if (mEntries.Count == 0)
            {
                mEntries.Add(new Entry { mGeneration = 65535 });
            }
        }

        // reads the subsections of one table, returns the /Prev offset of its trailer or 0
        int readSection(int pPosition)
        {
            int lPosition = pPosition;
            while (true)
            {
                lPosition = mFile.skipWhites(lPosition);
                if (mFile.eof(lPosition) || mFile.get(lPosition) < '0' || mFile.get(lPosition) > '9')
                {
                    break;
                }
                int lFirst = mFile.getInt32(lPosition);
                lPosition = skipToken(lPosition);
                int lCount = mFile.getInt32(lPosition);
                lPosition = skipToken(lPosition);
                for (int i = 0; i < lCount; i++)
                {
                    int lOffset = mFile.getInt32(lPosition);
                    lPosition = skipToken(lPosition);
                    int lGeneration = mFile.getInt32(lPosition);
                    lPosition = skipToken(lPosition);
                    lPosition = mFile.skipWhites(lPosition);
                    bool lInUse = !mFile.eof(lPosition) && mFile.get(lPosition) == 'n';
                    lPosition = skipToken(lPosition);
                    Entry lEntry = entryAt(lFirst + i);
                    // the newest section is read first; older sections do not override it
                    if (lEntry.mOffset == 0 && !lEntry.mInUse)
                    {
                        lEntry.mOffset = lInUse ? lOffset : 0;
                        lEntry.mGeneration = lGeneration;
                        lEntry.mInUse = lInUse;
                    }
                }
            }
            if (!mFile.startsWith(lPosition, "trailer"))
            {
                return 0;
            }
            for (int i = lPosition; !mFile.eof(i) && !mFile.startsWith(i, "startxref"); i++)
            {
                if (mFile.startsWith(i, "/Prev") && !mFile.isPDFDelimiter(mFile.get(i + 5)) && !char.IsLetter((char)mFile.get(i + 5)))
                {
                    return mFile.getInt32(i + 5);
                }
            }
            return 0;
        }

        int skipToken(int pPosition)
        {
            int lPosition = mFile.skipWhites(pPosition);
            while (!mFile.eof(lPosition) && !mFile.isPDFWhite(mFile.get(lPosition)))
            {
                lPosition++;
            }
            return lPosition;
        }

        Entry entryAt(int pObjectNumber)
        {
            while (mEntries.Count <= pObjectNumber)
            {
                mEntries.Add(new Entry());
            }
            return mEntries[pObjectNumber];
        }

        // finds "N G obj" headers at line starts; later copies of an object win
        void rebuild()
        {
            for (int i = 0; i < mFile.mBufferSize; i++)
            {
                if ((i != 0 && !mFile.isPDFWhite(mFile.get(i - 1))) || mFile.get(i) < '0' || mFile.get(i) > '9')
                {
                    continue;
                }
                int lPosition = i;
                while (!mFile.eof(lPosition) && mFile.get(lPosition) >= '0' && mFile.get(lPosition) <= '9')
                {
                    lPosition++;
                }
                int lGenerationStart = mFile.skipWhites(lPosition);
                if (lGenerationStart == lPosition || mFile.eof(lGenerationStart) || mFile.get(lGenerationStart) < '0' || mFile.get(lGenerationStart) > '9')
                {
                    continue;
                }
                int lEnd = skipToken(lGenerationStart);
                if (!mFile.startsWith(mFile.skipWhites(lEnd), "obj"))
                {
                    continue;
                }
                Entry lEntry = entryAt(mFile.getInt32(i));
                lEntry.mOffset = i;
                lEntry.mGeneration = mFile.getInt32(lGenerationStart);
                lEntry.mInUse = true;
                i = lEnd;
            }
            if (mEntries.Count > 0)
            {
                mEntries[0].mInUse = false;
                mEntries[0].mGeneration = 65535;
            }
        }

        /// <summary>
        /// Points pNavigator at the object's header ("N G obj"), in the file or in its in-memory
        /// copy. An object number the table does not hold leaves pNavigator unchanged.
        /// </summary>
        public void getNavigator(int pObjectIdentifier, int pGenerationNumber, PDFNavigator pNavigator)
        {
            if (pObjectIdentifier < 0 || pObjectIdentifier >= mEntries.Count)
            {
                return;
            }
            Entry lEntry = mEntries[pObjectIdentifier];
            if (lEntry.mModified != null)
            {
                pNavigator.initialize(lEntry.mModified, 0, pObjectIdentifier, lEntry.mGeneration, this);
            }
            else if (lEntry.mInUse)
            {
                pNavigator.initialize(mFile, lEntry.mOffset, pObjectIdentifier, lEntry.mGeneration, this);
            }
            else
            {
                // a free entry has no body: an empty buffer
                NiRandomAccessMemoryBuffer lEmpty = new NiRandomAccessMemoryBuffer();
                lEmpty.initialize();
                pNavigator.initialize(lEmpty, 0, pObjectIdentifier, lEntry.mGeneration, this);
            }
        }

        /// <summary>
        /// Adds object number getNumberOfObjects() as an empty object ("N 0 obj endobj") in memory
        /// and points pNavigator at it; initializeObject then gives it its type.
        /// </summary>
        public void createObject(PDFNavigator pNavigator)
        {
            int lObjectIdentifier = mEntries.Count;
            byte[] lText = Encoding.ASCII.GetBytes(lObjectIdentifier.ToString() + " 0 obj\nendobj\n");
            NiRandomAccessMemoryBuffer lBuffer = new NiRandomAccessMemoryBuffer();
            lBuffer.initialize();
            lBuffer.realloc(lText.Length);
            Array.Copy(lText, lBuffer.mBuffer, lText.Length);
            lBuffer.mBufferSize = lText.Length;
            mEntries.Add(new Entry { mInUse = true, mModified = lBuffer });
            pNavigator.initialize(lBuffer, 0, lObjectIdentifier, 0, this);
        }

        public void registerModifiedObject(int pObjectIdentifier, int pGenerationNumber, NiRandomAccessMemoryBuffer pBuffer)
        {
            Entry lEntry = entryAt(pObjectIdentifier);
            lEntry.mModified = pBuffer;
            lEntry.mInUse = true;
        }

        /// <summary>
        /// The object's offset in the file; 0 for a free entry, an object created in memory or a
        /// number the table does not hold.
        /// </summary>
        public int getObjectOffset(int pObjectIdentifier, int pGenerationNumber)
        {
            if (pObjectIdentifier <= 0 || pObjectIdentifier >= mEntries.Count || !mEntries[pObjectIdentifier].mInUse)
            {
                return 0;
            }
            return mEntries[pObjectIdentifier].mOffset;
        }

        /// <summary>
        /// Where the file object at pOffset ends: the next object's offset in the file, else the
        /// table's own.
        /// </summary>
        public int getObjectEnd(int pOffset)
        {
            int lEnd = mPosition > pOffset ? mPosition : mFile.mBufferSize;
            foreach (Entry lEntry in mEntries)
            {
                if (lEntry.mInUse && lEntry.mOffset > pOffset && lEntry.mOffset < lEnd)
                {
                    lEnd = lEntry.mOffset;
                }
            }
            return lEnd;
        }

        /// <summary>
        /// The bytes before the first object: the header line(s).
        /// </summary>
        public int getHeaderLength()
        {
            int lHeader = mPosition;
            foreach (Entry lEntry in mEntries)
            {
                if (lEntry.mInUse && lEntry.mOffset > 0 && lEntry.mOffset < lHeader)
                {
                    lHeader = lEntry.mOffset;
                }
            }
            return lHeader;
        }

        public int getNumberOfObjects()
        {
            return mEntries.Count;
        }

        public bool getObjectByIndex(int pIndex, out int pObjectIdentifier, out int pGenerationNumber)
        {
            pObjectIdentifier = 0;
            pGenerationNumber = 0;
            if (pIndex < 0 || pIndex >= mEntries.Count)
            {
                return false;
            }
            pObjectIdentifier = pIndex;
            pGenerationNumber = mEntries[pIndex].mGeneration;
            return true;
        }

        /// <summary>
        /// Pushes the object number, then the generation.
        /// </summary>
        public void getObjectByIndexVector(int pIndex, NVector<uint> pValue)
        {
            int lObjectIdentifier, lGenerationNumber;
            if (getObjectByIndex(pIndex, out lObjectIdentifier, out lGenerationNumber))
            {
                pValue.push_back((uint)lObjectIdentifier);
                pValue.push_back((uint)lGenerationNumber);
            }
        }

        /// <summary>
        /// Writes the table with the new offsets (indexed by object number), 20 bytes an entry.
        /// </summary>
        public void write(NOutputStream pStream, NVector<int> pObjectOffsets)
        {
            StringBuilder lTable = new StringBuilder();
            lTable.Append("xref\n0 ").Append(mEntries.Count).Append("\n");
            lTable.Append("0000000000 65535 f \n");
            for (int i = 1; i < mEntries.Count; i++)
            {
                Entry lEntry = mEntries[i];
                if (lEntry.mInUse && i < pObjectOffsets.count())
                {
                    lTable.Append(pObjectOffsets.atIndex(i).ToString("D10")).Append(' ').Append(lEntry.mGeneration.ToString("D5")).Append(" n \n");
                }
                else
                {
                    lTable.Append("0000000000 ").Append(Math.Min(lEntry.mGeneration + 1, 65535).ToString("D5")).Append(" f \n");
                }
            }
            pStream.write(lTable.ToString());
        }
    }
}
