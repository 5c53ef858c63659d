using System;
using System.IO;
using NCommon;
namespace PDF
{

	class PDFNavigator
	{
		public NiRandomAccessInterface mFile;
		public int mCursor;
		public int mObjectIdentifier;
		public int mGenerationNumber;
		public NiXRefTable mTable;
		
		public void initialize(NiRandomAccessInterface pFile, int pBegin, int pObjectIdentifier, int pGenerationNumber, NiXRefTable pTable)
		
		{
			mFile = pFile;
			mCursor = pBegin;
			mObjectIdentifier = pObjectIdentifier;
			mGenerationNumber = pGenerationNumber;
			mTable = (NiXRefTable) pTable;
		}
		public void initWithNavigator(PDFNavigator pNav)
		
		{
			mFile = pNav.mFile;
			mCursor = pNav.mCursor;
			mObjectIdentifier = pNav.mObjectIdentifier;
			mGenerationNumber = pNav.mGenerationNumber;
			mTable = pNav.mTable;
		}
		public void forward(uint pOffset)
		
		{
			mCursor += (int) pOffset;
		}
		public void skipWhitesBackward()
		
		{
			while (mCursor > 0 && mFile.isPDFWhite(mFile.get(mCursor)))
			{
				skip(-1);
			}
		}
		public bool skipToEndOfDict()
		
		{
			int lEnd = mFile.skipToEndOfDict(mCursor);
			if (lEnd == mCursor)
			{
				return false;
			}
			else
			{
				mCursor = lEnd;
			}
			return true;
		}
		public bool goback(string pString)
		{
			int lLength = pString.Length;
			for (int i = 0; i < lLength; i++)
			{
				if (pString[i] != (byte) mFile.get(mCursor+i-lLength))
				{
					return false;
				}
				
			}
			
			mCursor -= lLength;
			return true;
		}
		// method which advances the
		// obj1 0 obj
		public void advanceObjHeader()
		
		{		
			// this method is pretty important!
			skipWhites();
			advanceNumeric();
			skipWhites();
			advanceNumeric();
			skipWhites();
			advance("obj");
		}
		// run from begin to end and copy file to memory and return resulting
		// memory buffer
		public NiRandomAccessMemoryBuffer getMemoryBuffer(uint pBeginPosition, uint pEndPosition)
		
		{
			NiRandomAccessMemoryBuffer lMemory = new NiRandomAccessMemoryBuffer();
			lMemory.initialize();
			lMemory.realloc((int) (pEndPosition - pBeginPosition)*2);
			lMemory.mBufferSize = (int) (pEndPosition - pBeginPosition);
			for (int i = 0; i < lMemory.mBufferSize; i++)
			{
				lMemory.mBuffer[i] = mFile.get(i+(int) pBeginPosition);
			}
			return lMemory;
		}
		
		public void freeMemory()
		
		{
			if (mFile.isInMemory() )
			{
				NiRandomAccessMemoryBuffer lMemoryBuffer = (NiRandomAccessMemoryBuffer) mFile;
				lMemoryBuffer.freeMemory();
			}
		}
		public NiRandomAccessMemoryBuffer makeModifiable()
		
		{
			if (mFile.isInMemory()==false)
			{
				int lCursorSave = mCursor;
				int lCachedOffset = mTable.getObjectOffset(mObjectIdentifier, mGenerationNumber);
				if (lCachedOffset!=0)
				{
					mCursor = lCachedOffset;
					advanceObjHeader();
				}
				skipWhites();
				advanceValue();
				skipWhites();
				advance("endobj");
				skipWhites();
				int lEndPosition = mCursor;
				int lStartPosition = lCachedOffset==0 ? lCursorSave : lCachedOffset;
				mFile = getMemoryBuffer((uint) lStartPosition, (uint) lEndPosition);
				mCursor = lCachedOffset==0 ? 0 : lCursorSave - lCachedOffset;
				if (lCachedOffset!=0)
				{
					mTable.registerModifiedObject(mObjectIdentifier, mGenerationNumber, (NiRandomAccessMemoryBuffer) mFile);
				}
			}
			
			return (NiRandomAccessMemoryBuffer) mFile;
		}
		
		public void insert(string pString)
		
