/*
 * Package visitor that fills an NAPackageInfo from the fixed document part with the source file's
 * full path, its bare filename and the page list. Every other part is passed over.
 */
using System;
using NCommon;
namespace FenbeDor
{
	class NAPackageInfoVisitor : NAPackageVisitor
	{
		public NAPackageInfo mInfo;
		public NAPackageInfoVisitor(NProgressReporter pProgressReporter, NAPackageInfo pInfo)
			: base(pProgressReporter)
		{
			mInfo = pInfo;
		}
		~NAPackageInfoVisitor()
		{
		}
		public override Boolean visit(NAPart pObject)
		{
			return true;
		}
		public override Boolean visit(NAFixedDocumentPart pObject)
		{
			NStringAdapter fullPath = new NStringAdapter(pObject.getPackage().getSource().getFilename());
			mInfo.setFullPath(fullPath.mString);
			// The filename is the text after the last slash of the full path.
			int insert = fullPath.rfind("/");
			mInfo.setFilename(fullPath.substr(insert + 1, fullPath.length() - insert).mString);
			pObject.writePageListTo(mInfo);
			return true;
		}
	};
}
