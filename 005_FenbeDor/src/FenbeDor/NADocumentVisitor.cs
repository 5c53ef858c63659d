/*
 * Visitor base for document-level walks that keeps a current page number, set through
 * setCurrentPageNumber, on top of NAVisitor's progress reporting.
 */
using NCommon;
namespace FenbeDor
{
	class NADocumentVisitor : NAVisitor
	{
		public uint mCurrentPageNumber;
		public NADocumentVisitor(NProgressReporter pProgressReporter)
			: base(pProgressReporter)
		{
		}
		public void setCurrentPageNumber(uint pPageNumber)
		{
			mCurrentPageNumber = pPageNumber;
		}
	};
}
