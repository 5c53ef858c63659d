/*
 * Provides a movable cursor over a parsed XML document's token table, used both to read and to
 * edit the tree. The position is kept as an invariant ID and turned into a linear token index
 * through the table on every call, so a held position follows its token when tokens before it are
 * inserted or removed. Reads go through table entries and the document buffer. Edits append the
 * new text to the document with addString, then insert, relocate, clear or remove tokens, and for
 * parsed tokens also blank the matching span of the buffer. Being a struct, plain assignment
 * copies the cursor, which the subtree methods use to walk a temporary copy while leaving the
 * caller in place.
 */
using System;
using System.Text;

using NCommon;

namespace RalleRio
{
	internal struct XMLNavigator
	{
		private XMLDoc				mDoc;
		/// <summary>
		/// Taken once from the document's current version when the navigator is built.
		/// </summary>
		private VTDTable			mVTDTable;
		/// <summary>
		/// Identity of the current token, not its position; getIndex resolves it each time it is
		/// needed.
		/// </summary>
		private uint				mInvariantID;

		/// <summary>
		/// Set to true by a failed toSibling, toChild or toNextChildWithName. No method here sets
		/// it back to false, and the copy constructor carries it over.
		/// </summary>
		private bool				lTheEnd;

		public XMLNavigator( XMLDoc pDoc )
		{
			mDoc			= pDoc;
			mVTDTable		= pDoc.mCurrentVersion.mVTDTable; 
			// The cursor starts on the root marker token, found by scanning the table from index
			// 0.
			mInvariantID	= mVTDTable.getInvariantIDForIndex(mVTDTable.find(0, TokenType.TOKEN_ROOT_MARKER));
			lTheEnd			= false;
		}

		public XMLNavigator( XMLNavigator pNav )
		{
			mDoc			= pNav.mDoc;
			mVTDTable		= pNav.mVTDTable;
			mInvariantID	= pNav.mInvariantID;
			lTheEnd			= pNav.lTheEnd;
		}

		public XMLDoc getXMLDoc()
		{
			return mDoc;
		}

		public uint getCurrentID()
		{
			return mInvariantID;
		}

		public void setCurrentID( uint pID )
		{
			mInvariantID = pID;
		}

		/// <summary>
		/// Reports the parsed offset and length, not the current ones that stringCompare and the
		/// edit methods read.
		/// </summary>
		public void getNodeInfo( out uint lPos, out uint lLen )
		{
			lPos = current().mParsedOffset;
			lLen = current().mParsedLength;
		}
		
		//this method takes an invariant ID and returns a linear index
		public uint getIndex()
		{
			return mVTDTable.getIndexForInvariantID( mInvariantID );
		}

		public EntryType current()
		{
			return mVTDTable.getEntry(getIndex());
		}

		public bool end()
		{
			return lTheEnd;
		}

		public uint npos()
		{
			return mVTDTable.npos();
		}

		/// <summary>
		/// pID is used as a linear index here. A length mismatch rejects the key without touching
		/// the buffer; otherwise the key is compared against the token's bytes at its current
		/// offset, and a result of 0 means equal.
		/// </summary>
		public bool stringCompare( uint pID, string pKey )
		{
			EntryType lToken = mVTDTable.getEntry(pID);
			if( lToken.mCurrentLength != pKey.Length )
			{
				return false;
			}
			NStringAdapter lStr = new NStringAdapter();
			lStr.initWithString(pKey);
			return lStr.compareWithBuffer( mDoc.getBuffer(), lToken.mCurrentOffset, lToken.mCurrentLength ) == 0;
		}
		/// <summary>
		/// Matches by vocabulary number. The token's text is looked up in XMLString.gVocabulary and
		/// its position is written to mMisc1, where 0 means no lookup yet. Because i is incremented
		/// before each comparison, entry 0 is never matched, so 0 cannot clash with a real result.
		/// Example: text equal to gVocabulary[3] steps i through 1, 2, 3, stores 3, and the call
		/// returns pKey == 3.
		/// </summary>
		public bool stringCompare( uint pID, uint pKey )
		{
			EntryType lToken = mVTDTable.getEntry(pID);
			if( lToken.mMisc1 == 0 )
			{
				// The token bytes are decoded as UTF-8 so they can be compared with the vocabulary
				// strings.
				string lStr = System.Text.Encoding.UTF8.GetString( mDoc.getBuffer(), (int)lToken.mCurrentOffset, (int)lToken.mCurrentLength );
				uint i = 0;
				while( XMLString.gVocabulary[i] != "" )
				{
					i++;
					if( XMLString.gVocabulary[i] == lStr )
						break;
				}
				// The scan stopped on the empty entry that ends the vocabulary, so the text has no
				// number.
				if( XMLString.gVocabulary[i] == "" )
					return false;
				lToken.mMisc1 = i;
			}
			
			return pKey == lToken.mMisc1;
		}
		
