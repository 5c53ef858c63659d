/*
 * Wraps an xDocumentOutline XML node held in mNav and exposes its OutlineEntry children as typed
 * NAXOutlineEntry wrappers. Counting and lookup scan the children in order from the first,
 * matching by name, whereas getChild and deleteOutlineEntry address a child by its raw position.
 * accept forwards a visitor to each child in document order.
 */
using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    class NAXDocumentOutline : NAXBase
    {
public				NAXDocumentOutline()
				: base()
				{
				}
				
				
				public 				NAXDocumentOutline (XMLNavigator pNav)
				: base(pNav, NXType.xDocumentOutline)
				{
				}

				/// <summary>
				/// The type is checked only after the base constructor has taken pBase's navigator
				/// and type, so a mismatched wrapper throws ERR_OBJECT_TYPE_MISMATCH.
				/// </summary>
				public				NAXDocumentOutline (NAXBase pBase)
				: base(pBase.mNav, pBase.mType)
				{
					if ( mType != NXType.xDocumentOutline )
					{
						throw ( new Exception ("ERR_OBJECT_TYPE_MISMATCH") );

					}
				}

				public		NAXOutlineEntry
				getOutlineEntry(uint pIndex)
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xOutlineEntry) )
						{
							if ( cindex == pIndex )
							{
								return new NAXOutlineEntry ( nav );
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
				/// The loop runs once per child regardless of names, so a node with no children
				/// yields 0 without calling getName.
				/// </summary>
				public		uint
				getNumOutlineEntry()
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xOutlineEntry) )
						{
							cindex++;
						}
						nav.toSibling();
					}
					return cindex;
				}

		/// <summary>
		/// Unlike the VisualBrush create methods, mNav itself is passed to NAXOutlineEntry.create
		/// rather than a new navigator built from it.
		/// </summary>
		public		NAXOutlineEntry
				createOutlineEntry(uint pIndex)
				{
					return NAXOutlineEntry.create(mNav, pIndex, "OutlineEntry");



				}


				public		bool
				deleteOutlineEntry( uint	pIndex )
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
				/// Inserts pName at pIndex through pNav and wraps that same navigator; no
				/// attributes are added.
				/// </summary>
				public static		NAXDocumentOutline
				create( XMLNavigator pNav, uint pIndex, string pName )
				{
					pNav.insertChild(pName, pIndex, true);
					return new NAXDocumentOutline(pNav);
				}

				public		void intialize()
				{
				}

		/// <summary>
		/// A missing child throws ERR_OBJECT_NOT_FOUND; a child not literally named OutlineEntry
		/// throws ERR_OBJECT_PARSE_ERROR.
		/// </summary>
		public		NAXBase getChild( uint	pIndex )
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					if ( !nav.toChild(pIndex) )
					{
						throw ( new Exception ("ERR_OBJECT_NOT_FOUND") );
					}
					
					XMLString str = nav.getName();
                    			if ( str.compare("OutlineEntry") )
                    			{
						return new NAXBase(nav, NXType.xOutlineEntry);                    				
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

		public new	void accept(NAXVisitorBase pVisitor)
				{
					if ( !pVisitor.visit(this) )
					{
						return;
					}
			
					uint i = mNav.getNumberOfChilds ( );
					
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);
					// i is read once before the walk, and the last flag breaks the loop as soon as
					// toSibling finds no further child.
					for ( uint c = 0; c < i; c++ )
					{
						XMLNavigator nav2 = new XMLNavigator(nav);
						bool last = ( ! nav.toSibling ( ) );

						XMLString str = nav2.getName();
                    				if ( str.compare(NXCN.xOutlineEntry) )
                    				{
						    NAXOutlineEntry gobj = new NAXOutlineEntry (nav2);
						    gobj.accept(pVisitor);
                    				}
                    				else
                    				{
                    				    throw ( new Exception ("ERR_OBJECT_PARSE_ERROR") );
                    				}
					    if (last ) break;
					}
			

					pVisitor.leave(this);
				}
    }
}
