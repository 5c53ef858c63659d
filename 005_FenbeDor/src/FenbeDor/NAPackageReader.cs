/*
 * Reads a zip-based package from a file on disk or from a private copy of an in-memory buffer.
 * initialize must run first. It scans the archive once and builds per-part tables in shared state:
 * names, total sizes, piece counts and the directory offset of each part's first entry. It merges
 * entries named like "name/[i].piece" into one part, then initializes every part. The copy methods
 * reopen the archive on each call and use those tables, chiefly the piece count, to choose a
 * single-entry or multi-piece path. They stream the data into a buffer, into a new entry of
 * another zip, or into a disk file.
 */
using System;
using NCommon;

namespace FenbeDor
{
/// <summary>
/// A reader ID is the part's index in the tables filled by initialize, so the same index selects
/// its name, size, piece count and offset.
/// </summary>
internal class NAPackageReader : NAPackageSource
  {
  // constructor wit filename

  public NAPackageReader ( NAPackage pPackage, String pFilename ) :
    base ( pPackage, pFilename )  
    {
    mOpenFromMemory = false;
    mBufferWithFile = null;
    mBufferWithFileSize = 0;
    }

  // constructor with filename, buffer and buffer size

  public NAPackageReader ( NAPackage pPackage, String pFilename, byte[] pBuffer, uint pSize ) : 
    base ( pPackage, pFilename )  
    {
    // In memory mode, every later open uses mBufferWithFile instead of mFilename, so the buffer
    // must stay intact for the reader's lifetime.
    mOpenFromMemory = true;
    mBufferWithFileSize = pSize;
    mBufferWithFile = new byte[ mBufferWithFileSize];
    if ( mBufferWithFile == null )
      throw new Exception ( "ERR_OUT_OF_MEMORY" );
    // The reader copies the caller's bytes into its own array, so the caller may reuse pBuffer
    // afterwards. Array.Copy throws if pBuffer holds fewer than pSize bytes.
    Array.Copy ( pBuffer, 0, mBufferWithFile, 0, (long) pSize );
    }

  ~NAPackageReader (   
    )
    { 
    }

  public override void moveSourceFileToTemporary ( 
    )
    {
    // After the copy, every later file-based open reads the temporary copy, and initialize records
    // that name on the package.
    String    lFilenameTemporary = NCommon.NFile.getTemporaryFilename();
    NCommon.NFile.copyFile ( mFilename, lFilenameTemporary );
    mFilename = lFilenameTemporary;
    }

