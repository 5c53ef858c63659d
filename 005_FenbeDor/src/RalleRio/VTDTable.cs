/*
 * Keeps a growable array of token entries describing an XML document held in a separate buffer,
 * plus a register that maps each token's serial number to its current array index so serials
 * survive insertions and removals. Slot 0 is reserved: allocate zeroes it and starts the cursor at
 * 1, the register's slot 0 holds index 0, and getParent returns 0 for depth-1 elements. Tokens are
 * appended by createToken or registerToken; insertTokenAfter and removeToken shift entries and
 * then adjust the register. Navigation methods walk the array by nesting depth and token type,
 * returning npos (the cursor) when nothing matches, and the doOut overloads write the tokens or
 * the rebuilt document text to a stream. allocate must run after construction or reset before any
 * token is added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using NCommon;


namespace RalleRio {
    class VTDTable 
    {
        /// <summary>
        /// Indexed by serial number; each value is that token's current index in mBuffer. Slot 0
        /// holds 0 so serial 0 maps to index 0, and the count is kept equal to mSerial, the next
        /// serial to hand out.
        /// </summary>
        public List<uint> mInvariantIDRegister = new List<uint>();

        /// MinimumSize of the table
        public static uint kMinimumSize = 256;

        /// serial number
        private uint mSerial;

        /// length of the table
        private uint mLength; 

        /// index of the current last token
        private uint mCursor;

        /// position of the start of the root element
        private uint mStartOfRoot;

        /// the array of entries
        public EntryType[] mBuffer;

        /// the xmlString semaphore
        private uint mXMLStringSemaphore;

        /// check or don't chek XML string semaphore
        public bool mCheckSemaphore;

        /// copy constructor
        public VTDTable(VTDTable pObject)
        {
            // kMinimumSize is static, so this assignment sets the capacity every later allocate
            // uses, for all tables.
            kMinimumSize = 256;
        }


        /// <summary>
        /// Starts with no buffer, so allocate must run before tokens are added; the register gets
        /// its placeholder slot 0, which makes the first serial handed out 1.
        /// </summary>
        public VTDTable()
        {
            mBuffer = null;
            mLength = 0;
            mCursor = 0;
            mStartOfRoot = 0;
            mXMLStringSemaphore = 0;

            mInvariantIDRegister.Clear();
            mInvariantIDRegister.Add(0);

            mSerial = (uint)mInvariantIDRegister.Count;

            mCheckSemaphore = true;
        }


        ~VTDTable()
        {
            reset();
        }


        /// <summary>
        /// Makes pClone a copy of this table's tokens, capacity, cursor, register and serial after
        /// resetting it; the start-of-root position is not copied, so the clone's is 0 from reset.
        /// </summary>
        public void clone(VTDTable pClone)
        {
            pClone.reset();
            pClone.mLength = mLength;
            pClone.mCursor = mCursor;
            // The array is sized to the capacity mLength rather than the token count, matching the
            // capacity copied above.
            pClone.mBuffer = new EntryType[mLength];
            Array.Copy(mBuffer, 0, pClone.mBuffer, 0, mLength); // stand-in for memcpy
            // The register list is copied too, so inserting into or removing from either table
            // leaves the other's indices alone.
            pClone.mInvariantIDRegister = new List<uint>(mInvariantIDRegister);
            pClone.mSerial = mSerial;
        }


        /// <summary>
        /// Returns the table to its constructed state. Adding a token afterwards without allocate
        /// throws, because expand doubles a zero capacity and finds mBuffer still null.
        /// </summary>
        public void reset()
        {
            mBuffer = null;
            mLength = 0;
            mCursor = 0;
            mStartOfRoot = 0;
            mXMLStringSemaphore = 0;
            // As in the constructor, register slot 0 is the placeholder for serial 0.
            mInvariantIDRegister.Clear();
            mInvariantIDRegister.Add(0);
            mSerial = (uint)mInvariantIDRegister.Count;

            mCheckSemaphore = true;
        }


        /// deal with the xmlString semaphore decrement and increment
        public void inc_sema()
        {
            mXMLStringSemaphore++;
        }


        public void dec_sema() 
        {
            // At 0 the uint counter wraps to uint.MaxValue in the default unchecked context.
            mXMLStringSemaphore--;
        }


        public void check_sema()
        {
        }


        /// allocate a buffer of size pLength
        public void allocate()
        {
            // added checking code for reentrant code
            if (mBuffer != null)
            {
                // When a buffer already exists its entries are copied into a fresh array of
                // kMinimumSize entries; Array.Copy throws if the old buffer is longer than that.
                EntryType[] lTemporaryBuffer = new EntryType[kMinimumSize];
                Array.Copy(mBuffer, lTemporaryBuffer, mBuffer.Length);
                mBuffer = lTemporaryBuffer;
            }
            else
            {
                mBuffer = new EntryType[kMinimumSize];
            }

            if (mBuffer == null) throw new Exception("ERR_XML_OUT_OF_MEMORY");
            mLength = kMinimumSize;

            // Index 0 is reserved and zeroed and tokens start at 1; this slot, with depth 0, is
            // what getParent returns for depth-1 elements and what getIndexForInvariantID returns
            // for serial 0.
            mCursor = 1;
            mBuffer[0].mParsed = 0;
            mBuffer[0].mParsedOffset = 0;
            mBuffer[0].mCurrentOffset = 0;
            mBuffer[0].mType = 0;
            mBuffer[0].mParsedLength = 0;
            mBuffer[0].mCurrentLength = 0;
            mBuffer[0].mNestingDepth = 0;
            mBuffer[0].mPrefixLength = 0;
            mBuffer[0].mInvariantID = 0;
            mBuffer[0].mMisc1 = 0;
        }


        /// <summary>
        /// Doubles the capacity, e.g. 256 to 512 entries, copying existing entries into the larger
        /// array. With no buffer mLength still doubles but mBuffer stays null and the method
        /// throws, so allocate must have run.
        /// </summary>
        public void expand()
        {
            mLength *= 2;
            if (mBuffer != null)
            {
                EntryType[] lTemporaryBuffer = new EntryType[mLength];
                Array.Copy(mBuffer, lTemporaryBuffer, mBuffer.Length);
                mBuffer = lTemporaryBuffer;
            }

            if (mBuffer == null) throw new Exception("ERR_XML_OUT_OF_MEMORY");
        }


        /// <summary>
        /// Appends a token with no parsed text yet (parsed flag and parsed length 0) at the cursor,
        /// growing the buffer first when full. It takes the next serial: the first token after
        /// allocate lands at index 1 with serial 1 and the register becomes [0, 1]. The value
        /// returned is the cursor after the increment, one past the new token's index.
        /// </summary>
        public uint createToken(TokenType pType, byte pNestingDepth, uint pParsedOffset, byte pPrefixLength, uint pOffset, uint pFullLength)
        {
            if (mCursor >= mLength) expand();

            mBuffer[mCursor].mParsed = 0;
            mBuffer[mCursor].mParsedOffset = pParsedOffset;
            mBuffer[mCursor].mCurrentOffset = pOffset;
            mBuffer[mCursor].mType = (byte)pType;
            mBuffer[mCursor].mParsedLength = 0;
            mBuffer[mCursor].mCurrentLength = pFullLength;
            mBuffer[mCursor].mNestingDepth = pNestingDepth;
            mBuffer[mCursor].mPrefixLength = pPrefixLength;
            mBuffer[mCursor].mInvariantID = mSerial;
            mBuffer[mCursor].mMisc1 = 0;
            mInvariantIDRegister.Add(mCursor);
            mSerial = (uint)mInvariantIDRegister.Count;
            mCursor++;
            return mCursor;
        }


        /// <summary>
        /// Appends a token read from the document: parsed and current offsets both take pOffset,
        /// both lengths take pFullLength, and the caller's parsed flag is stored. Serials work as
        /// in createToken; the new index is the cursor minus one afterwards.
        /// </summary>
        public void registerToken(byte mParsed, TokenType pType, byte pNestingDepth, uint pOffset, byte pPrefixLength, uint pFullLength)
        {
            if (mCursor >= mLength) expand();

            mBuffer[mCursor].mParsed = mParsed;
            mBuffer[mCursor].mParsedOffset = pOffset;
            mBuffer[mCursor].mCurrentOffset = pOffset;
            mBuffer[mCursor].mType = (byte)pType;
            mBuffer[mCursor].mParsedLength = pFullLength;
            mBuffer[mCursor].mCurrentLength = pFullLength;
            mBuffer[mCursor].mNestingDepth = pNestingDepth;
            mBuffer[mCursor].mPrefixLength = pPrefixLength;
            mBuffer[mCursor].mInvariantID = mSerial;
            mBuffer[mCursor].mMisc1 = 0;
            mInvariantIDRegister.Add(mCursor);
            mSerial = (uint)mInvariantIDRegister.Count;
            mCursor++;
        }


        /// <summary>
        /// Moves only the token's current position; its parsed offset and length still describe
        /// where it sat in the original text, which doOut uses to copy the gaps between tokens.
        /// </summary>
        public void relocateToken(uint pID, uint pNewOffset, uint pNewFullLength)
        {
            if (pID >= mCursor) throw new Exception("ERR_PARSE_INTERNAL_OVERFLOW");

            mBuffer[pID].mCurrentOffset = pNewOffset;
            mBuffer[pID].mCurrentLength = pNewFullLength;
        }


        public uint insertTokenAfter(uint pID, TokenType pType, uint pParsedOffset, byte pDepth, uint pOffset, uint pLength, byte pPrefixLength)
        {
            if (pID >= mCursor) expand();
            // The shift below writes up to index mCursor, so the capacity must exceed the cursor
            // first.
            if (mCursor >= mLength) expand();

            // always checking semaphore after expand
            check_sema();
            // Entries pID+1 to mCursor-1 each move up one place, carrying their serials, and leave
            // pID+1 free for the new token.
            Array.Copy(mBuffer, pID + 1, mBuffer, pID + 2, mCursor - (pID + 1));

            // Register slots pointing at moved entries are bumped so serials still resolve.
            // Example: cursor 5, insert after 2: entries 3 and 4 move to 4 and 5, slots holding 3
            // or 4 now hold 4 or 5, the new token sits at 3 with the next serial, and the cursor
            // becomes 6. Slot 0 keeps 0.
            for (uint i = 0; i < mSerial; i++)
            {
                if (mInvariantIDRegister[(int)i] >= pID + 1)
                {
                    mInvariantIDRegister[(int)i] += 1;
                }
            }

            mCursor++;

            mBuffer[pID + 1].mParsed = 0;
            mBuffer[pID + 1].mParsedOffset = pParsedOffset;
            mBuffer[pID + 1].mCurrentOffset = pOffset;
            mBuffer[pID + 1].mType = (byte)pType;
            mBuffer[pID + 1].mParsedLength = 0;
            mBuffer[pID + 1].mCurrentLength = pLength;
            mBuffer[pID + 1].mNestingDepth = pDepth;
            mBuffer[pID + 1].mPrefixLength = pPrefixLength;
            mBuffer[pID + 1].mInvariantID = mSerial;
            mBuffer[pID + 1].mMisc1 = 0;
            mInvariantIDRegister.Add(pID + 1);
            mSerial = (uint)mInvariantIDRegister.Count;
            // Returns the new token's index, unlike createToken, which returns the cursor.
            return pID + 1;
        }


        /// remove the token of the doc located at pStartID and with the length pLength
        public void removeToken(bool lSupressSemaCheck, uint pStartID, uint pLength)
        {
            // The range pStartID to pStartID+pLength-1 must leave at least one token after it, so
            // a range ending with the last token is rejected too.
            if (pStartID + pLength >= mCursor) throw new Exception("ERR_PARSE_INTERNAL_OVERFLOW");

            /// always check semaphore before modifing the VTD
            if (!lSupressSemaCheck) check_sema();

            // The tail moves down over the removed entries; e.g. removing 2 tokens at 3 with
            // cursor 8 moves entries 5 to 7 onto 3 to 5, and the cursor becomes 6.
            Array.Copy(mBuffer, pStartID + pLength, mBuffer, pStartID, mCursor - (pStartID + pLength));

            // Register slots for moved entries drop by pLength, so in that example a slot holding
            // 7 now holds 5.
            for (uint i = 0; i < mSerial; i++)
            {
                if (mInvariantIDRegister[(int)i] >= pStartID)
                {
                    mInvariantIDRegister[(int)i] -= pLength;
                }
            }

            mCursor -= pLength;
        }


        /// <summary>
        /// Blanks the range in place instead of removing it: types become TOKEN_UNDEFINED and
        /// current offsets and lengths and parsed lengths become 0, while indices, serials and the
        /// register stay as they are. The range rule is the same as in removeToken.
        /// </summary>
        public void clearToken(uint pStartID, uint pLength)
        {
            if (pStartID + pLength >= mCursor) throw new Exception("ERR_PARSE_INTERNAL_OVERFLOW");

            for (uint i = pStartID; i < pStartID + pLength; i++)
            {
                mBuffer[i].mCurrentOffset = 0;
                mBuffer[i].mCurrentLength = 0;
                mBuffer[i].mParsedLength = 0;
                mBuffer[i].mType = (byte)TokenType.TOKEN_UNDEFINED;
            }
        }


        /// output debug information about the current VTD to the outputstream pOutputStream
        public void stats(NOutputStream os)
        {
            // Reports capacity, not token count; the byte figure is capacity times 36, e.g. 9216
            // for 256 entries. The token count printed next is the cursor, which includes reserved
            // slot 0.
            os.write("VTD size: \t");
            os.write(mLength);
            os.write(" (");
            os.write(mLength * 36);
            os.writeLine(" bytes)");
            os.write("VTD tokens: ");
            os.write(mCursor);
            os.writeLine("");
        }


        /// set the start of the root element and is used by VTDNav only
        public void setStartOfRoot(uint pStart)
        {
            mStartOfRoot = pStart;
        }


        public uint getStartOfRoot() { return mStartOfRoot; }


        /// test if the token at position pID is a Root
        public bool isRoot(uint pID)
        {
            // Out-of-range indices give false rather than throwing, unlike the navigation methods
            // below.
            if (pID >= mCursor) return false;
            return mBuffer[pID].mType == (byte)TokenType.TOKEN_DOCUMENT;
        }


        /// get an invalid position (C++ index types)
        public uint npos() { return mCursor; }


        /// search the first token of the Type pToken in the Tablestarting from position pStart
        public uint find(uint pStart, TokenType pToken)
        {
            // A start at or beyond the cursor returns npos at once. npos is the current cursor, so
            // a not-found result kept from before tokens are added or removed no longer equals
            // npos afterwards.
            for (uint i = pStart; i < mCursor; i++)
            {
                if (mBuffer[i].mType == (byte)pToken)
                {
                    return i;
                }
            }
            return npos();
        }


        /// search the matching closing tag always assume that AutoComplete is enabled
        /// pCreate = False -> Read-Only 
        /// pCreate = True  -> May insert (deprectated)
        /// pUpdatePos gets the updated value
        public uint findMatchingClosingTag(XMLDoc pDoc, uint pStartID, bool pCreate, out uint pUpdatePos)
        {
            // pStartID is read without a range check and is expected to be a starting tag; its
            // depth bounds the search.
            EntryType lCurrentEntry = mBuffer[pStartID];

            //
            // Find the Closing Tag in the VTD
            //
            for(uint i = pStartID + 1; i < mCursor; i++)
            {
                // A shallower token means the enclosing element has ended, and a same-depth
                // starting tag means a sibling has begun; either way this element has no ending
                // token.
                if (mBuffer[i].mNestingDepth < lCurrentEntry.mNestingDepth)
                {
                    break;
                }

                if (mBuffer[i].mNestingDepth == lCurrentEntry.mNestingDepth)
                {
                    if (mBuffer[i].mType == (byte)TokenType.TOKEN_STARTING_TAG)
                    {
                        break;
                    }

                    // Ending tags carry their starting tag's depth, so the first one met at this
                    // depth closes the element.
                    if (mBuffer[i].mType == (byte)TokenType.TOKEN_ENDING_TAG)
                    {
                        //
                        // We got one, check offsets, and return result
                        //
                        pUpdatePos = mBuffer[i].mCurrentOffset;
                        // For a parsed ending tag the position walks back from its current offset
                        // to the '<' before it, stopping at 0; an unparsed one reports its parsed
                        // offset.
                        if (mBuffer[i].mParsed != 0)
                        {
                            while (pUpdatePos > 0 && pDoc.getBuffer()[pUpdatePos] != '<')
                                pUpdatePos--;
                        }
                        else
                        {
                            pUpdatePos = mBuffer[i].mParsedOffset;
                        }
                        return i;
                    }
                }
            }

            // No ending token exists; in read-only mode the caller gets npos and a position of 0.
            pUpdatePos = 0;
            if (!pCreate)
            {
                return npos();
            }

            //
            // If None found:
            // 1. We are parsed, but AutoComplete is just add '>'
            //     
            if (lCurrentEntry.mParsed != 0)
            {
                uint j, k;
                bool lIsSlash;
                lIsSlash = false;
                j = 0;
                k = 0;

                // For a parsed start tag the text after the tag name is scanned up to '>'. A '/'
                // followed only by spaces before '>' marks a self-closing tag; that slash becomes
                // a space so the element is open, and the position is just past '>'. Example: in
                // "<a/>" with the name at offset 1 and length 1, j starts at 2, finds '/', stops
                // at '>' at 3, the text becomes "<a >" and the position is 4.
                j = lCurrentEntry.mCurrentOffset + lCurrentEntry.mCurrentLength;
                while (pDoc.getBuffer()[j] != '>')
                {
                    if (pDoc.getBuffer()[j] == '/')
                    {
                        lIsSlash = true;
                        k = j;
                    }
                    else if (pDoc.getBuffer()[j] != ' ')
                    {
                        if (lIsSlash)
                        {
                            lIsSlash = false;
                        }
                    }
                    j++;
                }

                if (lIsSlash)  pDoc.getBufferWriteable()[k] = (byte)' ';
                pUpdatePos = j + 1;
            }
            else
            {
                //
                // 2. We are not parsed and AutocCompletion is disabled add a new token
                //    and return it.
                //
                pUpdatePos = lCurrentEntry.mParsedOffset;
            }

            //
            // The only way we can get here is: if the parser is perfom automatic AutoCompletion
            // and we are not parsed
            // In this case the token will be inserted at the first position where
            // it is possile to insert the ending tag.
            //
            uint lNextElementStart = findNextElement(pStartID);
            uint lChildStart = 0;
            // The tag name is decoded as UTF-8 from the document buffer at the start tag's current
            // offset and length.
            string lTagName = Encoding.UTF8.GetString(pDoc.getBuffer(), (int)lCurrentEntry.mCurrentOffset, (int)lCurrentEntry.mCurrentLength);
            uint lStringID = pDoc.addString(lTagName);

            // findNextElement skips the start tag's attribute tokens, so one less than its result
            // is the last attribute or the start tag itself. The ending token goes right after it,
            // at the start tag's depth and prefix length, with the computed position as its parsed
            // offset, and its index is returned.
            lChildStart = lNextElementStart - 1;

            // The current offset is the string ID returned by addString, not a buffer position.
            // The length is in UTF-8 bytes of the tag name.
            lChildStart = insertTokenAfter(lChildStart, TokenType.TOKEN_ENDING_TAG, pUpdatePos, lCurrentEntry.mNestingDepth, lStringID, (uint)Encoding.UTF8.GetByteCount(lTagName), lCurrentEntry.mPrefixLength);

            return lChildStart;
        }


        /// find the next element token in the VTD starting at pStartID
        public uint findNextElement(uint pStartID)
        {
            // Returns the first token after pStartID that is not an attribute name, value or
            // namespace, whatever its type, or npos.
            for (uint i = pStartID + 1; i < mCursor; i++)
            {
                if (mBuffer[i].mType == (byte)TokenType.TOKEN_ATTR_NAME ||
                    mBuffer[i].mType == (byte)TokenType.TOKEN_ATTR_VAL ||
                    mBuffer[i].mType == (byte)TokenType.TOKEN_ATTR_NS)
                    continue;
                return i;
            }
            return npos();
        }


        /// retrieve the EntryType at position pID
        public EntryType getEntry(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }
            return mBuffer[pID];
        }


        /// get the serial number of the entry at location pID
        public uint getInvariantIDForIndex(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }
            return mBuffer[pID].mInvariantID;
        }


        /// get the index of the VTD token that have the serial number pID
        public uint getIndexForInvariantID(uint pID)
        {
            // Serial 0 always maps to reserved index 0; other serials must be below mSerial.
            // Example: a token created at index 1 has serial 1; after insertTokenAfter(0, ...) it
            // sits at index 2, so this returns 2 for serial 1 while getInvariantIDForIndex(2)
            // returns 1.
            if (pID == 0)
            {
                return 0;
            }

            if (pID >= mSerial)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }
            return mInvariantIDRegister[(int)pID];
        }


        /// used for VTDNav only parent is root
        public uint getParent(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }

            // The document token has no parent and gives npos; any type other than a starting tag
            // throws.
            if (mBuffer[pID].mType == (byte)TokenType.TOKEN_DOCUMENT)
            {
                return npos();
            }

            if (mBuffer[pID].mType != (byte)TokenType.TOKEN_STARTING_TAG)
            {
                throw new Exception("ERR_NAV_NO_CHILDS");
            }

            uint i = mBuffer[pID].mNestingDepth;
            // Depth-1 elements are children of reserved slot 0.
            if (i == 1)
            {
                return 0;
            }

            // Walks backwards for the nearest starting tag one level shallower, giving up at index
            // 0 or at a token shallower than that. Example: starting tags at 1 (depth 1), 2 (depth
            // 2) and 3 (depth 3) give getParent(3) = 2.
            i--;
            uint j = pID - 1;
            while (mBuffer[j].mNestingDepth >= i)
            {
                if (mBuffer[j].mType == (byte)TokenType.TOKEN_STARTING_TAG && mBuffer[j].mNestingDepth == i)
                {
                    return j;
                }
                j--;
                if (j == 0)
                {
                    break;
                }
            }

            return npos();
        }


        public uint getSibling(uint pID) {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE"); 
            }

            if (mBuffer[pID].mType == (byte)TokenType.TOKEN_DOCUMENT)
            {
                return npos();
            }

            if (mBuffer[pID].mType != (byte)TokenType.TOKEN_STARTING_TAG)
            {
                throw new Exception("ERR_NAV_NO_CHILDS"); 
            }

            // Scans forward for the next starting tag at the same depth, passing deeper tokens and
            // same-depth tokens of other types such as the element's own ending tag; a shallower
            // token or the end of the table gives npos.
            uint i = mBuffer[pID].mNestingDepth;
            uint j = pID + 1;
            while (mBuffer[j].mNestingDepth >= i)
            {
                if (mBuffer[j].mType == (byte)TokenType.TOKEN_STARTING_TAG && mBuffer[j].mNestingDepth == i)
                {
                    return j;
                }
                j++;
                if (j >= mCursor)
                {
                    break;
                }
            }

            return npos();
        }


        /// returns the number of child elements, but not the number of attributes
        public uint getNumberOfChilds(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }

            if (mBuffer[pID].mType != (byte)TokenType.TOKEN_STARTING_TAG && mBuffer[pID].mType != (byte)TokenType.TOKEN_DOCUMENT)
            {
                throw new Exception("ERR_NAV_NO_CHILDS");
            }

            // Counts starting tags exactly one level deeper until a shallower token, a same-depth
            // starting tag or the end; deeper descendants are passed over. Example: an element at
            // depth 1 followed by starting tags at depths 2, 3, 2 and then 1 gives 2.
            uint lNestingDepth = mBuffer[pID].mNestingDepth;
            uint j = pID + 1;
            uint r = 0;

            // An element that is the last token has no children.
            if (j >= npos()) return 0;
            while (mBuffer[j].mNestingDepth >= lNestingDepth)
            {
                if (mBuffer[j].mType == (byte)TokenType.TOKEN_STARTING_TAG)
                {
                    if (mBuffer[j].mNestingDepth > lNestingDepth)
                    {
                        if (mBuffer[j].mNestingDepth == lNestingDepth + 1)
                        {
                            r++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                j++;
                if (j >= mCursor)
                {
                    break;
                }
            }
            return r;
        }


        /// get the child element whose number is pNum start from 0
        /// TOKEN_STARTING_TAG only
        public uint getChild(uint pID, uint pNum) {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }

            if (mBuffer[pID].mType != (byte)TokenType.TOKEN_STARTING_TAG && mBuffer[pID].mType != (byte)TokenType.TOKEN_DOCUMENT)
            {
                throw new Exception("ERR_NAV_NO_CHILDS");
            }

            // Same scan as getNumberOfChilds, returning the 0-based pNum-th child; in that example
            // pNum 1 gives the second depth-2 tag, and a pNum at or beyond the count gives npos.
            uint lNestingDepth = mBuffer[pID].mNestingDepth;
            uint j = pID + 1;
            uint r = 0;
            while (mBuffer[j].mNestingDepth >= lNestingDepth)
            {
                if (mBuffer[j].mType == (byte)TokenType.TOKEN_STARTING_TAG)
                {
                    if (mBuffer[j].mNestingDepth > lNestingDepth)
                    {
                        if (mBuffer[j].mNestingDepth == lNestingDepth + 1)
                        {
                            if (r == pNum)
                            {
                                return j;
                            }
                            r++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                j++;
                if (j >= mCursor)
                {
                    break;
                }
            }
            return npos();
        }


        /// returns the next attribute name, but not the attribute value.
        /// EntryType with type TOKEN_ATTR_NAME is returned
        public uint getNextAttributeName(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }

            // Namespace and value tokens are skipped and the first attribute name returned; any
            // other type ends the attributes and gives npos. From a starting tag this finds the
            // first attribute, from an attribute name it passes that name's value to reach the
            // next one. The break statements only leave the switch, so the loop continues.
            for (uint i = pID + 1; i < mCursor; i++)
            {
                switch (mBuffer[i].mType)
                {
                    case (byte)TokenType.TOKEN_ATTR_NS:
                        break;
                    case (byte)TokenType.TOKEN_ATTR_VAL:
                        break;
                    case (byte)TokenType.TOKEN_ATTR_NAME:
                        return i;
                    default:
                        return npos();
                }
            }
            return npos();
        }

        /// return the character data 
        /// Token of the type TOKEN_CHARACTER_DATA is returned if available
        public uint getCharacterData(uint pID)
        {
            if (pID >= mCursor)
            {
                throw new Exception("ERR_NAV_OUT_OF_TABLE");
            }

            // Only starting tags and the document can have character data; other types give npos.
            if (mBuffer[pID].mType != (byte)TokenType.TOKEN_STARTING_TAG && mBuffer[pID].mType != (byte)TokenType.TOKEN_DOCUMENT)
            {
                return npos();
            }

            // Character data counts only as the first token after the attributes; a child tag or
            // any other type there gives npos.
            for (uint i = pID + 1; i < mCursor; i++)
            {
                switch (mBuffer[i].mType)
                {
                    case (byte)TokenType.TOKEN_ATTR_NS:
                        break;
                    case (byte)TokenType.TOKEN_ATTR_VAL:
                        break;
                    case (byte)TokenType.TOKEN_ATTR_NAME:
                        break;
                    case (byte)TokenType.TOKEN_CHARACTER_DATA:
                        return i;
                    default:
                        return npos();
                }
            }
            return npos();
        }


        /// output internal representation of the VTD to the NOutputStream pOutputStream
        public void doOut(NOutputStream pOutputStream)
        {
            uint i;
            for (i = 0; i < mCursor; i++)
            {
                EntryType lCurrEntry = mBuffer[i];
                pOutputStream.write(i);
                pOutputStream.write(" type:");
                pOutputStream.write(lCurrEntry.mType);
                pOutputStream.write(" depth:");
                pOutputStream.write(lCurrEntry.mNestingDepth);
                pOutputStream.write(" p-parsed:");
                pOutputStream.write(lCurrEntry.mParsed);
                pOutputStream.write(" p-off:");
                pOutputStream.write(lCurrEntry.mParsedOffset);
                pOutputStream.write(" p-len:");
                pOutputStream.write(lCurrEntry.mParsedLength);
                pOutputStream.write(" cur-off:");
                pOutputStream.write(lCurrEntry.mCurrentOffset);
                pOutputStream.write(" cur-len:");
                pOutputStream.write(lCurrEntry.mCurrentLength);
                pOutputStream.writeLine("");
            }
        }


        /// output the XML document pointed to by pData and pLength through NOutputStream pOutputStream
        /// pAnnotated = true any debugging information such as serial number is printed
        public void doOut(NOutputStream pOutputStream, byte[] pData, uint pLength, bool pAnnotated)
        {
            // Covers every token and the text positions 0 to pLength.
            doOut(pOutputStream, pData, pAnnotated, 0, mCursor, 0, pLength);
        }


        /// partial dump of the VTD for debugging purpose
        /// pAnnotated = true any debugging information such as serial number is printed
        public void doOut(NOutputStream pOutputStream, byte[] pData, bool pAnnotated, uint pVTDBegin, uint pVTDEnd, uint pPosBegin, uint pPosEnd)
        {
            uint i;
            // lPos tracks how far the original text has been written, in parsed offsets.
            uint lPos = pPosBegin;
            bool lTagSymbolIsOpen = false;
            for (i = pVTDBegin; i < pVTDEnd; i++)
            {
                EntryType lCurrEntry = mBuffer[i];
                // Original text between the last written position and this token's parsed offset
                // is copied unchanged.
                if (lPos < mBuffer[i].mParsedOffset)
                {
                    pOutputStream.write(pData, lPos, (mBuffer[i].mParsedOffset - lPos));
                    lPos = mBuffer[i].mParsedOffset;
                }

                // Unparsed tokens get their delimiters written here: a space before an attribute
                // name, =" before a value, < or </ before a tag name.
                if (lCurrEntry.mParsed == 0)
                {
                    switch (mBuffer[i].mType)
                    {
                        case (byte)TokenType.TOKEN_ATTR_NAME:
                            pOutputStream.write(" ");
                            break;
                        case (byte)TokenType.TOKEN_ATTR_VAL:
                            pOutputStream.write("=\"");
                            break;
                        case (byte)TokenType.TOKEN_STARTING_TAG:
                            pOutputStream.write("<");
                            lTagSymbolIsOpen = true;
                            break;
                        case (byte)TokenType.TOKEN_ENDING_TAG:
                            pOutputStream.write("</");
                            lTagSymbolIsOpen = true;
                            break;
                    }
                }

                if (pAnnotated)
                {
                    pOutputStream.write("(INV:");
                    pOutputStream.write(mBuffer[i].mInvariantID);
                    pOutputStream.write(", IDX:");
                    pOutputStream.write(i);
                    pOutputStream.write(")");
                }


                // The token text always comes from pData at its current offset and length, while
                // lPos advances by the parsed length, which is 0 for tokens made by createToken or
                // insertTokenAfter.
                pOutputStream.write(pData, mBuffer[i].mCurrentOffset, mBuffer[i].mCurrentLength);
                lPos += (uint)mBuffer[i].mParsedLength;

                // After an unparsed starting tag, or an attribute value inside an open tag, the
                // code decides how the tag closes; ending tags just close with '>', and other
                // types write nothing more.
                if (lCurrEntry.mParsed == 0)
                {
                    uint lNextTokenOffset = 1;
                    bool lTagSymbolEnd = false;
                    bool lCheckTagEnd = false;
                    switch (lCurrEntry.mType)
                    {
                        case (byte)TokenType.TOKEN_STARTING_TAG:
                            lCheckTagEnd = true;
                            break;
                        case (byte)TokenType.TOKEN_ENDING_TAG:
                            break;
                        case (byte)TokenType.TOKEN_ATTR_VAL:
                            pOutputStream.write("\"");
                            if (!lTagSymbolIsOpen)
                            {
                                continue;
                            }
                            lCheckTagEnd = true;
                            break;
                        default:
                            continue;
                    }

                    if (lCheckTagEnd)
                    {
                        // an element without further content is written as an empty element
                        if (i + lNextTokenOffset >= mCursor)
                        {
                            lTagSymbolEnd = true;
                        }
                        // Comments are skipped; if the next other token is deeper the tag has
                        // content and closes with '>', otherwise it closes with '/>'. Example: an
                        // unparsed starting tag b followed by a same-depth token is written <b/>,
                        // and followed by a deeper token <b>.
                        while (i + lNextTokenOffset < mCursor)
                        {
                            if (mBuffer[(int)i + (int)lNextTokenOffset].mType == (byte)TokenType.TOKEN_COMMENT)
                            {
                                lNextTokenOffset++;
                                continue;
                            }
                            else if (mBuffer[(int)i + (int)lNextTokenOffset].mNestingDepth > mBuffer[i].mNestingDepth)
                            {
                                break;
                            }

                            lTagSymbolEnd = true;
                            break;
                        }
                    }

                    // the tag stays open while another attribute follows
                    if (i + 1 < mCursor && mBuffer[(int)i + 1].mType == (byte)TokenType.TOKEN_ATTR_NAME)
                        continue;

                    lTagSymbolIsOpen = false;
                    if (lTagSymbolEnd)
                    {
                        pOutputStream.write("/");
                    }
                    pOutputStream.write(">");
                }
            }

            // Text after the last token up to pPosEnd is copied unchanged.
            if (lPos < pPosEnd)
            {
                pOutputStream.write(pData, lPos, pPosEnd - lPos);
            }
        }
    }
}
