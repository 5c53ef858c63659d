namespace CalBinding
{
    /// <summary>
    /// Called before a new value is stored; returns the value to store instead.
    /// </summary>
    public delegate object CoerceValueCallback(SimpleDependencyObject d, object baseValue);
}
