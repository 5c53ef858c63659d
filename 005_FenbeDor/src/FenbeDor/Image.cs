/*
 * Declares an Image class with only an empty constructor and three nested enums for image formats,
 * color types and bit depths. Each enum's members take default values from zero upward in declared
 * order.
 */
using System.IO.Compression;
using System.Security.Cryptography;

namespace FenbeDor
{
    class Image
    {
        public Image()
        {
        }

        public enum Format
        {
            unknown,
            png,
            tiff,
            jpeg,
            hdphoto
        }

        public enum ColorType
        {
            GRAY,
            GRAYA,
            PALETTE,
            RGB,
            ARGB,
            CMYK,
        }

        public enum BitDepth
        {
            B1,
            B2,
            B4,
            B8,
            B16,
        }
    }
}
