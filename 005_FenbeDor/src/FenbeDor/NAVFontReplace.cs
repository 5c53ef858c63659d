/*
 * Package visitor that replaces the font part whose package ID is mFontID with mNewFontFile and
 * marks the package dirty. Each fixed page first has the indices stripped for that font's name,
 * and all other parts are passed over.
 */
using System;
using NCommon;
namespace FenbeDor
{
	class NAVFontReplace : NAPackageVisitor
	{
		public UInt16 mFontID;
		public String mNewFontFile;
		public NAVFontReplace(NProgressReporter pProgressReporter, UInt16 pFontID, String pNewFontFile)
			: base(pProgressReporter)
		{
			mFontID = pFontID;
			mNewFontFile = pNewFontFile;
		}
		~NAVFontReplace()
		{
		}
		public override bool visit(NAPart pObject)
		{
			return true;
		}
		public override bool visit(NAFixedPagePart pObject)
		{
			pObject.stripIndicesForFontURI(pObject.getPackage().getPart(mFontID).getName());
			return true;
		}
		public override Boolean visit(NAFontPart pObject)
		{
			if(pObject.getPackageID() == mFontID)
			{
				pObject.replace(mNewFontFile);
				pObject.getPackage().setDirty(true);
			}
			return true;
		}
	};
}
