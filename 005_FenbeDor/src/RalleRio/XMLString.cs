using System;
using System.IO;
using NCommon;

namespace RalleRio
{
	/// <summary>
	/// This class provides a convenient way to access strings stored in an
	/// XMLDoc. XMLString's also know the length and position of the string in the document. 
	/// This is useful for replacing a string in chunks.
	/// </summary>
	internal class XMLString
	{
		public XMLDoc mDoc;
		public VTDTable mVTDTable;
		public uint mID;
		public bool mEmpty;

		public XMLString(XMLDoc pDoc, uint pID)
		{
			mDoc = pDoc;
			// The VTD table is fixed when the string is created; the constructor takes a reference
			// on it that the finalizer releases.
			mVTDTable = pDoc.mCurrentVersion.mVTDTable;
			mEmpty = false;
			mID = pID;
			mVTDTable.inc_sema();
		}
		public XMLString(XMLString pIn)
		{
			mDoc = pIn.mDoc;
			mVTDTable = pIn.mVTDTable;
			mID = pIn.mID;
			mEmpty = pIn.mEmpty;
			// A copy of an empty string has no table, so it takes no reference.
			if (!mEmpty) mVTDTable.inc_sema();
		}
		public XMLString()
		{
			mDoc = null;
			mVTDTable = null;
			mID = 0;
			mEmpty = true;
		}
		~XMLString()
		{
			// The reference is released only for non-empty strings, matching the constructors.
			if (!mEmpty) mVTDTable.dec_sema();
		}

		public string getRaw()
		{
			if (mEmpty) return "";
			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);
			//no string on an available node
			if (mEmpty ||		//this happens on an empty XMLString		
			tEntry.mCurrentLength == 0)
			{
				return "";
			}
			//copy it out
			return System.Text.Encoding.UTF8.GetString(mDoc.getBuffer(), (int) tEntry.mCurrentOffset, (int) tEntry.mCurrentLength);
		}

		public string getRawNoPrefix()
		{
			if (mEmpty) return "";
			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);
			//no string on an available node
			if (mEmpty ||		//this happens on an empty XMLString		
			tEntry.mCurrentLength == 0)
			{
				return "";
			}
			uint tLength = tEntry.mCurrentLength;
			uint tStart = tEntry.mCurrentOffset;

