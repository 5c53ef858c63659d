#define FOUNDATION_FROM_NIQT
#define CORE_FROM_NIQT

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


////////////////////////////////////////////////////////////
// NIXML
////////////////////////////////////////////////////////////



namespace RalleRio {
	/*! \class XMLParser
	    \brief Transverses through a memory buffer that represents an xml document in order 
	    to populate a VTD structure.	
	*/
	class XMLParser {
		private uint mCursor;
		private uint mDepth;
		private XMLDoc mDoc;
		private VTDTable mVTDTable;
		
		/// <summary> 
		/// Initializer method for XMLParser. cursor and depth counter are set to 0.
		/// </summary>
		public XMLParser(XMLDoc pDoc, VTDTable pVTDTable) {
			mDoc = pDoc;
			mVTDTable = pVTDTable;
			mCursor = 0;
			mDepth = 0;
		}
		
		/// <summary> 
		/// Destructor method for parse. Auto-generated code will take care of everything.
		/// </summary>
		~XMLParser() {
		}
		
		/// <summary>
		/// Registers a token of pFullLength bytes at pOffset. The prefix length is the count of
		/// bytes before the first ':' inside that span, or 0 if there is none. Example: "svg:rect"
		/// at offset 10 with length 8 gives prefix length 3. Depth and prefix length are stored
		/// cast to byte.
		/// </summary>
		public void prefixAndRegisterToken(TokenType pType, uint pNestingDepth, uint pOffset, uint pFullLength) {
			// Length of prefix;
			uint prefixLength = 0;
			// Walk the buffer until end of doc or ':' reached. length will be the length of the prefix.
			for (; (prefixLength < pFullLength && mDoc.getBuffer()[pOffset+prefixLength] != 0x3A); prefixLength++) {}
	
			// If we found a ':', then there is prefix.
			if (prefixLength < pFullLength) {
				// Register token and prefix
				mVTDTable.registerToken(TokenNodeSize.FULL, pType, (byte)pNestingDepth, pOffset, (byte)prefixLength, pFullLength);
			}
			else {
				// Otherwise there is no prefix
				mVTDTable.registerToken(TokenNodeSize.FULL, pType, (byte)pNestingDepth, pOffset, 0, pFullLength);
			}
		}
		
		/// <summary> 
		/// Return the character at the global cursor. Member method for the XMLParser class.
		/// </summary>
		public byte current() {
			// Throws ERR_PARSE at the end of the buffer, so every scanning loop built on current()
			// ends either on its terminator or with this exception.
			if (eof()) {
				throw new Exception("ERR_PARSE");
			}
			else {
				return mDoc.getBuffer()[mCursor];
			}
		}
		
		/// <summary> 
		/// Looks ahead at characters at cursor location in document and compares them to strings.
		/// Return TRUE if the match was successful. Member method for the XMLParser class.
		/// </summary>
		public Boolean peek(string pString, Boolean pMatchCase) {
			// Never moves the cursor. A pattern that runs past the end of the buffer does not
			// match, and an empty pattern always matches.
			int stringSize = pString.Length;
			
			if (pMatchCase == true) {
				for (int i = 0; i < stringSize; i++) {
					if (mCursor + i < mDoc.getLength()) {
						if (pString[i] != mDoc.getBuffer()[mCursor + i]) {
							return false;
						}
					}
					else {
						return false;
					}
				}
			}
			else {
				for (int i = 0; i < stringSize; i++) {
					if (mCursor + i < mDoc.getLength()) {
						// Each buffer byte is compared as a char of the same value, so case
						// folding only applies to single-byte characters.
						if (Char.ToUpper(pString[i]) != Char.ToUpper((char)mDoc.getBuffer()[mCursor + i])) {
							return false;
						}
					}
					else {
						return false;
					}
				}
			}

			return true;
		}
		