		public XMLString getName()
		{
			return new XMLString( mDoc, getIndex() );
		}

		public XMLString getCharacterData()
		{
			// npos means the element has no character data; hasCharacterData performs the same
			// test without throwing.
			uint lIndex = mVTDTable.getCharacterData( getIndex() );
			if( lIndex == mVTDTable.npos() )
				throw new System.Exception("ERR_NAV_NO_CHARACTER_DATA");
			return new XMLString( mDoc, lIndex );
		}

		public bool hasCharacterData()
		{
			uint lIndex = mVTDTable.getCharacterData( getIndex() );
			if( lIndex == mVTDTable.npos() )
				return false;
			return true;
		}

		/// <summary>
		/// Walks the attribute names that follow the current element until getNextAttributeName
		/// returns npos. The value must be the token right after its name. Example: element at 10,
		/// name at 11, value at 12 returns 12; a name with no value token after it returns npos.
		/// </summary>
		public uint getAttributeValueIndex( string pKey )
		{
			uint lIndex;
			for( lIndex = mVTDTable.getNextAttributeName( getIndex() ); lIndex != mVTDTable.npos(); lIndex = mVTDTable.getNextAttributeName( lIndex ) )
			{
				 
				if( stringCompare( lIndex, pKey ) )
				{
					// Keeps the lookahead from reading past the last token.
					if( lIndex + 1 < mVTDTable.npos() )
					{
						if( mVTDTable.getEntry( lIndex + 1 ).mType == (int) TokenType.TOKEN_ATTR_VAL )
						{
							return lIndex + 1;
						}
						else
						{
							return mVTDTable.npos();
						}
					}
					else
					{		
						return mVTDTable.npos(); //this should never occur, and be assured of errors if it does
					}
				}
			}
			return mVTDTable.npos();

		}

		/// <summary>
		/// pKey is a linear index of an element or attribute name; the result is the next name's
		/// index or npos.
		/// </summary>
		public uint getNextAttribute( uint pKey )
		{
			uint lIndex = mVTDTable.getNextAttributeName( pKey );
			return lIndex;
		}

		/// <summary>
		/// Same walk as the string overload, but names are matched by vocabulary number through the
		/// cached stringCompare.
		/// </summary>
		public uint getAttributeValueIndex( uint pKey )
		{
			uint lIndex;
			for( lIndex = mVTDTable.getNextAttributeName( getIndex() ); lIndex != mVTDTable.npos(); lIndex = mVTDTable.getNextAttributeName( lIndex ) )
			{
				 
				if( stringCompare( lIndex, pKey ) )
				{
					if( lIndex + 1 < mVTDTable.npos() )
					{
						if( mVTDTable.getEntry( lIndex + 1 ).mType == (int) TokenType.TOKEN_ATTR_VAL )
						{
							return lIndex + 1;
						}
						else
						{
							return mVTDTable.npos();
						}
					}
					else
					{		
						return mVTDTable.npos(); //this should never occur, and be assured of errors if it does
					}
				}
			}
			return mVTDTable.npos();

		}
		
		/// <summary>
		/// Converts the found index to an invariant ID, so the caller can keep hold of the value
		/// across later edits.
		/// </summary>
		public uint getAttributeValueID( string pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				throw new System.Exception("ERR_PARSE");
			
			return mVTDTable.getInvariantIDForIndex( lIndex );
		}

		public XMLString getAttributeValue( string pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				throw new System.Exception("ERR_NAV_ATTRIBUTE_NOT_FOUND");
			
			return new XMLString( mDoc, lIndex );
		}

		public XMLString getAttributeValue( uint pKey )
		{
			uint lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				throw new System.Exception("ERR_NAV_ATTRIBUTE_NOT_FOUND");
			
			return new XMLString( mDoc, lIndex );
		}