		{
			NiRandomAccessMemoryBuffer lMemory = makeModifiable();
			NStringAdapter lAdapter = new NStringAdapter(pString);
			int lLength = pString.Length;
			if (lMemory.mBufferAllocated<lMemory.mBufferSize + lLength)
			{
				lMemory.realloc(lMemory.mBufferSize + lLength);
			}
			int i = lMemory.mBufferSize-1;
			for (; i >= mCursor; i--)
			{
				lMemory.mBuffer[i+lLength] = lMemory.mBuffer[i];
			}
			i = 0;
			for (; i < lLength; i++)
			{
				lMemory.mBuffer[mCursor+i] = lAdapter.getCharacter(i);
			}
			lMemory.mBufferSize += lLength;
		}
		public void insert(byte[] pBuffer, int pLength)
		
		{
			NiRandomAccessMemoryBuffer lMemory = makeModifiable();
			int lLength = pLength;
			if (lMemory.mBufferAllocated<lMemory.mBufferSize + lLength)
			{
				lMemory.realloc(lMemory.mBufferSize + lLength);
			}
			int i = lMemory.mBufferSize-1;
			for (; i >= mCursor; i--)
			{
				lMemory.mBuffer[i+lLength] = lMemory.mBuffer[i];
			}
			i = 0;
			for (; i < lLength; i++)
			{
				lMemory.mBuffer[mCursor+i] = pBuffer[i];
			}
			lMemory.mBufferSize += lLength;
		}
		public void insertEOL()
		
		{
			byte[] lChar = new byte[1];
			lChar[0] = 0x0A;
			insert(lChar, 1);
		}
		// returns a string as currently in the text file 
		// e.g. '111 0 R'
		public string getIndirectReferenceAsString()
		
		{
			// it would be smarter to use the internal buffer as 
			// a memory stream
			BinaryWriter lWriter = new BinaryWriter(new MemoryStream());
			NOutputStream lStream = new NOutputStream();
			lStream.setStream(lWriter);
			lStream.write(mObjectIdentifier);
			lStream.write(" ");
			lStream.write(mGenerationNumber);
			lStream.write(" R");
			return System.Text.Encoding.UTF8.GetString(((MemoryStream) lWriter.BaseStream).ToArray());
		}
		public string asString()
		
		{
			PDFNavigator lEnd = new PDFNavigator();
			lEnd.initWithNavigator(this);
			lEnd.skipWhites();
			lEnd.advanceValue();
			int lMessageLength = lEnd.mCursor - mCursor;
			int i = 0;
			string lString = "";
			for (; i < lMessageLength; i++)
			{
				lString = lString + (char) mFile.get(mCursor+i);
			}
			return lString;
		}
		public string asStringWithLength(int pLength)
		
		{
			int lMessageLength = pLength;
			int i = 0;
			string lString = "";
			for (; i < lMessageLength; i++)
			{
				lString = lString + (char) mFile.get(mCursor+i);
			}
			return lString;
		}
		public void toBufferWithLength(uint pLength, byte[] pBuffer)
		
		{
			int lMessageLength = (int) pLength;
			for (int i = 0; i < lMessageLength; i++)
			{
				pBuffer[i] = (byte) mFile.get(mCursor + i);
			}
		}
		public uint toUncompressedBufferWithLength(uint pLength, byte[] pBuffer, uint pBufferLength)
		
		{
			int lMessageLength = (int) pLength;
			byte[] lBuffer = new byte[lMessageLength];
			for (int i = 0; i < lMessageLength; i++)
			{
				lBuffer[i] = (byte) mFile.get(mCursor + i);
			}
			return NUnzipFile.unzBuffer(lBuffer, (uint) lMessageLength, pBuffer, pBufferLength);
		}
		// converts a string as currently in the text file to a bool
		// e.g. 'true' is true
		public bool asBoolean()
		
		{
			return asString().Equals("true");
		}
		// converts a string as currently in the text file to a int32
		// e.g. '111' is 111
		public int asInt32()
		
		{
			NStringAdapter lAdapter = new NStringAdapter(asString());
			return lAdapter.toInt32();
		}
		// converts a string as currently in the text file to a double
		// e.g. '-0.1' is -0.1
		public double asNumber()
		
		{
			NStringAdapter lAdapter = new NStringAdapter(asString());
			return lAdapter.toDouble();
		}
		// advances a numeric value ([+-].1)
		// returns the value as double in pValue
		public void advanceNumber(ref double pValue)
		
		{
			uint lCount = 0;
			NStringStream lStringStream = new NStringStream();
			while (isNumeric(currentChar()))
			{
				lCount++;
				lStringStream.writeUInt8(currentChar());
				skip(1);
			}
			NStringAdapter lAdapter = new NStringAdapter(lStringStream.getUTF8String());
			int lPosition = 0;
			lAdapter.parseDoubleFromPosition(0, ref pValue, ref lPosition);

		}
		public bool advance(string pString)
		
