/*
 * Models a relationship part that finds its source part in the package and lists the parts it
 * references. getSource builds the source's name with getRelationshipSourceName from this part's
 * name and looks it up with mPackage.searchInParts. It then keeps the found index through
 * initializeSourcePart, so later calls skip the search. hasSourceRelationship uses that same
 * lookup and compares the index. getFonts and getImages filter mReferencedParts by part type. The
 * document and page visitors reach every referenced part before this relationship itself.
 */
using System;
using NCommon;
namespace FenbeDor {
  internal class NARelationship : NARelationshipBase {
    /// <summary>
    /// Stays false until initializeSourcePart stores mBasePartIDX, so mBasePartIDX is only
    /// meaningful while this is true.
    /// </summary>
    public bool mSourceIntialized;
    // Corresponding Source Part
    public ushort mBasePartIDX;
    
    public NARelationship(NAPackage pPackage, string pName) : 
            base(pPackage, pName, Part.Type.Relationship) {
      mSourceIntialized = false;
    }
    
    ~NARelationship () {
    }
    
    public static NARelationship factory(NAPackage pPackage, 
            string pName) {
      NARelationship result = null;
      result = (new NARelationship(pPackage, pName));
      if ((result == null)) {
        throw new System.Exception("ERR_OUT_OF_MEMORY");
      }
      return result;
    }

    public void initializeSourcePart(ushort pID) {
      mBasePartIDX = pID;
      mSourceIntialized = true;
    }

    /// <summary>
    /// The source is found first, so this throws the same error as getSource when no part has the
    /// derived source name.
    /// </summary>
    public bool hasSourceRelationship(ushort pID) {
      initIfNotAlready();
      if ((!mSourceIntialized)) {
        getSource();
      }
      if ((mBasePartIDX == pID)) {
        return true;
      }
      return false;
    }
  
    /// <summary>
    /// When lookup fails, nothing is stored, so the next call searches again.
    /// </summary>
    public NAPart getSource() {
      initIfNotAlready();
      if ((!mSourceIntialized)) {
        string str;
        getRelationshipSourceName(getName(), out str);
        ushort ridx;
        if ((!mPackage.searchInParts(str, out ridx))) {
          throw new System.Exception("ERR_INIT_CANNOT_FIND_SOURCE_OF_RELATIONSHIP");
        }
        initializeSourcePart(ridx);
      }
      return mPackage.getPart(mBasePartIDX);
    }

    
    /// <summary>
    /// Matches are appended without clearing pFonts, so the return is the vector's full count; e.g.
    /// a vector already holding 2 entries plus 1 font found returns 3.
    /// </summary>
    public uint getFonts(NVector<ushort> pFonts) {
      initIfNotAlready();
      for (int i = 0; (i 
                  < mReferencedParts.count()); i = (i + 1)) {
        Part.Type type = 
                mPackage.getPart(mReferencedParts.atIndex(i).mReferencedIDX).getType();
        if ((type == Part.Type.Font)) {
          pFonts.push_back(mReferencedParts.atIndex(i).mReferencedIDX);
        }
      }
      return ((uint)(pFonts.count()));
    }

    public uint getImages(NVector<ushort> pImages) {
      initIfNotAlready();
      for (int i = 0; (i 
                  < mReferencedParts.count()); i = (i + 1)) {
        Part.Type type = 
                mPackage.getPart(mReferencedParts.atIndex(i).mReferencedIDX).getType();
        if ((type == Part.Type.Image)) {
          pImages.push_back(mReferencedParts.atIndex(i).mReferencedIDX);
        }
      }
      return ((uint)(pImages.count()));
    }
    
    // handle all parts in Source
    public override void accept(NAPackageVisitor pVisitor) {
      initIfNotAlready();
      pVisitor.visit(this);
    }
    
    // handle all parts in Source
    public override void accept(NADocumentVisitor pVisitor) {
      initIfNotAlready();
      for (int i = 0; (i 
                  < mReferencedParts.count()); i = (i + 1)) {
        NAPart part = 
                getPackage().getPart(mReferencedParts.atIndex(i).mReferencedIDX);
        part.accept(pVisitor);
      }
      pVisitor.visit(this);
    }
    
    // handle all parts in Source
    public override void accept(NAPageVisitor pVisitor) {
      initIfNotAlready();
      for (int i = 0; (i 
                  < mReferencedParts.count()); i = (i + 1)) {
        NAPart part = 
                getPackage().getPart(mReferencedParts.atIndex(i).mReferencedIDX);
        part.accept(pVisitor);
      }
      pVisitor.visit(this);
    }
  }
}
