// Stand-in for the Vintasoft.Imaging library (VintaSoft Imaging .NET SDK), which no package registry serves.
// Pixel access shared by the stand-in's image and processing commands: a bitmap is read into and written
// back from a top-down array of 0xAARRGGBB values with System.Drawing (LockBits).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vintasoft.Imaging
{
    internal static class PixelBuffer
    {
        /// <summary>The stand-in's pixel format of a GDI+ bitmap.</summary>
        internal static PixelFormat FormatOf(Bitmap b)
        {
            switch (b.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed: return PixelFormat.Indexed1;
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed: return IsGrayPalette(b.Palette) ? PixelFormat.Grayscale8 : PixelFormat.Indexed8;
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb: return PixelFormat.Bgr24;
                default: return PixelFormat.Bgra32;
            }
        }

        internal static int BitsPerPixel(PixelFormat f)
        {
            switch (f)
            {
                case PixelFormat.Indexed1: return 1;
                case PixelFormat.Indexed8:
                case PixelFormat.Grayscale8: return 8;
                case PixelFormat.Bgr24:
                case PixelFormat.Rgb24: return 24;
                default: return 32;
            }
        }

        static bool IsGrayPalette(ColorPalette p)
        {
            if (p.Entries.Length != 256) return false;
            for (int i = 0; i < 256; i++)
            {
                Color c = p.Entries[i];
                if (c.R != i || c.G != i || c.B != i) return false;
            }
            return true;
        }

        /// <summary>Reads every pixel as 0xAARRGGBB, top row first.</summary>
        internal static int[] ToArgb(Bitmap b)
        {
            int w = b.Width, h = b.Height;
            System.Drawing.Imaging.PixelFormat pf = b.PixelFormat;
            bool native = pf == System.Drawing.Imaging.PixelFormat.Format1bppIndexed
                || pf == System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                || pf == System.Drawing.Imaging.PixelFormat.Format24bppRgb
                || pf == System.Drawing.Imaging.PixelFormat.Format32bppArgb
                || pf == System.Drawing.Imaging.PixelFormat.Format32bppRgb;
            if (!native)
            {
                using (Bitmap tmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(tmp))
                        g.DrawImage(b, new Rectangle(0, 0, w, h));
                    return ToArgb(tmp);
                }
            }
            int[] result = new int[w * h];
            BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, pf);
            try
            {
                byte[] row = new byte[Math.Abs(d.Stride)];
                Color[] pal = (pf == System.Drawing.Imaging.PixelFormat.Format1bppIndexed || pf == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) ? b.Palette.Entries : null;
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), row, 0, row.Length);
                    for (int x = 0; x < w; x++)
                    {
                        int v;
                        switch (pf)
                        {
                            case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                                int bit = (row[x >> 3] >> (7 - (x & 7))) & 1;
                                v = pal.Length > bit ? pal[bit].ToArgb() : (bit == 1 ? -1 : unchecked((int)0xFF000000));
                                break;
                            case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                                int idx = row[x];
                                v = idx < pal.Length ? pal[idx].ToArgb() : unchecked((int)0xFF000000) | (idx << 16) | (idx << 8) | idx;
                                break;
                            case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                                v = unchecked((int)0xFF000000) | (row[x * 3 + 2] << 16) | (row[x * 3 + 1] << 8) | row[x * 3];
                                break;
                            case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                                v = unchecked((int)0xFF000000) | (row[x * 4 + 2] << 16) | (row[x * 4 + 1] << 8) | row[x * 4];
                                break;
                            default:
                                v = BitConverter.ToInt32(row, x * 4);
                                break;
                        }
                        result[y * w + x] = v;
                    }
                }
            }
            finally { b.UnlockBits(d); }
            return result;
        }

        internal static int Luminance(int argb)
        {
            int r = (argb >> 16) & 0xFF, g = (argb >> 8) & 0xFF, bl = argb & 0xFF;
            return (r * 299 + g * 587 + bl * 114 + 500) / 1000;
        }

        /// <summary>Builds a bitmap of the given format from 0xAARRGGBB values, top row first.</summary>
        internal static Bitmap FromArgb(int[] px, int w, int h, PixelFormat format, float dpiX, float dpiY)
        {
            System.Drawing.Imaging.PixelFormat pf;
            switch (format)
            {
                case PixelFormat.Indexed1: pf = System.Drawing.Imaging.PixelFormat.Format1bppIndexed; break;
                case PixelFormat.Indexed8:
                case PixelFormat.Grayscale8: pf = System.Drawing.Imaging.PixelFormat.Format8bppIndexed; break;
                case PixelFormat.Bgr24:
                case PixelFormat.Rgb24: pf = System.Drawing.Imaging.PixelFormat.Format24bppRgb; break;
                default: pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb; break;
            }
            Bitmap b = new Bitmap(w, h, pf);
            if (pf == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                ColorPalette pal = b.Palette;
                for (int i = 0; i < 256; i++) pal.Entries[i] = Color.FromArgb(i, i, i);
                b.Palette = pal;
            }
            else if (pf == System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                ColorPalette pal = b.Palette;
                pal.Entries[0] = Color.Black;
                pal.Entries[1] = Color.White;
                b.Palette = pal;
            }
            BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, pf);
            try
            {
                byte[] row = new byte[Math.Abs(d.Stride)];
                for (int y = 0; y < h; y++)
                {
                    Array.Clear(row, 0, row.Length);
                    for (int x = 0; x < w; x++)
                    {
                        int v = px[y * w + x];
                        switch (pf)
                        {
                            case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                                if (Luminance(v) >= 128) row[x >> 3] |= (byte)(0x80 >> (x & 7));
                                break;
                            case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                                row[x] = (byte)Luminance(v);
                                break;
                            case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                                row[x * 3] = (byte)v; row[x * 3 + 1] = (byte)(v >> 8); row[x * 3 + 2] = (byte)(v >> 16);
                                break;
                            default:
                                row[x * 4] = (byte)v; row[x * 4 + 1] = (byte)(v >> 8); row[x * 4 + 2] = (byte)(v >> 16); row[x * 4 + 3] = (byte)(v >> 24);
                                break;
                        }
                    }
                    Marshal.Copy(row, 0, new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), row.Length);
                }
            }
            finally { b.UnlockBits(d); }
            if (dpiX > 0 && dpiY > 0) b.SetResolution(dpiX, dpiY);
            return b;
        }

        /// <summary>A copy that owns its pixels (no link to a stream or to the source bitmap).</summary>
        internal static Bitmap Copy(Image image)
        {
            Bitmap b = image as Bitmap ?? new Bitmap(image);
            PixelFormat f = FormatOf(b);
            if (b.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed && f == PixelFormat.Indexed8)
            {
                // keeps a colour palette as it is
                Bitmap c = new Bitmap(b.Width, b.Height, b.PixelFormat);
                c.Palette = b.Palette;
                BitmapData s = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, b.PixelFormat);
                BitmapData t = c.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.WriteOnly, b.PixelFormat);
                byte[] row = new byte[Math.Abs(s.Stride)];
                for (int y = 0; y < b.Height; y++)
                {
                    Marshal.Copy(new IntPtr(s.Scan0.ToInt64() + (long)y * s.Stride), row, 0, row.Length);
                    Marshal.Copy(row, 0, new IntPtr(t.Scan0.ToInt64() + (long)y * t.Stride), Math.Min(row.Length, Math.Abs(t.Stride)));
                }
                b.UnlockBits(s); c.UnlockBits(t);
                if (b.HorizontalResolution > 0 && b.VerticalResolution > 0) c.SetResolution(b.HorizontalResolution, b.VerticalResolution);
                return c;
            }
            return FromArgb(ToArgb(b), b.Width, b.Height, f, b.HorizontalResolution, b.VerticalResolution);
        }

        internal static int Clamp(double v)
        {
            return v < 0 ? 0 : v > 255 ? 255 : (int)(v + 0.5);
        }

        /// <summary>Applies a 256-entry table to each of red, green and blue; alpha is kept.</summary>
        internal static void ApplyTables(int[] px, int[] red, int[] green, int[] blue)
        {
            for (int i = 0; i < px.Length; i++)
            {
                int v = px[i];
                px[i] = (v & unchecked((int)0xFF000000)) | (red[(v >> 16) & 0xFF] << 16) | (green[(v >> 8) & 0xFF] << 8) | blue[v & 0xFF];
            }
        }

        /// <summary>Mean of each channel over a square window of the given odd size (edges clamped).</summary>
        internal static int[] BoxMean(int[] px, int w, int h, int size)
        {
            int r = Math.Max(0, size / 2);
            int[] tmp = new int[px.Length], res = new int[px.Length];
            BoxPass(px, tmp, w, h, r, true);
            BoxPass(tmp, res, w, h, r, false);
            return res;
        }

        static void BoxPass(int[] src, int[] dst, int w, int h, int r, bool horizontal)
        {
            int n = 2 * r + 1;
            int lines = horizontal ? h : w, len = horizontal ? w : h;
            for (int l = 0; l < lines; l++)
            {
                for (int i = 0; i < len; i++)
                {
                    int a = 0, rr = 0, g = 0, b = 0;
                    for (int k = -r; k <= r; k++)
                    {
                        int j = Math.Min(len - 1, Math.Max(0, i + k));
                        int v = horizontal ? src[l * w + j] : src[j * w + l];
                        a += (v >> 24) & 0xFF; rr += (v >> 16) & 0xFF; g += (v >> 8) & 0xFF; b += v & 0xFF;
                    }
                    int o = horizontal ? l * w + i : i * w + l;
                    dst[o] = ((a / n) << 24) | ((rr / n) << 16) | ((g / n) << 8) | (b / n);
                }
            }
        }
    }
}