		{
			int lLength = pString.Length;
			for (int i = 0; i < lLength; i++)
			{
				if (pString[i] != (byte) mFile.get(mCursor + i))
				{
					return false;
				}
				
			}
			mCursor += lLength;
			return true;
		}
		public byte currentChar()
		
		{
			return mFile.get(mCursor);
		}
		// if the method matches, peek returns true and the cursor 
		// is NOT advanced
		public bool peek(string pString)
		
		{
			int lLength = pString.Length;
			for (int i = 0; i < lLength; i++)
			{
				if (pString[i] != (byte) mFile.get(mCursor + i))
				{
					return false;
				}
				
			}
			return true;
		}
		// if the method matches, peek returns true and the cursor 
		// is NOT advanced (it detects a true, false or null)
		public bool peekName(string pString)
		
		{
			// true false and null are names	
			if (mFile.get(mCursor)!='/')
			{
				return false;
			}
			int lLength = pString.Length;
			for (int i = 0; i < lLength; i++)
			{
				if (pString[i] != mFile.get(mCursor + i+1))
				{
					return false;
				}
				
			}
			if (mFile.isPDFWhite(mFile.get(mCursor + lLength+1)) || isPDFDelimiter(mFile.get(mCursor + lLength+1)))
			{
				// found a name (not only!)
				// so this is what we were looking for
				return true;
			}
			return false;
		}
		// advances the cursor by pNum letters
		public void skip(int pNum)
		
		{
			mCursor+=pNum;
		}
		public bool isPDFDelimiter(byte pCharacter)
		
		{
			return pCharacter=='(' ||
				pCharacter==')' ||
				pCharacter=='<' ||
				pCharacter=='>' ||
				pCharacter=='[' ||
				pCharacter==']' ||
				pCharacter=='{' ||
				pCharacter=='}' ||
				pCharacter=='/' ||
				pCharacter=='%';
		}
		public bool isNumeric(byte pCharacter)
		
		{
			return (pCharacter>='0'&&pCharacter<='9') ||
				pCharacter=='.' ||
				pCharacter=='+' ||
				pCharacter=='-';
		}
		// advance all numeric letters, including an optional '-' or '+'
		public bool advanceNumeric()
		
		{
			skipWhites();
			bool lReturn = isNumeric(mFile.get(mCursor));
			while (isNumeric(mFile.get(mCursor)))
			{
				skip(1);
			}
			return lReturn;
		}
		public void skipWhites()
		
		{
			mCursor = mFile.skipWhites(mCursor);
		}
		public bool eof()
		
		{
			return mFile.eof(mCursor);
		}
		public void skipEOL()
		
		{
			byte lByte1 = mFile.get(mCursor);
			if (lByte1==0xA)
			{
				// EOL (single byte)
				skip(1);
				// continue ...
				return;
			}
			byte lByte2 = mFile.get(mCursor+1);
			if (lByte1==0xD&&lByte2==0xA)
			{
				// EOL (two bytes)
				skip(2);
				// continue ...
				return;
			}
		}
		public bool advanceName()
		
		{
			// this method advances if a name is found
			// if it doesn't, the method returns false and does
			// NOT advance the position
			int lEnd = mFile.advanceName(mCursor);
			if (mCursor==lEnd)
			{				
				return false;
			}
			else
			{
				mCursor = lEnd;
			}
			
			return true;
		}
		public bool advanceDictionary()
		
		{
			PDFNavigator lWorker = new PDFNavigator();
			lWorker.initWithNavigator(this);
			bool lHandled = false;
			lWorker.skipWhites();
			if (lWorker.advance("<<"))
			{
				bool lFinished = lWorker.advanceName();
				// if we are done after this first name advance, the dictionary 
				// is empty
				if (lFinished)
				{
					while (lFinished)
					{
						lWorker.advanceValue();
						lFinished = lWorker.advanceName();
					}
					lWorker.skipWhites();
					lHandled = lWorker.advance(">>");
				}
				else
				{
					lWorker.skipWhites();
					lHandled = lWorker.advance(">>");
				}
			}
			
			if (lHandled)
			{
				mCursor = lWorker.mCursor;
			}
			
			return lHandled;
		}
		// method which writes the document as valid HTML - calls writeHtmlDictionary or writeHtmlArray
		public void writeHtml(NOutputStream pOut)
		
