/*
 * Wraps an xNamedElement XML node and gives access to its single NameReference attribute;
 * getNameReference throws ERR_OBJECT_ATTRIBUTE_NOT_FOUND when the attribute is absent, and accept
 * visits no children.
 */
using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    class NAXNamedElement : NAXBase
    {
public				NAXNamedElement()
				: base()
				{
				}
				
				
				public 				NAXNamedElement (XMLNavigator pNav)
				: base(pNav, NXType.xNamedElement)
				{
				}

				/// <summary>
				/// Rejects a pBase whose type is not xNamedElement with ERR_OBJECT_TYPE_MISMATCH.
				/// </summary>
				public				NAXNamedElement (NAXBase pBase)
				: base(pBase.mNav, pBase.mType)
				{
					if ( mType != NXType.xNamedElement )
					{
						throw ( new Exception ("ERR_OBJECT_TYPE_MISMATCH") );

					}
				}






				public 		string
				getNameReference()
	            		{
				if ( !( mNav.hasAttributeValue("NameReference") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("NameReference").getDecoded();

				}

	          		public 		bool
				hasNameReference()
	            		{
		    			
		    			return mNav.hasAttributeValue("NameReference");
				}

	            		public 		bool
				removeNameReference()
	            		{
		    			return mNav.removeAttribute("NameReference");
				}

				/// <summary>
				/// Adds NameReference when it is absent and otherwise overwrites it, so repeated
				/// calls keep one attribute.
				/// </summary>
				public 		void
				setNameReference( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("NameReference") ) )
				{
				    mNav.addAttribute("NameReference", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("NameReference", pObject, true);
				}


				/// <summary>
				/// The empty NameReference is added through the same pNav that is wrapped and
				/// returned; intialize writes a value through setNameReference.
				/// </summary>
				public static		NAXNamedElement
				create( XMLNavigator pNav, uint pIndex, string pName )
				{
					pNav.insertChild(pName, pIndex, true);
					pNav.addAttribute("NameReference", "", true);
					return new NAXNamedElement(pNav);
				}

				public		void intialize(string pNameReference)
				{
					setNameReference(pNameReference);
				}

		/// <summary>
		/// If visit returns false, leave is not called.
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
