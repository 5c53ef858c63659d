namespace FenbeDor
{
    /// <summary>
    /// A decoded image. getImageBuffer gives the pixels row by row, each row padded to a
    /// multiple of 4 bytes: one byte per pixel for gray images, else 4 bytes (blue, green, red,
    /// alpha).
    /// </summary>
    abstract class NAImageBase
    {
        public abstract byte[] getImageBuffer();
        public abstract byte[] getPreMultipliedImageBuffer();
        public abstract uint getImageBufferSize();
        public abstract uint getWidthInPixels();
        public abstract uint getHeightInPixels();
        public abstract double getXResolution();
        public abstract double getYResolution();
        public abstract Image.ColorType getColorType();
        public abstract Image.BitDepth getBitDepth();
        public abstract bool isInverted();
    }
}
