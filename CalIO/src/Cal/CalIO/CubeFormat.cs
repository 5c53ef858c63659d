namespace Cal.CalIO
{
    /// <summary>
    /// A file format of 3D LUTs.
    /// </summary>
    public class CubeFormat
    {
        public CubeFormat(string name, string extension)
        {
            Name = name;
            Extension = extension;
        }

        public string Name { get; private set; }

        public string Extension { get; private set; }

        /// <summary>
        /// The format as a file dialog filter, for example "Cube LUT (*.cube)|*.cube".
        /// </summary>
        public string FileSearchFilter
        {
            get { return Name + " (*." + Extension + ")|*." + Extension; }
        }
    }
}
