using System;
using NCommon;
namespace PDF
{
/// <summary>
/// Holds one PDF: its bytes (mFile), the xref table and the trailer dictionary. initialize() must
/// run first, since until then all three fields are null and every other method throws
/// NullReferenceException.
/// </summary>
internal class PDFFile
{
    public NiRandomAccessFile mFile;
    public NiXRefTable mTable;
    public PDFDictionary mTrailer;
    /// <summary>
    /// The xref offsets are byte positions inside this literal. The 9-byte "%PDF-1.4\n" header puts
    /// object 3 at 9, object 2 at 61, object 1 at 82 and "xref" at 131. Any edit to the text means
    /// recomputing all four.
    /// </summary>
    public void create(string pFilePath)
    {
        // Create an in-memory file
        mFile.openFromMemory(pFilePath,
            "%PDF-1.4\n" +
            "3 0 obj\n" +
            "<<\n/Type /Pages\n/Kids []\n/Count 0\n>>\n" +
            "endobj\n" +
            "2 0 obj\n" +
            "<<\n>>\n" +
            "endobj\n" +
            "1 0 obj\n" +
            "<<\n/Type /Catalog\n/Pages 3 0 R\n>>\n" +
            "endobj\n" +
            "xref\n" +
            "0 4\n" +
            "0000000000 65535 f\n" +
            "0000000082 00000 n\n" +
            "0000000061 00000 n\n" +
            "0000000009 00000 n\n" +
            "trailer\n" +
            "<< /Size 4\n" +
            "/Root 1 0 R\n" +
            "/Info 2 0 R\n" +
            ">>\n" +
            "startxref\n" +
            "131\n" +
            "%%EOF");
        // The template is parsed exactly like a file read from disk.
        init();
    }
    public void read(string pFilePath)
    {
        // Attempt to open file
        mFile.open(pFilePath);
        // An empty file has size 0, so init's searches find nothing and the exception below is
        // raised.
        init();
        // If the file is empty, it's not a PDF file
        if(mFile.mBufferSize <= 0) throw new System.Exception("ERR_FILE_CANNOT_READ");
    }
    public void readFromMemory(string pFilePath, string pMemory)
    {
        // Attempt to open file
        mFile.openFromMemory(pFilePath, pMemory);
        init();
    }
    public void init()
    {
        // Scan backwards from the last byte for the final "%%EOF", then further back for
        // "startxref".
        int lIdx = mFile.getSize() - 1;
        while(lIdx >= 0)
        {
            if(mFile.startsWith(lIdx, "%%EOF") == true) break;
            --lIdx;
        }
        if(lIdx != mFile.getSize())
        {
            while(lIdx >= 0)
            {
                if(mFile.startsWith(lIdx, "startxref") == true)
                {
                    // "startxref" is 9 characters long, so the xref offset is read right after it.
                    int lStartXRefValue = mFile.getInt32(lIdx + 9);
                    // Found Trailer so initialize XRef Table manually
                    mTable.initialize(mFile, lStartXRefValue);
                    break; // we're done looking
                }
                --lIdx;
            }
        }
        else return;
        // NOTE: We are starting from the end of the File and going backwards
        int lDictionaryCount = 0; // counts nested Dictionaries
        // Searching backwards, skip past any "garbage text" (after the trailer)
        for(; lIdx >= 0; --lIdx)
        {
            // Searching backwards from startxref, the first '>' found is the last character of the
            // trailer's closing ">>".
            if(mFile.startsWith(lIdx, ">") == true)
            {
                // Since we are searching backwards, look for the closing tag first
                ++lDictionaryCount;
                --lIdx; // move past the '>' first (otherwise we'll stop on the '>' character)
                break;
            }
        }
        // Searching backwards: find matching (counting nested values)
        for(; lIdx >= 0; --lIdx)
        {
            // Walking backwards, '>' opens a level and '<' closes one. For "<< /Size 4 >>" the
            // count goes 1, 2, 1, 0 and stops on the first '<'.
            if(mFile.startsWith(lIdx, ">")) lDictionaryCount++;
            if(mFile.startsWith(lIdx, "<")) lDictionaryCount--;
            if(lDictionaryCount == 0)
                break; // found our trailer start
        }
        // If the scan ran off the start of the file, mTrailer is never initialized.
        if(lIdx > 0)
        {
            PDFNavigator lNav = new PDFNavigator();
            // The trailer is not an indirect object, hence object number and generation 0.
            lNav.initialize(mFile, lIdx, 0/*gen*/, 0/*objid*/, mTable);
            mTrailer.initialize(lNav);
        }
    }
    /// <summary>
    /// Rewrites the whole file: the header, then every object in xref order at recomputed offsets,
    /// then a new xref table, trailer and startxref.
    /// </summary>
    public void write(NCommon.NOutputStream pStream)
    {
        // write normal header to the output stream
        int lHeaderPosition = mTable.getHeaderLength();
        // source will copy data from its buffer to output stream
        pStream.write(mFile.mBuffer, 0, (uint)lHeaderPosition); // write possibly modified version of input header

        // Entry 0 is skipped because it has no object body to copy.
        int lObjectIndex = 1; // 0 is always the head of the document

        // Create a map of object offsets
        int lObjectCount = mTable.getNumberOfObjects();
        // Both vectors are indexed by object number, not by xref index.
        NCommon.NVector<int> lObjectOffsets = new NCommon.NVector<int>();
        NCommon.NVector<int> lObjectLengths = new NCommon.NVector<int>();
        for(; lObjectIndex < lObjectCount; ++lObjectIndex)
        {
            int lObjectNumber, lGenerationNumber;
            mTable.getObjectByIndex(lObjectIndex, out lObjectNumber, out lGenerationNumber);
            PDFNavigator lNav = new PDFNavigator();
            mTable.getNavigator(lObjectNumber, lGenerationNumber, lNav); // Navigator empty if
                                    // the object is NULL (deleted object)

            // Get current object position
            int lOffset = lNav.mCursor; // preserve current offset
            int lLength = 0;
            // if the Navigator is in memory, lLength is the length of the buffer
            if(lNav.mFile.isInMemory() == true)
            { // Local file (only in memory)
                NiRandomAccessMemoryBuffer lBuffer = (NiRandomAccessMemoryBuffer)(object)(lNav.mFile);
                lLength = lBuffer.mBufferSize;
            }
            else
            { // An object in the file runs up to the next object in the file (by offset, not by
              // number), or up to the xref table.
                lLength = mTable.getObjectEnd(lOffset) - lOffset;
            }
            // So we know where we start when writing out the objects, we need to save this value
            // to be used as the xref table 'start' value
            if(lObjectIndex == 1)
            { // The first object is based on the header size
                lObjectOffsets.setAtIndex(lObjectNumber, mTable.getHeaderLength());
            }
            else
            { // All others are based on the offset and end of the previous object
                int lPrevObjectNumber, lPrevGenNumber;
                mTable.getObjectByIndex(lObjectIndex - 1, out lPrevObjectNumber, out lPrevGenNumber);
                // New offset = previous object's new offset + its length. With a 9-byte header and
                // lengths 52 and 21, the objects land at 9, 61 and 82.
                lObjectOffsets.setAtIndex(lObjectNumber,
                  lObjectOffsets.atIndex(lPrevObjectNumber) + lObjectLengths.atIndex(lPrevObjectNumber));
            }
            lObjectLengths.setAtIndex(lObjectNumber, lLength);

            // Copy the object to the stream (while also replacing any changes)
            // NOTE: If this object is in memory, copy the ENTIRE object
            lNav.mFile.write(pStream,
                /*pBegin = */(uint)lOffset, // NOT lNav.mCursor because it will be from another file
                /*pCount = */(uint)lLength);
        }
        // Captured before the xref table is written, since startxref must point at the table's
        // first byte.
        int lXRefTablePosition = (int)pStream.getFilePosition();
        mTable.write(pStream, lObjectOffsets); // done after writing all objects

        // write trailer
        pStream.write("trailer\n");
        // makeModifiable has to come before setKey, which edits the trailer.
        mTrailer.mNavigator.makeModifiable(); // load file into memory for future modifications
        // Size counts every xref entry including entry 0, so the created template gives 4.
        mTrailer.setKey("Size", lObjectCount, /*pNew=*/false); // Overwrite existing Size value
        pStream.write(mTrailer.mNavigator.asString());
        pStream.write("\nstartxref\n");
        pStream.write(lXRefTablePosition);
        pStream.write("\n%%EOF\n");
    }
    /// <summary>
    /// The trailer is written first as its own box, then each xref entry. Anchors are named
    /// "obj&lt;number&gt;-&lt;generation&gt;", for example "obj3-0".
    /// </summary>
    public void writeHtml(NCommon.NOutputStream pStream)
    {
        pStream.writeLine("<html>");
        pStream.writeLine("<head>");
        pStream.writeLine("<link rel='stylesheet' href='pdfbrowse.css' type='text/css' media='all' />");
        pStream.writeLine("</head>");
        pStream.writeLine("<body>");
        pStream.writeLine("<div class='ni_file'>");

        // Trailer is not part of the xref table so we need to write it manually
        pStream.writeLine("<div class=\"ni_object_outer\">"); // for blue outside box
        pStream.write("&nbsp;Trailer");
        pStream.writeLine("<div class=\"ni_object_inner\">");
        mTrailer.mNavigator.writeHtml(pStream);
        pStream.writeLine("</div>"); // for inner pane with blue outer border
        pStream.writeLine("</div>");

        // loop over all other xref entries
        int lObjectIndex = 1; // 0 is always the head of the document
        int lObjectCount = mTable.getNumberOfObjects();
        NCommon.NVector<int> lObjectOffsets = new NCommon.NVector<int>();
        NCommon.NVector<int> lObjectLengths = new NCommon.NVector<int>();
        for(; lObjectIndex < lObjectCount; ++lObjectIndex)
        {
            NCommon.NVector<uint> lValue = new NCommon.NVector<uint>();
            mTable.getObjectByIndexVector(lObjectIndex, lValue); // xref table values at index
            uint lGenerationNumber = lValue.atIndex(1);
            uint lObjectNumber = lValue.atIndex(0);
            PDFNavigator lNav = new PDFNavigator();
            mTable.getNavigator((int)lObjectNumber, (int)lGenerationNumber, lNav); // Navigator empty if
                                    // the object is NULL (deleted object)

            // open a box around the next object
            pStream.writeLine("<div class=\"ni_object_outer\">"); // for blue outside box
            pStream.write("<a name=\""); pStream.write("obj"); pStream.write(lObjectNumber);
                pStream.write("-"); pStream.write(lGenerationNumber); pStream.writeLine("\">");
            pStream.write("&nbsp;object "); pStream.write(lObjectNumber); pStream.write(" ");
            pStream.writeLine(lGenerationNumber.ToString());
            pStream.writeLine("</a>");

            // Skips the object header so only the object's value is rendered.
            lNav.advanceObjHeader();
            lNav.skipWhites(); // temporary - to handle spaces in header

            // Object Content
            pStream.writeLine("<div class=\"ni_object_inner\">"); // for blue inside border
            lNav.writeHtml(pStream);
            pStream.writeLine("</div>"); // for inner pane with blue outer border
            pStream.writeLine("</div>"); // for inner pane with blue outer border
        }
        pStream.writeLine("</div>"); // ni_file
        pStream.writeLine("</body>");
        pStream.writeLine("</html>");
    }

    public void initialize() {
        mFile = new NiRandomAccessFile();
        mTable = new NiXRefTable();
        mTrailer = new PDFDictionary();
    }

} // class PDFFile {

} // namespace PDF {
