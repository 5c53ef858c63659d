using System;
using System.Linq;
using System.Text;

namespace PDF
{
    /// <summary>
    /// Reads and edits a PDF dictionary in place through a text cursor over the object's bytes.
    /// </summary>
    class PDFDictionary
    {
        public PDFNavigator mNavigator;

        public void initialize(PDFNavigator pBuffer)
        {
            mNavigator = new PDFNavigator();
            mNavigator.initWithNavigator(pBuffer);
        }

        /// <summary>
        /// On a miss pBuffer is left at the dictionary start, not cleared.
        /// </summary>
        public bool getKey(string pKey, PDFNavigator pBuffer)
        {
            pBuffer.initWithNavigator(mNavigator);
            PDFNavigator obj =new PDFNavigator();
            obj.initWithNavigator(mNavigator);
            obj.skipWhites();
            obj.advanceObjHeader();
            obj.skipWhites();
            obj.advance("<<");
			PDFName str=new PDFName();
			str.initialize(obj);
            while (obj.advanceName())
            {
                // The name is read before the cursor moves past it, so the comparison uses the key
                // just passed.
                if (str.isEqualTo(pKey))
                {
                    obj.skipWhites();
                    pBuffer.initWithNavigator(obj);
                    return true;
                }
                else
                {
                    // A value that cannot be skipped ends the scan and the key is reported as
                    // missing.
                    if (!obj.advanceValue()) { break; }
					str.initialize(obj);
                }
            }
            return false;
        }

        /// <summary>
        /// Appends the entry after the last existing one without checking whether the key already
        /// exists.
        /// </summary>
        public void createKey(string pKey, string pValue)
        {
            PDFNavigator obj = new PDFNavigator();
            obj.initWithNavigator(mNavigator);
            obj.advanceObjHeader();
            obj.skipWhites();
            obj.advance("<<");
            // Test dictionary empty or not
            bool hasEntry = false;
            if (!obj.skipToEndOfDict())
            {
                while (obj.advanceName())
                {
                    if (!obj.advanceValue()) { break; }
                    hasEntry = true;
                }
            }

            // A space separates the new entry from the previous value; an empty dictionary gets a
            // line break after it.
            if (hasEntry)
            {
                obj.insert(" ");
                obj.advance(" ");
            }
            else
            {
                obj.skipWhites();
            }
            obj.insert("/");
            obj.advance("/");
            obj.insert(pKey);
            obj.advance(pKey);
            obj.insert(" ");
            obj.advance(" ");
            obj.insert(pValue);
            obj.advance(pValue);
            if (!hasEntry)
            {
                obj.insertEOL();
            }
        }

        public void setKey(string pKey, double pValue, bool pCreateIfNotExisting)
        {
            NCommon.NStringAdapter adapter = new NCommon.NStringAdapter();
            adapter.fromDouble(pValue);
            setKey(pKey, adapter.mString,pCreateIfNotExisting);
        }

		public void setKey(string pKey, string pValue, bool pCreateIfNotExisting)
		{
            PDFNavigator obj = new PDFNavigator();
            obj.initWithNavigator(mNavigator);
            obj.advanceObjHeader();
            obj.skipWhites();
            obj.advance("<<");
			PDFName str=new PDFName();
			str.initialize(obj);
            while (obj.advanceName())
            {
                if (str.isEqualTo(pKey))
                {
                    // The old value is removed and the new text inserted at the same place, so the
                    // key keeps its position.
                    obj.removeValue();
                    obj.insert(pValue);
                    return;
                }
                else
                {
                    if (!obj.advanceValue()) { break; }
					str.initialize(obj);
                }
            }
			// Without create permission a missing key is an error rather than a silent no-op.
			if(pCreateIfNotExisting)
			{
				createKey(pKey,pValue);
			}
			else
			{
				throw new System.Exception("ERR_DICTIONARY_KEY_DOES_NOT_EXIST");
			}
		}

		public void setKey(string pKey, int pValue, bool pCreateIfNotExisting)
        {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(new System.IO.MemoryStream());
            NCommon.NOutputStream output = new NCommon.NOutputStream();
            output.setStream(binaryWriter);
            output.write(pValue);
            // The value is whatever NOutputStream writes for the int, decoded as UTF-8.
            string value = System.Text.Encoding.UTF8.GetString(
                ((System.IO.MemoryStream)(binaryWriter.BaseStream)).ToArray()
            );
            setKey(pKey, value,pCreateIfNotExisting);
        }

        public void setKey(string pKey, bool pValue, bool pCreateIfNotExisting)
        {
            if (pValue)
            {
                setKey(pKey, "true", pCreateIfNotExisting);
            }
            else
            {
                setKey(pKey, "false", pCreateIfNotExisting);
            }
        }

        public bool getStreamData(PDFNavigator pBuffer)
        {
            PDFNavigator obj = new PDFNavigator();
            obj.initWithNavigator(mNavigator);
            obj.advanceDictionary();
            obj.skipWhites();
            if (!obj.advance("stream"))
            {
                return false;
            }
            obj.skipEOL();
            pBuffer.initWithNavigator(obj);
            return true;
        }