		/// <summary> 
		/// Check for the end of the document. 
		/// Return if cursor is located at a location greater than the mLength. Member method for the XMLParser class.
		/// </summary>
		public Boolean eof() {
			// inc(n) can move the cursor past the length, and that still counts as end of
			// document.
			return (mCursor >= mDoc.getLength()) ? true : false;
		}
		
		/// <summary> 
		/// Increment cursor position. Member method for the XMLParser class.
		/// </summary>
		public void inc() {
			mCursor += 1;
		}
		
		/// <summary> 
		/// Increment cursor position by non-1 amount. Member method for the XMLParser class.
		/// </summary>
		public void inc(uint pCount) {
			mCursor += pCount;
		}
		
		/// <summary> 
		/// Eat white characters. Member method for the XMLParser class.
		/// </summary>	
		public void eatWhite() {
			// Stops at the first byte other than space, tab, LF or CR, or at the end of the
			// buffer, so it never throws.
			while (!eof() && !(current() != 0x20 && current() != 0x09 && current() != 0x0A && current() != 0x0D)) {
				inc();
			}
		}
		
		/// <summary> 
		/// Scan document and register tokens in VTDTable. Member method for the XMLParser class.
		/// </summary>
		public void parse() {
			// Depth starts at 1 before the prolog, so declaration tokens and the root element's
			// tags are both registered at depth 1.
			mDepth = 1;
			readProlog();
			// Marks the offset where readTree starts: after the declaration when one is present,
			// otherwise after the skipped three-byte marker, or 0.
			mVTDTable.setStartOfRoot(mCursor);
			readTree();
		}
		
		/// <summary> 
		/// Used in a recursive loop. What you call when you are at the root node and you want to readTree. Parses the tree.
		/// Member method for the XMLParser class.
		/// </summary>
		public void readTree() {
			// Ends only at the end of the buffer. Nesting is tracked by mDepth, not by recursion.
			for (;;) {
				//eat extra whitespace in the content
				eatWhite();
				if (eof()) {
					return;
				}

				// Bytes before the next '<' are skipped without a token. Character data is only
				// registered right after a starting tag.
				if (current() != 0x3C) {
					//scan for new tag marker '<'
					while (current() != 0x3C) {
						inc();
						if (eof()) {
							return;
						}
					}
				}
					
				//scan for type of tag
				uint startLeftCaret =  mCursor;
				// Look past '<' and any whitespace to classify the tag, then rewind to the '<',
				// because every read method below expects the cursor on it.
				inc();
				eatWhite();
				byte c = current();
				mCursor = startLeftCaret;
				
				switch (c) {
				// Depth drops before the ending tag is registered, so a closing tag gets the same
				// depth as its opening tag: "<a>" registers at 1 and raises depth to 2, then
				// "</a>" lowers it to 1 and registers at 1.
				case 0x2F: //ending tag '/'
					{
						//decrement depth counter when leaving nested node
						mDepth -= 1; 
						readEndingTag(); 
					} 
					break;
					
				case 0x21: //with '!' - can signify doctype, cdata, or comment
					{
						// Skip "<!" and classify by the byte right after it: '-' is a comment, '['
						// is CDATA, 'D' is a doctype, and anything else is ERR_PARSE.
						inc();
						inc();
						uint keyword = current();
						// Rewind so that each reader checks its full opening marker itself.
						mCursor = startLeftCaret;
						
						if (keyword == 0x2D) { 
							readComment ();
						} else if (keyword == 0x5B) { 
							readCData(); 
						} else if (keyword == 0x44) {
							readDocType(); 
						}
						else {
							throw new Exception("ERR_PARSE");
						} 
						break;
					}
				case 0x3F: //with '?' - signifies processing instructions
					readPI(); 
					break;
					
				//tag
				default: 
					// Only a starting tag that is not self-closed raises the depth, so "<br/>"
					// leaves mDepth unchanged.
					if (readStartingTag()) {
						mDepth += 1;

						// The character data token starts right after '>' (leading whitespace
						// included) and runs up to the next '<', at the depth one deeper than the
						// element's tag. Example: "<a> hi<" with '>' at offset 2 gives start 3,
						// length 3. Content made only of whitespace registers nothing, because
						// eatWhite already lands on '<'.
						uint startContent = mCursor;
						eatWhite();
						if (current() != 0x3C) {
							//scan for new tag marker '<'
							while (current() != 0x3C) {
								inc();
							}
							mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_CHARACTER_DATA, (byte)mDepth, startContent, 0, mCursor - startContent);		
						}
					}

					break;
				}
			}
		}
		
