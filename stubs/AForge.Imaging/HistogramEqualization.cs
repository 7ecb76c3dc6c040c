// Stand-in for AForge.Imaging (AForge.NET), which no package registry serves here: the histogram equalization
// filter that the image editor falls back to, doing the real pixel work on 8-bit grey and 24/32-bit colour bitmaps.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    /// <summary>Thrown when a filter gets a pixel format it does not take.</summary>
    public class UnsupportedImageFormatException : ArgumentException
    {
        public UnsupportedImageFormatException(string message) : base(message) { }
    }
}

namespace AForge.Imaging.Filters
{
    /// <summary>Spreads each channel's histogram evenly over 0..255.</summary>
    public class HistogramEqualization
    {
        public void ApplyInPlace(Bitmap image)
        {
            int bpp;
            switch (image.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed: bpp = 1; break;
                case PixelFormat.Format24bppRgb: bpp = 3; break;
                case PixelFormat.Format32bppRgb: case PixelFormat.Format32bppArgb: bpp = 4; break;
                default: throw new AForge.Imaging.UnsupportedImageFormatException("Unsupported pixel format of the source image.");
            }
            Rectangle r = new Rectangle(0, 0, image.Width, image.Height);
            BitmapData data = image.LockBits(r, ImageLockMode.ReadWrite, image.PixelFormat);
            try
            {
                byte[] buf = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, buf, 0, buf.Length);
                int channels = Math.Min(bpp, 3);
                for (int c = 0; c < channels; c++)
                {
                    int[] hist = new int[256];
                    for (int y = 0; y < data.Height; y++)
                        for (int x = 0; x < data.Width; x++) hist[buf[y * data.Stride + x * bpp + c]]++;
                    int total = data.Width * data.Height, sum = 0;
                    byte[] map = new byte[256];
                    for (int i = 0; i < 256; i++) { sum += hist[i]; map[i] = (byte)Math.Min(255, (long)sum * 255 / Math.Max(1, total)); }
                    for (int y = 0; y < data.Height; y++)
                        for (int x = 0; x < data.Width; x++) { int o = y * data.Stride + x * bpp + c; buf[o] = map[buf[o]]; }
                }
                Marshal.Copy(buf, 0, data.Scan0, buf.Length);
            }
            finally { image.UnlockBits(data); }
        }
    }
}
