/*
 * Wraps a gradient-stops XML element and gives access to its GradientStop children. Lookups and
 * counting walk the child list with a copied navigator, so mNav stays on the container. accept
 * passes a visitor over the container and then over each stop.
 */
using System;
namespace FenbeDor
{
    class NAXCP_GradientStops : NAXBase
    {
		#region NAXCP_GradientStops()
		public NAXCP_GradientStops()
		{
		}
		public NAXCP_GradientStops(RalleRio.XMLNavigator pNav)
			: base(pNav, DravoTiaObjects.NXType.xCP_GradientStops)
		{
		}
		/// <summary>
		/// Rewraps a generic NAXBase and throws unless it was typed as gradient stops.
		/// </summary>
		public NAXCP_GradientStops(NAXBase pBase)
			: base(pBase.mNav, pBase.mType)
		{
			if (mType != DravoTiaObjects.NXType.xCP_GradientStops)
			{
				throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
			}
		}
		#endregion
		/// <summary>
		/// pIndex counts only GradientStop children, so with children GradientStop, another
		/// element, GradientStop, index 1 returns the third child. It throws when fewer stops
		/// exist.
		/// </summary>
		public NAXGradientStop getGradientStop(uint pIndex)
		{
			RalleRio.XMLNavigator navi = new RalleRio.XMLNavigator(mNav);
			navi.toChild(0);
			uint n = 0;
			uint num = mNav.getNumberOfChilds();
			for (uint i = 0; i < num; i++)
			{
				if (navi.getName().compare((uint)DravoTiaObjects.NXType.xGradientStop))
				{
					if (n == pIndex)
					{
						return new NAXGradientStop(navi);
					}
					n++;
				}
				navi.toSibling();
			}
			throw new System.Exception("ERR_OBJECT_NOT_FOUND");
		}
		public uint getNumGradientStop()
		{
			RalleRio.XMLNavigator navi = new RalleRio.XMLNavigator(mNav);
			navi.toChild(0);
			uint n = 0;
			uint num = mNav.getNumberOfChilds();
			for (uint i = 0; i < num; i++)
			{
				if (navi.getName().compare((uint)DravoTiaObjects.NXType.xGradientStop))
				{
					n++;
				}
				navi.toSibling();
			}
			return n;
		}
		public NAXGradientStop createGradientStop(uint pIndex)
		{
			return NAXGradientStop.create(mNav, pIndex, "GradientStop");
		}
		/// <summary>
		/// Unlike getGradientStop, pIndex here is the raw child position. It returns false when
		/// there is no such child or the delete fails.
		/// </summary>
		public Boolean deleteGradientStop(uint pIndex)
		{
			RalleRio.XMLNavigator navi = new RalleRio.XMLNavigator(mNav);
			if (!navi.toChild(pIndex) || !navi.deleteCurrent(true))
			{
				return false;
			}
			return true;
		}
        public static NAXCP_GradientStops create(RalleRio.XMLNavigator pNav, uint pIndex, String pName)
		{
			pNav.insertChild(pName, pIndex, true);
            return new NAXCP_GradientStops(pNav);
		}
		public void intialize()
		{
		}		
		/// <summary>
		/// This method also indexes raw children, and it throws for a child that is not a
		/// GradientStop.
		/// </summary>
		public NAXBase getChild(uint pIndex)
		{
			RalleRio.XMLNavigator navi = new RalleRio.XMLNavigator(mNav);
			if (!navi.toChild(pIndex))
			{
				throw new System.Exception("ERR_OBJECT_NOT_FOUND");
			}			
			RalleRio.XMLString nodeName = navi.getName();
			if (nodeName.compare("GradientStop"))
			{
				return new NAXBase(navi, DravoTiaObjects.NXType.xGradientStop);
			}
			throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
		}		
		public uint getNumChilds()
		{
			return mNav.getNumberOfChilds();
		}
		/// <summary>
		/// When visit returns false, the children and leave are skipped. Otherwise every child must
		/// be a GradientStop, or the walk throws.
		/// </summary>
		public void accept(NAXVisitorBase pVisitor)
		{
			if (!pVisitor.visit(this))
			{
				return;
			}
			uint num = mNav.getNumberOfChilds();
			RalleRio.XMLNavigator childNav = new RalleRio.XMLNavigator(mNav);
			childNav.toChild(0);
			for (uint i = 0; i < num; i++)
			{				
				// The current child is copied before the navigator moves on, and the loop ends
				// early when no sibling remains.
				RalleRio.XMLNavigator childClone = new RalleRio.XMLNavigator(childNav);
				Boolean hasNoSiblings = !childNav.toSibling();
				RalleRio.XMLString nodeName = childClone.getName();				
				if (nodeName.compare((uint)DravoTiaObjects.NXType.xGradientStop))
				{
					NAXGradientStop NAXGradientStop = new NAXGradientStop(childClone);
					NAXGradientStop.accept(pVisitor);
				}
				else
				{
					throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
				}
				if (hasNoSiblings)
				{
					break;
				}
			}	
			pVisitor.leave(this);
		}
    };
}