		/// <summary> 
		/// Used to parse starting tags.
		/// Return true to keep reading the element's content, false if the tag was selfclosed.
		/// Member method for the XMLParser class.
		/// </summary>
		public Boolean readStartingTag() {
			if (current() != 0x3C) {
				throw new Exception("ERR_PARSE");
			}
			
			inc();
			//STARTING_TAG TOKEN
			uint s1 = mCursor;
			// The name ends at '>', whitespace or '/', so "<a/>" registers the name "a".
			while (current() != 0x3E && current() != 0x20 && current() != 0x09 && current() != 0x0A && current() != 0x0D && current() != 0x2F) {
				inc();
			}
			prefixAndRegisterToken(TokenType.TOKEN_STARTING_TAG, mDepth, s1, mCursor - s1);

			// Each readAttribute call consumes one name="value" pair plus trailing whitespace. The
			// loop ends on '>' or on the '/' of a self-closed tag.
			eatWhite();
			
			//SCAN ATTRIBUTES
			while (current() != 0x3E && current() != 0x2F) {
				//they are divided with blanks or special characters. readAttributes will do the work of registering them.
				readAttribute();
				eatWhite();
			}
			
			// After '/', only whitespace may come before '>'. Anything else is ERR_PARSE.
			if (current() == 0x2F) {
				//SELFCLOSED TAG
				
				//increment past the selfclosed tag
				inc();
				
				//eat whitespace
				eatWhite();
				
				//if we dont find the close marker, there is a parse error, otherwise push cursor
				if (current() != 0x3E) {
					throw new Exception("ERR_PARSE");
				}
				else {
					inc();
				}					
				return false;
			}
			else {
				inc();
			}
			//"increment past right caret."
			return true;
		}
		
		/// <summary> 
		/// Used to parse ending tags.
		/// Member method for the XMLParser class.
		/// </summary>
		public void readEndingTag() {
			// Whitespace is accepted between '<' and '/', matching the lookahead readTree used to
			// pick this branch.
			if (current() != 0x3C) {
				throw new Exception("ERR_PARSE"); 
			}
			inc();
			eatWhite();
			
			if (current() != 0x2F) {
				throw new Exception("ERR_PARSE");
			}
			inc();
			
			//ENDING TAG TOKEN
			uint s1 = mCursor;
			// The ending-tag name stops at '>' or whitespace and the '>' is left unconsumed, so
			// the next readTree pass steps over it as a non-'<' byte without registering anything.
			while (current() != 0x3E && current() != 0x20 && current() != 0x09 && current() != 0x0A && current() != 0x0D) {
				inc();
			}
			prefixAndRegisterToken(TokenType.TOKEN_ENDING_TAG, mDepth, s1, mCursor - s1);

		}
		
