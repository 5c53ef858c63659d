namespace FenbeDor
{
    using System;
    using RalleRio;
    using DravoTiaObjects;


    /// <summary>
    /// Binding Class for Schema element listItemType
    /// </summary>
    internal class NAXListItem : NAXBase
    {
        /// <summary>
        /// NAXListItem - Binding class for schema type listItemType
        /// </summary>
        public NAXListItem()
            : base()
        { }

        /// <summary>
        /// NAXListItem - Constructor
        /// </summary>
        public 
        NAXListItem( RalleRio.XMLNavigator pNav )
            : base ( pNav, NXType.xListItem )
        {
        }

        /// <summary>
        /// NAXListItem - Copy Constructor
        /// </summary>
        public 
        NAXListItem( NAXBase pBase )
        : base ( pBase.mNav, pBase.mType )
        {
            // Only a base object already typed as a list item may be wrapped here.
            if( mType != NXType.xListItem )
            {
                throw new Exception( "ERR_OBJECT_TYPE_MISMATCH" );
            }
        }

        /// <summary>
        /// getParagraphStructure - Returns child of type  NAXParagraph at index position
        /// </summary>
        public NAXParagraph
        getParagraphStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Children are of several kinds in any order, so each getter filters by tag and counts
            // only its own kind; with paragraph, list, paragraph, index 1 of getParagraphStructure
            // is the third child.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 35u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXParagraph( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            // Thrown when fewer than pIndex + 1 paragraph children exist.
            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumParagraphStructure - Returns the number of child elements of type NAXParagraph
        /// </summary>
        public uint
        getNumParagraphStructure()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 35u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createParagraphStructure - Creates a new child element of type NAXParagraph
        /// </summary>
        public NAXParagraph
        createParagraphStructure( uint pIndex )
        {
            // The insert position counts all children, not only paragraphs.
            return NAXParagraph.create( mNav, pIndex, "ParagraphStructure" );
        }

        /// <summary>
        /// deleteParagraphStructure - Delete child element of type NAXParagraph
        /// </summary>
        public bool
        deleteParagraphStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // pIndex counts all children of whatever kind, so it can remove a list, table or
            // figure; returns false when the position does not exist.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getListStructure - Returns child of type  NAXList at index position
        /// </summary>
        public NAXList
        getListStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Same filtered walk as for paragraphs, counting only list children.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 28u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXList( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumListStructure - Returns the number of child elements of type NAXList
        /// </summary>
        public uint
        getNumListStructure()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 28u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createListStructure - Creates a new child element of type NAXList
        /// </summary>
        public NAXList
        createListStructure( uint pIndex )
        {
            // The insert position is a raw child position across all kinds.
            return NAXList.create( mNav, pIndex, "ListStructure" );
        }

        /// <summary>
        /// deleteListStructure - Delete child element of type NAXList
        /// </summary>
        public bool
        deleteListStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes whichever child sits at this raw position, whatever its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getTableStructure - Returns child of type  NAXTable at index position
        /// </summary>
        public NAXTable
        getTableStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Same filtered walk, counting only table children.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 63u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXTable( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumTableStructure - Returns the number of child elements of type NAXTable
        /// </summary>
        public uint
        getNumTableStructure()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 63u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createTableStructure - Creates a new child element of type NAXTable
        /// </summary>
        public NAXTable
        createTableStructure( uint pIndex )
        {
            // The insert position counts all children.
            return NAXTable.create( mNav, pIndex, "TableStructure" );
        }

        /// <summary>
        /// deleteTableStructure - Delete child element of type NAXTable
        /// </summary>
        public bool
        deleteTableStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes the child at this raw position regardless of its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getFigureStructure - Returns child of type  NAXFigure at index position
        /// </summary>
        public NAXFigure
        getFigureStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Same filtered walk, counting only figure children.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 13u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXFigure( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumFigureStructure - Returns the number of child elements of type NAXFigure
        /// </summary>
        public uint
        getNumFigureStructure()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 13u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createFigureStructure - Creates a new child element of type NAXFigure
        /// </summary>
        public NAXFigure
        createFigureStructure( uint pIndex )
        {
            // The insert position counts all children.
            return NAXFigure.create( mNav, pIndex, "FigureStructure" );
        }

        /// <summary>
        /// deleteFigureStructure - Delete child element of type NAXFigure
        /// </summary>
        public bool
        deleteFigureStructure( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes the child at this raw position regardless of its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getMarker - Returns the value of attribute Marker in string encoded form
        /// </summary>
        public string getMarker()
        {
            // Marker has no default, so asking for it when absent throws; call hasMarker first.
            if( !mNav.hasAttributeValue( "Marker" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "Marker" ).getDecoded( );
        }

        /// <summary>
        /// hasMarker - Checks if the optional attribute Marker exists at this object
        /// </summary>
        public bool
        hasMarker()
        {
            return mNav.hasAttributeValue( "Marker" );
        }

        /// <summary>
        /// removeMarker - Delete optional Marker attribute at this object
        /// </summary>
        public bool
        removeMarker()
        {
            return mNav.removeAttribute( "Marker" );
        }

        /// <summary>
        /// setMarker - Sets the value of attribute Marker in string encoded form
        /// </summary>
        public void
        setMarker( string pObject )
        {
            // Overwrites in place when present, so Marker is never duplicated.
            if( !mNav.hasAttributeValue( "Marker" ) )
            {
                mNav.addAttribute( "Marker", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "Marker", pObject, true );
            }
        }

        /// <summary>
        /// create - static creation function for type listItemType
        /// </summary>
        public static NAXListItem
        create( RalleRio.XMLNavigator pNav, uint pIndex, string pName )
        {
            /* create schema conform XML data structure  */

            /* insert XML element with pName*/
            pNav.insertChild( pName, pIndex, true );
            // No attribute is required, so the new list item is created empty.
            return new NAXListItem( pNav );
        }

        /// <summary>
        /// intialize - simple creation function  for type listItemType
        /// </summary>
        public void
        intialize
        ( 
        )
        { 
        }

        /// <summary>
        /// getChild - get method, returns  NAXBase of type child element at index pIndex
        /// </summary>
        public NAXBase
        getChild( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // pIndex is a raw child position, unlike the typed getters.
            if( !pNav.toChild( pIndex ) )
            {
                throw new Exception( "ERR_OBJECT_NOT_FOUND" );
            }

		    XMLString tag = pNav.getName();

            // The result carries only the type; use the matching copy constructor for typed
            // access.
            if( tag.compare( "ParagraphStructure" ) ) return new NAXBase( pNav, NXType.xParagraph );
            if( tag.compare( "ListStructure" ) ) return new NAXBase( pNav, NXType.xList );
            if( tag.compare( "TableStructure" ) ) return new NAXBase( pNav, NXType.xTable );
            if( tag.compare( "FigureStructure" ) ) return new NAXBase( pNav, NXType.xFigure );

            // Tags outside the four allowed kinds are treated as a parse error.
            throw new Exception( "ERR_OBJECT_PARSE_ERROR" );
        }

        /// <summary>
        /// getNumChilds - returns number of child elements in an unsorted group
        /// </summary>
        public uint
        getNumChilds()
        {
            return mNav.getNumberOfChilds(  );
        }

        /// <summary>
        /// accept - Visitor Factory method
        /// </summary>
        public void
        accept( NAXVisitorBase pVisitor )
        {
            if( !pVisitor.visit( this ) ) return ;

            // The child count is fixed up front and the walk navigator is advanced before each
            // child is visited.
            uint numChilds = mNav.getNumberOfChilds(  );
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            pNav.toChild( 0 );
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                RalleRio.XMLNavigator pChildNav = new RalleRio.XMLNavigator( pNav );
                bool bStop = !pNav.toSibling();
                RalleRio.XMLString tag = pChildNav.getName();

                /* select all objects of type NAXParagraph */
                
                if( tag.compare( 35u ) )
                {
                    {
                        NAXParagraph actParagraphStructure = new NAXParagraph( pChildNav );
                        actParagraphStructure.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXList */
                
                else if( tag.compare( 28u ) )
                {
                    {
                        NAXList actListStructure = new NAXList( pChildNav );
                        actListStructure.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXTable */
                
                else if( tag.compare( 63u ) )
                {
                    {
                        NAXTable actTableStructure = new NAXTable( pChildNav );
                        actTableStructure.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXFigure */
                
                else if( tag.compare( 13u ) )
                {
                    {
                        NAXFigure actFigureStructure = new NAXFigure( pChildNav );
                        actFigureStructure.accept( pVisitor ); ;
                    }
                }

                /* element of unknown type */
                else
                {
                    // One unknown child aborts the traversal, and leave is not called for this
                    // item.
                    throw new Exception( "ERR_OBJECT_PARSE_ERROR" );
                }
                /* stop at last object */
                if( bStop ) break;
            }

            pVisitor.leave( this );
        }
    }
}