		public double getAttributeValueAsDouble( string pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				throw new System.Exception("ERR_NAV_ATTRIBUTE_NOT_FOUND");
			
			// The value text is parsed through XMLString.asFloat.
			return new XMLString( mDoc, lIndex ).asFloat();
		}

		public bool hasAttributeValue( string pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				return false;
			return true;
		}
		
		public bool hasAttributeValue( uint pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				return false;
			return true;
		}

		/// <summary>
		/// Depends on the name token sitting directly before the value, as getAttributeValueIndex
		/// guarantees.
		/// </summary>
		public bool removeAttribute( string pKey )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				return false;
			
			EntryType lAttrName	= mVTDTable.getEntry( lIndex - 1 );
			EntryType lAttrVal	= mVTDTable.getEntry( lIndex );

			// Parsed text is blanked from the name's offset through the last byte of the value.
			// Example: name at 20 and value parsed at 26 with length 5 gives lULen 31 and lLen 12,
			// clearing bytes 20 to 31.
			if( lAttrName.mParsed != 0 )
			{
				uint lPos = lAttrName.mCurrentOffset;
				uint lULen = lAttrVal.mParsedOffset + lAttrVal.mParsedLength;
				uint lLen = lULen - lPos + 1;
				mDoc.clearBuffer( lPos, lLen );
			}



			// Both tokens are cleared from the table, starting at the name.
			mVTDTable.clearToken( lIndex - 1, 2 );
			return true;
		}

		/// <summary>
		/// Only changes an existing attribute and returns false if the key is absent. The old bytes
		/// are not overwritten; the new text is appended to the document and the value token is
		/// pointed at it, with its length given in UTF-8 bytes.
		/// </summary>
		public bool setAttributeValueString	( string pKey, string pValue, bool pEncodeEntities = true )
		{
			uint lIndex;
			lIndex = getAttributeValueIndex( pKey );
			if( lIndex == mVTDTable.npos() )
				return false;
			uint lNew;

			if( pEncodeEntities )
			{
				string lEncoded = "";
				XMLString.encodeEntities( pValue, (uint)pValue.Length, out lEncoded );
				lNew = mDoc.addString( lEncoded );
				mVTDTable.relocateToken(lIndex, lNew, (uint)Encoding.UTF8.GetByteCount(lEncoded) );
			}
			else
			{
				lNew = mDoc.addString( pValue );
				mVTDTable.relocateToken(lIndex, lNew, (uint)Encoding.UTF8.GetByteCount(pValue) ); 
			}


			return true;
		}
		/// <summary>
		/// Unlike the string and double overloads, the int and uint overloads have no default for
		/// pEncodeEntities. The double overload formats with ToString(), which uses the current
		/// culture.
		/// </summary>
		public bool setAttributeValueString	( string pName, uint		pValue, bool pEncodeEntities  )
		{
			return setAttributeValueString( pName, pValue.ToString(), pEncodeEntities );
		}		
		public bool setAttributeValueString	( string pName, int			pValue, bool pEncodeEntities  )
		{
			return setAttributeValueString( pName, pValue.ToString(), pEncodeEntities );
		}		
		public bool setAttributeValueString	( string pName, double		pValue, bool pEncodeEntities = true )
		{
			return setAttributeValueString( pName, pValue.ToString(), pEncodeEntities );
		}