		/// <summary> 
		/// Used to parse attributes within a starting tag.
		/// Note that calling This assumes that defaults and inlined schema attributes are 
		/// not available for an XML document.
		/// Member method for the XMLParser class.
		/// </summary>
		public void readAttribute() {
			// Callers leave the cursor on a non-whitespace byte, so startOfNS is the first byte of
			// the name.
			uint startOfNS = mCursor;
			//filter prepended namespace attributes.
			Boolean isPrependedNSDeclaration = false;
			// Only a lowercase "xmlns:" with its colon becomes TOKEN_ATTR_NS. A bare xmlns="..."
			// is registered as an ordinary attribute name.
			if (peek("xmlns:", true) == true) {
				isPrependedNSDeclaration = true;
			}
			eatWhite();

			//ATTRIBUTE NAME TOKEN
			while (current() != 0x20 && current() != 0x09 && current() != 0x0A && current() != 0x0D && current() != 0x3D) {
				inc();
			}
			uint endOfAttr = mCursor;
			// Bytes between the end of the name and '=' are skipped and are not part of the name
			// token.
			while (current() != 0x3D) {
				inc();
			}
			if (isPrependedNSDeclaration == true) {
				prefixAndRegisterToken(TokenType.TOKEN_ATTR_NS, mDepth, startOfNS, endOfAttr - startOfNS);
			} else {
				prefixAndRegisterToken(TokenType.TOKEN_ATTR_NAME, mDepth, startOfNS, endOfAttr - startOfNS);
			}
			
			// Step past '=' and skip to the opening quote. The value ends at the next byte equal
			// to that same quote, so an apostrophe inside double quotes stays in the value.
			inc();
			eatWhite();
			
			// advance till a quote
			while (current() != 0x22 && current() != 0x27) { 
				inc();
			}
			
			uint quote = current();
			inc();
			startOfNS = mCursor;
			
			//ATTRIBUTE VALUE TOKEN
			while (current() != quote) {
				inc();
			}
			// The value token excludes both quotes. An empty value "" gives length 0.
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_ATTR_VAL, (byte)mDepth, startOfNS, 0, mCursor - startOfNS);
			
