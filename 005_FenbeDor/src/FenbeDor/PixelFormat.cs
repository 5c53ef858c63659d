namespace FenbeDor
{
    /// <summary>
    /// Layout of the image buffers handed to NAXRenderBackend.createImage: 32-bit ARGB, 8-bit
    /// alpha, or 24-bit RGB in 32-bit pixels.
    /// </summary>
    enum PixelFormat
    {
        FORMAT_ARGB32,
        FORMAT_RGB24,
        FORMAT_A8
    }
}