		{
			switch (getType())
			{
				
				case PDFObjectType.ePDFUnknown:
					pOut.writeLine(" ePDFUnknown");
					break;
				case PDFObjectType.ePDFNull:
					pOut.writeLine(" ePDFNull");
					break;
				case PDFObjectType.ePDFDictionary:
					writeHtmlDictionary(pOut);
					break;
				case PDFObjectType.ePDFStream:
					writeHtmlDictionary(pOut);
					break;
				case PDFObjectType.ePDFName:
					pOut.writeLine(System.Security.SecurityElement.Escape(asString()));
					break;
				case PDFObjectType.ePDFString:
					pOut.writeLine(System.Security.SecurityElement.Escape(asString()));
					break;
				case PDFObjectType.ePDFBool:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFNumeric:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFArray:
					writeHtmlArray(pOut);
					break;
				case PDFObjectType.ePDFIndirectReference:
					break;
				default:
					break;
				
			}
		}
		// method which writes the document as valid HTML
		public void writeHtmlDictionary(NOutputStream pOut)
		
		{
			bool lDoesBeginStream = false;
			if (getType()==PDFObjectType.ePDFStream)
			{
				lDoesBeginStream = true;
			}
			else
			{
				lDoesBeginStream = false;
			}
			NVector<string> lVector = new NVector<string>();
			PDFNavigator lLocalCopy = new PDFNavigator();
			lLocalCopy = this;
			// this code is the same as advanceDictionary()
			PDFNavigator lWorker = new PDFNavigator();
			lWorker.initWithNavigator(this);
			lWorker.skipWhites();
			if (lWorker.advance("<<"))
			{
				PDFName lName = new PDFName();
				lName.initialize(lWorker);
				bool lFinished = lWorker.advanceName();
				// if we are done after this first name advance, the dictionary 
				// is empty
				if (lFinished)
				{
					while (lFinished)
					{
						lVector.push_back(lName.getName());
						// advances the value
						lWorker.advanceValue();
						lName.initialize(lWorker);
						lFinished = lWorker.advanceName();
					}
					lWorker.skipWhites();
					lWorker.advance(">>");
				}
				else
				{
					lWorker.skipWhites();
					lWorker.advance(">>");
				}
			}
			this.initialize(lLocalCopy.mFile, lLocalCopy.mCursor, lLocalCopy.mObjectIdentifier, lLocalCopy.mGenerationNumber, lLocalCopy.mTable);
			pOut.write("<ul>");
			for (int i = 0; i < lVector.count(); i++)
			{
				PDFDictionary lDict = new PDFDictionary();
				lDict.initialize(this);
				PDFNavigator lFoundValue = new PDFNavigator();
				if (!lDict.getKey(lVector.atIndex(i), lFoundValue))
				{
					throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
				}
				pOut.write("<li>");
				pOut.write(System.Security.SecurityElement.Escape(lVector.atIndex(i)));
				pOut.write(": ");
				if (lFoundValue.getType()==PDFObjectType.ePDFIndirectReference)
				{
					lFoundValue.skipWhites();
					int lObjectIdentifier = lFoundValue.asInt32();
					lFoundValue.advanceNumeric();
					int lGenerationNumber = lFoundValue.asInt32();
					pOut.write("<a href=\"");
					pOut.write("#");
					pOut.write("obj");
					pOut.write(lObjectIdentifier);
					pOut.write("-");
					pOut.write(lGenerationNumber);
					pOut.write("\">");
					pOut.write("ref ");
					pOut.write(lObjectIdentifier);
					pOut.write(" ");
					pOut.write(lGenerationNumber);
					pOut.write("</a>");
					lFoundValue.advanceObjHeader();
					lFoundValue.skipWhites();
					
				}
				else
				{
					lFoundValue.writeHtml(pOut);
				}
				
				pOut.writeLine("");
			}
			if (lDoesBeginStream)
			{
				PDFDictionary lDict = new PDFDictionary();
				lDict.initialize(this);
				PDFNavigator lStreamData = new PDFNavigator();
				// don't resolve strings
				lDict.getStreamData(lStreamData);
				lDict.initialize(this);
				PDFNavigator lLengthValue = new PDFNavigator();
        
				if (!lDict.getKey("Length", lLengthValue))
				{
					throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
				}
				if (lLengthValue.getType()==PDFObjectType.ePDFIndirectReference)
				{
					PDFIndirectReference lRef = new PDFIndirectReference();
					lRef.initialize(lLengthValue);
					if (!lRef.resolve(lLengthValue))
					{
						throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
					}
					lLengthValue.advanceObjHeader();
				}
				// <= ePDFIndirectReference
				int lStreamLength = lLengthValue.asInt32();
				if (lStreamLength < 0 || (lStreamLength > 0 && lStreamData.mFile.eof(lStreamData.mCursor + lStreamLength - 1)))
				{
					throw new System.Exception("ERR_PDF_INVALID_STREAM_LENGTH");
				}
				byte[] lBuffer = new byte[lStreamLength];
				PDFNavigator lFilter = new PDFNavigator();
				if (lDict.getKey("Filter", lFilter))
				{
					if (lFilter.getType()==PDFObjectType.ePDFIndirectReference)
					{
						PDFIndirectReference lRef1 = new PDFIndirectReference();
						lRef1.initialize(lFilter);
						if (!lRef1.resolve(lFilter))
						{
							throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
						}
						lFilter.advanceObjHeader();
					}
					// <= ePDFIndirectReference
					string lFilterName = lFilter.asString();
					if (lFilterName=="/FlateDecode")
					{
						int lUncompressedCapacity = (int) Math.Min(16L * lStreamLength, (long) int.MaxValue);
						byte[] lBuffer1 = new byte[lUncompressedCapacity];
						uint lDecompressedLength = lStreamData.toUncompressedBufferWithLength((uint) lStreamLength, lBuffer1, (uint) lUncompressedCapacity);
						if (lDecompressedLength > (uint) lUncompressedCapacity)
						{
							lDecompressedLength = (uint) lUncompressedCapacity;
						}
						lBuffer = lBuffer1;
						lStreamLength = (int) lDecompressedLength;
					}
					else
					{
						// other filters: the data as it is stored
						lStreamData.toBufferWithLength((uint) lStreamLength, lBuffer);
					}
				}
				else
				{
					// no filtering
					lStreamData.toBufferWithLength((uint) lStreamLength, lBuffer);
				}
				bool lWriteAsASCII = true;
				if (lWriteAsASCII)
				{
					pOut.write("<li><textarea rows=10 cols=80>");
					pOut.write(System.Security.SecurityElement.Escape(System.Text.Encoding.GetEncoding(28591).GetString(lBuffer, 0, lStreamLength)));
					pOut.write("</textarea></li>");
				}
				else
				{
					pOut.write("<li>");
					pOut.writeLine("-- binary data --");
					pOut.write("</li>");
				}
			}
			pOut.write("</ul>");
		}
		// method which writes the array as valid list
		public void writeHtmlArray(NOutputStream pOut)
		
