using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Cal.CalDB
{
    /// <summary>
    /// Turns images into the bytes of a PNG file and image-file bytes back into images.
    /// </summary>
    public static class ImageByteConverter
    {
        /// <summary>
        /// The image as PNG bytes; null for no image.
        /// </summary>
        public static byte[] GetBytes(Image image)
        {
            if (image == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// An image read from the bytes of an image file (PNG, JPEG, BMP, GIF ...); null for no
        /// bytes. The image does not hold on to the bytes.
        /// </summary>
        public static Image GetImageEX(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(data))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
