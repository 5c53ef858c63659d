/*
 * Page-level visitor base that only forwards its progress reporter to NAVisitor.
 */
namespace FenbeDor;

using NCommon;

class NAPageVisitor : NAVisitor
{
    public NAPageVisitor(NProgressReporter pProgressReporter) : base(pProgressReporter) {}
}
