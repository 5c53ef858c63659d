namespace CalMAN_Workflow
{
    /// <summary>
    /// Enumerates the types of requests a child window can make
    /// </summary>
    public enum ChildWindowRequestType
    {
        /// <summary>
        /// Requests a request for help
        /// </summary>
        HelpRequest,

        /// <summary>
        /// Requests the <see cref="CalMAN_Workflow.PropertiesControlVM"/> for this component
        /// </summary>
        PropertiesRequest,

        /// <summary>
        /// Requests this <see cref="CalMAN_Workflow.ChildWindow"/> to be sent the front
        /// </summary>
        SendToFront,

        /// <summary>
        /// Requests this <see cref="CalMAN_Workflow.ChildWindow"/> to be sent to the back
        /// </summary>
        SendToBack
    }
}
