/*
 * Visitor base for package-wide walks; it only forwards the progress reporter to NAVisitor.
 */
using NCommon;
namespace FenbeDor
{
	class NAPackageVisitor : NAVisitor
	{
		public NAPackageVisitor(NProgressReporter pProgressReporter)
			: base(pProgressReporter)
		{			
		}
		~NAPackageVisitor()
		{
		}
	};
}
