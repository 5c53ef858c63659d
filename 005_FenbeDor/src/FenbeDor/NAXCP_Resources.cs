/*
 * Wraps an xCP_Resources XML node held in the navigator mNav and exposes its ResourceDictionary
 * children. Lookups and counts walk a new navigator built from mNav, so mNav itself stays where it
 * is, while delete and getChild take raw child positions. accept hands each ResourceDictionary
 * child to a visitor and throws on any other child.
 */
using System;
using DravoTiaObjects;
using RalleRio;

namespace FenbeDor
{
    class NAXCP_Resources : NAXBase
    {
public				NAXCP_Resources()
				: base()
				{
				}
				
				
				public 				NAXCP_Resources (XMLNavigator pNav)
				: base(pNav, NXType.xCP_Resources)
				{
				}

				public				NAXCP_Resources (NAXBase pBase)
				: base(pBase.mNav, pBase.mType)
				{
					if ( mType != NXType.xCP_Resources )
					{
						throw ( new Exception ("ERR_OBJECT_TYPE_MISMATCH") );

					}
				}

				/// <summary>
				/// Counts only children named ResourceDictionary: with children
				/// [ResourceDictionary, Other, ResourceDictionary], pIndex 1 returns the third
				/// child; with no match at that rank, or no children at all, it throws
				/// ERR_OBJECT_NOT_FOUND.
				/// </summary>
				public		NAXBase
				getResourceDictionary(uint pIndex)
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xResourceDictionary) )
						{
							if ( cindex == pIndex )
							{
								return new NAXBase(nav, NXType.xResourceDictionary);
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
				getNumResourceDictionary()
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					nav.toChild(0);

					uint cindex = 0;
					
					for ( uint i=0; i < mNav.getNumberOfChilds(); i++ )
					{
					
						if ( nav.getName().compare(NXCN.xResourceDictionary) )
						{
							cindex++;
						}
						nav.toSibling();
					}
					return cindex;
				}

		public		NAXBase
				createResourceDictionary(uint pIndex)
				{
					return NAXResourceDictionary.create(mNav, pIndex, "ResourceDictionary");



				}


				/// <summary>
				/// pIndex is a raw child position, not the rank used by getResourceDictionary, and
				/// the child's name is not checked before it is deleted.
				/// </summary>
				public		bool
				deleteResourceDictionary( uint	pIndex )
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





				public static		NAXCP_Resources
				create( XMLNavigator pNav, uint pIndex, string pName )
				{
					pNav.insertChild(pName, pIndex, true);
					return new NAXCP_Resources(pNav);
				}

				public		void intialize()
				{
				}

		/// <summary>
		/// Returns a generic NAXBase tagged xResourceDictionary rather than a
		/// NAXResourceDictionary.
		/// </summary>
		public		NAXBase getChild( uint	pIndex )
				{
					XMLNavigator nav = new XMLNavigator(mNav);
					if ( !nav.toChild(pIndex) )
					{
						throw ( new Exception ("ERR_OBJECT_NOT_FOUND") );
					}
					
					XMLString str = nav.getName();
                    			if ( str.compare("ResourceDictionary") )
                    			{
						return new NAXBase(nav, NXType.xResourceDictionary);                    				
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
		/// When visit returns false the children are skipped and leave is not called.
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
						// nav2 holds the current child while nav moves on; last is set when no
						// sibling follows, so the loop ends after that child.
						XMLNavigator nav2 = new XMLNavigator(nav);
						bool last = ( ! nav.toSibling ( ) );

						XMLString str = nav2.getName();
                    				if ( str.compare(NXCN.xResourceDictionary) )
                    				{
						    NAXResourceDictionary gobj = new NAXResourceDictionary (nav2);
						    gobj.accept(pVisitor);
                    				}
                    				else
                    				{
                    				    // Any other child name aborts the walk after visit(this)
                    				    // but before leave(this).
                    				    throw ( new Exception ("ERR_OBJECT_PARSE_ERROR") );
                    				}
					    if (last ) break;
					}
			

					pVisitor.leave(this);
				}
    }
}
