// Stand-in for FreeImageNET (the .NET wrapper FreeImageAPI of the FreeImage library), which no package
// registry serves here. Uncompressed baseline TIFF, read and written by the stand-in itself so that 16-bit
// grey samples survive (GDI+ has no 16-bit grey); compressed TIFFs are left to GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace FreeImageAPI
{
    /// <summary>
    /// TryRead checks the II or MM byte-order mark and the number 42, then reads only the first IFD
    /// into a map from tag id to values, taken inline when they fit in four bytes and from the
    /// stored offset otherwise. It accepts only uncompressed 16-bit grey, 8-bit grey or palette,
    /// and 8-bit RGB or RGBA, and copies each row into the target's bits with the top TIFF row
    /// placed last, RGB swapped to BGR and white-is-zero samples inverted. Write reverses that
    /// layout and emits a little-endian file with one IFD, one strip, resolutions as rationals over
    /// 100, and ExtraSamples 2 for RGBA.
    /// </summary>
    internal static class TiffCodec
    {
        /// <summary>Reads an uncompressed grey (8/16-bit), palette (8-bit) or RGB(A) TIFF; false if it is anything else.</summary>
        internal static bool TryRead(byte[] d, FreeImageBitmap target)
        {
            if (d.Length < 8) return false;
            bool le = d[0] == 'I' && d[1] == 'I';
            if (!le && !(d[0] == 'M' && d[1] == 'M')) return false;
            Func<int, int> u16 = o => le ? d[o] | (d[o + 1] << 8) : (d[o] << 8) | d[o + 1];
            Func<int, int> u32 = o => le ? d[o] | (d[o + 1] << 8) | (d[o + 2] << 16) | (d[o + 3] << 24)
                                         : (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];
            if (u16(2) != 42) return false;
            int ifd = u32(4);
            int count = u16(ifd);
            var tags = new Dictionary<int, int[]>();
            for (int i = 0; i < count; i++)
            {
                int e = ifd + 2 + i * 12;
                int id = u16(e), type = u16(e + 2), n = u32(e + 4);
                int size = type == 3 ? 2 : type == 4 ? 4 : type == 5 ? 8 : 1;
                int at = size * n <= 4 ? e + 8 : u32(e + 8);
                int[] vals = new int[type == 5 ? 2 * n : n];
                for (int k = 0; k < vals.Length; k++)
                    vals[k] = type == 3 ? u16(at + 2 * k) : type == 4 || type == 5 ? u32(at + 4 * k) : d[at + k];
                tags[id] = vals;
            }
            Func<int, int, int> tag = (id, def) => tags.ContainsKey(id) ? tags[id][0] : def;
            int w = tag(256, 0), h = tag(257, 0), bps = tag(258, 1), spp = tag(277, 1), photometric = tag(262, 1);
            if (tag(259, 1) != 1 || w <= 0 || h <= 0 || !tags.ContainsKey(273)) return false;
            int bpp;
            if (spp == 1 && bps == 16 && photometric <= 1) bpp = 16;
            else if (spp == 1 && bps == 8 && photometric <= 3) bpp = 8;
            else if ((spp == 3 || spp == 4) && bps == 8 && photometric == 2) bpp = spp * 8;
            else return false;

            Color[] palette = null;
            if (photometric == 3 && tags.ContainsKey(320))
            {
                int[] map = tags[320];
                palette = new Color[256];
                for (int i = 0; i < 256; i++) palette[i] = Color.FromArgb(map[i] >> 8, map[256 + i] >> 8, map[512 + i] >> 8);
            }
            Func<int, float> res = id => tags.ContainsKey(id) && tags[id][1] != 0 ? (float)tags[id][0] / tags[id][1] : 0;
            target.InitFromTiff(w, h, bpp, bpp == 16 ? FREE_IMAGE_TYPE.FIT_UINT16 : FREE_IMAGE_TYPE.FIT_BITMAP, palette, res(282), res(283));

            // strips hold the rows top row first, without padding
            int rowBytes = w * bps * spp / 8;
            int[] offsets = tags[273];
            int rowsPerStrip = tag(278, h);
            for (int y = 0; y < h; y++)
            {
                int strip = y / rowsPerStrip;
                int src = offsets[strip] + (y - strip * rowsPerStrip) * rowBytes;
                int dst = (h - 1 - y) * target.Stride;
                for (int x = 0; x < w; x++)
                {
                    if (bpp == 16)
                    {
                        int v = u16(src + 2 * x);
                        if (photometric == 0) v = 65535 - v;
                        target.bits[dst + 2 * x] = (byte)v; target.bits[dst + 2 * x + 1] = (byte)(v >> 8);
                    }
                    else if (bpp == 8)
                        target.bits[dst + x] = (byte)(photometric == 0 ? 255 - d[src + x] : d[src + x]);
                    else
                    {
                        int s = src + x * spp, t = dst + x * spp;
                        target.bits[t] = d[s + 2]; target.bits[t + 1] = d[s + 1]; target.bits[t + 2] = d[s];
                        if (spp == 4) target.bits[t + 3] = d[s + 3];
                    }
                }
            }
            return true;
        }

        /// <summary>Writes one uncompressed strip: 16-bit grey, 8-bit grey, RGB or RGBA (8-bit colour palettes as RGB).</summary>
        internal static void Write(FreeImageBitmap fib, Stream stream)
        {
            int w = fib.Width, h = fib.Height, bpp = fib.ColorDepth;
            bool grey = bpp == 16 || (bpp == 8 && IsGrey(fib.Palette));
            int spp = grey ? 1 : bpp == 32 ? 4 : 3, bps = bpp == 16 ? 16 : 8;
            int rowBytes = w * spp * bps / 8;
            byte[] data = new byte[rowBytes * h];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * fib.Stride, dst = y * rowBytes;
                for (int x = 0; x < w; x++)
                {
                    if (bpp == 16) { data[dst + 2 * x] = fib.bits[src + 2 * x]; data[dst + 2 * x + 1] = fib.bits[src + 2 * x + 1]; }
                    else if (grey) data[dst + x] = fib.Palette[fib.bits[src + x]].R;
                    else if (bpp == 8)
                    {
                        Color c = fib.Palette[fib.bits[src + x]];
                        data[dst + 3 * x] = c.R; data[dst + 3 * x + 1] = c.G; data[dst + 3 * x + 2] = c.B;
                    }
                    else
                    {
                        int s = src + x * (bpp / 8), t = dst + x * spp;
                        data[t] = fib.bits[s + 2]; data[t + 1] = fib.bits[s + 1]; data[t + 2] = fib.bits[s];
                        if (spp == 4) data[t + 3] = fib.bits[s + 3];
                    }
                }
            }

            BinaryWriter bw = new BinaryWriter(stream);
            int entries = spp == 4 ? 12 : 11;
            int bpsAt = 8 + 2 + entries * 12 + 4, xres = bpsAt + 8, yres = xres + 8, pixels = yres + 8;
            bw.Write((byte)'I'); bw.Write((byte)'I'); bw.Write((ushort)42); bw.Write(8);
            bw.Write((ushort)entries);
            Action<ushort, ushort, int, int> tag = (id, type, n, value) =>
            {
                bw.Write(id); bw.Write(type); bw.Write(n);
                if (type == 3 && n == 1) { bw.Write((ushort)value); bw.Write((ushort)0); } else bw.Write(value);
            };
            tag(256, 4, 1, w);
            tag(257, 4, 1, h);
            if (spp == 1) tag(258, 3, 1, bps); else tag(258, 3, spp, bpsAt);
            tag(259, 3, 1, 1);
            tag(262, 3, 1, grey ? 1 : 2);
            tag(273, 4, 1, pixels);
            tag(277, 3, 1, spp);
            tag(278, 4, 1, h);
            tag(279, 4, 1, data.Length);
            tag(282, 5, 1, xres);
            tag(283, 5, 1, yres);
            if (spp == 4) tag(338, 3, 1, 2);
            bw.Write(0);
            for (int i = 0; i < 4; i++) bw.Write((ushort)(i < spp ? 8 : 0));
            bw.Write((int)Math.Round(fib.HorizontalResolution * 100)); bw.Write(100);
            bw.Write((int)Math.Round(fib.VerticalResolution * 100)); bw.Write(100);
            bw.Write(data);
            bw.Flush();
        }

        static bool IsGrey(Color[] p)
        {
            for (int i = 0; i < 256; i++) if (p[i].R != i || p[i].G != i || p[i].B != i) return false;
            return true;
        }
    }
}
