using System;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes methods required to create a valid action request
    /// </summary>
    public interface IAppActionCommand
    {
        /// <summary>
        /// The <see cref="ActionAgents"/> for this request
        /// </summary>
        ActionAgents Agent { get; }

        /// <summary>
        /// The command to execcute for this services agent - example - READALL, or, READGRAYSCALE
        /// </summary>
        String Command { get; }

        /// <summary>
        /// A string array parameter list (typically for immediate execution)
        /// </summary>
        String[] Parameters { get; }
    }
}