		{
			// see advanceArray()
			PDFNavigator lWorker = new PDFNavigator();
			lWorker.initWithNavigator(this);
			lWorker.skipWhites();
			if (!lWorker.advance("["))
			{
				// something really bad happened!
				return;
			}
			pOut.write("<ul>");
			while (true)
			{
				PDFNavigator lLocalCopy = new PDFNavigator();
				lLocalCopy.initWithNavigator(lWorker);
				if (lWorker.advanceValue())
				{
					pOut.write("<li>");
					lLocalCopy.skipWhites();
					if (lLocalCopy.getType()==PDFObjectType.ePDFIndirectReference)
					{
						int lObjectIdentifier = lLocalCopy.asInt32();
						lLocalCopy.advanceNumeric();
						int lGenerationNumber = lLocalCopy.asInt32();
						pOut.write("<a href=\"");
						pOut.write("#");
						pOut.write("obj");
						pOut.write(lObjectIdentifier);
						pOut.write("-");
						pOut.write(lGenerationNumber);
						pOut.write("\">");
						pOut.write("ref ");
						pOut.write(lObjectIdentifier);
						pOut.write(" ");
						pOut.write(lGenerationNumber);
						pOut.write("</a>");
						lLocalCopy.advanceObjHeader();
						lLocalCopy.skipWhites();
						
					}
					else
					{
						lLocalCopy.writeHtml(pOut);
					}
					
					
				}
				else
				{
					lWorker.skipWhites();
					if (lWorker.advance("]"))
					{
						break;
						
					}
					else
					{
						// something really bad happened!
						return ;
					}
				}
			}
			pOut.writeLine("</ul>");
		}
		// dumps the object to the output stream
		public void dump(NOutputStream pOut, int pDepth)
		