		public bool addAttribute( string pName, string pValue, bool pEncodeEntities = true )
		{
			// The prefix is stored as the index of the first colon. For example, "xml:lang" gives
			// 3, and a name with no colon gives 0.
			byte lPrefix = 0;
			int lColOffset = pName.IndexOf(":");
			if( lColOffset != -1 )
			{
				lPrefix = (byte)lColOffset;
			}

			//add the attribute tag after the offset of the current node.  If the node has been parsed,
			//go after the element name tag, otherwise try and take an educated guess about where it goes, just
			//after the end of the element tag name (relative to the document).
			EntryType lElement		= mVTDTable.getEntry(getIndex());
			uint lElementIndex		= getIndex();
			uint lOffset			= 0;
			if( lElement.mParsed != 0 )
			{
				// Scans from the end of the element name to the first '>', ' ' or '/'. An unparsed
				// element keeps offset 0.
				lOffset = lElement.mCurrentOffset + lElement.mCurrentLength;
				while( mDoc.getBuffer()[lOffset] !=  '>' && mDoc.getBuffer()[lOffset] != ' ' && mDoc.getBuffer()[lOffset] != '/')
					lOffset++;
			}

			uint lNewValOff;
			if( pEncodeEntities )
			{
				string lEncoded = "";
				XMLString.encodeEntities( pValue, (uint)pValue.Length, out lEncoded );
				lNewValOff = mDoc.addString(lEncoded);
				// The value is inserted right after the element first. The name is then inserted
				// at the same place, which pushes the value back by one and leaves element, name,
				// value in that order, which is the adjacency the lookups rely on. Each new
				// attribute therefore becomes the element's first.
				mVTDTable.insertTokenAfter(lElementIndex, TokenType.TOKEN_ATTR_VAL, lOffset, lElement.mNestingDepth, lNewValOff, (uint)Encoding.UTF8.GetByteCount(lEncoded), 0);
			}

			else
			{
				lNewValOff =  mDoc.addString(pValue);
				mVTDTable.insertTokenAfter(lElementIndex, TokenType.TOKEN_ATTR_VAL, lOffset, lElement.mNestingDepth, lNewValOff, (uint)Encoding.UTF8.GetByteCount(pValue), 0);
			}

		

			uint lStringOffset = mDoc.addString(pName);
			mVTDTable.insertTokenAfter( lElementIndex, TokenType.TOKEN_ATTR_NAME, lOffset, lElement.mNestingDepth, lStringOffset, (uint)Encoding.UTF8.GetByteCount(pName), lPrefix );
			

			return true;
		}

		/// <summary>
		/// This overload writes the number without entity encoding.
		/// </summary>
		public bool addAttribute( string pName, uint pValue )
		{
			return addAttribute( pName, pValue.ToString(), false );
		}
		//encode entities version
		public bool addAttribute( string pName, uint pValue, bool pEncodeEntities )
		{
			return addAttribute( pName, pValue.ToString(), pEncodeEntities );
		}
		public bool addAttribute( string pName, int pValue, bool pEncodeEntities )
		{
			return addAttribute( pName, pValue.ToString(), pEncodeEntities );
		}

		public bool addAttribute( string pName, double pValue, bool pEncodeEntities = true )
		{
			return addAttribute( pName, pValue.ToString(), pEncodeEntities );
		}
	

		public bool addChild( string pStr )
		{
			return addChild( pStr, false, false );
		}

		public bool addChild( string pStr, bool pGoToChild )
		{

			return addChild( pStr, pGoToChild, false );
		}

		/// <summary>
		/// mRaw selects a text token instead of a starting tag. Apart from the index check, the
		/// method always returns true.
		/// </summary>
		public bool addChild( string pStr, bool pGoToChild, bool mRaw )
		{
			// An ID that resolves to npos or beyond is not a valid position.
			if( getIndex() >= mVTDTable.npos() )
				return false;

			TokenType lType = TokenType.TOKEN_STARTING_TAG;
			if( mRaw )
				lType = TokenType.TOKEN_TEXT;

			uint lNewChildID = 0;
			byte lPrefix = 0;
			int lColOffset = pStr.IndexOf(":");
			if( lColOffset != -1 )
			{
				lPrefix = (byte)lColOffset;
			}

			if( !mVTDTable.isRoot(getIndex()) )
			{
				EntryType lTmpElement = mVTDTable.getEntry(getIndex());
				uint lStartTag;
				// The new token goes directly before the element's closing tag, so it becomes the
				// last child. It is one level deeper, and its buffer position comes from
				// lStartTag.
				uint lIndex = mVTDTable.findMatchingClosingTag( mDoc, getIndex(), true, out lStartTag );
				uint lStr = mDoc.addString( pStr );
				lNewChildID = mVTDTable.insertTokenAfter( lIndex - 1, lType, lStartTag, (byte)(lTmpElement.mNestingDepth + 1), lStr, (uint)Encoding.UTF8.GetByteCount(pStr), lPrefix );
				if( pGoToChild )
					mInvariantID = mVTDTable.getInvariantIDForIndex( lNewChildID );
			}
			else
			{
				uint lStr = mDoc.addString( pStr );
				// Under the root, the token is created at depth 1 at the start of the root. The
				// cursor then moves to the index just before the one createToken returns, unlike
				// the other branch.
				lNewChildID = mVTDTable.createToken( lType, 1, mVTDTable.getStartOfRoot(), lPrefix, lStr, (uint)Encoding.UTF8.GetByteCount(pStr) );
				if( pGoToChild )
					mInvariantID = mVTDTable.getInvariantIDForIndex( lNewChildID-1 );
			}

			return true;
		}

