using System;
using System.ComponentModel;

namespace Ionic
{
    /// <summary>
    /// Comparison operators used in selection criteria.
    /// </summary>
    internal enum ComparisonOperator
    {
        /// <summary>
        /// The Description attribute carries the operator's text form, so a change to these strings
        /// alters how operators are matched or shown.
        /// </summary>
        [Description(">")]
        GreaterThan = 0,
        [Description(">=")]
        GreaterThanOrEqualTo = 1,
        [Description("<")]
        LesserThan = 2,
        [Description("<=")]
        LesserThanOrEqualTo = 3,
        [Description("=")]
        EqualTo = 4,
        [Description("!=")]
        NotEqualTo = 5,
    }

    /// <summary>
    /// Conjunctions that join selection criteria.
    /// </summary>
    internal enum LogicalConjunction
    {
        /// <summary>
        /// Zero, the default, stands for no conjunction.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// The values are explicit so that the numeric mapping does not depend on member order.
        /// </summary>
        AND = 1,
        OR = 2,
        XOR = 3,
    }

    /// <summary>
    /// The file time that a selection criterion refers to.
    /// </summary>
    internal enum WhichTime
    {
        /// <summary>
        /// Names are lowercase as in criteria text, covering access, modification and creation
        /// times.
        /// </summary>
        atime = 0,
        mtime = 1,
        ctime = 2,
    }
}
