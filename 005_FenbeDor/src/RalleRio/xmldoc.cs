/*
 * Keeps an XML document's bytes and its VTD table as a list of version snapshots, with the current
 * one selected by index for undo and redo. read, allocate and reserveForUpdates size the current
 * buffer. parse builds the table through XMLParser. The doOut overloads write it back out. reparse
 * runs output into memory, copies the result into a fresh buffer and parses it again. addString
 * appends UTF-8 bytes at an update position past the content. checkpoint must run before edits
 * that should be undoable, since the other methods change the current snapshot in place.
 */
using System;
using System.IO;
using System.Text;
using NCommon;

namespace RalleRio
{
	   internal class XMLDoc
   {	   
	   /// <summary>
	   /// Every buffer and table method reads or writes through this entry, which is meant to match
	   /// mVersions at mCurrentVersionIndex; undo and redo move both together.
	   /// </summary>
	   public VersionEntry mCurrentVersion;
	   public NVector<VersionEntry> mVersions = new NVector<VersionEntry> ();
	   public int mCurrentVersionIndex;

	   /// <summary>
	   /// mLength counts document content, mFullLength the capacity, and mUpdatePosition is where
	   /// addString writes next; allocate sets all three to the same size.
	   /// </summary>
	   public class VersionEntry
	   {
		   public VTDTable mVTDTable = new VTDTable ();
		   public byte[] mBuffer;
		   public uint mLength;
		   public uint mFullLength;
		   public uint mUpdatePosition;
	   }
	   
	   public XMLDoc (XMLDoc pObject)
		{
	   }

	   /// <summary>
	   /// Starts with one empty version at index 0, so undo returns false at once.
	   /// </summary>
	   public XMLDoc ()
	   {
			mVersions.clear ();
			mCurrentVersion = new VersionEntry ();
			mVersions.push_back (mCurrentVersion);
			mCurrentVersionIndex = 0;
			
			mCurrentVersion.mBuffer = null;
	     	mCurrentVersion.mLength = 0;
	     	mCurrentVersion.mFullLength = 0;
	     	mCurrentVersion.mUpdatePosition = 0;
	   }
		   
	   ~XMLDoc ()
	   {
		   for (int i = 0; i < mVersions.count (); i++) {
		   }
	   }
		   
	   /// <summary>
	   /// Drops every version and returns to the same single empty version the constructor builds.
	   /// </summary>
	   public void clear ()
	   {
		   for (int i = 0; i < mVersions.count (); i++) {
		   }
		   mVersions.clear ();
		   mCurrentVersion = new VersionEntry ();
		   mVersions.push_back (mCurrentVersion);
		   mCurrentVersionIndex = 0;
		   
		   mCurrentVersion.mBuffer = null;
	     mCurrentVersion.mLength = 0;
	     mCurrentVersion.mFullLength = 0;
	     mCurrentVersion.mUpdatePosition = 0;
	   }
	   
	   /// <summary>
	   /// Removes any redo entries after the current index, then pushes a deep copy of the current
	   /// version and makes it current. The earlier entry stays untouched for undo; with versions
	   /// [A,B,C] at index 0, B and C go, a copy of A is pushed and the index becomes 1.
	   /// </summary>
	   public void checkpoint()
	   {
		   if (mCurrentVersionIndex + 1 < mVersions.count ()) {
			   for (int i = mCurrentVersionIndex + 1; i < mVersions.count (); i++) {
			   }
			   mVersions.RemoveRange (mCurrentVersionIndex + 1, mVersions.count () - mCurrentVersionIndex - 1);
		   }
		   VersionEntry lCurrentVersion = new VersionEntry ();
		   lCurrentVersion.mLength = mCurrentVersion.mLength;
		   lCurrentVersion.mFullLength = mCurrentVersion.mFullLength;
		   lCurrentVersion.mUpdatePosition = mCurrentVersion.mUpdatePosition;
		   lCurrentVersion.mBuffer = new byte[mCurrentVersion.mFullLength];
		   System.Array.Copy(mCurrentVersion.mBuffer, 0, lCurrentVersion.mBuffer, 0, mCurrentVersion.mFullLength);
		   mCurrentVersion.mVTDTable.clone (lCurrentVersion.mVTDTable);
		   mVersions.push_back (lCurrentVersion);
		   mCurrentVersionIndex = mVersions.count () - 1;
		   mCurrentVersion = mVersions.atIndex (mCurrentVersionIndex);
	   }
			                           