  public void initialize (
    ) 
    {
    NCommon.NUnzipFile    szip = new NUnzipFile();
    if ( mOpenFromMemory )
      { 
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
      if ( ! szip.isOpen() )
        throw new Exception ( "ERR_ZIP_CANNOT_READ" );
      }
    else
      {
      szip.unzOpen ( mFilename );
      if ( ! szip.isOpen() )
        throw new Exception ( "ERR_ZIP_CANNOT_READ" );
      }
   
    // The loop continues while the archive reports a current entry. A failed info read ends the
    // scan early, and the parts found so far are kept.
    bool lEndOfFile = szip.unzGoToFirstFile();
    while ( lEndOfFile != false )
      {
      NCommon.NStringAdapter lFile = new NStringAdapter();
      uint lPartFileSize;
      if ( ! szip.unzGetCurrentFileInfo ( out lFile.mString, out lPartFileSize ) )
        {
        break;
        }
      int plen = lFile.length();
      
      // A directory entry (a name ending in '/' with size 0) is skipped. A name ending in '/' with
      // a nonzero size is still treated as a part.
      if ( lFile.characterAt ( plen - 1 ) == '/' )
        {
        if ( lPartFileSize == 0 )
          {
          lEndOfFile = szip.unzGoToNextFile();
          continue;
          }
        }

      // skip the part of the internal identification of pieces
      
      if ( plen >= 6 )
        if (  ( lFile.characterAt ( plen - 6 ) == '.' )
            &&( lFile.characterAt ( plen - 5 ) == 'p' )
            &&( lFile.characterAt ( plen - 4 ) == 'i' )
            &&( lFile.characterAt ( plen - 3 ) == 'e' )
            &&( lFile.characterAt ( plen - 2 ) == 'c' )
            &&( lFile.characterAt ( plen - 1 ) == 'e' ) )
          {
          // The scan moves back to the '[' that opens the piece index. Example: "a.png/[2].piece"
          // has length 15, and '[' is at index 6. substr(0, 5) then drops the "/[" as well and
          // leaves the part name "a.png".
          int position = plen - 6;
          while ( ( position > 0 ) && ( lFile.characterAt ( position ) != '[' ) )
            position--;
          lFile = lFile.substr ( 0, position - 1 );
          String    lPartName = lFile.mString;
          ushort j;
          // If an earlier piece has already registered this part name, only that part's piece
          // count and total byte size grow. The entry is not added as a new part.
          if ( searchInPartNames ( lPartName, out j ) )
            {
            // the file is a piece of an existing part 
            // continue with the next one
            mPartPieces.setAtIndex ( j, (uint) mPartPieces.atIndex ( j ) + 1 );
            mPartSizes.setAtIndex ( j, (uint) mPartSizes.atIndex ( j ) + (uint) lPartFileSize );
            lEndOfFile = szip.unzGoToNextFile();
            continue;
            }
          }
      
      // insert the new part
      
      if ( mNumPartNames >= 65536 )
        throw new Exception ( "ERR_INIT_TOO_MANY_PARTS" );

      // The 65536 limit checked above keeps every index within ushort range, because
      // searchInPartNames and initializePart take ushort indices. A new part, or the first piece
      // of a pieced part, starts with a piece count of 1 and is not yet initialized.
      mPartNames.push_back ( lFile.mString );
      mPartSizes.push_back ( (uint) lPartFileSize );
      mPartPieces.push_back ( 1 );
      // The recorded offset belongs to the part's first entry in archive order. Later pieces
      // therefore lie after it, which lets copyPartDataToFilePiece seek there and scan forward.
      mPartOffset.push_back ( szip.unzGetOffset64() );
      mPartIsInitialized.push_back ( false );
      ++mNumPartNames;

      // continue with the next one 
      
      lEndOfFile = szip.unzGoToNextFile();
      // get the file information about the next part
      if ( lEndOfFile != false )
        szip.unzGetCurrentFileInfo ( out lFile.mString, out lPartFileSize );
      }

    // The archive is closed before any part is initialized. Each later read opens its own handle.
    szip.unzClose();
    
    ushort lTempPart;

    // initialize the part "[content types].xml" to find its definition in the overriden method
    if ( ! searchInPartNames ( NAPart.kPartName_ContentTypes, out lTempPart ) )
      throw new Exception ( "ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART" );
   
    // The content types part and the package relationship part must both exist; otherwise
    // initialization throws. They are initialized before every other part, and the loop below
    // skips their two indices, so each part is initialized exactly once.
    initializePart ( lTempPart, Part.Type.ContentTypes );

    // initialize the part package relationship to find its definition in the overriden method

    ushort lTempRelationshipPart;
    if ( ! searchInPartNames ( NAPart.kPartName_PackageRelationship, out lTempRelationshipPart ) )
      throw new Exception ( "ERR_ACCESS_CANNOT_FIND_PACKAGE_RELATIONSHIP" );
    initializePart ( lTempRelationshipPart, Part.Type.PackageRelationship ); 

    // initialize each part   

    for ( uint i = 0; i < mNumPartNames; i++ )
      if ( i != (uint) lTempPart && i != (uint) lTempRelationshipPart )
          initializePart ( (ushort) i, mPackage.getPartType ( mPartNames.atIndex ( (int) i ) ) );

    // do all the changes are saved

    mPackage.mDirty = false;
    // The package's file name becomes mFilename, which may be the temporary copy. The dirty flag
    // was cleared just before, so the freshly read package counts as unchanged.
    mPackage.setFileName ( mFilename );
    }

  // read the data for a sequence of images