		{
			switch (getType())
			
			{
				
				case PDFObjectType.ePDFUnknown:
					pOut.writeLine(" ePDFUnknown");
					break;
				case PDFObjectType.ePDFNull:
					pOut.writeLine(" ePDFNull");
					break;
				case PDFObjectType.ePDFDictionary:
					dumpDictionary(pOut, pDepth + 1);
					break;
				case PDFObjectType.ePDFStream:
					pOut.write(" -stream- ");
					dumpDictionary(pOut, pDepth + 1);
					break;
				case PDFObjectType.ePDFName:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFString:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFBool:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFNumeric:
					pOut.writeLine(asString());
					break;
				case PDFObjectType.ePDFArray:
					dumpArray(pOut, pDepth + 1);
					break;
				case PDFObjectType.ePDFIndirectReference:
					break;
				default:
					break;
				
			}
		}
		// dumps a dictionary to the output stream
		public void dumpDictionary(NOutputStream pOut, int pDepth)
		
		{
			NVector<string> lVector = new NVector<string>();
			PDFNavigator lLocalCopy = new PDFNavigator();
			lLocalCopy = this;
			// this code is the same as advanceDictionary()
			PDFNavigator lWorker = new PDFNavigator();
			lWorker.initWithNavigator(this);
			lWorker.skipWhites();
			if (lWorker.advance("<<"))
			{
				PDFName lName = new PDFName();
				lName.initialize(lWorker);
				bool lFinished = lWorker.advanceName();
				// if we are done after this first name advance, the dictionary 
				// is empty
				if (lFinished)
				{
					while (lFinished)
					{
						lVector.push_back(lName.getName());
						// advances the value
						lWorker.advanceValue();
						lName.initialize(lWorker);
						lFinished = lWorker.advanceName();
					}
					lWorker.skipWhites();
					lWorker.advance(">>");
				}
				else
				{
					lWorker.skipWhites();
					lWorker.advance(">>");
				}
			}
			this.initialize(lLocalCopy.mFile, lLocalCopy.mCursor, lLocalCopy.mObjectIdentifier, lLocalCopy.mGenerationNumber, lLocalCopy.mTable);
			pOut.writeLine("<<");
			int j = 0;
			if (!lVector.contains("ca"))
			{
				lVector.sort();
			}
			for (int i = 0; i < lVector.count(); i++)
			{
				j = 0;
				while (j < pDepth)
				{
					pOut.write("\t");
					j++;
				}
				pOut.write(lVector.atIndex(i) + ": ");
				
				if (lVector.atIndex(i) == "Parent")
				{
					pOut.writeLine("(recursion)");
				}
				else
				{
					PDFDictionary lDict = new PDFDictionary();
					lDict.initialize(this);
					PDFNavigator lFoundValue = new PDFNavigator();
					if (!lDict.getKey(lVector.atIndex(i), lFoundValue))
					{
						throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
					}
					if (lFoundValue.getType()==PDFObjectType.ePDFIndirectReference)
					{
						PDFIndirectReference lRef = new PDFIndirectReference();
						lRef.initialize(lFoundValue);
						if (!lRef.resolve(lFoundValue))
						{
							throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
						}
						lFoundValue.advanceObjHeader();
						lFoundValue.skipWhites();
					}
					// <= ePDFIndirectReference
					lFoundValue.dump(pOut, pDepth + 1);
				}
				
			}
			j = 0;
			while (j < pDepth - 1)
			{
				pOut.write("\t");
				j++;
			}
			pOut.writeLine(">>");
		}
		
		public void dumpArray(NOutputStream pOut, int pDepth)
		
		{
			// see advanceArray()
			PDFNavigator lWorker = new PDFNavigator();
			lWorker.initWithNavigator(this);
			lWorker.skipWhites();
			if (!lWorker.advance("["))
			{
				// something really bad happened!
				return;
			}
			int j = 0;
			pOut.writeLine("[");
			while (true)
			{
				PDFNavigator lLocalCopy = new PDFNavigator();
				lLocalCopy.initWithNavigator(lWorker);
				
				if (lWorker.advanceValue())
				{
					j = 0;
					if (lLocalCopy.getType()==PDFObjectType.ePDFIndirectReference)
					{
						PDFIndirectReference lRef = new PDFIndirectReference();
						lRef.initialize(lLocalCopy);
						if (!lRef.resolve(lLocalCopy))
						{
							throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
						}
						lLocalCopy.advanceObjHeader();
						lLocalCopy.skipWhites();
					}
					// <= ePDFIndirectReference
					while (j < pDepth)
					{
						pOut.write("\t");
						j++;
					}
					lLocalCopy.dump(pOut, pDepth);
				}
				else
				{
					lWorker.skipWhites();
					if (lWorker.advance("]"))
					{
						break;
						
					}
					else
					{
						// something really bad happened!
						return ;
					}
				}
			}
			j = 0;
			while (j < pDepth - 1)
			{
				pOut.write("\t");
				j++;
			}
			pOut.writeLine("]");
		}
		public bool advanceStream()
		