		/// <summary>
		/// Steps back one snapshot without removing any, so redo can return to it.
		/// </summary>
		public bool undo ()
		{
			if (mCurrentVersionIndex <= 0)
				return false;
			mCurrentVersionIndex--;
			mCurrentVersion = mVersions.atIndex (mCurrentVersionIndex);
			return true;
		}
		/// <summary>
		/// Only succeeds while entries remain after the index; checkpoint removes them.
		/// </summary>
		public bool redo ()
		{
			if (mCurrentVersionIndex + 1 >= mVersions.count ())
				return false;
			mCurrentVersionIndex++;
			mCurrentVersion = mVersions.atIndex (mCurrentVersionIndex);
			return true;
		}
		
		/// <summary>
		/// Both return the current version's own array, so writes through it change that snapshot.
		/// </summary>
		public byte[] getBufferWriteable ()
		{
			return mCurrentVersion.mBuffer;
		}
		
		public byte[] getBuffer ()
		{
			return mCurrentVersion.mBuffer;
		}
		
		/// <summary>
		/// Checked against mLength, not the array size, so reserved bytes after the content are not
		/// reachable here.
		/// </summary>
		public void modifyBuffer (uint pPos, byte pChar)
		{
			if (pPos >= mCurrentVersion.mLength)
				throw new Exception ("ERR_INDEX_OUT_OF_BOUNDS");
			mCurrentVersion.mBuffer [pPos] = (pChar);
		}
		
		public void clearBuffer (uint pStartPos, uint pLength)
		{
			if (pStartPos + pLength >= mCurrentVersion.mLength)
				throw new Exception ("ERR_INDEX_OUT_OF_BOUNDS");
			// Overwrites the range with spaces (byte 32); start 4 and length 3 fill bytes 4, 5 and
			// 6.
			for (int i = 0; i < pLength; i++)
				mCurrentVersion.mBuffer [pStartPos + i] = (byte)32;
		}
		
		public uint getLength ()
		{
			return mCurrentVersion.mLength;
		}
		
		/// <summary>
		/// Measures the non-annotated output size by writing into a throwaway memory stream; the
		/// buffer is left unchanged.
		/// </summary>
		public uint calculateLength ()
		{
        System.IO.BinaryWriter lTmpWriter = new System.IO.BinaryWriter(new MemoryStream());
        NCommon.NOutputStream lTmpOutputStream = new NOutputStream ();
        lTmpOutputStream.setStream (lTmpWriter);

        mCurrentVersion.mVTDTable.doOut(lTmpOutputStream, mCurrentVersion.mBuffer, mCurrentVersion.mLength, false);

			int lLength = 0;
			lTmpWriter.Flush ();
			lLength = (int)lTmpWriter.BaseStream.Length;
			return (uint)lLength;
		}
		
		/// <summary>
		/// The file's bytes replace the buffer contents and all lengths equal the file size; the
		/// table is not built until parse runs.
		/// </summary>
		public void read (String pFilePath)
		{
			uint lSize = NCommon.NFile.getFileSizeOf (pFilePath);
			allocate (lSize);
			NCommon.NFile.copyFileToBuffer (pFilePath, mCurrentVersion.mBuffer, lSize);
		}
		
		/// <summary>
		/// Changes only the content length; capacity and update position stay as they were.
		/// </summary>
		public void setLength (uint pLength)
		{
			mCurrentVersion.mLength = pLength;
		}
		
		/// <summary>
		/// Replaces the buffer with a pSize array, keeping the leading bytes that fit (old 10
		/// bytes, pSize 4 keeps the first 4), and resets all three lengths to pSize.
		/// </summary>
		public byte[] allocate(uint pSize)
	   {
		   if (mCurrentVersion.mBuffer != null)
		   {
				mCurrentVersion.mBuffer = mCurrentVersion.mBuffer;
				byte[] lTmpBuffer = new byte[pSize];
				System.Array.Copy(mCurrentVersion.mBuffer, lTmpBuffer, Math.Min(mCurrentVersion.mBuffer.Length, lTmpBuffer.Length));
				mCurrentVersion.mBuffer = lTmpBuffer;
		   }
		   else
		   {
			   mCurrentVersion.mBuffer = new byte[pSize];
		   }
        if (mCurrentVersion.mBuffer == null)
			{
				throw new Exception ("ERR_XML_OUT_OF_MEMORY");
			}

        mCurrentVersion.mUpdatePosition = pSize;
        mCurrentVersion.mLength = pSize;
        mCurrentVersion.mFullLength = pSize;
        return mCurrentVersion.mBuffer;
	   }

