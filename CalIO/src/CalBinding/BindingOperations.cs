namespace CalBinding
{
    /// <summary>
    /// Static forms of <see cref="SimpleDependencyObject.SetBinding"/> and
    /// <see cref="SimpleDependencyObject.ClearBinding"/>.
    /// </summary>
    public static class BindingOperations
    {
        /// <summary>
        /// Same as target.SetBinding. A null target throws NullReferenceException here.
        /// </summary>
        public static void SetBinding(SimpleDependencyObject target, SimpleDependencyProperty property, Binding binding)
        {
            target.SetBinding(property, binding);
        }

        public static void ClearBinding(SimpleDependencyObject target, SimpleDependencyProperty property)
        {
            target.ClearBinding(property);
        }
    }
}
