namespace FenbeDor
{
    using System;
    using RalleRio;
    using DravoTiaObjects;


    /// <summary>
    /// Binding Class for Schema element polyLineSegmentType
    /// </summary>
    internal class NAXPolyLineSegment : NAXBase
    {
        /// <summary>
        /// NAXPolyLineSegment - Binding class for schema type polyLineSegmentType
        /// </summary>
        public NAXPolyLineSegment()
            : base()
        { }

        /// <summary>
        /// NAXPolyLineSegment - Constructor
        /// </summary>
        public 
        NAXPolyLineSegment( RalleRio.XMLNavigator pNav )
            : base ( pNav, NXType.xPolyLineSegment )
        {
        }

        /// <summary>
        /// NAXPolyLineSegment - Copy Constructor
        /// </summary>
        public 
        NAXPolyLineSegment( NAXBase pBase )
        : base ( pBase.mNav, pBase.mType )
        {
            // The wrapper only shares the source's navigator and type, so a base object of any
            // other type is refused here rather than misread later.
            if( mType != NXType.xPolyLineSegment )
            {
                throw new Exception( "ERR_OBJECT_TYPE_MISMATCH" );
            }
        }

        /// <summary>
        /// getPoints - Returns the value of attribute Points in string encoded form
        /// </summary>
        public string getPoints()
        {
            // Points is required by the schema, so a missing value is reported as an error instead
            // of returning a default.
            if( !mNav.hasAttributeValue( "Points" ) )
            {
                throw new Exception( "ERR_OBJECT_ATTRIBUTE_NOT_FOUND" );
            }

            // Reading goes through a copy of the navigator so this object's own position is left
            // untouched.
            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "Points" ).getDecoded( );
        }

        /// <summary>
        /// hasPoints - Checks if the optional attribute Points exists at this object
        /// </summary>
        public bool
        hasPoints()
        {
            return mNav.hasAttributeValue( "Points" );
        }

        /// <summary>
        /// removePoints - Delete optional Points attribute at this object
        /// </summary>
        public bool
        removePoints()
        {
            return mNav.removeAttribute( "Points" );
        }

        /// <summary>
        /// setPoints - Sets the value of attribute Points in string encoded form
        /// </summary>
        public void
        setPoints( string pObject )
        {
            // An existing attribute is overwritten in place, and a missing one is added, so
            // repeated calls never create a duplicate Points attribute.
            if( !mNav.hasAttributeValue( "Points" ) )
            {
                mNav.addAttribute( "Points", pObject, true );
            }
            else
            {
                 mNav.setAttributeValueString( "Points", pObject, true );
            }
        }

        /// <summary>
        /// getIsStroked - Returns the value of attribute IsStroked in bool encoded form
        /// </summary>
        public bool
        getIsStroked()
        {
            // An absent IsStroked is not an error; the schema default is returned instead.
            if( !mNav.hasAttributeValue( "IsStroked" ) )
            {
                return getDefaultIsStroked( );
            }

            RalleRio.XMLNavigator pNav = new RalleRio.XMLNavigator( mNav );
            return pNav.getAttributeValue( "IsStroked" ).asBool( );
        }

        /// <summary>
        /// hasIsStroked - Checks if the optional attribute IsStroked exists at this object
        /// </summary>
        public bool
        hasIsStroked()
        {
            return mNav.hasAttributeValue( "IsStroked" );
        }

        /// <summary>
        /// removeIsStroked - Delete optional IsStroked attribute at this object
        /// </summary>
        public bool
        removeIsStroked()
        {
            return mNav.removeAttribute( "IsStroked" );
        }

        /// <summary>
        /// setIsStroked - Sets the value of attribute IsStroked in bool encoded form
        /// </summary>
        public void
        setIsStroked( bool pObject )
        {
            // The value is written as the lowercase literals "true" or "false" rather than through
            // bool.ToString, which would give "True" or "False".
            string valueString = "false";
            if(pObject)valueString = "true";

            if( !mNav.hasAttributeValue( "IsStroked" ) )
            {
                mNav.addAttribute( "IsStroked", valueString, true );
            }
            else
            {
                 mNav.setAttributeValueString( "IsStroked", valueString, true );
            }
        }

        /// <summary>
        /// getDefaultIsStroked - Returns the default value of attribute IsStroked
        /// </summary>
        public bool
        getDefaultIsStroked()
        {
            // This default is what getIsStroked returns whenever the attribute is missing, so
            // changing it changes how every segment without IsStroked reads.
            return true;
        }

        /// <summary>
        /// create - static creation function for type polyLineSegmentType
        /// </summary>
        public static NAXPolyLineSegment
        create( RalleRio.XMLNavigator pNav, uint pIndex, string pName )
        {
            /* create schema conform XML data structure  */

            /* insert XML element with pName*/
            pNav.insertChild( pName, pIndex, true );

            /* insert required element attribute  */
            pNav.addAttribute( "Points", "", true );

            // The required Points attribute is created empty, so a new segment holds an empty
            // point list until intialize or setPoints fills it.
            return new NAXPolyLineSegment( pNav );
        }

        /// <summary>
        /// intialize - simple creation function  for type polyLineSegmentType
        /// </summary>
        public void
        intialize
        ( 
            string pPoints

        )
        { 
            // Only the required attribute is set here; IsStroked stays absent and therefore reads
            // as its default of true.
            setPoints( pPoints );
        }

        /// <summary>
        /// accept - Visitor Factory method
        /// </summary>
        public void
        accept( NAXVisitorBase pVisitor )
        {
            // Returning false from visit skips leave as well, so visit and leave are only paired
            // when visit agrees to continue.
            if( !pVisitor.visit( this ) ) return ;
            pVisitor.leave( this );
        }
    }
}
