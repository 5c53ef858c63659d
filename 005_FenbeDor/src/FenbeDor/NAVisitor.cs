/*
 * Base visitor whose overloads fall back step by step to more general part types. Each XML-based
 * overload calls visit(NAXMLPart), which calls visit(NAPart), while thumbnail, font and image
 * parts go straight to visit(NAPart). Since visit(NAPart) throws, a subclass must override it or
 * every overload for the parts it can meet.
 */
using System;
using NCommon;
namespace FenbeDor
{
	class NAVisitor
	{
		public NProgressReporter mProgressReporter;
		public NAVisitor(NProgressReporter pProgressReporter)
		{
			mProgressReporter = pProgressReporter;
		}
		~NAVisitor()
		{
		}
		public void setProgress(uint pProgress)
		{		
			mProgressReporter.setProgress(pProgress);
		}
		/// <summary>
		/// Reached for any part type that the subclass did not handle.
		/// </summary>
		public virtual Boolean visit(NAPart pObject)
		{
			throw new System.Exception("ERR_GENERIC_ERROR");
		}
		public virtual Boolean visit(NAXMLPart pObject)
		{
			return visit((NAPart) pObject);
		}
		public virtual Boolean visit(NAFixedDocumentSequencePart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAFixedDocumentPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAFixedPagePart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		/// <summary>
		/// Thumbnails bypass visit(NAImagePart), so an image visitor does not see them unless it
		/// also overrides this.
		/// </summary>
		public virtual Boolean visit(NAThumbnailPart pObject)
		{
			return visit((NAPart) pObject);
		}
		public virtual Boolean visit(NACorePropertiesPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAExtendedPropertiesPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAContentTypesPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAPrintTicketPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAResourceDictionaryPart pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAFontPart pObject)
		{
			return visit((NAPart) pObject);
		}
		public virtual Boolean visit(NAImagePart pObject)
		{
			return visit((NAPart) pObject);
		}
		public virtual Boolean visit(NARelationship pObject)
		{
			return visit((NAXMLPart)pObject);
		}
		public virtual Boolean visit(NAPackageRelationship pObject)
		{
			return visit((NAXMLPart)pObject);
		}
	};
}
