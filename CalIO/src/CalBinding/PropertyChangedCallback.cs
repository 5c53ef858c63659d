namespace CalBinding
{
    /// <summary>
    /// Called after the value of a dependency property has changed.
    /// </summary>
    public delegate void PropertyChangedCallback(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e);
}