  public void readSequenceOfImages ( NCommon.NVector<ushort> pImages )
    {
    // Loads many images with one open archive, instead of reopening it for each image as the copy
    // methods do.
    NUnzipFile szip = new NUnzipFile();
    if ( mOpenFromMemory )
      {
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
      if ( ! szip.isOpen() )
        throw new Exception ( "ERR_ZIP_CANNOT_READ" );
      }
    else
      {
      szip.unzOpen ( mFilename );
      if ( ! szip.isOpen() )
        throw new Exception ( "ERR_ZIP_CANNOT_READ" );
      }

    uint lNumImages = (uint) pImages.count();

    for ( uint i = 0; i < lNumImages; i++ )
      {
      // The cast throws if an index in pImages does not refer to an image part. Images whose data
      // does not come from the package are left untouched.
      NAImagePart lImagePart = (NAImagePart) mPackage.getPart ( pImages.atIndex ( (int) i ) );
      if ( lImagePart.getDataSource() == NAPart.DataSourceType.SourcePackage )
        {
        ushort lReaderID = (ushort) lImagePart.getReaderID();
        // Only images stored as a single entry are read here. Pieced images are skipped and keep
        // whatever data they already had.
        if ( mPartPieces.atIndex ( lReaderID ) <= 1 )
          {
          // The seek goes straight to the offset recorded by initialize, so no name scan is
          // needed. If the entry info then cannot be read, the whole loop stops, and the remaining
          // images are not loaded.
          szip.unzSetOffset64 ( mPartOffset.atIndex ( lReaderID ) );
          NCommon.NStringAdapter lName = new NStringAdapter();
          uint lZipDataSize;
          if ( ! szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize ) )
            break;

          // The buffer is sized from the entry's reported size, and
          // copyPartDataInMemorySingleDirect reads exactly that many bytes into it.
          byte[]            lMemoryImage = new byte [ lZipDataSize ];
          uint              lCopiedBytes;
          copyPartDataInMemorySingleDirect ( szip, lMemoryImage, (uint) lZipDataSize,
            out lCopiedBytes );
          lImagePart.initializeRaw ( lMemoryImage, lCopiedBytes );
          }
        }
      }  

    szip.unzClose();
    }
  
  // copy the data of a part in a buffer

  public override void copyPartDataInMemory ( String mName, uint pReaderID, 
    byte[] pBuffer, uint pLen )
    {
    uint    lCopied;
    // A part with one piece is located by exact name. Otherwise every "[i]" piece is gathered and
    // concatenated in index order into pBuffer, which must hold at least pLen bytes.
    if ( mPartPieces.atIndex ( pReaderID ) == 1 )
      {
      copyPartDataInMemorySingle ( mName, mPartOffset.atIndex ( pReaderID ), pBuffer, pLen,
        out lCopied );
      return;
      }
    
    copyPartDataInMemoryAllPieces ( mName, mPartOffset.atIndex ( pReaderID ), 
      mPartPieces.atIndex ( pReaderID ),
      pBuffer, pLen, out lCopied );
    }

  public void copyPartDataInMemoryAllPieces ( String mName, ulong pSeek, uint pNumPieces,
    byte[] pBuffer, uint pLen, out uint pCopiedBytes )
    {
    pCopiedBytes = 0;
    NCommon.NVector<uint>   lChunkPositions = new NCommon.NVector<uint>();
    NCommon.NVector<uint>   lChunkSizes = new NCommon.NVector<uint>();

    // for the case of all pieces have been copied using an increasing 
    // order
    bool          increasingOrderPieces = true;
    uint          numChunksFound = 0;
    
    // The scan starts at whatever entry the freshly opened archive reports as current, and no seek
    // to pSeek is made.
    NUnzipFile szip = new NUnzipFile();

    if ( mOpenFromMemory )
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
    else
      szip.unzOpen ( mFilename );
    if ( ! szip.isOpen() )
      throw new Exception ( "ERR_ZIP_CANNOT_READ" );

    // iPos is the write position in pBuffer. Pieces are stored in the order the archive lists
    // them, not by piece index.
    uint iPos = 0;
    NCommon.NStringAdapter lName = new NStringAdapter();
    uint lZipDataSize;
    bool lEndOfFile = szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );

    while ( lEndOfFile != false )
      {
      // check for file name part 
      if ( mName == lName.substr ( 0, mName.Length ).mString )
        {
        // found one of the pieces
        NStringAdapter    lPieceIndex = new NStringAdapter();
        // The two characters after the part name are taken to be "/[". Example: mName "a.png" and
        // entry "a.png/[3].piece" give "3].piece", then "3", which parses to position 3.
        lPieceIndex = lName.subStringFrom ( mName.Length + 2 );
        lPieceIndex = lPieceIndex.substr ( 0, lPieceIndex.find ( "]" ) );
        int new_position, position;
        lPieceIndex.parseInt32 ( out position, out new_position );
        // A piece index outside 0..pNumPieces-1 is treated as a corrupt archive.
        if ( position < 0 || (uint) position >= pNumPieces )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
          }
        // The sum is computed in ulong so that a large entry size cannot wrap around and slip past
        // the bound on pLen.
        if ( (ulong) iPos + (ulong) lZipDataSize > (ulong) pLen )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
          }
        // If even one piece arrives at a position different from its index, the reordering pass
        // after the scan is triggered.
        if ( (long) numChunksFound != position )
          {
          increasingOrderPieces = false;
          }
        // Each piece's start offset and length in pBuffer are recorded by piece index, so the
        // reordering pass can find it.
        lChunkPositions.setAtIndex ( position, iPos );
        numChunksFound++;
        int err = 0;
        err = szip.unzOpenCurrentFile();
        if ( err < 0 )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CANNOT_READ" );
          }      
        uint        lRemainingData = (uint) lZipDataSize;
        lChunkSizes.setAtIndex ( position, lRemainingData );
        // A read can return fewer bytes than asked, so the loop repeats until the entry is
        // drained. A result of 0 or less means failure, and a count above the remaining bytes
        // means a corrupt entry.
        while ( lRemainingData != 0 )
          {
          err = szip.unzReadCurrentFile ( pBuffer, iPos, lRemainingData );
          if ( err <= 0 )
            {
            szip.unzClose();
            throw new Exception ( "ERR_ZIP_CANNOT_READ" );
            }      

          if ( err > 0 )
            {
            if ( (uint) err > lRemainingData )
              {
              szip.unzClose();
              throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
              }
            lRemainingData -= (uint) err;
            iPos += (uint) err;
            }

          }
        szip.unzCloseCurrentFile();
        }
      // The scan stops as soon as the expected number of pieces has been read, so later entries
      // are not examined.
      if ( numChunksFound >= pNumPieces )
        break;
        
      // continue with the next one 
            
      lEndOfFile = szip.unzGoToNextFile();
      // get the file information about the next part
      if ( lEndOfFile != false )
        szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
      }

    szip.unzClose();

    // Example: pieces arrive as 1 (10 bytes), then 0 (20 bytes), so piece 1 sits at 0..9 and piece
    // 0 at 10..29. The pass copies 10..29 and then 0..9 into a temporary buffer and writes the
    // result back to the start of pBuffer.
    if ( ! increasingOrderPieces )
      {
      byte[]          lMemoryChunks = new byte [ pLen ];
      if ( lMemoryChunks == null )
        throw new Exception ( "ERR_OUT_OF_MEMORY" );

      pCopiedBytes = 0;
      for ( uint i = 0; i < pNumPieces; i++ )
        {
        Array.Copy ( pBuffer, lChunkPositions.atIndex ( i ), lMemoryChunks, 
          pCopiedBytes, lChunkSizes.atIndex ( i ) );
        pCopiedBytes += lChunkSizes.atIndex ( i );
        }

      Array.Copy ( lMemoryChunks, 0, pBuffer, 0, pCopiedBytes );
      }
    }

  public void copyPartDataInMemorySingle ( String mName, ulong pSeek,
    byte[] pBuffer, uint pLen, out uint pCopiedBytes )
    {
    pCopiedBytes = 0;
    bool found = false;
    
    NUnzipFile szip = new NUnzipFile();
    // open the file (in memory or in disk)
    if ( mOpenFromMemory )
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
    else
      szip.unzOpen ( mFilename );
    if ( ! szip.isOpen() )
      throw new Exception ( "ERR_ZIP_CANNOT_READ" );

    NCommon.NStringAdapter lName = new NStringAdapter();
    uint lZipDataSize;
    // The search is a linear scan by exact name, starting from the entry that is current after the
    // open, and it ends at the first match.
    bool lEndOfFile = szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
    while ( lEndOfFile != false )
      {
      // check file part name
      if ( lName.mString == mName )
        {
        found = true;
        // found the file
        int err = 0;
        err = szip.unzOpenCurrentFile();
        if ( err < 0 )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CANNOT_READ" );
          }      

        // Both the declared size of the entry and pLen bound the read, so an entry larger than the
        // caller's buffer is rejected as corrupt before any byte is copied.
        if ( (uint) lZipDataSize > pLen )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
          }

        pCopiedBytes = (uint) lZipDataSize;
        uint    lRemainingBytes = pCopiedBytes;
        uint    lDataBufferIndex = 0;
        while ( lRemainingBytes != 0 )
          {
          // file data is read into chuncks

          err = szip.unzReadCurrentFile ( pBuffer, lDataBufferIndex, lRemainingBytes );
          if ( err <= 0 )
            {
            szip.unzClose();
            throw new Exception ( "ERR_ZIP_CANNOT_READ" );
            }      

          if ( err > 0 )
            {
            if ( (uint) err > lRemainingBytes )
              {
              szip.unzClose();
              throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
              }
            lRemainingBytes -= (uint) err;
            lDataBufferIndex += (uint) err;
            }
          }
        szip.unzCloseCurrentFile();
        break;
        }
      // continue with the next one 
      lEndOfFile = szip.unzGoToNextFile();
      // get the file information about the next part
      if ( lEndOfFile != false )
        szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
      }
    szip.unzClose();
    
    if ( ! found )
      throw new Exception ( "ERR_ZIP_CANNOT_FIND_FILE" );
    }

  public void copyPartDataInMemorySingleDirect ( NUnzipFile szip,
    byte[] pBuffer, uint pLen, out uint pCopiedBytes )
    {
    // The caller owns szip and must already have positioned it on the wanted entry. This method
    // opens and closes only the current entry, and closes the whole archive only on a read error.
    pCopiedBytes = 0;
    
      // found the file
      int err = 0;
      err = szip.unzOpenCurrentFile();
      if ( err < 0 )
        throw new Exception ( "ERR_ZIP_CANNOT_READ" );

      pCopiedBytes = pLen;
      uint    lRemainingBytes = pCopiedBytes;
      uint    lDataBufferIndex = 0;
      // Exactly pLen bytes are expected. A short or failed read (a result of 0 or less) throws
      // instead of returning a partial count.
      while ( lRemainingBytes != 0 )
        {
        // file data is read into chuncks

        err = szip.unzReadCurrentFile ( pBuffer, lDataBufferIndex, lRemainingBytes );
        if ( err <= 0 )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CANNOT_READ" );
          }      

        if ( err > 0 )
          {
          lRemainingBytes -= (uint) err;
          if ( lRemainingBytes < 0 )
            {
            szip.unzClose();
            throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
            }
          lDataBufferIndex += (uint) err;
          }
        }
      szip.unzCloseCurrentFile();
    }

  // copy data of a part to a zip
  
  public override void copyPartDataToZip ( String pSourceName, String pDestinationName, 
    uint pReaderID, NCommon.NZipFile  pZipFile )
    {
    // A single-piece part is copied under pDestinationName. A pieced part is copied entry by
    // entry, so the destination keeps the same piece layout.
    if ( mPartPieces.atIndex ( pReaderID ) == 1 )
      {
      copyPartDataToZipPiece ( pSourceName, pDestinationName, pZipFile );    
      return;
      }
    
    // For n pieces, pieces 0..n-2 are named "[i].piece" and the final one "[n-1].last.piece".
    // Example: 3 pieces give "[0].piece", "[1].piece" and "[2].last.piece".
    uint    lNumPartPieces = mPartPieces.atIndex ( pReaderID ) - 1;
      
    for ( uint i = 0; i < lNumPartPieces; i++ )
      { 
      NStringStream lSourceName = new NStringStream();
      // Source piece names are built from the part name recorded by initialize, not from
      // pSourceName.
      lSourceName.write ( mPartNames.atIndex ( (int) pReaderID ) );
      lSourceName.write ( "/[" );
      lSourceName.write ( i );
      lSourceName.write ( "].piece" );
      NStringStream lDestinationName = new NStringStream();
      lDestinationName.write ( pDestinationName );
      lDestinationName.write ( "/[" );
      lDestinationName.write ( i );
      lDestinationName.write ( "].piece" );
      copyPartDataToZipPiece ( lSourceName.getUTF8String(), 
        lDestinationName.getUTF8String(), pZipFile );
      } 

    NStringStream lSourceNameLast = new NStringStream();
    lSourceNameLast.write ( mPartNames.atIndex ( (int) pReaderID ) );
    lSourceNameLast.write ( "/[" );
    lSourceNameLast.write ( lNumPartPieces );
    lSourceNameLast.write ( "].last.piece" );
    NStringStream lDestinationNameLast = new NStringStream();
    lDestinationNameLast.write ( pDestinationName );
    lDestinationNameLast.write ( "/[" );
    lDestinationNameLast.write ( lNumPartPieces );
    lDestinationNameLast.write ( "].last.piece" );
    copyPartDataToZipPiece ( lSourceNameLast.getUTF8String(),
      lDestinationNameLast.getUTF8String(), pZipFile );
    } 

  public void copyPartDataToZipPiece ( String pSourceName, String pDestinationName, 
    NCommon.NZipFile  pZipFile )
    {
    bool found = false;

    NUnzipFile  szip = new NUnzipFile();
    if ( mOpenFromMemory )
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
    else
      szip.unzOpen ( mFilename );
    if ( ! szip.isOpen() )
      throw new Exception ( "ERR_ZIP_CANNOT_READ" );

    // Each call opens the archive again and scans from the first entry for an exact name match, so
    // copying n pieces costs n scans.
    bool lEndOfFile = szip.unzGoToFirstFile();
    while ( lEndOfFile != false )
      {
      NCommon.NStringAdapter lName = new NStringAdapter();
      uint lZipDataSize;
      if ( ! szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize ) )
        break;
      if ( lName.mString == pSourceName )
        {
        int err = 0;
        found = true;
        // create file in zip
        err = pZipFile.zipOpenNewFileInZip ( pDestinationName );
        // The destination entry is opened before the source entry. The error paths below therefore
        // close the destination entry as well.
        if ( err < 0 )
          throw new Exception ( "ERR_ZIP_CANNOT_WRITE" );
        err = szip.unzOpenCurrentFile ();
        if ( err < 0 )
          {
          szip.unzClose();
          pZipFile.zipCloseFileInZip();
          throw new Exception ( "ERR_ZIP_CANNOT_READ" );
          }
        uint    lRemainingBytes = (uint) lZipDataSize; 

        // chunck is 64Kb, a size that will reduce the total time of uncompression
        // when we extract the files
        byte[]      lDataBuffer = new byte [ 65536 ];

        // Data is moved through a fixed 64 KB buffer, so memory use does not grow with the part's
        // size. Each chunk is written as soon as it is read.
        while ( lRemainingBytes != 0 )
          {
          err = szip.unzReadCurrentFile ( lDataBuffer, 0, 65536 );
          if ( err <= 0 )
            {
            szip.unzClose();
            pZipFile.zipCloseFileInZip();
            throw new Exception ( "ERR_ZIP_CANNOT_READ" );
            }
          if ( err > 0 )
            {
            lRemainingBytes -= (uint) err;
            if ( lRemainingBytes < 0 )
              {
              szip.unzClose();
              pZipFile.zipCloseFileInZip();
              throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
              }
            err = pZipFile.zipWriteInFileInZip ( lDataBuffer, 0, (uint) err );
            if ( err < 0 )
              {
              szip.unzCloseCurrentFile();
              szip.unzClose();
              pZipFile.zipCloseFileInZip();
              throw new Exception ( "ERR_ZIP_CANNOT_WRITE" );
              }
            }
          }
        // The destination entry is closed only after all lRemainingBytes have been written.
        pZipFile.zipCloseFileInZip();
        szip.unzCloseCurrentFile();
        break;      
        }
      // continue with the next one 
      lEndOfFile = szip.unzGoToNextFile();
      // get the file information about the next part
      if ( lEndOfFile != false )
        szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
      }
    
    szip.unzClose();
    if ( ! found )
      throw new Exception ( "ERR_ZIP_CANNOT_FIND_FILE" );
    }

  // copy data of a part to some disk file
  
  public override void copyPartDataToFile ( String mName, uint pReaderID, String pFile )
    {
    // The try block makes sure the output file is closed whether the copy finishes or throws, and
    // the exception is rethrown to the caller.
    NCommon.NFile   fout = new NCommon.NFile();  
    try
      {
      fout.openWriteBinary ( pFile );
      if ( ! fout.isOpen() )
        throw new Exception ( "ERR_FILE_CANNOT_WRITE" );
      if ( mPartPieces.atIndex ( pReaderID ) == 1 )
        {    
        copyPartDataToFilePiece ( mName, 
            mPartOffset.atIndex ( pReaderID ), fout );    
        }  
      else
        {
        // The pieces are appended to the same open file in index order, the last piece included,
        // so the file receives the part's bytes reassembled.
        uint    lNumPartPieces = mPartPieces.atIndex ( pReaderID ) - 1;
      
        for ( uint i = 0; i < lNumPartPieces; i++ )
          { 
          NStringStream lSourceName = new NStringStream();
          lSourceName.write ( mPartNames.atIndex ( (int) pReaderID ) );
          lSourceName.write ( "/[" );
          lSourceName.write ( i );
          lSourceName.write ( "].piece" );
          // Every piece search starts from the offset of the part's first entry. This works
          // because initialize recorded the earliest entry of that part.
          copyPartDataToFilePiece ( lSourceName.getUTF8String(), 
            mPartOffset.atIndex ( pReaderID ), fout );
          } 

        NStringStream lSourceNameLast = new NStringStream();
        lSourceNameLast.write ( mPartNames.atIndex ( (int) pReaderID ) );
        lSourceNameLast.write ( "/[" );
        lSourceNameLast.write ( lNumPartPieces );
        lSourceNameLast.write ( "].last.piece" );
        copyPartDataToFilePiece ( lSourceNameLast.getUTF8String(), 
            mPartOffset.atIndex ( pReaderID ), fout );
      }      
      fout.close();
      }
    catch ( Exception )
      {
      fout.close();      
      throw;
      }
    }

  public void copyPartDataToFilePiece ( String mName, ulong pSeek, NCommon.NFile fout )
    {
    bool found = false;
    NUnzipFile    szip = new NUnzipFile();

    if ( mOpenFromMemory )
      szip.unzOpenMem ( mBufferWithFile, (uint) mBufferWithFileSize );
    else
      szip.unzOpen ( mFilename );
    if ( ! szip.isOpen() )
      throw new Exception ( "ERR_ZIP_CANNOT_READ" );
    // The scan starts at pSeek instead of the first entry, so the wanted entry must lie at or
    // after that offset, or the method throws "not found".
    szip.unzSetOffset64 ( pSeek );

    NCommon.NStringAdapter lName = new NStringAdapter();
    uint lZipDataSize;
    bool lEndOfFile = szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
    while ( lEndOfFile != false )
      {
      if ( lName.mString == mName )
        {
        int err = 0;
        found = true;
        err = szip.unzOpenCurrentFile ();
        if ( err < 0 )
          {
          szip.unzClose();
          throw new Exception ( "ERR_ZIP_CANNOT_READ" );
          }
        uint    lRemainingBytes = (uint) lZipDataSize; 

        // chunck is 64Kb, a size that will reduce the total time of uncompression
        // when we extract the files
        byte[]      lDataBuffer = new byte [ 65536 ];

        while ( lRemainingBytes != 0 )
          {
          err = szip.unzReadCurrentFile ( lDataBuffer, 0, 65536 );
          if ( err <= 0 )
            {
            szip.unzClose();
            throw new Exception ( "ERR_ZIP_CANNOT_READ" );
            }      
          if ( err > 0 )
            {
            lRemainingBytes -= (uint) err;
            if ( lRemainingBytes < 0 )
              {
              szip.unzClose();
              throw new Exception ( "ERR_ZIP_CORRUPT_READ" );
              }
            // Only the bytes actually read (err) are written, so a short final chunk does not copy
            // stale bytes from the buffer.
            err = fout.writeBytes ( lDataBuffer, (uint) err );
            if ( err < 0 )
              {
              szip.unzCloseCurrentFile();
              szip.unzClose();
              throw new Exception ( "ERR_FILE_CANNOT_WRITE" );
              }
            }
          }
        szip.unzCloseCurrentFile();
        break;
        }
      // continue with the next one 
      lEndOfFile = szip.unzGoToNextFile();
       // get the file information about the next part
      if ( lEndOfFile != false )
        szip.unzGetCurrentFileInfo ( out lName.mString, out lZipDataSize );
      }
    szip.unzClose();
    
    if ( ! found )
      throw new Exception ( "ERR_ZIP_CANNOT_FIND_FILE" );
    }
  
  // Members

  public bool               mOpenFromMemory;
  /// <summary>
  /// This is a private copy of the archive bytes, filled only by the buffer constructor, and every
  /// open in memory mode reads from it.
  /// </summary>
  public byte[]             mBufferWithFile;
  public uint               mBufferWithFileSize;

  /// <summary>
  /// This holds the piece count for each reader ID. A value of 1 selects the single-entry paths,
  /// and a larger value the multi-piece paths.
  /// </summary>
  public NCommon.NVector<uint>    mPartPieces = new NCommon.NVector<uint>();
  /// <summary>
  /// This holds the directory offset of each part's first entry, as recorded by initialize and used
  /// to seek directly to it.
  /// </summary>
  public NCommon.NVector<ulong>   mPartOffset = new NCommon.NVector<ulong>();
  }
}