			inc();
			eatWhite();
		}
		
		/// <summary> 
		/// Used to parse comments. Starting strings are '<!--' and ending '-->'
		/// Member method for the XMLParser class.
		/// </summary>
		public void readComment() {
				if (peek("<!--", true) == false) {
					throw new Exception("ERR_PARSE");
				}
				inc(4);

				// Register data token.
				uint startOfDocType = mCursor;
				// The first '-' directly followed by '>' ends the scan, so that pair must be the
				// tail of "-->", or the check below throws ERR_PARSE.
				while (true) {
					if (current() != 0x2D) {
						inc();
					}
					else {
						inc();
						if (current() == 0x3E) {
							break;
						}
					}
				}
				// The scan stopped with the cursor on '>', so backing up 2 lands on the first '-'
				// of "-->". Example: "<!--ab-->" at offset 0 gives content start 4, cursor 8, then
				// 6, so the token length is 2.
				mCursor -= 2;
				uint endOfDocType = mCursor;
				if (peek("-->", true) == false) {
					throw new Exception("ERR_PARSE");
				}
				else inc(3);

				mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_COMMENT, (byte)mDepth, startOfDocType, 0, endOfDocType - startOfDocType);
			
		}

		public void readProlog() {
			string UTF8 = "ï»¿";
			// peek compares the marker's character codes byte by byte, so a match means exactly
			// three buffer bytes are skipped.
			if (peek(UTF8, true) == true) {
				inc(3);
			}
			// The declaration is optional. Without it the cursor is left where it is and the tree
			// is read from here.
			if (peek("<?xml", true) == false) {
				return;
			}
			inc(5);
			eatWhite();
			// Declaration attributes are read until the first '?', which must start "?>".
			while (current() != 0x3F) {
				readDecAttribute();
				eatWhite();
			}
			if (peek("?>", true) == false) {
				throw new Exception("ERR_PARSE");
			}
			else {
				inc(2);
			}
		}
		
		/// <summary> 
		/// Used to parse attributes within a starting tag.
		/// Note that calling This assumes that defaults and inlined schema attributes are 
		/// not available for an XML document. (Just encoding really.)
		/// Member method for the XMLParser class.
		/// </summary>
		public void readDecAttribute() {
			//ATTRIBUTE NAME TOKEN
			uint attrStart = mCursor;
			// The declaration attribute name runs up to '=', including any whitespace before it,
			// and gets no prefix split.
			while (current() != 0x3D) {
				inc();
			}
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_DEC_ATTR_NAME, (byte)mDepth, attrStart, 0, mCursor - attrStart);
			
			inc();
			eatWhite();
			
			// advance till a quote
			while (current() != 0x22 && current() != 0x27) { 
				inc();
			}
			
			uint quote = current();
			inc();
			attrStart = mCursor;
			
			//ATTRIBUTE VALUE TOKEN
			while (current() != quote) {
				inc();
			}
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_DEC_ATTR_VAL, (byte)mDepth, attrStart, 0, mCursor - attrStart);
			
			inc();
			eatWhite();
		}

		
		/// <summary> 
		/// Used to doctype values within docs.
		/// Member method for the XMLParser class.
		/// </summary>
		public void readDocType() {
			// The keyword must be uppercase, matching readTree's dispatch on 'D'.
			if (peek("<!DOCTYPE", true) == false) {
				throw new Exception("ERR_PARSE"); 
			}
			inc(9);
			eatWhite();
			// The doctype token is everything after the keyword and its whitespace, up to the
			// first '>'.
			uint startOfDocType = mCursor;

			while (current() != 0x3E) {
				inc();
			}

			uint endOfDocType = mCursor;
			if (current() != 0x3E) {
				throw new Exception("ERR_PARSE");
			}
			inc();
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_DTD_VAL, (byte)mDepth, startOfDocType, 0, endOfDocType - startOfDocType);
		}
		
		
		/// <summary> 
		/// Used to parse cdata. STD namespace. Starting strings are '<![CDATA[' and ending ']]>'
		/// Member method for the XMLParser class.
		/// </summary>
		public void readCData() {
			if (peek("<![CDATA[", true) == false) {
				throw new Exception("ERR_PARSE");
			}
			inc(9);
			// Whitespace at the start of the CDATA section is skipped, so it is not part of the
			// token.
			eatWhite();
			
			// Register character data token.
			uint startOfCData = mCursor;
			// The token ends before the first "]]>"; the terminator itself is excluded.
			while (!eof() && peek ("]]>", true) == false) {
				inc();
			}
			uint endOfCData = mCursor;
			if (peek("]]>", true) == false) {
				throw new Exception("ERR_PARSE");
			}
			else {
				inc(3);
			}
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_CDATA_VAL, (byte)mDepth, startOfCData, 0, endOfCData - startOfCData);
		}


		/// <summary> 
		/// Used to parse processing instructions, with strings '<?' and '?>'
		/// Member method for the XMLParser class.
		/// </summary>
		public void readPI() {
			if (peek("<?", true) == false) {
				throw new Exception("ERR_PARSE");
			}
			inc(2);
			eatWhite();
			
			// Register PI Name token
			uint startOfPI = mCursor;
			// The PI name runs to the first space, tab, LF, CR or "?>". The value starts after the
			// following whitespace and ends before "?>".
			while (current() != 0x20 && current() != 0x09 && current() != 0x0A &&current() != 0x0D && peek("?>", true) == false) {
				inc();
			}
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_PI_NAME, (byte)mDepth, startOfPI, 0, mCursor - startOfPI);
			
			eatWhite();

			// Register PI Val token.
			startOfPI = mCursor;
			while (!eof() && peek("?>", true) == false) {
				inc();
			}
			uint endOfPI = mCursor;
			if (peek("?>", true) == false) {
				throw new Exception("ERR_PARSE");
			}
			else {
				inc(2);
			}
			mVTDTable.registerToken(TokenNodeSize.FULL, TokenType.TOKEN_PI_VAL, (byte)mDepth, startOfPI, 0, endOfPI - startOfPI);
		}
	};
	
	}

