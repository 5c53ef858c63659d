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
