using System;
using System.Linq;
using System.Threading;
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes methods required to create a valid action request for a remote <see cref="AppContext"/>
    /// </summary>
    public interface IAppAction : IAppActionCommand
    {
        /// <summary>
        /// A reference to the intermediate owning container
        /// </summary>
        AppActionContainer Container { get; }

        /// <summary>
        /// A reference to the context that created this action and generated this action request
        /// </summary>
        AppContext CurrentAppContext { get; }

        /// <summary>
        /// A reference to the generic common <see cref="CalContext"/>
        /// </summary>
        CalContext IO_Context { get; }

        /// <summary>
        /// Gets whether these requets are handled asynchronously
        /// </summary>
        bool Async { get; }

        /// <summary>
        /// Gets a callback to be used when this actions completes
        /// </summary>
        SendOrPostCallback CompletedCallback { get; }

        /// <summary>
        /// A callback for firing from the action to save data outcomes back to the apps
        /// </summary>
        /// <returns></returns>
        SendOrPostCallback CopyAndClearCallback();

        /// <summary>
        /// Validates the request
        /// </summary>
        Boolean Validate();
    }
}
