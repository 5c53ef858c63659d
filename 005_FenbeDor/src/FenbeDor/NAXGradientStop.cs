/*
 * Wraps an xGradientStop XML node and reads and writes its Color and Offset attributes through
 * mNav; it has no child elements, so accept only brackets visit with leave. Each getter throws
 * ERR_OBJECT_ATTRIBUTE_NOT_FOUND when its attribute is absent, and each setter adds the attribute
 * if absent or overwrites it otherwise.
 */
using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    class NAXGradientStop : NAXBase
    {
public				NAXGradientStop()
				: base()
				{
				}
				
				
				public 				NAXGradientStop (XMLNavigator pNav)
				: base(pNav, NXType.xGradientStop)
				{
				}

				public				NAXGradientStop (NAXBase pBase)
				: base(pBase.mNav, pBase.mType)
				{
					if ( mType != NXType.xGradientStop )
					{
						throw ( new Exception ("ERR_OBJECT_TYPE_MISMATCH") );

					}
				}






				public 		string
				getColor()
	            		{
				if ( !( mNav.hasAttributeValue("Color") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Color").getDecoded();

				}

	          		public 		bool
				hasColor()
	            		{
		    			
		    			return mNav.hasAttributeValue("Color");
				}

	            		public 		bool
				removeColor()
	            		{
		    			return mNav.removeAttribute("Color");
				}

				/// <summary>
				/// hasAttributeValue picks between addAttribute and setAttributeValueString, so a
				/// second call updates the existing attribute instead of adding another.
				/// </summary>
				public 		void
				setColor( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Color") ) )
				{
				    mNav.addAttribute("Color", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Color", pObject, true);
				}

				public 		double
				getOffset()
	            		{
				if ( !( mNav.hasAttributeValue("Offset") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Offset").asDouble();

				}

	          		public 		bool
				hasOffset()
	            		{
		    			
		    			return mNav.hasAttributeValue("Offset");
				}

	            		public 		bool
				removeOffset()
	            		{
		    			return mNav.removeAttribute("Offset");
				}

				public 		void
				setOffset( double		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Offset") ) )
				{
				    mNav.addAttribute("Offset", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Offset", pObject, true);
				}


				/// <summary>
				/// The empty Color and Offset attributes are added through the same pNav that is
				/// then wrapped, so they sit on the node the returned object reads.
				/// </summary>
				public static		NAXGradientStop
				create( XMLNavigator pNav, uint pIndex, string pName )
				{
					pNav.insertChild(pName, pIndex, true);
					pNav.addAttribute("Color", "", true);
					pNav.addAttribute("Offset", "", true);
					return new NAXGradientStop(pNav);
				}

				/// <summary>
				/// Writes both values through the setters, so each attribute is overwritten if
				/// present and added if not.
				/// </summary>
				public		void intialize(string pColor, double pOffset)
				{
					setColor(pColor);
					setOffset(pOffset);
				}

		/// <summary>
		/// When visit returns false, leave is skipped.
		/// </summary>
		public new	void accept(NAXVisitorBase pVisitor)
				{
					if ( !pVisitor.visit(this) )
					{
						return;
					}

					pVisitor.leave(this);
				}
    }
}
