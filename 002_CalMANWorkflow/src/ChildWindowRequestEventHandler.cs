namespace CalMAN_Workflow
{
    /// <summary>
    /// Specifies event signature for ChildWindowRequest
    /// </summary>
    /// <param name="sender">The underlying <see cref="CalMAN_Workflow.ChildWindow"/> item.</param>
    /// <param name="e">The <see cref="CalMAN_Workflow.ChildWindowRequestEventArgs"/> with event data</param>
    public delegate void ChildWindowRequestEventHandler(ChildWindow sender, ChildWindowRequestEventArgs e);
}