		{
			// this method advances if a stream is found
			// if it doesn't, the method returns false and does
			// NOT advance the position
			PDFDictionary lDict = new PDFDictionary();
			lDict.initialize(this);
			int lSave = mCursor;
			if (!advanceDictionary())
			{
				return false;
			}
			PDFNavigator lEnd = new PDFNavigator();
			lEnd.initWithNavigator(this);
			bool lCompleted = false;
			lEnd.skipWhites();
			if (!lEnd.eof())
			{				
				if (lEnd.advance("stream"))
				{
					lEnd.skipEOL();
					PDFNavigator lLengthValue = new PDFNavigator();
					if (!lDict.getKey("Length", lLengthValue))
					{
						throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
					}
					
					if (lLengthValue.getType()==PDFObjectType.ePDFIndirectReference)
					{
						PDFIndirectReference lRef = new PDFIndirectReference();
						lRef.initialize(lLengthValue);
						if (!lRef.resolve(lLengthValue))
						{
							throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
						}
						lLengthValue.advanceObjHeader();
					}
					// <= ePDFIndirectReference
					int lStreamLength = lLengthValue.asInt32();
					
					lEnd.skip(lStreamLength);
					while (!lEnd.eof() && !lEnd.advance("endstream"))
					{
						lEnd.skip(1);
					}
					lEnd.skipWhites();
					lCompleted = true;
				}
				
			}
			if (lCompleted)
			{
				mCursor = lEnd.mCursor;
			}
			else
			{
				mCursor = lSave;
			}
			return lCompleted;
		}
		public bool advanceString()
		
		{
			PDFNavigator lEnd = new PDFNavigator();
			lEnd.initWithNavigator(this);
			lEnd.skipWhites();
			lEnd.advance("(");
			int lRecursive = 1;
			while (lRecursive>0)
			{
				if (lEnd.eof())
				{
					// no termination
					break;
				}
				byte lByte = lEnd.currentChar();
				if (lByte=='\\')
				{
					// escape
					lEnd.skip(1);
				}
				else if (lByte=='(')
				{
					lRecursive++;
				}
				else if (lByte==')')
				{
					lRecursive--;
				}
				
				lEnd.skip(1);
			}
			if (lRecursive==0)
			{
				mCursor = lEnd.mCursor;
			}
			return lRecursive==0;
		}
		public bool advanceHexString()
		
		{
			PDFNavigator lEnd = new PDFNavigator();
			lEnd.initWithNavigator(this);
			lEnd.skipWhites();
			if (!lEnd.advance("<"))
			{
				return false;
			}
			while (!lEnd.eof() && lEnd.currentChar() != '>')
			{
				lEnd.skip(1);
			}
			if (!lEnd.advance(">"))
			{
				return false;
			}
			mCursor = lEnd.mCursor;
			return true;
		}
		public bool advanceArray()
		
		{
			PDFNavigator lEnd = new PDFNavigator();
			lEnd.initWithNavigator(this);
			lEnd.skipWhites();
			if (!lEnd.advance("["))
			{
				return false;
			}
			while (lEnd.advanceValue())
			{
			}
			lEnd.skipWhites();
			if (!lEnd.advance("]"))
			{
				return false;
			}
			mCursor = lEnd.mCursor;
			return true;
		}
		public bool advanceNull()
		
		{
			// done by advanceName already
			return false;
		}
		public bool advanceBool()
		
		{
			bool lIsHandled = advance("true");
			if (!lIsHandled)
			{
				lIsHandled = advance("false");
			}
			return lIsHandled;
		}
		public bool advanceIndirectReference()
		
		{
			int lSave = mCursor;
			skipWhites();
			int lBegin = mCursor;
			while (mFile.get(lBegin)>='0'&&mFile.get(lBegin)<='9')
			{
				lBegin++;
			}
			mCursor = lBegin;
			skipWhites();
			int lBegin2 = mCursor;
			while (mFile.get(lBegin2)>='0'&&mFile.get(lBegin2)<='9')
			{
				lBegin2++;
			}
			mCursor = lBegin2;
			skipWhites();
			if (mFile.get(mCursor)=='R')
			{
				mCursor++;
				return true;
			}
			else
			{
				mCursor = lSave;
				return false;
			}
		}
		// advances a value, until that value ends
		public bool advanceValue()
		
