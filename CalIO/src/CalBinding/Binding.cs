namespace CalBinding
{
    /// <summary>
    /// Describes where a bound property reads its value: a dotted property path on a source
    /// object (the target itself when no source is given), optionally through a converter.
    /// </summary>
    public class Binding
    {
        public Binding()
        {
        }

        public Binding(string path)
        {
            Path = path;
        }

        public Binding(string path, object source)
        {
            Path = path;
            Source = source;
        }

        public string Path { get; set; }

        public object Source { get; set; }

        public ISimpleValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }
    }
}
