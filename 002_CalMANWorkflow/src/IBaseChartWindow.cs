using System;
using System.Linq;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Provides methods and properties for using a <see cref="BaseChartWindow"/>.
    /// </summary>
    public interface IBaseChartWindow
    {
        /// <summary>
        /// Gets the list of subtype options as <see cref="SubTypeChartProperty"/>.
        /// </summary>
        SubTypeChartProperty SubTypeProps { get; }

        /// <summary>
        /// Gets the <see cref="RunTypeProperty"/> from the <see cref="IRunTypeProvider"/> that this is based on.
        /// </summary>
        RunTypeProperty RunTypeProp { get; }

        /// <summary>
        /// Gets the Single Point Display property as a <see cref="CheckBoxProperty"/>
        /// </summary>
        CheckBoxProperty SinglePoint { get; }

        /// <summary>
        /// Gets the Interactive display property as a <see cref="CheckBoxProperty"/>
        /// </summary>
        CheckBoxProperty Interactive { get; }
    }
}
