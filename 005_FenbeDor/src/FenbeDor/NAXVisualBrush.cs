/*
 * Wraps an xVisualBrush XML node, exposing its Transform and Visual child elements and a set of
 * attributes. Child lookups count only children of the requested kind, while create, delete and
 * getChild take raw positions among all children. Attribute getters either fall back to a default
 * (Opacity, TileMode) or throw ERR_OBJECT_ATTRIBUTE_NOT_FOUND; setters add the attribute when
 * absent and overwrite it otherwise. create writes empty Viewbox, Viewport, ViewboxUnits and
 * ViewportUnits attributes, and intialize fills the same four. accept dispatches each child to
 * NAXCP_Transform or NAXCP_Visual for a visitor.
 */
using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    class NAXVisualBrush : NAXBase
    {
public				NAXVisualBrush()
				: base()
				{
				}
				
				
				public 				NAXVisualBrush (XMLNavigator pNav)
				: base(pNav, NXType.xVisualBrush)
				{
				}

				/// <summary>
				/// The check runs after the base constructor has taken pBase's navigator and type,
				/// so a mismatched wrapper throws ERR_OBJECT_TYPE_MISMATCH instead of being
				/// rewrapped.
				/// </summary>
				public				NAXVisualBrush (NAXBase pBase)
				: base(pBase.mNav, pBase.mType)
				{
					if ( mType != NXType.xVisualBrush )
					{
						throw ( new Exception ("ERR_OBJECT_TYPE_MISMATCH") );

					}
				}

				/// <summary>
				/// Returns the pIndex-th Transform child, skipping Visual and other children: with
				/// children [Visual, Transform, Transform], pIndex 1 returns the third child. No
				/// such child, including on an empty node, throws ERR_OBJECT_NOT_FOUND.
				/// </summary>
				public		NAXCP_Transform
				getVisualBrushTransform(uint pIndex)
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					// The bound is the total child count, re-read each pass, so nav advances once
					// per child whether or not it matched.
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xCP_Transform) )
						{
							if ( cindex == pIndex )
							{
								return new NAXCP_Transform ( nav );
							}
							else
							{
								cindex++;
							}
						}
						nav.toSibling();
					}


					throw ( new Exception ("ERR_OBJECT_NOT_FOUND") );
				}


				/// <summary>
				/// With no children the loop never runs and 0 is returned; Visual children are not
				/// counted.
				/// </summary>
				public		uint
				getNumVisualBrushTransform()
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xCP_Transform) )
						{
							cindex++;
						}
						nav.toSibling();
					}
					return cindex;
				}

		/// <summary>
		/// The new element is inserted through a copy of mNav, so pIndex is a position among all children and
		/// not among Transform children only.
		/// </summary>
		public		NAXCP_Transform
				createVisualBrushTransform(uint pIndex)
				{
					return NAXCP_Transform.create(new XMLNavigator(mNav), pIndex, "VisualBrush.Transform");



				}


				/// <summary>
				/// pIndex is a raw child position and the name is not checked, so with children
				/// [Visual, Transform] a call with 0 removes the Visual; false means no child sits
				/// at pIndex.
				/// </summary>
				public		bool
				deleteVisualBrushTransform( uint	pIndex )
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					if ( nav.toChild(pIndex) )
					{
						return nav.deleteCurrent(true);
					}
					else
					{
						return false;
					}
				}



				/// <summary>
				/// Same rank-based scan as getVisualBrushTransform, matching Visual children: with
				/// [Transform, Visual], pIndex 0 returns the second child.
				/// </summary>
				public		NAXCP_Visual
				getVisualBrushVisual(uint pIndex)
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xCP_Visual) )
						{
							if ( cindex == pIndex )
							{
								return new NAXCP_Visual ( nav );
							}
							else
							{
								cindex++;
							}
						}
						nav.toSibling();
					}


					throw ( new Exception ("ERR_OBJECT_NOT_FOUND") );
				}


				public		uint
				getNumVisualBrushVisual()
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xCP_Visual) )
						{
							cindex++;
						}
						nav.toSibling();
					}
					return cindex;
				}

		/// <summary>
		/// Uses the same insertion as createVisualBrushTransform, with the element name
		/// VisualBrush.Visual.
		/// </summary>
		public		NAXCP_Visual
				createVisualBrushVisual(uint pIndex)
				{
					return NAXCP_Visual.create(new XMLNavigator(mNav), pIndex, "VisualBrush.Visual");



				}


				/// <summary>
				/// Shares the raw-position rule of deleteVisualBrushTransform, so it removes a
				/// Transform child if one sits at pIndex.
				/// </summary>
				public		bool
				deleteVisualBrushVisual( uint	pIndex )
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					if ( nav.toChild(pIndex) )
					{
						return nav.deleteCurrent(true);
					}
					else
					{
						return false;
					}
				}




				

				/// <summary>
				/// A missing Opacity is not an error: getDefaultOpacity's 1 is returned, so callers
				/// cannot tell an absent attribute from an explicit 1 without hasOpacity.
				/// </summary>
				public 		double
				getOpacity()
	            		{
				if ( !( mNav.hasAttributeValue("Opacity") ) )
				{
				    return getDefaultOpacity();
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Opacity").asDouble();

				}

	          		public 		bool
				hasOpacity()
	            		{
		    			
		    			return mNav.hasAttributeValue("Opacity");
				}

	            		public 		bool
				removeOpacity()
	            		{
		    			return mNav.removeAttribute("Opacity");
				}

				/// <summary>
				/// Adds Opacity when absent, otherwise overwrites it; removeOpacity makes
				/// getOpacity fall back to 1 again.
				/// </summary>
				public 		void
				setOpacity( double		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Opacity") ) )
				{
				    mNav.addAttribute("Opacity", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Opacity", pObject, true);
				}

				public 		double
				getDefaultOpacity()
	            		{
				return 1;
				}

				/// <summary>
				/// Reads the Transform attribute as decoded text; it is separate from the Transform
				/// child elements, and create does not add it, so on a node made by create it
				/// throws until setTransform runs.
				/// </summary>
				public 		string
				getTransform()
	            		{
				if ( !( mNav.hasAttributeValue("Transform") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Transform").getDecoded();

				}

	          		public 		bool
				hasTransform()
	            		{
		    			
		    			return mNav.hasAttributeValue("Transform");
				}

	            		public 		bool
				removeTransform()
	            		{
		    			return mNav.removeAttribute("Transform");
				}

				public 		void
				setTransform( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Transform") ) )
				{
				    mNav.addAttribute("Transform", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Transform", pObject, true);
				}

				/// <summary>
				/// create adds Viewbox with an empty value; intialize or setViewbox replaces it.
				/// </summary>
				public 		string
				getViewbox()
	            		{
				if ( !( mNav.hasAttributeValue("Viewbox") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Viewbox").getDecoded();

				}

	          		public 		bool
				hasViewbox()
	            		{
		    			
		    			return mNav.hasAttributeValue("Viewbox");
				}

	            		public 		bool
				removeViewbox()
	            		{
		    			return mNav.removeAttribute("Viewbox");
				}

				public 		void
				setViewbox( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Viewbox") ) )
				{
				    mNav.addAttribute("Viewbox", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Viewbox", pObject, true);
				}

				/// <summary>
				/// Throws when Viewport is absent; create adds it with an empty value.
				/// </summary>
				public 		string
				getViewport()
	            		{
				if ( !( mNav.hasAttributeValue("Viewport") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Viewport").getDecoded();

				}

	          		public 		bool
				hasViewport()
	            		{
		    			
		    			return mNav.hasAttributeValue("Viewport");
				}

	            		public 		bool
				removeViewport()
	            		{
		    			return mNav.removeAttribute("Viewport");
				}

				public 		void
				setViewport( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Viewport") ) )
				{
				    mNav.addAttribute("Viewport", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Viewport", pObject, true);
				}

				/// <summary>
				/// A missing TileMode yields getDefaultTileMode, a NAXTileMode of type None; a
				/// present value is decoded and passed to the NAXTileMode string constructor.
				/// </summary>
				public 		NAXTileMode
				getTileMode()
	            		{
				if ( !( mNav.hasAttributeValue("TileMode") ) )
				{
				    return ( getDefaultTileMode ( ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return new NAXTileMode( tXMLNavigator.getAttributeValue("TileMode").getDecoded() );

				}

	          		public 		bool
				hasTileMode()
	            		{
		    			
		    			return mNav.hasAttributeValue("TileMode");
				}

	            		public 		bool
				removeTileMode()
	            		{
		    			return mNav.removeAttribute("TileMode");
				}

				/// <summary>
				/// The mode is stored as pObject.asString(), the form getTileMode hands back to the
				/// NAXTileMode constructor.
				/// </summary>
				public 		void
				setTileMode( NAXTileMode		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("TileMode") ) )
				{
				    mNav.addAttribute("TileMode", pObject.asString(), true);
				    return;
				}
				mNav.setAttributeValueString("TileMode", pObject.asString(), true);
				}

				public 		NAXTileMode
				getDefaultTileMode()
	            		{
				return new NAXTileMode( NAXTileMode.NAXTileModeType.None );
				}

				/// <summary>
				/// Unlike TileMode there is no default: a missing ViewboxUnits throws
				/// ERR_OBJECT_ATTRIBUTE_NOT_FOUND.
				/// </summary>
				public 		NAXViewUnits
				getViewboxUnits()
	            		{
				if ( !( mNav.hasAttributeValue("ViewboxUnits") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return new NAXViewUnits( tXMLNavigator.getAttributeValue("ViewboxUnits").getDecoded() );

				}

	          		public 		bool
				hasViewboxUnits()
	            		{
		    			
		    			return mNav.hasAttributeValue("ViewboxUnits");
				}

	            		public 		bool
				removeViewboxUnits()
	            		{
		    			return mNav.removeAttribute("ViewboxUnits");
				}

				/// <summary>
				/// Stores pObject.asString(), which getViewboxUnits reads back through the
				/// NAXViewUnits string constructor.
				/// </summary>
				public 		void
				setViewboxUnits( NAXViewUnits		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("ViewboxUnits") ) )
				{
				    mNav.addAttribute("ViewboxUnits", pObject.asString(), true);
				    return;
				}
				mNav.setAttributeValueString("ViewboxUnits", pObject.asString(), true);
				}

				/// <summary>
				/// Same rule as getViewboxUnits: no default, so a missing ViewportUnits throws.
				/// </summary>
				public 		NAXViewUnits
				getViewportUnits()
	            		{
				if ( !( mNav.hasAttributeValue("ViewportUnits") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return new NAXViewUnits( tXMLNavigator.getAttributeValue("ViewportUnits").getDecoded() );

				}

	          		public 		bool
				hasViewportUnits()
	            		{
		    			
		    			return mNav.hasAttributeValue("ViewportUnits");
				}

	            		public 		bool
				removeViewportUnits()
	            		{
		    			return mNav.removeAttribute("ViewportUnits");
				}

				public 		void
				setViewportUnits( NAXViewUnits		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("ViewportUnits") ) )
				{
				    mNav.addAttribute("ViewportUnits", pObject.asString(), true);
				    return;
				}
				mNav.setAttributeValueString("ViewportUnits", pObject.asString(), true);
				}

				/// <summary>
				/// The Visual attribute is plain text, separate from the Visual child elements, and
				/// create does not add it.
				/// </summary>
				public 		string
				getVisual()
	            		{
				if ( !( mNav.hasAttributeValue("Visual") ) )
				{
				    throw ( new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND" ) );
				}
				
		                XMLNavigator tXMLNavigator = new XMLNavigator(mNav);
		    			
		    		return tXMLNavigator.getAttributeValue("Visual").getDecoded();

				}

	          		public 		bool
				hasVisual()
	            		{
		    			
		    			return mNav.hasAttributeValue("Visual");
				}

	            		public 		bool
				removeVisual()
	            		{
		    			return mNav.removeAttribute("Visual");
				}

				public 		void
				setVisual( string		pObject)
	            		{
				if ( !( mNav.hasAttributeValue("Visual") ) )
				{
				    mNav.addAttribute("Visual", pObject, true);
				    return;
				}
				mNav.setAttributeValueString("Visual", pObject, true);
				}


				/// <summary>
				/// Inserts pName at pIndex and adds four empty attributes through the same pNav
				/// that is wrapped; Opacity, TileMode, Transform and Visual are left out, so their
				/// getters default or throw.
				/// </summary>
				public static		NAXVisualBrush
				create( XMLNavigator pNav, uint pIndex, string pName )
				{
					pNav.insertChild(pName, pIndex, true);
					pNav.addAttribute("Viewbox", "", true);
					pNav.addAttribute("Viewport", "", true);
					pNav.addAttribute("ViewboxUnits", "", true);
					pNav.addAttribute("ViewportUnits", "", true);
					return new NAXVisualBrush(pNav);
				}

				/// <summary>
				/// Sets the four attributes that create adds, in the same order, each through its
				/// setter.
				/// </summary>
				public		void intialize(string pViewbox, string pViewport, NAXViewUnits pViewboxUnits, NAXViewUnits pViewportUnits)
				{
					setViewbox(pViewbox);
					setViewport(pViewport);
					setViewboxUnits(pViewboxUnits);
					setViewportUnits(pViewportUnits);
				}

		/// <summary>
		/// Matches the literal names VisualBrush.Transform and VisualBrush.Visual and returns a
		/// generic NAXBase tagged with the matching type; a missing child throws
		/// ERR_OBJECT_NOT_FOUND and any other name ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public		NAXBase getChild( uint	pIndex )
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					if ( !nav.toChild(pIndex) )
					{
						throw ( new Exception ("ERR_OBJECT_NOT_FOUND") );
					}
					
					XMLString str = nav.getName();
                    			if ( str.compare("VisualBrush.Transform") )
                    			{
						return new NAXBase(nav, NXType.xCP_Transform);                    				
                    			}
                    			else if ( str.compare("VisualBrush.Visual") )
                    			{
						return new NAXBase(nav, NXType.xCP_Visual);                    				
                    			}
                    			else
                    			{
                    				throw ( new Exception ("ERR_OBJECT_PARSE_ERROR") );
                    			}
				}
				
				public		uint getNumChilds( )
				{
					return mNav.getNumberOfChilds();
				}

		/// <summary>
		/// If visit returns false, neither the children nor leave are reached.
		/// </summary>
		public new	void accept(NAXVisitorBase pVisitor)
				{
					if ( !pVisitor.visit(this) )
					{
						return;
					}
			
					uint i = mNav.getNumberOfChilds ( );
					
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);
					for ( uint c = 0; c < i; c++ )
					{
						// nav2 pins the current child before nav advances; last marks the final
						// child so the loop ends after it.
						XMLNavigator nav2 = new XMLNavigator(nav);
						bool last = ( ! nav.toSibling ( ) );

						XMLString str = nav2.getName();
                    				if ( str.compare(NXCN.xCP_Transform) )
                    				{
						    NAXCP_Transform gobj = new NAXCP_Transform (nav2);
						    gobj.accept(pVisitor);
                    				}
                    				else if ( str.compare(NXCN.xCP_Visual) )
                    				{
						    NAXCP_Visual gobj = new NAXCP_Visual (nav2);
						    gobj.accept(pVisitor);
                    				}
                    				else
                    				{
                    				    // A child of any other name throws after visit(this), so
                    				    // leave(this) is never reached for this brush.
                    				    throw ( new Exception ("ERR_OBJECT_PARSE_ERROR") );
                    				}
					    if (last ) break;
					}
			

					pVisitor.leave(this);
				}
    }
}
