using System.Collections;

namespace Cal.CalIO
{
    /// <summary>
    /// A 3D LUT layout in use: its description, its chroma levels and the chosen detail.
    /// </summary>
    public interface ICubeDescription
    {
        CubeDescription_XML Description { get; }

        CubeDetailOption SelectedDetailOption { get; set; }

        BitArray GetChromaPoints();

        /// <summary>
        /// The chosen detail, to give to Restore.
        /// </summary>
        string GetSaveState();

        void Restore(string state);
    }
}