		/// <summary>
		/// Copies pNav's subtree as a new last child of the current element, recursing into each
		/// child. The current navigator stays where it is; only the copy lTemp moves onto the new
		/// element. Attribute values are decoded and then encoded again. Because addAttribute puts
		/// each new attribute first, copied attributes come out in reverse order.
		/// </summary>
		public bool insertAsChild( XMLNavigator pNav )
		{
			if( pNav.end() == true )
			{
				return false;
			}


			// The check is turned off on pNav's table while copying and set to true, not to its
			// earlier value, at the end.
			pNav.mVTDTable.mCheckSemaphore = false;

			//we have to preserve our pos
			XMLNavigator lTemp = this;
			lTemp.addChild( pNav.getName().getDecoded(), true, false );

			for( uint lIndex =	pNav.mVTDTable.getNextAttributeName( pNav.getIndex() );
							 lIndex != pNav.mVTDTable.npos();
							 lIndex =  pNav.mVTDTable.getNextAttributeName( lIndex ) )
			{
				XMLString lName = new XMLString( pNav.mDoc, lIndex );
				string lNameString = lName.getDecoded();
				string lValString = pNav.getAttributeValue(lNameString).getDecoded();

				lTemp.addAttribute( lNameString, lValString, true );
			}
			
			if( pNav.hasCharacterData() )
			{
				// Character data is copied in its raw, still encoded form, so it is not encoded a
				// second time.
				lTemp.setCharacterData( pNav.getCharacterData().getRaw(), false );
			}

			// The child count is read once. Each child is reached from a fresh copy of pNav by
			// position, so pNav itself never moves.
			for( uint lIndex = pNav.getNumberOfChilds(), lNow = 0; lNow < lIndex; lNow++ )
			{
				XMLNavigator lChildNav = pNav;
				lChildNav.toChild(lNow);
				lTemp.insertAsChild( lChildNav );
			}

			pNav.mVTDTable.mCheckSemaphore = true;

			return true;
		}

		/// <summary>
		/// A position at or past the child count appends the new child. Otherwise this navigator
		/// moves onto that child, even when pGoToChild is false, and the new element is inserted
		/// before it. Example: with 3 children, position 5 appends and position 1 inserts before
		/// child 1.
		/// </summary>
		public bool insertChild( string pStr, uint pPosition, bool pGoToChild )
		{
			if( pPosition >= getNumberOfChilds() )
			{
				return addChild( pStr, pGoToChild, false );
			}
			toChild(pPosition);
			return insertSibling( pStr, pGoToChild );
		}

		public bool insertChild( string pStr, uint pPosition )
		{
			return insertChild( pStr, pPosition, false );
		}
		
		/// <summary>
		/// The child is copied to the end first and then deleted through lTemp. Because lTemp holds
		/// an invariant ID, it still finds the original child after the insertion.
		/// </summary>
		public bool moveChildToBottom( uint lChild )
		{
			XMLNavigator lTemp = this;
			if( lTemp.toChild( lChild ) == false )
			{
				return false;
			}

			if( insertAsChild( lTemp ) == false )
			{
				return false;
			}

			return lTemp.deleteCurrent( false );
		}

