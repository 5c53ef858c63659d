using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FenbeDor
{
    /// <summary>
    /// An image file decoded through System.Drawing (PNG, JPEG, TIFF; not HD Photo). The pixels
    /// are decoded when first asked for, or at once when pLoadInMemory is set.
    /// </summary>
    class NAImageDotNet : NAImageBase
    {
        public string mFile;
        public Image.Format mFormat;
        public uint mWidth;
        public uint mHeight;
        public double mXResolution;
        public double mYResolution;
        public Image.ColorType mColorType;
        public byte[] mBuffer;
        public byte[] mPreMultipliedBuffer;

        public NAImageDotNet(string pFile, bool pLoadInMemory, Image.Format pFormat)
        {
            mFile = pFile;
            mFormat = pFormat;
            // The file is opened here only for size, resolution and colour type. Decoding later
            // reopens mFile unless pLoadInMemory is set.
            using (Bitmap lBitmap = new Bitmap(pFile))
            {
                mWidth = (uint)lBitmap.Width;
                mHeight = (uint)lBitmap.Height;
                mXResolution = lBitmap.HorizontalResolution;
                mYResolution = lBitmap.VerticalResolution;
                // Alpha is tested first, so a grey image with alpha counts as ARGB.
                if (System.Drawing.Image.IsAlphaPixelFormat(lBitmap.PixelFormat))
                    mColorType = Image.ColorType.ARGB;
                else if ((lBitmap.Flags & (int)ImageFlags.ColorSpaceGray) != 0)
                    mColorType = Image.ColorType.GRAY;
                else
                    mColorType = Image.ColorType.RGB;
                if (pLoadInMemory)
                {
                    decode(lBitmap);
                }
            }
        }

        public uint getStride()
        {
            // Rows are padded to a multiple of 4 bytes. Width 10 grey gives 10, padded to 12.
            // Width 10 RGB gives 40.
            uint lStride = mWidth * (mColorType == Image.ColorType.GRAY ? 1u : 4u);
            return (lStride + 3) / 4 * 4;
        }

        /// <summary>
        /// Fills mBuffer and mPreMultipliedBuffer (4 bytes a pixel, colour times alpha, alpha 255).
        /// </summary>
        public void decode(Bitmap pBitmap)
        {
            uint lStride = getStride();
            // Premultiplied rows are not padded and always hold 4 bytes a pixel, even for grey
            // images.
            uint lPreStride = mWidth * 4;
            mBuffer = new byte[lStride * mHeight];
            mPreMultipliedBuffer = new byte[lPreStride * mHeight];
            for (int y = 0; y < mHeight; y++)
            {
                for (int x = 0; x < mWidth; x++)
                {
                    Color lColor = pBitmap.GetPixel(x, y);
                    if (mColorType == Image.ColorType.GRAY)
                    {
                        // Grey images keep only the red channel.
                        mBuffer[y * lStride + x] = lColor.R;
                    }
                    else
                    {
                        long i = y * lStride + x * 4;
                        mBuffer[i] = lColor.B;
                        mBuffer[i + 1] = lColor.G;
                        mBuffer[i + 2] = lColor.R;
                        mBuffer[i + 3] = lColor.A;
                    }
                    long p = y * lPreStride + x * 4;
                    // Integer division truncates. B 200 with A 128 gives 25600 / 255 = 100.
                    mPreMultipliedBuffer[p] = (byte)(lColor.B * lColor.A / 255);
                    mPreMultipliedBuffer[p + 1] = (byte)(lColor.G * lColor.A / 255);
                    mPreMultipliedBuffer[p + 2] = (byte)(lColor.R * lColor.A / 255);
                    mPreMultipliedBuffer[p + 3] = 255;
                }
            }
        }

        public void decodeIfNotAlready()
        {
            // A null mBuffer means not decoded yet; decode fills both buffers together.
            if (mBuffer == null)
            {
                using (Bitmap lBitmap = new Bitmap(mFile))
                {
                    decode(lBitmap);
                }
            }
        }

        public override byte[] getImageBuffer()
        {
            decodeIfNotAlready();
            return mBuffer;
        }

        public override byte[] getPreMultipliedImageBuffer()
        {
            decodeIfNotAlready();
            return mPreMultipliedBuffer;
        }

        public override uint getImageBufferSize()
        {
            // Computed from the padded stride without decoding; it equals the length of mBuffer.
            return getStride() * mHeight;
        }

        public override uint getWidthInPixels()
        {
            return mWidth;
        }

        public override uint getHeightInPixels()
        {
            return mHeight;
        }

        public override double getXResolution()
        {
            return mXResolution;
        }

        public override double getYResolution()
        {
            return mYResolution;
        }

        public override Image.ColorType getColorType()
        {
            return mColorType;
        }

        public override Image.BitDepth getBitDepth()
        {
            // Reported as 8 bits a channel whatever the source file holds.
            return Image.BitDepth.B8;
        }

        public override bool isInverted()
        {
            return false;
        }
    }
}
