namespace FenbeDor
{
    using System;
    using RalleRio;
    using DravoTiaObjects;


    /// <summary>
    /// Binding Class for Schema element fixedPageType
    /// </summary>
    internal class NAXFixedPage : NAXBase
    {
        /// <summary>
        /// NAXFixedPage - Binding class for schema type fixedPageType
        /// </summary>
        public NAXFixedPage()
            : base()
        { }

        /// <summary>
        /// NAXFixedPage - Constructor
        /// </summary>
        public 
        NAXFixedPage( RalleRio.XMLNavigator pNav )
            : base ( pNav, NXType.xFixedPage )
        {
        }

        /// <summary>
        /// NAXFixedPage - Copy Constructor
        /// </summary>
        public 
        NAXFixedPage( NAXBase pBase )
        : base ( pBase.mNav, pBase.mType )
        {
            // Only a base object already typed as a fixed page may be wrapped.
            if( mType != NXType.xFixedPage )
            {
                throw new Exception( "ERR_OBJECT_TYPE_MISMATCH" );
            }
        }

        /// <summary>
        /// getFixedPageResources - Returns child of type  NAXCP_Resources at index position
        /// </summary>
        public NAXCP_Resources
        getFixedPageResources( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Only resource children count toward pIndex; paths, glyphs and canvases in between
            // are skipped.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 14u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXCP_Resources( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            // Thrown when fewer than pIndex + 1 resource children exist.
            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumFixedPageResources - Returns the number of child elements of type NAXCP_Resources
        /// </summary>
        public uint
        getNumFixedPageResources()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 14u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createFixedPageResources - Creates a new child element of type NAXCP_Resources
        /// </summary>
        public NAXCP_Resources
        createFixedPageResources( uint pIndex )
        {
            // The element name is the dotted property-element form, and getChild and accept match
            // that same name.
            return NAXCP_Resources.create( mNav, pIndex, "FixedPage.Resources" );
        }

        /// <summary>
        /// deleteFixedPageResources - Delete child element of type NAXCP_Resources
        /// </summary>
        public bool
        deleteFixedPageResources( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // pIndex counts all children, so this can remove a path, glyphs or canvas as well as
            // resources.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getPath - Returns child of type  NAXPath at index position
        /// </summary>
        public NAXPath
        getPath( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Counts only Path children; drawing order across kinds is kept only in raw child
            // positions.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 37u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXPath( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumPath - Returns the number of child elements of type NAXPath
        /// </summary>
        public uint
        getNumPath()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 37u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createPath - Creates a new child element of type NAXPath
        /// </summary>
        public NAXPath
        createPath( uint pIndex )
        {
            // The insert position is a raw child position and sets where the path falls among the
            // other elements.
            return NAXPath.create( mNav, pIndex, "Path" );
        }

        /// <summary>
        /// deletePath - Delete child element of type NAXPath
        /// </summary>
        public bool
        deletePath( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes the child at this raw position regardless of its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getGlyphs - Returns child of type  NAXGlyphs at index position
        /// </summary>
        public NAXGlyphs
        getGlyphs( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Counts only Glyphs children when matching pIndex.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 15u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXGlyphs( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumGlyphs - Returns the number of child elements of type NAXGlyphs
        /// </summary>
        public uint
        getNumGlyphs()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 15u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createGlyphs - Creates a new child element of type NAXGlyphs
        /// </summary>
        public NAXGlyphs
        createGlyphs( uint pIndex )
        {
            // The insert position counts all children.
            return NAXGlyphs.create( mNav, pIndex, "Glyphs" );
        }

        /// <summary>
        /// deleteGlyphs - Delete child element of type NAXGlyphs
        /// </summary>
        public bool
        deleteGlyphs( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes the child at this raw position regardless of its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getCanvas - Returns child of type  NAXCanvas at index position
        /// </summary>
        public NAXCanvas
        getCanvas( uint pIndex )
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            
            // Counts only Canvas children when matching pIndex.
            uint numChilds = mNav.getNumberOfChilds( );
            uint index = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 2u ) )
                {
                    if( index == pIndex )
                    {
                        return new NAXCanvas( pNav );
                    }
                    index++;
                }
                pNav.toSibling();
            }

            throw new Exception( "ERR_OBJECT_NOT_FOUND" );
        }

        /// <summary>
        /// getNumCanvas - Returns the number of child elements of type NAXCanvas
        /// </summary>
        public uint
        getNumCanvas()
        {
            RalleRio.XMLNavigator pNav    = new RalleRio.XMLNavigator( mNav );
            /* go to first child */
            pNav.toChild( 0 );

            uint numChilds = mNav.getNumberOfChilds( );
            uint result = 0;
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                if( pNav.getName().compare( 2u ) )
                {
                    result++;
                }
                pNav.toSibling();
            }
            return result;
        }

        /// <summary>
        /// createCanvas - Creates a new child element of type NAXCanvas
        /// </summary>
        public NAXCanvas
        createCanvas( uint pIndex )
        {
            // The insert position counts all children.
            return NAXCanvas.create( mNav, pIndex, "Canvas" );
        }

        /// <summary>
        /// deleteCanvas - Delete child element of type NAXCanvas
        /// </summary>
        public bool
        deleteCanvas( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // Deletes the child at this raw position regardless of its kind.
            return pNav.toChild( pIndex ) && pNav.deleteCurrent( true );
        }

        /// <summary>
        /// getWidth - Returns the value of attribute Width in double encoded form
        /// </summary>
        public double getWidth()
        {
            // Width has no default, so reading it when absent throws.
            if( !mNav.hasAttributeValue( "Width" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // The stored text is parsed as a double on every read.
            return pNav.getAttributeValue( "Width" ).asDouble( );
        }

        /// <summary>
        /// hasWidth - Checks if the optional attribute Width exists at this object
        /// </summary>
        public bool
        hasWidth()
        {
            return mNav.hasAttributeValue( "Width" );
        }

        /// <summary>
        /// removeWidth - Delete optional Width attribute at this object
        /// </summary>
        public bool
        removeWidth()
        {
            return mNav.removeAttribute( "Width" );
        }

        /// <summary>
        /// setWidth - Sets the value of attribute Width in double encoded form
        /// </summary>
        public void
        setWidth( double pObject )
        {
            // The double is passed on without conversion; adding and overwriting keep a single
            // Width attribute.
            if( !mNav.hasAttributeValue( "Width" ) )
            {
                mNav.addAttribute( "Width", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "Width", pObject, true );
            }
        }

        /// <summary>
        /// getHeight - Returns the value of attribute Height in double encoded form
        /// </summary>
        public double getHeight()
        {
            // Height has no default, so reading it when absent throws.
            if( !mNav.hasAttributeValue( "Height" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "Height" ).asDouble( );
        }

        /// <summary>
        /// hasHeight - Checks if the optional attribute Height exists at this object
        /// </summary>
        public bool
        hasHeight()
        {
            return mNav.hasAttributeValue( "Height" );
        }

        /// <summary>
        /// removeHeight - Delete optional Height attribute at this object
        /// </summary>
        public bool
        removeHeight()
        {
            return mNav.removeAttribute( "Height" );
        }

        /// <summary>
        /// setHeight - Sets the value of attribute Height in double encoded form
        /// </summary>
        public void
        setHeight( double pObject )
        {
            // Overwrites when present, so Height is never duplicated.
            if( !mNav.hasAttributeValue( "Height" ) )
            {
                mNav.addAttribute( "Height", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "Height", pObject, true );
            }
        }

        /// <summary>
        /// getContentBox - Returns the value of attribute ContentBox in string encoded form
        /// </summary>
        public string getContentBox()
        {
            // ContentBox is returned as raw decoded text and is not parsed into numbers here.
            if( !mNav.hasAttributeValue( "ContentBox" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "ContentBox" ).getDecoded( );
        }

        /// <summary>
        /// hasContentBox - Checks if the optional attribute ContentBox exists at this object
        /// </summary>
        public bool
        hasContentBox()
        {
            return mNav.hasAttributeValue( "ContentBox" );
        }

        /// <summary>
        /// removeContentBox - Delete optional ContentBox attribute at this object
        /// </summary>
        public bool
        removeContentBox()
        {
            return mNav.removeAttribute( "ContentBox" );
        }

        /// <summary>
        /// setContentBox - Sets the value of attribute ContentBox in string encoded form
        /// </summary>
        public void
        setContentBox( string pObject )
        {
            if( !mNav.hasAttributeValue( "ContentBox" ) )
            {
                mNav.addAttribute( "ContentBox", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "ContentBox", pObject, true );
            }
        }

        /// <summary>
        /// getBleedBox - Returns the value of attribute BleedBox in string encoded form
        /// </summary>
        public string getBleedBox()
        {
            // BleedBox is likewise returned as raw decoded text.
            if( !mNav.hasAttributeValue( "BleedBox" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "BleedBox" ).getDecoded( );
        }

        /// <summary>
        /// hasBleedBox - Checks if the optional attribute BleedBox exists at this object
        /// </summary>
        public bool
        hasBleedBox()
        {
            return mNav.hasAttributeValue( "BleedBox" );
        }

        /// <summary>
        /// removeBleedBox - Delete optional BleedBox attribute at this object
        /// </summary>
        public bool
        removeBleedBox()
        {
            return mNav.removeAttribute( "BleedBox" );
        }

        /// <summary>
        /// setBleedBox - Sets the value of attribute BleedBox in string encoded form
        /// </summary>
        public void
        setBleedBox( string pObject )
        {
            if( !mNav.hasAttributeValue( "BleedBox" ) )
            {
                mNav.addAttribute( "BleedBox", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "BleedBox", pObject, true );
            }
        }

        /// <summary>
        /// getName - Returns the value of attribute Name in string encoded form
        /// </summary>
        public string getName()
        {
            // This reads the Name attribute, not the element's tag name.
            if( !mNav.hasAttributeValue( "Name" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "Name" ).getDecoded( );
        }

        /// <summary>
        /// hasName - Checks if the optional attribute Name exists at this object
        /// </summary>
        public bool
        hasName()
        {
            return mNav.hasAttributeValue( "Name" );
        }

        /// <summary>
        /// removeName - Delete optional Name attribute at this object
        /// </summary>
        public bool
        removeName()
        {
            return mNav.removeAttribute( "Name" );
        }

        /// <summary>
        /// setName - Sets the value of attribute Name in string encoded form
        /// </summary>
        public void
        setName( string pObject )
        {
            if( !mNav.hasAttributeValue( "Name" ) )
            {
                mNav.addAttribute( "Name", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "Name", pObject, true );
            }
        }

        /// <summary>
        /// create - static creation function for type fixedPageType
        /// </summary>
        public static NAXFixedPage
        create( RalleRio.XMLNavigator pNav, uint pIndex, string pName )
        {
            /* create schema conform XML data structure  */

            /* insert XML element with pName*/
            pNav.insertChild( pName, pIndex, true );

            /* insert required element attribute  */
            pNav.addAttribute( "Width", "", true );

            /* insert required element attribute  */
            pNav.addAttribute( "Height", "", true );

            return new NAXFixedPage( pNav );
        }

        /// <summary>
        /// intialize - simple creation function  for type fixedPageType
        /// </summary>
        public void
        intialize
        ( 
            double pWidth,
            double pHeight

        )
        { 
            // Both required attributes must be set before the page can be read.
            setWidth( pWidth );
            setHeight( pHeight );
        }

        /// <summary>
        /// getChild - get method, returns  NAXBase of type child element at index pIndex
        /// </summary>
        public NAXBase
        getChild( uint pIndex )
        {
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            // pIndex is a raw child position.
            if( !pNav.toChild( pIndex ) )
            {
                throw new Exception( "ERR_OBJECT_NOT_FOUND" );
            }

		    XMLString tag = pNav.getName();

            // The result carries only the type; wrap it with the matching copy constructor for
            // typed access.
            if( tag.compare( "FixedPage.Resources" ) ) return new NAXBase( pNav, NXType.xCP_Resources );
            if( tag.compare( "Path" ) ) return new NAXBase( pNav, NXType.xPath );
            if( tag.compare( "Glyphs" ) ) return new NAXBase( pNav, NXType.xGlyphs );
            if( tag.compare( "Canvas" ) ) return new NAXBase( pNav, NXType.xCanvas );

            // Any other tag on a page child is treated as malformed.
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

            // Children are visited in document order, which for a page is drawing order.
            uint numChilds = mNav.getNumberOfChilds(  );
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            pNav.toChild( 0 );
            for( uint actChild = 0; actChild < numChilds; ++actChild )
            {
                RalleRio.XMLNavigator pChildNav = new RalleRio.XMLNavigator( pNav );
                // The walk navigator is moved on before the child is visited, and a failed step
                // marks the last child.
                bool bStop = !pNav.toSibling();
                RalleRio.XMLString tag = pChildNav.getName();

                /* select all objects of type NAXCP_Resources */
                
                if( tag.compare( 14u ) )
                {
                    {
                        NAXCP_Resources actFixedPageResources = new NAXCP_Resources( pChildNav );
                        actFixedPageResources.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXPath */
                
                else if( tag.compare( 37u ) )
                {
                    {
                        NAXPath actPath = new NAXPath( pChildNav );
                        actPath.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXGlyphs */
                
                else if( tag.compare( 15u ) )
                {
                    {
                        NAXGlyphs actGlyphs = new NAXGlyphs( pChildNav );
                        actGlyphs.accept( pVisitor ); ;
                    }
                }
                /* select all objects of type NAXCanvas */
                
                else if( tag.compare( 2u ) )
                {
                    {
                        NAXCanvas actCanvas = new NAXCanvas( pChildNav );
                        actCanvas.accept( pVisitor ); ;
                    }
                }

                /* element of unknown type */
                else
                {
                    // One unknown child stops the whole page traversal, and leave is not called
                    // for the page.
                    throw new Exception( "ERR_OBJECT_PARSE_ERROR" );
                }
                /* stop at last object */
                if( bStop ) break;
            }

            pVisitor.leave( this );
        }
    }
}
