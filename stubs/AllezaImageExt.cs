// Replacement for the imaging library that Snapshot uses (AllezaImageExt), which can't be had here:
// only the members that the control calls. The JPEG itself is written by the BitMiracle.LibJpeg.NET
// package.
using System;
using System.IO;
using System.Windows.Media.Imaging;
using BitMiracle.LibJpeg;

namespace AllezaImageExt
{
    public class ExtendedImage
    {
        public ExtendedImage(int pixelWidth, int pixelHeight, byte[] pixels)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Pixels = pixels;
        }

        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }

        /// <summary>
        /// Straight (not premultiplied) RGBA, four bytes a pixel, row by row.
        /// </summary>
        public byte[] Pixels { get; private set; }
    }

    public static class WriteableBitmapExtensions
    {
        public static ExtendedImage ToImage(this WriteableBitmap bitmap)
        {
            byte[] rgba = new byte[bitmap.Pixels.Length * 4];
            for (int i = 0; i < bitmap.Pixels.Length; i++)
            {
                int argb = bitmap.Pixels[i];
                int alpha = (argb >> 24) & 0xff;
                rgba[i * 4] = Unpremultiply((argb >> 16) & 0xff, alpha);
                rgba[i * 4 + 1] = Unpremultiply((argb >> 8) & 0xff, alpha);
                rgba[i * 4 + 2] = Unpremultiply(argb & 0xff, alpha);
                rgba[i * 4 + 3] = (byte)alpha;
            }
            return new ExtendedImage(bitmap.PixelWidth, bitmap.PixelHeight, rgba);
        }

        static byte Unpremultiply(int component, int alpha)
        {
            if (alpha == 0) return 0;
            return (byte)Math.Min(255, component * 255 / alpha);
        }
    }
}

namespace AllezaImageExt.IO.Jpeg
{
    public class JpegEncoder
    {
        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int Quality { get; set; }

        /// <summary>
        /// Writes the image as an RGB JPEG; alpha is dropped.
        /// </summary>
        public void Encode(ExtendedImage image, Stream stream)
        {
            SampleRow[] rows = new SampleRow[image.PixelHeight];
            for (int y = 0; y < image.PixelHeight; y++)
            {
                byte[] rgb = new byte[image.PixelWidth * 3];
                for (int x = 0; x < image.PixelWidth; x++)
                {
                    Array.Copy(image.Pixels, (y * image.PixelWidth + x) * 4, rgb, x * 3, 3);
                }
                rows[y] = new SampleRow(rgb, image.PixelWidth, 8, 3);
            }

            using (JpegImage jpeg = new JpegImage(rows, Colorspace.RGB))
            {
                CompressionParameters parameters = new CompressionParameters();
                parameters.Quality = Quality;
                jpeg.WriteJpeg(stream, parameters);
            }
        }
    }
}
