/*
 * Image part whose part type is Thumbnail. It inherits all image loading from NAImagePart and
 * differs only in its type and in visitor dispatch.
 */
using System;
namespace FenbeDor
{
	class NAThumbnailPart : NAImagePart
	{
		/// <summary>
		/// Uses the NAImagePart constructor that takes a type, so getType reports Thumbnail.
		/// </summary>
		public NAThumbnailPart(NAPackage pPackage, String pName)
			: base(pPackage, pName, Part.Type.Thumbnail)
		{
		}
		~NAThumbnailPart()
		{
		}
		public static NAThumbnailPart factory(NAPackage pPackage, String pName)
		{
			NAThumbnailPart a = new NAThumbnailPart(pPackage, pName);
			if (a == null)
			{
				throw new System.Exception("ERR_OUT_OF_MEMORY");
			}
			return a;
		}
		/// <summary>
		/// Thumbnails reach their visitors as thumbnails, also through an NAPart reference.
		/// </summary>
		public override void accept(NAPackageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
		public override void accept(NADocumentVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
		public override void accept(NAPageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
	}
}