		public bool insertSibling( string pStr, bool pGoToSibling )
		{
			if( getIndex() >= mVTDTable.npos() )
				return false;
			
			// The root has no siblings, so the new element becomes a child instead.
			if( mVTDTable.isRoot(getIndex()) )
			{
				return addChild(pStr, pGoToSibling, false);
			}

			byte lPrefix = 0;
			int lColOffset = pStr.IndexOf(":");
			if( lColOffset != -1 )
			{
				lPrefix = (byte)lColOffset;
			}


			EntryType lTmpElement = mVTDTable.getEntry( getIndex() );
			uint lOffset = lTmpElement.mParsedOffset;

			// For parsed text, the offset is moved back to the '<' that opens the current element,
			// so the new token's position lies before it.
			if( lTmpElement.mParsed != 0 )
			{
				while( mDoc.getBuffer()[lOffset] != '<' )
					lOffset--;
			}

			uint lStr = mDoc.addString(pStr);

			// Inserting after getIndex()-1 places the new start tag directly before the current
			// element, at the same depth.
			uint lNewSiblingID = mVTDTable.insertTokenAfter( getIndex()-1, TokenType.TOKEN_STARTING_TAG, lOffset, lTmpElement.mNestingDepth, lStr, (uint)Encoding.UTF8.GetByteCount(pStr), lPrefix );
			if( pGoToSibling )
				mInvariantID = mVTDTable.getInvariantIDForIndex( lNewSiblingID );
			return true;
		}

		public bool setCharacterData( string pStr, bool pEncodeEntities )
		{
			if( getIndex() >= mVTDTable.npos() )
				return false;

			EntryType lCurElem = mVTDTable.getEntry(getIndex());

			uint lIndex = mVTDTable.findNextElement( getIndex() );
			EntryType lTmpElement = mVTDTable.getEntry(lIndex);
			// Returns false when the next element token is nested deeper and is not character
			// data.
			if( lTmpElement.mType != (int) TokenType.TOKEN_CHARACTER_DATA && lTmpElement.mNestingDepth > lCurElem.mNestingDepth )
			{
				return false;
			}

			uint lOffset = 0;
			lIndex = mVTDTable.findMatchingClosingTag( mDoc, getIndex(), true, out lOffset );

			uint lStr;

			uint lStrLen;
			if( pEncodeEntities )
			{
				string lEncoded = "";
				XMLString.encodeEntities( pStr, (uint)pStr.Length, out lEncoded );
				lStr = mDoc.addString(lEncoded);
				lStrLen = (uint)Encoding.UTF8.GetByteCount(lEncoded);
			}
			else
			{
				lStr = mDoc.addString(pStr);
				lStrLen = (uint)Encoding.UTF8.GetByteCount(pStr);
			}
			
			// Existing character data just before the closing tag is pointed at the new text;
			// otherwise a new token is inserted there, one level deeper.
			if( mVTDTable.getEntry( lIndex - 1).mType == (int)TokenType.TOKEN_CHARACTER_DATA )
			{
				mVTDTable.relocateToken( lIndex - 1, lStr, lStrLen );
			}
			else
			{
				mVTDTable.insertTokenAfter( lIndex-1, TokenType.TOKEN_CHARACTER_DATA, lOffset, (byte)(lCurElem.mNestingDepth + 1), lStr, lStrLen, 0 );	
			}
			return true;
		}
		

		public bool deleteCurrent( bool lSupressSemaCheck = false )
		{
			EntryType lToken = mVTDTable.getEntry( getIndex() );
			uint lStartIndex	= getIndex();

			uint lOffset = 0;
			// The end of the deletion is the matching closing tag. Without one, it is the token
			// before the next element, or the current token alone when there is no next element.
			uint lEndIndex = mVTDTable.findMatchingClosingTag( mDoc, getIndex(), false, out lOffset );
			if( lEndIndex == mVTDTable.npos() )
			{
				lEndIndex = mVTDTable.findNextElement( getIndex() );
				if( lEndIndex == mVTDTable.npos() )
					lEndIndex = getIndex();
				else
					lEndIndex--;
			}

			EntryType lTmpToken = mVTDTable.getEntry(lEndIndex);

			// Parsed text is blanked from the '<' before the name through the '>' at or after the
			// end token, inclusive.
			if( lToken.mParsed != 0 )
			{
				uint lPos = lToken.mCurrentOffset;

				while( mDoc.getBuffer()[lPos] != '<' )
				{
					lPos--;
				}

				uint lULen = lTmpToken.mParsedOffset + lTmpToken.mParsedLength;
				while( mDoc.getBuffer()[lULen] != '>' )
				{
					lULen++;
				}
				uint lLen = lULen - lPos + 1;
				mDoc.clearBuffer( lPos, lLen );
			}
			


			// Removes every token from start to end inclusive. For example, start 10 and end 14
			// removes 5 tokens.
			mVTDTable.removeToken( lSupressSemaCheck, lStartIndex, lEndIndex - lStartIndex + 1 );
			
			return true;
		}