        /// <summary>
        /// The returned navigator may point into a new buffer; when pDeleteMemoryBuffer is true the
        /// caller owns that buffer and must release it.
        /// </summary>
        public PDFNavigator createUncompressedStreamNavigator(out uint pLength, out bool pDeleteMemoryBuffer)
        {
            pDeleteMemoryBuffer = false;
            pLength = 0;
            PDFNavigator obj = new PDFNavigator();
            getKey("Length", obj);
            PDFNavigator obj2 = new PDFNavigator();
            obj2.initWithNavigator(obj);
            // A probe copy checks for an indirect reference so obj stays at the value when it is a
            // direct number.
            if (obj2.advanceIndirectReference())
            {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(obj);
                if (!indirect.resolve(obj))
                {
                    throw new System.Exception("ERR_PARSE");
                }
                obj.advanceObjHeader();
            }

            NCommon.NStringAdapter adapter = new NCommon.NStringAdapter();
            adapter.mString = obj.asString();
            int declaredLength = adapter.toInt32();
            // A negative declared Length is rejected before the cast to uint.
            if (declaredLength < 0)
            {
                throw new System.Exception("ERR_PARSE");
            }
            pLength = (uint)(declaredLength);

            PDFNavigator stream = new PDFNavigator();
            stream.initWithNavigator(mNavigator);
            PDFNavigator obj3 = new PDFNavigator();
            if (getKey("Filter", obj3))
            {
                PDFName str = new PDFName();
                str.initialize(obj3);
                // Only FlateDecode is decompressed; any other filter returns a navigator at the
                // dictionary start and pLength keeps the declared length.
                if (str.isEqualTo("FlateDecode"))
                {
                    stream.advanceDictionary();
                    stream.skipWhites();
                    stream.advance("stream");
                    stream.skipEOL();
                    uint cursor = (uint)(stream.mCursor);
                    // The difference form keeps cursor + length from overflowing, e.g. size 100
                    // and cursor 90 allow at most 10 bytes.
                    if (stream.mCursor < 0 || stream.mFile.mBufferSize < 0 ||
                        cursor > (uint)(stream.mFile.mBufferSize) ||
                        pLength > (uint)(stream.mFile.mBufferSize) - cursor)
                    {
                        throw new System.Exception("ERR_PARSE");
                    }
                    NiRandomAccessMemoryBuffer zippedBuf = stream.getMemoryBuffer(cursor, (uint)(pLength + cursor));
                    // Caps the input so the sixteen-fold output buffer below still fits in an int.
                    if (zippedBuf.mBufferAllocated < 0 || zippedBuf.mBufferAllocated > int.MaxValue / 16)
                    {
                        zippedBuf.freeMemory();
                        throw new System.Exception("ERR_PARSE");
                    }
                    // Unzip
                    NiRandomAccessMemoryBuffer unzippedBuf=new NiRandomAccessMemoryBuffer();
                    unzippedBuf.initialize();
                    // Output space is sixteen times the compressed size; the unzip call is given
                    // this capacity as the limit.
                    unzippedBuf.realloc(zippedBuf.mBufferAllocated * 16);
                    uint unzippedLength = (uint)(unzippedBuf.mBufferAllocated);
                    unzippedLength = NCommon.NUnzipFile.unzBuffer(zippedBuf.mBuffer, (uint)(zippedBuf.mBufferSize), unzippedBuf.mBuffer, unzippedLength);
                    // The buffer size and pLength become the inflated byte count, at most the
                    // capacity.
                    unzippedBuf.mBufferAllocated = (int)(unzippedLength);
                    unzippedBuf.mBufferSize = unzippedBuf.mBufferAllocated;
                    pLength = unzippedLength;

                    zippedBuf.freeMemory();
                    stream.mFile = unzippedBuf;
                    stream.mCursor = 0;
                    pDeleteMemoryBuffer=true;
                }
            }
            else
            {
                stream.advanceDictionary();
                stream.skipWhites();
                stream.advance("stream");
                stream.skipEOL();
                pDeleteMemoryBuffer = false;
            }
            return stream;
        }

        /// <summary>
        /// Replaces the stream body or adds a stream section, then rewrites Length to pLength.
        /// </summary>
        public bool setStreamData(byte[] pBuffer, int pLength)
        {
            PDFNavigator obj = new PDFNavigator();
            obj.initWithNavigator(mNavigator);
            obj.advanceObjHeader();
            obj.skipWhites();
            obj.advanceDictionary();
            obj.skipWhites();

            if (obj.advance("stream"))
            {
                obj.skipEOL();
                int temp5 = obj.mCursor;
                NiRandomAccessMemoryBuffer temp4 = obj.makeModifiable();
                // Starts eight bytes before the buffer end and steps back until endstream, so the
                // last endstream in the buffer marks the old body's end.
                obj.skip(temp4.mBufferSize - temp5 - 8);
                while (!obj.peek("endstream"))
                {
                    obj.skip(-1);
                }
                int temp6 = obj.mCursor;
                // An endstream found before the body start means the layout cannot be trusted.
                if (temp6 < temp5)
                {
                    throw new System.Exception("ERR_PARSE");
                }
                obj.mCursor = temp5;
                obj.removeBytes(temp6 - temp5);
            }
            else
            {
                obj.insert("stream");
                obj.advance("stream");
                obj.insertEOL();
                obj.skip(1);
            }
            obj.insert(pBuffer, pLength);
            obj.skip(pLength);
            obj.insertEOL();
            obj.skip(1);
            // Reuses an endstream left after the removed body and writes one only when none
            // follows.
            if (!obj.advance("endstream"))
            {
                // Need terminate sequence
                obj.insert("endstream");
                obj.advance("endstream");
                obj.insertEOL();
                obj.skip(1);
            }

            // Length value update
            NCommon.NStringAdapter adapter = new NCommon.NStringAdapter();
            adapter.fromInt32(pLength);
            setKey("Length", adapter.mString, true);
            return true;
        }

    }
}