namespace RaltaRia
	{
	/* Page Layout Dictionary ===================================================================================*/

	/*! \class NAPPageGroup
	    \brief Wrapper class for working with group dictionaries
	*/
	class NAPPageGroup
	{
		/// <summary>
		/// Every accessor builds a new RaltaRiaDictionary on this navigator, so nothing is kept
		/// between calls.
		/// </summary>
		public RaltaRiaNavigator mNav;
		
		public NAPPageGroup(RaltaRiaNavigator pNav)
		{
			// Keeps its own navigator, set up from pNav.
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPPageGroup()
		{
			// The navigator has no object until initialize is called.
			mNav = new RaltaRiaNavigator();
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getType()
		{
			// Type is treated as required: a missing key throws ERR_PDF_REQUIRED_KEY_NOT_FOUND,
			// while CS and S throw ERR_PDF_OPTIONAL_KEY_NOT_FOUND.
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Type", temp))
			{
				throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
			}
			// An indirect value is resolved into temp and advanceObjHeader runs before it is read,
			// so direct and indirect values are read the same way.
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		/// <summary>
		/// Tests presence only. An indirect value is not resolved here.
		/// </summary>
		public bool hasType()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Type", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeType()
		{
			return true;
		}
		public void setType(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Type", pObject, true);
		}
		public string getDefaultType()
		{
			// The default is given in name form with the leading '/'. setType stores its argument
			// as given.
			return "/Group";
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getCS()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("CS", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasCS()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("CS", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCS()
		{
			return true;
		}
		public void setCS(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("CS", pObject, true);
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getS()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("S", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasS()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("S", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeS()
		{
			return true;
		}
		public void setS(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("S", pObject, true);
		}
		public bool getI()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("I", temp))
			{
				return getDefaultI();
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asBoolean();

		}
		public bool hasI()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("I", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeI()
		{
			return true;
		}
		public void setI(bool pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("I", pObject, true);
		}
		public bool getDefaultI()
		{
			return false;
		}
		public bool getK()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("K", temp))
			{
				return getDefaultK();
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asBoolean();

		}
		public bool hasK()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("K", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeK()
		{
			return true;
		}
		public void setK(bool pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("K", pObject, true);
		}
		public bool getDefaultK()
		{
			return false;
		}
		/// <summary> 
		/// Creator. Initializes page group dictionary. Must specify an optional type if not assuming Transparency.
		/// </summary>
		public void initialize(string pType) 
		{
			// Replaces mNav's object with a new dictionary, then writes pType as its Type entry.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
			setType(pType);
		}
		
	}
	/* Document Information Dictionary==================================================================================*/

	/*! \class NAPInfo
	    \brief Wrapper class for working with info dictionaries
	*/
	class NAPInfo
	{
		public RaltaRiaNavigator mNav;
		public NAPInfo(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPInfo()
		{
			mNav = new RaltaRiaNavigator();
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getTitle()
		{
			// Each string getter of this dictionary throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND when its
			// key is absent. Use the matching has method first.
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Title", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasTitle()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Title", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeTitle()
		{
			return true;
		}
		public void setTitle(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Title", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getAuthor()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Author", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasAuthor()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Author", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeAuthor()
		{
			return true;
		}
		public void setAuthor(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Author", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getSubject()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Subject", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasSubject()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Subject", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeSubject()
		{
			return true;
		}
		public void setSubject(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Subject", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getKeywords()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Keywords", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasKeywords()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Keywords", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeKeywords()
		{
			return true;
		}
		public void setKeywords(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Keywords", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreator()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Creator", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasCreator()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Creator", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCreator()
		{
			return true;
		}
		public void setCreator(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Creator", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getProducer()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Producer", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasProducer()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Producer", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeProducer()
		{
			return true;
		}
		public void setProducer(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Producer", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreationDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("CreationDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasCreationDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("CreationDate", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCreationDate()
		{
			return true;
		}
		public void setCreationDate(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("CreationDate", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getModDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("ModDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasModDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("ModDate", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeModDate()
		{
			return true;
		}
		public void setModDate(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("ModDate", pObject, true);
		}
		/// <summary>
		/// A missing Trapped falls back to "Unknown" instead of throwing. A present value is passed
		/// to NAPTriState as its string form.
		/// </summary>
		public NAPTriState getTrapped()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Trapped", temp))
			{
				return getDefaultTrapped();
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return new NAPTriState(temp.asString());

		}
		public bool hasTrapped()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Trapped", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeTrapped()
		{
			return true;
		}
		public void setTrapped(NAPTriState pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			// Trapped is written as the string form of the tri-state.
			dict.setKey("Trapped", pObject.asString(), true);
		}
		public NAPTriState getDefaultTrapped()
		{
			return new NAPTriState("Unknown");
		}
		/// <summary> 
		/// Creator. Initializes info dictionary.
		/// </summary>
		public void initialize() 
		{
			// Replaces mNav's object with a new, empty dictionary.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}
		
	}


	/* Font Accessor ===================================================================================*/

	///<summary>
	/// Wrapper wrapper for setting fonts within the font dictionary.
	///</summary>
	class NAPFont 
	{
		public RaltaRiaNavigator mNav;
		
		public NAPFont(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPFont()
		{
			mNav = new RaltaRiaNavigator();
		}
		/// <summary>
		/// Get font dictionary mapped to |pKey| in parent font dictionary.
		///</summary>
		public NAPFontDictionary getKey(string pKey)
		{
			// A missing key throws ERR_PDF_KEY_NOT_FOUND. Use hasKey first to test.
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey(pKey, temp))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				RaltaRiaNavigator navResult = new RaltaRiaNavigator();
				// The reference is resolved into a separate navigator, and the returned wrapper is
				// built on it rather than on temp.
				if (!iref.resolve(navResult))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}

				navResult.advanceObjHeader();
				NAPFontDictionary retVal = new NAPFontDictionary(navResult);
				return retVal;
			}
			else
			{
				NAPFontDictionary retVal = new NAPFontDictionary(temp);
				return retVal;
			}
		}
		///<summary>
		/// Check to see if a font dictionary is mapped to |pKey|.
		///</summary>
		public bool hasKey(string pKey)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey(pKey, temp))
			{
				return false;
			}
			else return true;
		}


		///<summary>
		/// Create a key with the value of no other than an new font dictionary.
		///</summary>
		public NAPFontDictionary createKey(string pKey)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			// The new object is created in mNav's table, and its reference always uses generation
			// 0. Example: identifier 12 gives "12 0 R".
			mNav.mTable.createObject(temp);
			string newObjRef = temp.mObjectIdentifier.ToString() + " 0 R";
			dict.createKey(pKey, newObjRef);
			return new NAPFontDictionary(temp);
		}
		///<summary>
		/// Set |pKey| to be the indirect reference of |pObject|.
		///</summary>
		public void setKey(string pKey, NAPFontDictionary pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			// The reference uses the object's own identifier and generation. Example: identifier 7
			// and generation 2 give "7 2 R".
			string temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.setKey(pKey, temp, true);
		}
		///<summary>
		/// Create |pKey| and ssociate it with |pObject|.
		///</summary>
		public void createKey(string pKey, NAPFontDictionary pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			string temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.createKey(pKey, temp);
		}
		///<summary>
		/// Deleting font dictionaries is not supported; always returns false.
		///</summary>
		public bool deleteKey(string pKey)
		{
			return false;
		}
		///<summary>
		/// Creator. Initializes font dictionary.
		///</summary>
		public void initialize() 
		{
			// Replaces mNav's object with a new, empty dictionary; keys are added later with
			// createKey or setKey.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}
	}
}
