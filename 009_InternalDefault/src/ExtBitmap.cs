using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace InternalDefault
{
    /// <summary>
    /// Bitmap filters behind DMFilters.UnSharp and DMFilters.BooleanEdgeDetection. Each returns a new 24-bit
    /// bitmap and leaves the source unchanged.
    /// </summary>
    public static class ExtBitmap
    {
        /// <summary>
        /// What the boolean edge detection writes: Threshold gives white (times each colour factor) on edge
        /// pixels and black elsewhere.
        /// </summary>
        public enum BooleanFilterType
        {
            Threshold
        }

        public static Bitmap UnsharpGaussian3x3(Bitmap sourceBitmap, float factor)
        {
            return UnsharpMask(sourceBitmap, Matrix.Gaussian3x3, factor);
        }

        public static Bitmap UnsharpGaussian5x5(Bitmap sourceBitmap, float factor)
        {
            return UnsharpMask(sourceBitmap, Matrix.Gaussian5x5Type1, factor);
        }

        public static Bitmap UnsharpMean3x3(Bitmap sourceBitmap, float factor)
        {
            return UnsharpMask(sourceBitmap, Matrix.Mean3x3, factor);
        }

        public static Bitmap UnsharpMean5x5(Bitmap sourceBitmap, float factor)
        {
            return UnsharpMask(sourceBitmap, Matrix.Mean5x5, factor);
        }

        /// <summary>
        /// Marks a pixel as an edge when its 3x3 neighbourhood, split into pixels at or above and below the
        /// neighbourhood mean, forms one bright run and one dark run around the centre (a line through it),
        /// and the neighbourhood's range (max - min grey) reaches the threshold.
        /// </summary>
        public static Bitmap BooleanEdgeDetectionFilter(Bitmap sourceBitmap, BooleanFilterType filterType,
            float redFactor, float greenFactor, float blueFactor, byte threshold)
        {
            int w = sourceBitmap.Width, h = sourceBitmap.Height;
            byte[] src = ReadBgr(sourceBitmap);
            int[] grey = new int[w * h];
            for (int i = 0; i < grey.Length; i++)
                grey[i] = (src[i * 3 + 2] * 299 + src[i * 3 + 1] * 587 + src[i * 3] * 114 + 500) / 1000;

            // neighbours in order around the centre
            int[] dx = { -1, 0, 1, 1, 1, 0, -1, -1 };
            int[] dy = { -1, -1, -1, 0, 1, 1, 1, 0 };
            byte[] result = new byte[src.Length];
            for (int y = 1; y < h - 1; y++)
            {
                for (int x = 1; x < w - 1; x++)
                {
                    int sum = grey[y * w + x], min = sum, max = sum;
                    for (int k = 0; k < 8; k++)
                    {
                        int v = grey[(y + dy[k]) * w + x + dx[k]];
                        sum += v;
                        min = Math.Min(min, v);
                        max = Math.Max(max, v);
                    }
                    if (max - min < threshold || max == min) continue;
                    double mean = sum / 9.0;
                    int changes = 0;
                    for (int k = 0; k < 8; k++)
                    {
                        bool a = grey[(y + dy[k]) * w + x + dx[k]] >= mean;
                        bool b = grey[(y + dy[(k + 1) % 8]) * w + x + dx[(k + 1) % 8]] >= mean;
                        if (a != b) changes++;
                    }
                    if (changes != 2) continue;
                    int o = (y * w + x) * 3;
                    result[o] = Clamp(255 * blueFactor);
                    result[o + 1] = Clamp(255 * greenFactor);
                    result[o + 2] = Clamp(255 * redFactor);
                }
            }
            return WriteBgr(result, w, h, sourceBitmap);
        }

        /// <summary>
        /// Unsharp mask: source + factor * (source - source smoothed by the kernel), per channel. Edge pixels
        /// use the nearest pixel inside the image for neighbours that fall outside.
        /// </summary>
        private static Bitmap UnsharpMask(Bitmap sourceBitmap, double[,] kernel, float factor)
        {
            int w = sourceBitmap.Width, h = sourceBitmap.Height;
            byte[] src = ReadBgr(sourceBitmap);
            byte[] result = new byte[src.Length];
            int size = kernel.GetLength(0), r = size / 2;
            double weight = 0;
            foreach (double k in kernel) weight += k;

            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    double b = 0, g = 0, red = 0;
                    for (int ky = 0; ky < size; ky++)
                    {
                        int sy = Math.Min(h - 1, Math.Max(0, y + ky - r));
                        for (int kx = 0; kx < size; kx++)
                        {
                            int sx = Math.Min(w - 1, Math.Max(0, x + kx - r));
                            int o = (sy * w + sx) * 3;
                            double k = kernel[ky, kx];
                            b += src[o] * k;
                            g += src[o + 1] * k;
                            red += src[o + 2] * k;
                        }
                    }
                    int p = (y * w + x) * 3;
                    result[p] = Clamp(src[p] + factor * (src[p] - b / weight));
                    result[p + 1] = Clamp(src[p + 1] + factor * (src[p + 1] - g / weight));
                    result[p + 2] = Clamp(src[p + 2] + factor * (src[p + 2] - red / weight));
                }
            }
            return WriteBgr(result, w, h, sourceBitmap);
        }

        private static byte Clamp(double v)
        {
            return (byte)(v < 0 ? 0 : v > 255 ? 255 : Math.Round(v));
        }

        /// <summary>The pixels as blue, green, red bytes, top row first, without row padding.</summary>
        public static byte[] ReadBgr(Bitmap sourceBitmap)
        {
            int w = sourceBitmap.Width, h = sourceBitmap.Height;
            byte[] bgr = new byte[w * h * 3];
            using (Bitmap b24 = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(b24))
                    g.DrawImage(sourceBitmap, new Rectangle(0, 0, w, h));
                BitmapData d = b24.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < h; y++)
                    Marshal.Copy(new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), bgr, y * w * 3, w * 3);
                b24.UnlockBits(d);
            }
            return bgr;
        }

        private static Bitmap WriteBgr(byte[] bgr, int w, int h, Bitmap sourceBitmap)
        {
            Bitmap result = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            BitmapData d = result.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            for (int y = 0; y < h; y++)
                Marshal.Copy(bgr, y * w * 3, new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), w * 3);
            result.UnlockBits(d);
            if (sourceBitmap.HorizontalResolution > 0 && sourceBitmap.VerticalResolution > 0)
                result.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);
            return result;
        }
    }
}
