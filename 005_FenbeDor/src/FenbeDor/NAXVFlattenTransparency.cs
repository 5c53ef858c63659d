namespace FenbeDor
{
	/// <summary>
	/// Visitor that strips transparency from fixed-page content: opacity masks are dropped in
	/// visit, opacity values are dropped in leave, and colours are blended by NAXColorAdapter so
	/// each element ends up fully opaque.
	/// </summary>
	class NAXVFlattenTransparency : NAXVisitor
	{
		public NAXVFlattenTransparency( NAPackage pPackage)
			: base(pPackage)
		{
		}
		
		~NAXVFlattenTransparency()
		{
		}
		
		// visitors
		
		public override bool visit(NAXCanvas pObject)
		{
			// Only the first canvas opacity mask, index 0, is deleted; any further masks stay in
			// place.
			if (pObject.getNumCanvasOpacityMask() != (uint)0)
			{
				pObject.deleteCanvasOpacityMask((uint)0);
			}
			return true;
		}
		
		public override bool visit(NAXGlyphs pObject)
		{
			return true; // end of this branch
		}
		
		public override bool visit(NAXPath pObject)
		{
	
			// check, if path contains image brush i.e. embedded transparent images
			// in case of such a path, delete it and return false in order to tell
			// the visitor, not to visit the childs of the path
			// images in xps are in stacking order of canvas elements managed
			// at fixed page part, so deletion is here done directly
			if(NAFixedPagePart.isTransparentObject(pObject) == true)
			{
				// path with transparent image brush is deleted
				
				// move to first element before delete, otherwise the navigator would be invalid
				pObject.mNav.deleteCurrent(true); // move to next element by default
				// Returning false stops the traversal below this node, so no child of a path that
				// has just been deleted is visited.
				return false; // prevent children of path from being visited
			}
	
			// As with canvas, only the mask at index 0 is removed.
			if(pObject.getNumPathOpacityMask() > (uint)0)
			{
				pObject.deletePathOpacityMask((uint)0);
			}
			
			return true;
		}
		
		public override bool visit(NAXMatrixTransform pMatrixTransform)
		{
			// no transformation of the matrix is needed			
			return true;
		}
		
		public override bool visit(NAXSolidColorBrush pSolidColorBrush)
		{
			// get color
			string color = pSolidColorBrush.getColor();
			// create adapter
			NAXColorAdapter adapter = new NAXColorAdapter(color);
			// The brush opacity is dropped before the colour is flattened, so the colour written
			// back is the only source of opacity left.
			if(pSolidColorBrush.hasOpacity() == true)
			{
				// there may also be colors with an opacity brush while there is no opacity as well,
				// this is not considered here
				pSolidColorBrush.removeOpacity();
			}

			// convert transparency
			adapter.flattenTransparency();
			// overwrite color
			pSolidColorBrush.setColor(adapter.getRscRefColor());
			return true;
		}
		
		public override bool visit( NAXImageBrush pImageBrush)
		{
			return true;
		}
		
		public override bool visit( NAXVisualBrush pBrush)
		{
			// currently not supported
			return true;
		}
		
		public override bool visit(NAXLinearGradientBrush pObject)
		{
			return true;
		}
		
		public override bool visit(NAXRadialGradientBrush pObject)
		{
			return true;
		}
		
		public override bool visit(NAXGradientStop pObject)
		{
			// Stops without a colour attribute are left unchanged.
			if(pObject.hasColor() == true) // "ColorProfileCollection" is not considered
			{
				string color = pObject.getColor();
				NAXColorAdapter adapter = new NAXColorAdapter(color);
				adapter.flattenTransparency();
				pObject.setColor(adapter.getRscRefColor());
			}
			return true;
		}
		
		public override bool visit(NAXPathGeometry pObject)
		{
			return true;
		}
		
		public override bool visit(NAXPathFigure pObject)
		{
			return true;
		}
		
		public override bool visit(NAXArcSegment pObject)
		{
			return true;
		}
		
		public override bool visit(NAXPolyQuadraticBezierSegment pObject)
		{
			return true;
		}
		
		public override bool visit(NAXPolyLineSegment pObject)
		{
			return true;
		}
		
		public override bool visit(NAXPolyBezierSegment pObject)
		{
			return true;
		}
		
		public override bool visit(NAXResourceDictionary pObject)
		{
			return true;
		}
		
		public override bool visit(NAXFixedPage pObject)
		{
			return true;
		}
		
		public override bool visit(NAXFixedDocument pObject)
		{
			return true;
		}
		
		public override bool visit(NAXPageContent pObject)
		{
			return true;
		}
		
		public override bool visit(NAXFixedDocumentSequence pObject)
		{
			return true;
		}
		
		public override bool visit(NAXDocumentReference pObject)
		{
			return true;
		}
		
		public override bool visit(NAXLinkTarget pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_LinkTargets pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_Transform pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_Visual pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_GradientStops pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_Geometry pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_Brush pObject)
		{
			return true;
		}
		
		public override bool visit(NAXCP_Resources pObject)
		{
			return true;
		}
		
	 	// leavers
		
		public override void leave(NAXCanvas pObject)
		{
			// Canvas opacity is dropped in leave, after the children have been visited, and is not
			// folded into child colours here.
			if(pObject.hasOpacity() == true)
			{
				// plain color:
				// overall opacity is not supported for rgb colors and image brushes;
				// so overall opacity has to be shifted to rgb colors and image brushes;
				// for this case visual brushes are only supported indirectly as brush property of paths
				pObject.removeOpacity();
			}
		}
		
		/// <summary>
		/// Opacity is removed before colours are flattened, so no opacity value remains on the
		/// glyphs afterwards.
		/// </summary>
		public override void leave(NAXGlyphs pObject)
		{
			// remove opacity
			if(pObject.hasOpacity() == true)
			{
				pObject.removeOpacity();
			}
			
			// flatten plain colors
			if(pObject.hasFill() == true)
			{
				// A resource reference is not a colour value; it is skipped here because the brush
				// it names is handled when its own element is visited.
				string fill = pObject.getFill();
				// opacitymask of fill is treated by visitor
				if(NAXBase.isRscRef(fill) == false)
				{
					NAXColorAdapter adapter = new NAXColorAdapter(fill);
					adapter.flattenTransparency();
					pObject.setFill(adapter.getRscRefColor());
				}				
			}

			// flatten fill brushes
			// currently only solid color brushes are supported
			if(pObject.getNumGlyphsFill() > (uint)0)
			{
				// Only the first fill brush and its first solid colour brush are flattened;
				// gradient and image fills are left as they are.
				NAXCP_Brush brush = pObject.getGlyphsFill((uint)0);
				if(brush.getNumSolidColorBrush() > (uint)0)
				{
					 NAXSolidColorBrush solid_brush = brush.getSolidColorBrush((uint)0);
					 if(solid_brush.hasColor() == true)
					 {
						string color = solid_brush.getColor();
						NAXColorAdapter adapter = new NAXColorAdapter(color);
						adapter.flattenTransparency();
						solid_brush.setColor(adapter.getRscRefColor());
					 }
				}
			}
		}
		
		/// <summary>
		/// Order: opacity, then fill, then stroke. A resource-referenced stroke returns early,
		/// which is safe only because the fill has already been handled.
		/// </summary>
		public override void leave(NAXPath pObject)
		{
			// remove opacity
			if(pObject.hasOpacity() == true)
			{
				pObject.removeOpacity();
			}
	
			// flatten plain colors
			if(pObject.hasFill() == true)
			{
				// A literal colour is blended in place, while a resource reference is passed to
				// visit with its resource name.
				string fill = pObject.getFill();
				
				// opacitymask of fill is treated by visitor
				if(NAXBase.isRscRef(fill) == false)
				{
					NAXColorAdapter adapter = new NAXColorAdapter(fill);
					adapter.flattenTransparency();
					pObject.setFill(adapter.getRscRefColor());
				}
				else
					// Resource is referenced
					visit(fill, NAXBase.getResourceName(fill));
			}

			// flatten plain colors
			if((pObject.getNumPathStroke() > (uint)0) || (pObject.hasStroke() == true))
			{
				// plain colors
				if(pObject.hasStroke() == true)
				{
					string stroke = pObject.getStroke();
					// The method returns right after a referenced stroke, so nothing after this
					// block runs for that path.
					if(NAXBase.isRscRef(stroke) == true)
					{
						visit(stroke, NAXBase.getResourceName(stroke));
						return;
					}

					/* assumption:
					 * the standard requires opacity property to be always set for pStroke brush
					 * while it can be omitted for fill, in case, if it is omitted the implicit
					 * value is set
					 */
					NAXColorAdapter adapter = new NAXColorAdapter(stroke);
					adapter.flattenTransparency();
					pObject.setStroke(adapter.getRscRefColor());
				}

				// there is no fallback for stroke brush
				
			}
		}
		
		public override void leave(NAXMatrixTransform pObject)
		{
		}
		
		public override void leave(NAXSolidColorBrush pObject)
		{
		}
		
		public override void leave(NAXImageBrush pImageBrush)
		{
		}
		
		public override void leave(NAXVisualBrush pBrush)
		{
		}
		
		public override void leave(NAXLinearGradientBrush pObject)
		{
		}
		
		public override void leave(NAXRadialGradientBrush pObject)
		{
		}
		
		public override void leave(NAXGradientStop pObject)
		{
		}
				
		public override void leave(NAXPathGeometry pObject)
		{
		}
		
		public override void leave(NAXPathFigure pObject)
		{
		}
		
		public override void leave(NAXArcSegment pObject)
		{
		}
		
		public override void leave(NAXPolyQuadraticBezierSegment pObject)
		{
		}
		
		public override void leave(NAXPolyLineSegment pObject)
		{
		}
		
		public override void leave(NAXPolyBezierSegment pObject)
		{
		}
		
		public override void leave(NAXResourceDictionary pObject)
		{
		}
		
		public override void leave(NAXFixedPage pObject)
		{
		}
		
		public override void leave(NAXFixedDocument pObject)
		{
		}
		
		public override void leave(NAXPageContent pObject)
		{
		}
		
		public override void leave(NAXFixedDocumentSequence pObject)
		{
		}
		
		public override void leave(NAXDocumentReference pObject)
		{
		}
		
		public override void leave(NAXLinkTarget pObject)
		{
		}
		
		public override void leave(NAXCP_LinkTargets pObject)
		{
		}
		
		public override void leave(NAXCP_Transform pObject)
		{
		}
		
		public override void leave(NAXCP_Visual pObject)
		{
		}
		
		public override void leave(NAXCP_GradientStops pObject)
		{
		}
		
		public override void leave(NAXCP_Geometry pObject)
		{
		}
		
		public override void leave(NAXCP_Brush pObject)
		{
		}
		
		public override void leave(NAXCP_Resources pObject)
		{
		}
	}
}