		public uint getNumberOfChilds()
		{
			return mVTDTable.getNumberOfChilds( getIndex() );
		}

		public bool toSibling()
		{
			// On failure, the end flag is set and the position is left unchanged.
			uint lIndex = mVTDTable.getSibling( getIndex() );
			if( lIndex == mVTDTable.npos() )
			{
				lTheEnd = true;
				return false;
			}
			mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			return true;
		}
		
		public bool toChild( uint pNum )
		{
			uint lIndex = mVTDTable.getChild( getIndex(), pNum );
			if( lIndex == mVTDTable.npos() )
			{
				lTheEnd = true;
				return false;
			}
			mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			return true;
		}
		
		/// <summary>
		/// The cursor moves onto the first child before any name is compared. On failure, it is
		/// left on the last sibling checked, not on the parent.
		/// </summary>
		public bool toChild( string pString, bool pCaseSensitive, bool pIgnorePrefix )
		{
			uint lIndex = mVTDTable.getChild( getIndex(), 0 );
			if( lIndex == mVTDTable.npos() )
			{
				lTheEnd = true;
				return false;
			}
			mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			
			while( getName().compare( pString, pCaseSensitive, pIgnorePrefix ) == false )
			{
				lIndex = mVTDTable.getSibling( lIndex );
				if( lIndex == mVTDTable.npos() )
				{
					lTheEnd = true;
					return false;
				}
				mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			}	
			return true;		
		}

		public bool toChild( string pString )
		{
			// Defaults to a case-sensitive comparison that ignores the prefix.
			return toChild( pString, true, true );
		}

		public bool toParent()
		{
			// Unlike the other moves, a failure here does not set the end flag.
			uint lIndex = mVTDTable.getParent( getIndex() );
			if( lIndex == mVTDTable.npos() )
			{
				return false;
			}
			mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			return true;
		}

		public bool toNextChildWithName( string pString, bool pCaseSensitive, bool pIgnorePrefix )
		{
			uint lIndex = 0;
			do
			{
				// Each step takes the next starting tag anywhere after the current token in the
				// table, not only among the children. On failure, the cursor stays on the last tag
				// it visited.
				lIndex = mVTDTable.find( getIndex() + 1, TokenType.TOKEN_STARTING_TAG );
				if( lIndex == mVTDTable.npos() )
				{
					lTheEnd = true;
					return false;
				}
				mInvariantID = mVTDTable.getInvariantIDForIndex( lIndex );
			}
			while( getName().compare( pString, pCaseSensitive, pIgnorePrefix ) == false );
			
			return true;
		}

		public bool toNextChildWithName( string pString )
		{
			return toNextChildWithName( pString, true, true );
		}

		//Present for debugging
		public void doOut( NOutputStream pOut )
		{
			uint lOffset = 0;
			// The end token is chosen by the same rule as in deleteCurrent.
			uint lEndIndex = mVTDTable.findMatchingClosingTag( mDoc, getIndex(), false, out lOffset );
			if( lEndIndex == mVTDTable.npos() )
			{
				lEndIndex = mVTDTable.findNextElement( getIndex() );
				if( lEndIndex == mVTDTable.npos() )
					lEndIndex = getIndex();
				else
					lEndIndex--;

			}

			//hack to output the entire alloted portion with the close
			uint lStart = getIndex();
			uint lS0 = 0;
			EntryType lStartToken = mVTDTable.getEntry( lStart );
			lS0 = lStartToken.mParsedOffset;
			if( lStartToken.mParsed != 0 )
			{
				while( mDoc.getBuffer()[lS0] != '<' )
				{
					lS0--;
				}
			}
			
			uint lS1 = 0;
			EntryType lEndToken = mVTDTable.getEntry( lEndIndex );
			lS1 = lEndToken.mParsedOffset;
			// The end of the output is found by scanning forward to '>' and is passed one byte
			// past it.
			if( lEndToken.mParsed < mDoc.getLength() )
			{
				while( mDoc.getBuffer()[lS1] != '>' )
				{
					lS1++;
				}
			}
			

			mDoc.doOut( pOut, lStart, lEndIndex, lS0, lS1 + 1 );
		}
	}

}
