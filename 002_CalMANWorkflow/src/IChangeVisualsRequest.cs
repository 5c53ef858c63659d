using System;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes the UpdateVisualRequest, used during prpoerties updates to request that the visuals be refreshed if the properties have changed to the extent that the graphic update callback should be refreshed
    /// </summary>
    public interface IChangeVisualsRequest
    {
        /// <summary>
        /// Hadnler for componenets that wish to change visuals.
        /// </summary>
        event EventHandler UpdateVisualsRequest;
    }
}