			//if there is a prefix, then forget it
			//(+1 as it counts the ':')
			if (tEntry.mPrefixLength > 0)
			{
				// The prefix length leaves out the colon, so one more byte is removed. With
				// "x:Key" the prefix length is 1, so 2 bytes go and "Key" is left.
				tLength = tLength - tEntry.mPrefixLength - 1;
				tStart = tStart + tEntry.mPrefixLength + 1;
			}
			//copy it out
			return System.Text.Encoding.UTF8.GetString(mDoc.getBuffer(), (int) tStart, (int) tLength);
		}

		public string getDecoded()
		{
			if (mEmpty) return "";
			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);
			//no string on an available node
			if (mEmpty ||		//this happens on an empty XMLString	
			tEntry.mCurrentLength == 0)
			{
				return "";
			}
			//convert to a string
			string tTemp = System.Text.Encoding.UTF8.GetString(mDoc.getBuffer(), (int) tEntry.mCurrentOffset, (int) tEntry.mCurrentLength);
			string tResult;
			//decode XML built-in entities
			if (!decodeEntities(tTemp, (uint) tTemp.Length, out tResult)) throw new Exception("ERR_PARSE_BUILTIN_ENTITY");
			return tResult;
		}

		public double asDouble()
		{
			string tDouble = getRaw();
			NStringAdapter lNA = new NStringAdapter(tDouble);
			return lNA.toDouble();
		}
		public double asFloat()
		{
			string lFloat = getRaw();
			NStringAdapter lNA = new NStringAdapter(lFloat);
			return lNA.toDouble();
		}

		public int asInt()
		{
			string tInt = getRaw();
			return (int) Convert.ToInt32(tInt);
		}

		public uint asUInt()
		{
			string tUInt = getRaw();
			return (uint) Convert.ToUInt32(tUInt);
		}
		public bool asBool()
		{
			//note that only true gets converted; everything else is false
			//this allows it to be robust against plain text not matching the schema
			string tStr = getRaw();
			// Only the exact lowercase text "true" gives true.
			return (tStr == "true");
		}
		public byte getCharacterAt(uint pIndex)
		{
			if (mEmpty) return (byte) 0;

			EntryType tEntry = mVTDTable.getEntry(mID);
			// pIndex is a byte position; it must be below the byte length, not the character
			// count.
			if (tEntry.mCurrentLength <= pIndex) throw new Exception("ERR_STRING_INDEX_OUT_OF_BOUNDS");
			byte[] buf = mDoc.getBuffer();
			return buf[tEntry.mCurrentOffset + pIndex];
		}
		/// <summary>
		/// Length of the string in bytes, not counting any NULL terminator
		/// (i.e. length = number of actual character bytes in the string)
		/// </summary>
		/// <returns>length in bytes</returns>
		public uint length()
		{
			if (mEmpty) return 0;
			return mVTDTable.getEntry(mID).mCurrentLength;
		}
		public bool empty()
		{
			return mEmpty;
		}

		public bool compare(string pIn)
		{
			return compare(pIn, false, true);
		}

		public bool compare(string pIn, bool pCaseSensitive)
		{
			return compare(pIn, pCaseSensitive, true);
		}

		public bool compare(string pIn, bool pCaseSensitive, bool pIgnorePrefix)
		{
			if (mEmpty) return false;

			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);

			//assume the prefix is there
			uint tLength = tEntry.mCurrentLength;
			uint tStart = tEntry.mCurrentOffset;

			//if there is a prefix, then forget it
			//(+1 as it counts the ':')
			if (pIgnorePrefix && tEntry.mPrefixLength > 0)
			{
				tLength = tLength - tEntry.mPrefixLength - 1;
				tStart = tStart + tEntry.mPrefixLength + 1;
			}
			//for the strings to be equal, they'd better be comparable
			//so just fail right now if their lengths aren't the same
			if (tLength != pIn.Length) return false;

			//compare it
			NStringAdapter lStr = new NStringAdapter();
			lStr.initWithString(pIn);
			if (pCaseSensitive)
			{
				return (lStr.compareWithBuffer(mDoc.getBuffer(), tStart, tLength) == 0);
			}
			else
			{
				return (lStr.compareWithBufferCaseInsensitive(mDoc.getBuffer(), tStart, tLength) == 0);
			}
		}

		public bool contains(string pIn, out uint pPos, bool pCaseSensitive)
		{
			pPos = 0;
			if (mEmpty) return false;

			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);

			uint tLength = tEntry.mCurrentLength;
			uint tStart = tEntry.mCurrentOffset;

			string str = System.Text.Encoding.UTF8.GetString(mDoc.getBuffer(), (int) tStart, (int) tLength);

			string strsearch = pIn;

			if (!pCaseSensitive)
			{
				str = str.ToLower();
				strsearch = strsearch.ToLower();
			}

			int tresult = str.IndexOf(strsearch);
			if (tresult == -1) return false;

			pPos = (uint) tresult;
			return true;
		}

		public bool compareSkipFirstChar(string pIn, bool pCaseSensitive)
		{
			if (mEmpty) return false;

			//find the entry	
			EntryType tEntry = mVTDTable.getEntry(mID);

			//for the strings to be equal, they'd better be comparable
			//so just fail right now if their lengths aren't the same
			if ((tEntry.mCurrentLength - 1) != pIn.Length) return false;

			//Strip the first char
			uint tLength = tEntry.mCurrentLength - 1;
			uint tStart = tEntry.mCurrentOffset + 1;

			string str = System.Text.Encoding.UTF8.GetString(mDoc.getBuffer(), (int) tStart, (int) tLength);

			if (pCaseSensitive)
			{
				return (String.Compare(str, 0, pIn, 0, (int) tLength) == 0);
			}
			else
			{
				string in_temp = pIn;
				in_temp = in_temp.ToUpper();
				str = str.ToUpper();

				return (String.Compare(str, 0, in_temp, 0, (int) tLength) == 0);
			}
		}


		/// <summary>
		/// Compares against the vocabulary entry whose index is the element type's value.
		/// </summary>
		public bool compare(DravoTiaObjects.NXType pKey)
		{
			return compare((uint)pKey);
		}

		public bool compare(uint pKey)
		{
			if (mEmpty) return false;

			// mMisc1 caches the vocabulary index of this node; 0 means the index has not been
			// worked out yet.
			if (mVTDTable.mBuffer[mID].mMisc1 == 0)
			{
				string tG = getRawNoPrefix();

				//compute key
				uint lDex = 0;
				// The search starts at index 1, so "Unknown" at index 0 never matches and 0 stays
				// free to mean "not yet computed".
				while (gVocabulary[lDex] != "")
				{
					lDex++;
					if (gVocabulary[lDex] == tG) break;
				}
				// Names not in the table are not cached and return false, so they are looked up
				// again on each call.
				if (gVocabulary[lDex] == "") return false;
				mVTDTable.mBuffer[mID].mMisc1 = lDex;
			}
			return (pKey == mVTDTable.mBuffer[mID].mMisc1);
		}

		/// <summary>
		/// Unescapes XML-escaped strings; similar to HTML, but with less
		/// tolerance of shortcut entities
		/// </summary>
		/// <param name="pStringWithEntities">string to unescape</param>
		/// <param name="pLen">length</param>
		/// <param name="pString">output</param>
		/// <returns>whether the string was properly escaped</returns>
		public static bool decodeEntities(string pStringWithEntities, uint pLen, out string pString)
		{
			pString = "";
			for (int i = 0; i < pLen; i++)
			{
				if (pStringWithEntities[i] == (byte) '&')
				{
					int iprefix = i;
					while ((i < pLen) && (pStringWithEntities[i] != (byte) ';')) i++;
					// The scan has reached pLen without finding ';'.
					if (i >= pLen) return false; //This is only triggered if the document is NOT well-formed and has an "&" and no closing ";"
	
					// Entities are recognised by their first letter only: "&q…;" gives a double
					// quote, "&a…;" gives "&" unless its second letter is 'p'.
					switch (pStringWithEntities[iprefix + 1])
					{
						case 'q':
							pString = pString + "\"";
							break;
						case 'l':
							pString = pString + "<";
							break;
						case 'g':
							pString = pString + ">";
							break;
						case 'a':
							if (pStringWithEntities[iprefix + 2] == (byte) 'p')
							{
								pString = pString + "'";
							}
							else
							{
								pString = pString + "&";
							}
							break;
						case '#':
						{
							//hexadecimal and decimal character references are decoded
							if (pStringWithEntities[iprefix + 2] == 'x')
							{
								byte[] tTemp = new byte[64];
								int jj;
								for (jj = 0; pStringWithEntities[iprefix + 3 + jj] != ';'; jj++)
								{
									// Hex digits are limited to 63 so a zero terminator still fits
									// in the buffer.
									if (jj >= tTemp.Length - 1) return false; //character reference too long to be well-formed
									tTemp[jj] = (byte)pStringWithEntities[iprefix + 3 + jj];
								}
								tTemp[jj] = 0;
								NStringAdapter lNA = new NStringAdapter(System.Text.Encoding.UTF8.GetString(tTemp, 0, jj));
								pString = pString + NStringAdapter.getUTF8StringFromUnicodeCharacter((uint) lNA.hexStringToUInt32());
							}
							else
							{
								uint tCode;
								if (uint.TryParse(pStringWithEntities.Substring(iprefix + 2, i - iprefix - 2), out tCode))
									pString = pString + NStringAdapter.getUTF8StringFromUnicodeCharacter(tCode);
							}
							break;
						}
					}
				}
				else
				{
					pString = pString + pStringWithEntities[i];
				}
			}
			return true;
		}

		/// <summary>
		/// Converts a string to XML-compatible representation with entities
		/// </summary>
		/// <param name="pString">raw string</param>
		/// <param name="pLen">length</param>
		/// <param name="pStringWithEntities">output</param>
		public static void encodeEntities(string pString, uint pLen, out string pStringWithEntities)
		{
			pStringWithEntities = "";
			// Characters are added to the output in order; only the five characters XML reserves
			// are replaced by entities.
			for (int i = 0; i < pLen; i++)
			{
				switch (pString[i])
				{
					case '"':
						pStringWithEntities = pStringWithEntities + "&quot;";
						break;
					case '&':
						pStringWithEntities = pStringWithEntities + "&amp;";
						break;
					case '\'':
						pStringWithEntities = pStringWithEntities + "&apos;";
						break;
					case '<':
						pStringWithEntities = pStringWithEntities + "&lt;";
						break;
					case '>':
						pStringWithEntities = pStringWithEntities + "&gt;";
						break;
					default:
						pStringWithEntities = pStringWithEntities + pString[i];
						break;
				}
			}
		}

		//This is used to identify strings for performance enhancement
		//Its not really needed, but its a cheap way to make the whole
		//compare operation faster. The accessor checks this every time it
		//does a token comparison on a node, so this is high performance critical.
		public static string[] gVocabulary =	
			{	
 "Unknown",
 "ArcSegment",
 "Canvas",
 "Canvas.Clip",
 "Canvas.OpacityMask",
 "Canvas.RenderTransform",
 "Canvas.Resources",
 "ContentType",
 "Default",
 "DocumentOutline",
 "DocumentReference",
 "DocumentStructure.Outline",
 "Extension",
 "FigureStructure",
 "FixedPage.Resources",
 "Glyphs",
 "Glyphs.Clip",
 "Glyphs.Fill",
 "Glyphs.OpacityMask",
 "Glyphs.RenderTransform",
 "GradientStop",
 "ImageBrush",
 "ImageBrush.Transform",
 "LinearGradientBrush",
 "LinearGradientBrush.GradientStops",
 "LinearGradientBrush.Transform",
 "LinkTarget",
 "ListItemStructure",
 "ListStructure",
 "MatrixTransform",
 "NamedElement",
 "OutlineEntry",
 "Override",
 "PageContent",
 "PageContent.LinkTargets",
 "ParagraphStructure",
 "PartName",
 "Path",
 "Path.Clip",
 "Path.Data",
 "Path.Fill",
 "Path.OpacityMask",
 "Path.RenderTransform",
 "Path.Stroke",
 "PathFigure",
 "PathGeometry",
 "PathGeometry.Transform",
 "PolyBezierSegment",
 "PolyLineSegment",
 "PolyQuadraticBezierSegment",
 "RadialGradientBrush",
 "RadialGradientBrush.GradientStops",
 "RadialGradientBrush.Transform",
 "ResourceDictionary",
 "SectionStructure",
 "SolidColorBrush",
 "Story",
 "StoryBreak",
 "StoryFragment",
 "StoryFragmentReference",
 "TableCellStructure",
 "TableRowGroupStructure",
 "TableRowStructure",
 "TableStructure",
 "Types",
 "VisualBrush",
 "VisualBrush.Transform",
 "VisualBrush.Visual",
 ""};
	}
}
