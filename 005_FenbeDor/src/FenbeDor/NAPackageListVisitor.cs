/*
 * Prints a plain-text listing of a package's contents to an output stream, one line per visited
 * item. Each overload writes a bracketed label naming the item's kind, then the item's name. Font
 * parts and relationships add indented detail lines. Every overload returns true.
 */
namespace FenbeDor
{
internal class NAPackageListVisitor : NAPackageVisitor
  {
  /// <summary>
  /// The progress reporter is passed to the base visitor; the output stream is kept and receives
  /// every line written by the visit overloads.
  /// </summary>
  public NAPackageListVisitor ( NCommon.NProgressReporter pProgressReporter,
    NCommon.NOutputStream pOut ) :
    base ( pProgressReporter )
    {
    mOut = pOut;
    }
  
  ~NAPackageListVisitor (
    )
    {
    }
    
  public override bool visit ( NAPart pObject )
    {
    // This is the overload for the general NAPart type, so an item that reaches it gets the "<??
    // part>" label instead of a specific kind.
    mOut.write ( "<?? part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAFixedDocumentSequencePart pObject )
    {
    mOut.write ( "<FixedDocumentSequence part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAFixedDocumentPart pObject )
    {
    mOut.write ( "<FixedDocument part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAFixedPagePart pObject )
    {
    mOut.write ( "<FixedPage part> " );
    mOut.writeLine ( pObject.getName() );
    return true;      
    }

  public override bool visit ( NAThumbnailPart pObject )
    {
    mOut.write ( "<Thumbnail part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NACorePropertiesPart pObject )
    {
    mOut.write ( "<Core Properties part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAExtendedPropertiesPart pObject )
    {
    mOut.write ( "<Extended Properties part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAContentTypesPart pObject )
    {
    mOut.write ( "<Content Types part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAResourceDictionaryPart pObject )
    {
    mOut.write ( "<Resource Dictionary part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAPrintTicketPart pObject )
    {
    mOut.write ( "<Print Ticket part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NAFontPart pObject )
    {
    mOut.write ( "<Font part> " );
    mOut.writeLine ( pObject.getName() );
    // The two checks are independent, so a font with both flags set prints two indented lines
    // after its name.
    if ( pObject.isRestricted() )
      {
      mOut.writeLine ( "\t\t --> restricted" );
      }
    if ( pObject.isObfuscated() )
      {
      mOut.writeLine ( "\t\t --> obfuscated" );
      }
    return true;
    }
  
  public override bool visit ( NAImagePart pObject )
    {
    mOut.write ( "<Image part> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  public override bool visit ( NARelationship pObject )
    {
    mOut.write ( "<Relationship> " );
    mOut.writeLine ( pObject.getName() );
    // A relationship takes two lines: its own name, then an indented line with the name of its
    // source part, taken from getSource().
    mOut.write ( "\t\t --> relates to " );
    mOut.writeLine ( pObject.getSource().getName() );
    return true;
    }

  public override bool visit ( NAPackageRelationship pObject )
    {
    mOut.write ( "<package relationship> " );
    mOut.writeLine ( pObject.getName() );
    return true;
    }

  // Members

  public NCommon.NOutputStream      mOut;
  }
}