		{
			skipWhites();
			bool lReturnValue = false;
			byte lByte = mFile.get(mCursor);
			if (lByte=='/')
			{
				lReturnValue = advanceName();
			}
			else if (lByte=='<' && mFile.get(mCursor+1)=='<')
			{
				lReturnValue = advanceStream();
				if (!lReturnValue)
				{
					lReturnValue = advanceDictionary();
				}
			}
			else if (lByte=='(')
			{
				lReturnValue = advanceString();
			}
			else if (lByte=='<')
			{
				lReturnValue = advanceHexString();
			}
			else if (lByte=='[')
			{
				lReturnValue = advanceArray();
			}
			else if (lByte=='t' || lByte=='f')
			{
				// true
				lReturnValue = advanceBool();
			}
			else if (lByte=='n')
			{
				// null
				lReturnValue = advanceNull();
			}
			else
			{
				lReturnValue = advanceIndirectReference();
				if (!lReturnValue)
				{
					lReturnValue = advanceNumeric();
				}
			}
			return lReturnValue;
			
		}
		// if value is encountered, the value is removed from file
		// file is rewritten
		public void removeValue()
		
		{
			NiRandomAccessMemoryBuffer lMemory = makeModifiable();
			skipWhites();
			int lCursorSave = mCursor;
			if (!advanceValue())
			{
				return ;
			}
			int lLength = mCursor-lCursorSave;
			for (int i = lCursorSave; i + lLength<lMemory.mBufferSize; i++)
			{
				lMemory.mBuffer[i] = lMemory.mBuffer[i+lLength];
			}
			// memo: to free the rest of the space use realloc()
			lMemory.mBufferSize -= lLength;
			mCursor = lCursorSave;
		}
		// remove bytes in file 
		public void removeBytes(int pNumBytesToRemove)
		
		{
			NiRandomAccessMemoryBuffer lMemory = makeModifiable();
			int lCursorSave = mCursor;
			int lLength = pNumBytesToRemove;
			for (int i = lCursorSave; i + lLength < lMemory.mBufferSize; i++)
			{
				lMemory.mBuffer[i] = lMemory.mBuffer[i + lLength];
			}
			// memo: to free the rest of the space use realloc()
			lMemory.mBufferSize -= lLength;
			mCursor = lCursorSave;
		}
		public PDFObjectType getType()
		
		{
			PDFNavigator lStart = new PDFNavigator();
			lStart.initWithNavigator(this);
			lStart.skipWhites();
			if (lStart.mFile.get(lStart.mCursor)=='/')
			{
				return PDFObjectType.ePDFName;
			}
			if (lStart.mFile.get(lStart.mCursor)=='<'&&lStart.mFile.get(lStart.mCursor+1)=='<')
			{
				bool lMatch = lStart.advanceStream();
				if (!lMatch)
				{
					return PDFObjectType.ePDFDictionary;
				}
				else
				{
					return PDFObjectType.ePDFStream;
				}
				
			}
			if (lStart.mFile.get(lStart.mCursor)=='(')
			{
				return PDFObjectType.ePDFString;
			}
			if (lStart.mFile.get(lStart.mCursor)=='<')
			{
				return PDFObjectType.ePDFString;
			}
			if (lStart.mFile.get(lStart.mCursor)=='[')
			{
				return PDFObjectType.ePDFArray;
			}
			if (lStart.mFile.get(lStart.mCursor)=='t'||lStart.mFile.get(lStart.mCursor)=='f')
			{
				return PDFObjectType.ePDFBool;
			}
			if (lStart.mFile.get(lStart.mCursor)=='n')
			{
				return PDFObjectType.ePDFNull;
			}
			
			bool lHandled = lStart.advanceIndirectReference();
			if (!lHandled)
			{
				return PDFObjectType.ePDFNumeric;
			}
			else
			{
				return PDFObjectType.ePDFIndirectReference;
			}
		}
		// method initializes an indirect object. The file cursor
		// has to be positioned at the "obj" keyword. The
		// method will insert the necessarily parts, depending on the
		// type. The method does NOT return the cursor to earlier position
		public void initializeObject(PDFObjectType pType)
		
		{
			PDFNavigator lStart = new PDFNavigator();
			lStart.initWithNavigator(this);
			lStart.advanceObjHeader();
			lStart.skipWhites();
			if (pType==PDFObjectType.ePDFDictionary)
			{
				lStart.insert("<<\n>>\n");
			}
			else if (pType==PDFObjectType.ePDFArray)
			{
				lStart.insert("[]\n");
			}
			else
			{
				throw new System.Exception("ERR_OBJECT_TO_INITIALIZE_UNKNOWN");
			}
		}
	}
}
