namespace FenbeDor
{
    using System;
    using RalleRio;
    using DravoTiaObjects;


    /// <summary>
    /// Binding Class for Schema element paragraphType
    /// </summary>
    internal class NAXParagraph : NAXBase
    {
        /// <summary>
        /// NAXParagraph - Binding class for schema type paragraphType
        /// </summary>
        public NAXParagraph()
            : base()
        { }

        /// <summary>
        /// NAXParagraph - Constructor
        /// </summary>
        public 
        NAXParagraph( RalleRio.XMLNavigator pNav )
            : base ( pNav, NXType.xParagraph )
        {
        }

        /// <summary>
        /// NAXParagraph - Copy Constructor
        /// </summary>
        public 
        NAXParagraph( NAXBase pBase )
        : base ( pBase.mNav, pBase.mType )
        {
            // Only a base object already typed as a paragraph may be wrapped; any other type
            // throws at once.
            if( mType != NXType.xParagraph )
            {
                throw new Exception( "ERR_OBJECT_TYPE_MISMATCH" );
            }
        }

        /// <summary>
        /// getNamedElement - Returns child of type  NAXNamedElement at index position
        /// </summary>
        public NAXNamedElement
        getNamedElement( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // The loop runs once per child, counted from the parent, while the copied navigator
            // walks siblings; only children whose name matches the NamedElement tag count toward
            // pIndex.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 30u ) )
                {
                    // pIndex counts matching children only, so index 0 is the first NamedElement,
                    // not the first child.
                    if( index == pIndex )
                    {
                        return new NAXNamedElement( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            // Reached when fewer matching children exist than pIndex + 1, including when there are
            // no children at all.
            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumNamedElement - Returns the number of child elements of type NAXNamedElement
        /// </summary>
        public uint
        getNumNamedElement()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 30u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createNamedElement - Creates a new child element of type NAXNamedElement
        /// </summary>
        public NAXNamedElement
        createNamedElement( uint pIndex )
        {
            // pIndex here is a position among all children, unlike the getter, where it counts
            // NamedElement children only.
            return NAXNamedElement.create( mNav, pIndex, "NamedElement" );
        }

        /// <summary>
        /// deleteNamedElement - Delete child element of type NAXNamedElement
        /// </summary>
        public bool
        deleteNamedElement( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // pIndex is a raw child position, not a count of NamedElement children; an
            // out-of-range index returns false without deleting anything.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// create - static creation function for type paragraphType
        /// </summary>
        public static NAXParagraph
        create( RalleRio.XMLNavigator pNav, uint pIndex, string pName )
        {
            /* create schema conform XML data structure  */

            /* insert XML element with pName*/
            pNav.insertChild( pName, pIndex, true );
            return new NAXParagraph( pNav );
        }

        /// <summary>
        /// intialize - simple creation function  for type paragraphType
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
            // pIndex addresses any child regardless of its type.
            if( !pNav.toChild( pIndex ) )
            {
                throw new Exception( "ERR_OBJECT_NOT_FOUND" );
            }

		    XMLString tag = pNav.getName();

            // The returned NAXBase only carries the type; wrap it with the NAXNamedElement copy
            // constructor to get typed access.
            if( tag.compare( "NamedElement" ) ) return new NAXBase( pNav, NXType.xNamedElement );

            // A child with any other tag is treated as malformed content rather than skipped.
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

            // The child count is taken before walking, and the navigator is advanced before the
            // child is visited, so the walk keeps its place even if a visitor reads the child.
            uint numChilds = mNav.getNumberOfChilds(  );
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            pNav.toChild( 0 );
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                RalleRio.XMLNavigator pChildNav = new RalleRio.XMLNavigator( pNav );
                // A failed step means this child is the last one, and the loop ends after it is
                // handled.
                bool bStop = !pNav.toSibling();
                RalleRio.XMLString tag = pChildNav.getName();

                /* select all objects of type NAXNamedElement */
                
                if( tag.compare( 30u ) )
                {
                    {
                        NAXNamedElement actNamedElement = new NAXNamedElement( pChildNav );
                        actNamedElement.accept( pVisitor ); ;
                    }
                }

                /* element of unknown type */
                else
                {
                    // Any unexpected child aborts the whole traversal, and leave is never called
                    // for this paragraph.
                    throw new Exception( "ERR_OBJECT_PARSE_ERROR" );
                }
                /* stop at last object */
                if( bStop ) break;
            }

            pVisitor.leave( this );
        }
    }
}