		/// <summary>
		/// Grows the array while keeping every byte; mLength and mUpdatePosition stay put, so
		/// capacity 100 raised to 116 leaves 16 spare bytes after the old capacity.
		/// </summary>
		public void reserveForUpdates(uint pSize)
	   {
		   if (pSize < mCurrentVersion.mFullLength)
				return;
		   if (mCurrentVersion.mBuffer != null)
		   {
				mCurrentVersion.mBuffer = mCurrentVersion.mBuffer;
				byte[] lTmpBuffer = new byte[pSize];
				System.Array.Copy(mCurrentVersion.mBuffer, lTmpBuffer, mCurrentVersion.mBuffer.Length);
				mCurrentVersion.mBuffer = lTmpBuffer;
		   }
		   else
		   {
				allocate(pSize);
		   }
		   
        mCurrentVersion.mFullLength = pSize;
	   }
	   
	   /// <summary>
	   /// Resets the current version to a zero-length buffer and a freshly allocated table.
	   /// </summary>
	   public void create(uint pSize)
	   {
		   allocate (0);
        mCurrentVersion.mVTDTable.allocate();
        return;
	   }
	   
	   public void print(uint pOffset, uint pLength)
	   {
		   uint i = 0;
		   System.Console.Write("[");
		   for (i = 0; i < pLength; i++)
		   {
			   // Prints each byte's decimal value with no separator between them.
			   System.Console.Write("{0}", (int)mCurrentVersion.mBuffer[pOffset + i]);
		   }
		   System.Console.WriteLine("]");
	   }

		public void parse ()
		{
	        // A new table is allocated before XMLParser receives this document and that table.
	        mCurrentVersion.mVTDTable.allocate();
	        XMLParser lParser = new XMLParser (this, mCurrentVersion.mVTDTable);
	        lParser.parse ();
		}
		
		public void reparse ()
		{
        System.IO.BinaryWriter lTmpWriter = new System.IO.BinaryWriter(new MemoryStream());
        NCommon.NOutputStream lTmpOutputStream = new NOutputStream ();
        lTmpOutputStream.setStream (lTmpWriter);

        doOut (lTmpOutputStream, false);

			int lLength = 0;
			lTmpWriter.Flush ();
			lLength = (int)lTmpWriter.BaseStream.Length;
        // allocate runs only after the size is known and resets the update position to that size,
        // so any spare room from reserveForUpdates is gone.
        byte[] lpTestBuffer = allocate((uint)lLength);
        lTmpWriter.Flush ();
        Array.Copy (((MemoryStream)lTmpWriter.BaseStream).ToArray (), lpTestBuffer, lTmpWriter.BaseStream.Length);

        setLength((uint)lLength);
        parse ();
		}

		public VTDTable getVTDTable ()
		{
			return mCurrentVersion.mVTDTable;
		}
		
		public void doOut (NOutputStream pOutputStream, uint pVTDBegin, uint pVTDEnd, uint pPosBegin, uint pPosEnd)
		{
			mCurrentVersion.mVTDTable.doOut (pOutputStream, mCurrentVersion.mBuffer, false, pVTDBegin, pVTDEnd, pPosBegin, pPosEnd);
			return;
		}
		
		/// <summary>
		/// When annotated, the table's own output is written before the document output.
		/// </summary>
		public void doOut (NOutputStream pOutputStream, bool pAnnotated)
			
	   {
        if (pAnnotated)
            mCurrentVersion.mVTDTable.doOut(pOutputStream);

        mCurrentVersion.mVTDTable.doOut(pOutputStream, mCurrentVersion.mBuffer, mCurrentVersion.mLength, pAnnotated);
	   }


		public void doOut (NOutputStream pOutputStream)
		{
			doOut (pOutputStream, false);
		}
		
		/// <summary>
		/// Returns the offset where the string's bytes begin; mUpdatePosition advances by the byte
		/// count only, not the 6 spare, and mLength is unchanged.
		/// </summary>
		public uint addString (string pString)
		{
			// Capacity is the update position plus the string's UTF-8 length plus 6 spare bytes;
			// for example position 100 and a 10-byte string reserve 116.
			byte[] lBytes = System.Text.Encoding.UTF8.GetBytes(pString);
			reserveForUpdates (mCurrentVersion.mUpdatePosition + (uint)lBytes.Length + (uint)6);
			// The copy must follow reserveForUpdates, since that call can replace the array.
			System.Array.Copy(lBytes, 0, mCurrentVersion.mBuffer, mCurrentVersion.mUpdatePosition, lBytes.Length);
		    uint lUpdatePosition = mCurrentVersion.mUpdatePosition;
			mCurrentVersion.mUpdatePosition += (uint)lBytes.Length;

			return lUpdatePosition;
		}
	}
}
