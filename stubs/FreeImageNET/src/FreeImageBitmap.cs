// Stand-in for FreeImageNET (the .NET wrapper FreeImageAPI of the FreeImage library), which no package
// registry serves here. A FreeImageBitmap keeps its pixels in a byte buffer laid out as FreeImage does:
// rows padded to 4 bytes, row 0 at the bottom, 24/32-bit pixels as blue, green, red (, alpha), 8-bit pixels
// as palette indexes, 16-bit grey (FIT_UINT16) as little-endian samples.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
    public partial class FreeImageBitmap : ICloneable
    {
        int _width, _height, _bpp, _pitch;
        FREE_IMAGE_TYPE _type;
        internal byte[] bits;
        Color[] _palette;
        float _dpiX = 72, _dpiY = 72;

        void Init(int width, int height, int bpp, FREE_IMAGE_TYPE type)
        {
            _width = width; _height = height; _bpp = bpp; _type = type;
            _pitch = ((width * bpp + 31) / 32) * 4;
            bits = new byte[_pitch * height];
            _palette = bpp == 8 ? GreyPalette() : null;
        }

        static Color[] GreyPalette()
        {
            Color[] p = new Color[256];
            for (int i = 0; i < 256; i++) p[i] = Color.FromArgb(i, i, i);
            return p;
        }

        /// <summary>A black 24-bit bitmap.</summary>
        public FreeImageBitmap(int width, int height)
        {
            Init(width, height, 24, FREE_IMAGE_TYPE.FIT_BITMAP);
        }

        /// <summary>A deep copy.</summary>
        public FreeImageBitmap(FreeImageBitmap original)
        {
            CopyFrom(original);
        }

        public FreeImageBitmap(Image image)
        {
            FromGdi(image as Bitmap ?? new Bitmap(image));
        }

        /// <summary>Loads a TIFF (uncompressed TIFFs keep their 16-bit samples) or any format GDI+ reads.</summary>
        public FreeImageBitmap(Stream stream)
        {
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                data = ms.ToArray();
            }
            if (!TiffCodec.TryRead(data, this))
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Bitmap b = new Bitmap(ms))
                    FromGdi(b);
            }
        }

        public FreeImageBitmap(Stream stream, FREE_IMAGE_FORMAT format) : this(stream) { }

        /// <summary>
        /// From raw pixels of the given type and depth. A positive stride means the first row of bits is the
        /// bottom row (FreeImage's order); a negative one means it is the top row.
        /// </summary>
        public FreeImageBitmap(int width, int height, int stride, int bpp, FREE_IMAGE_TYPE type, byte[] bits)
        {
            Init(width, height, bpp, type);
            CopyRows(bits, stride, stride < 0);
        }

        /// <summary>From raw pixels laid out as GDI+ does: a positive stride means the first row is the top row.</summary>
        public FreeImageBitmap(int width, int height, int stride, System.Drawing.Imaging.PixelFormat format, byte[] bits)
        {
            Init(width, height, Image.GetPixelFormatSize(format), FREE_IMAGE_TYPE.FIT_BITMAP);
            CopyRows(bits, stride, stride > 0);
        }

        void CopyRows(byte[] source, int stride, bool topDown)
        {
            int s = Math.Abs(stride);
            for (int r = 0; r < _height; r++)
            {
                int from = r * s;
                if (from >= source.Length) break;
                int row = topDown ? _height - 1 - r : r;
                Buffer.BlockCopy(source, from, bits, row * _pitch, Math.Min(Math.Min(s, _pitch), source.Length - from));
            }
        }

        internal void InitFromTiff(int width, int height, int bpp, FREE_IMAGE_TYPE type, Color[] palette, float dpiX, float dpiY)
        {
            Init(width, height, bpp, type);
            if (palette != null) _palette = palette;
            if (dpiX > 0 && dpiY > 0) { _dpiX = dpiX; _dpiY = dpiY; }
        }

        internal Color[] Palette { get { return _palette; } }

        void CopyFrom(FreeImageBitmap o)
        {
            _width = o._width; _height = o._height; _bpp = o._bpp; _pitch = o._pitch; _type = o._type;
            bits = (byte[])o.bits.Clone();
            _palette = o._palette == null ? null : (Color[])o._palette.Clone();
            _dpiX = o._dpiX; _dpiY = o._dpiY;
        }

        void FromGdi(Bitmap b)
        {
            int w = b.Width, h = b.Height;
            System.Drawing.Imaging.PixelFormat pf = b.PixelFormat;
            int bpp;
            if (pf == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) bpp = 8;
            else if (pf == System.Drawing.Imaging.PixelFormat.Format24bppRgb) bpp = 24;
            else if (pf == System.Drawing.Imaging.PixelFormat.Format32bppArgb || pf == System.Drawing.Imaging.PixelFormat.Format32bppRgb) bpp = 32;
            else
            {
                using (Bitmap tmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(tmp)) g.DrawImage(b, new Rectangle(0, 0, w, h));
                    FromGdi(tmp);
                }
                SetResolution(b.HorizontalResolution, b.VerticalResolution);
                return;
            }
            Init(w, h, bpp, FREE_IMAGE_TYPE.FIT_BITMAP);
            if (bpp == 8)
            {
                Color[] entries = b.Palette.Entries;
                for (int i = 0; i < entries.Length && i < 256; i++) _palette[i] = entries[i];
            }
            BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, pf);
            try
            {
                int n = Math.Min(_pitch, Math.Abs(d.Stride));
                for (int y = 0; y < h; y++)
                    Marshal.Copy(new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), bits, (h - 1 - y) * _pitch, n);
            }
            finally { b.UnlockBits(d); }
            if (pf == System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                for (int i = 3; i < bits.Length; i += 4) bits[i] = 255;
            SetResolution(b.HorizontalResolution, b.VerticalResolution);
        }

        public int Width { get { return _width; } }
        public int Height { get { return _height; } }
        /// <summary>Bytes per row, padded to 4 bytes.</summary>
        public int Stride { get { return _pitch; } }
        public int ColorDepth { get { return _bpp; } }
        public FREE_IMAGE_TYPE ImageType { get { return _type; } }
        public float HorizontalResolution { get { return _dpiX; } }
        public float VerticalResolution { get { return _dpiY; } }

        public void SetResolution(float xDpi, float yDpi)
        {
            _dpiX = xDpi;
            _dpiY = yDpi;
        }

        public Scanline<T> GetScanline<T>(int scanline) where T : unmanaged
        {
            return new Scanline<T>(this, scanline);
        }

        /// <summary>The pixel at (x, row) as grey level 0..65535 (16-bit) or as 0xAARRGGBB (other depths).</summary>
        int Pixel(int x, int row)
        {
            int o = row * _pitch;
            switch (_bpp)
            {
                case 8: return _palette[bits[o + x]].ToArgb();
                case 16: return bits[o + 2 * x] | (bits[o + 2 * x + 1] << 8);
                case 24: return unchecked((int)0xFF000000) | (bits[o + 3 * x + 2] << 16) | (bits[o + 3 * x + 1] << 8) | bits[o + 3 * x];
                default: return BitConverter.ToInt32(bits, o + 4 * x);
            }
        }

        static int Grey(int argb)
        {
            return (((argb >> 16) & 0xFF) * 299 + ((argb >> 8) & 0xFF) * 587 + (argb & 0xFF) * 114 + 500) / 1000;
        }

        /// <summary>Rebuilds the buffer at another depth/type from a function of (x, row).</summary>
        void Rebuild(int bpp, FREE_IMAGE_TYPE type, Func<int, int, int> value)
        {
            int w = _width, h = _height;
            int[] v = new int[w * h];
            for (int r = 0; r < h; r++)
                for (int x = 0; x < w; x++) v[r * w + x] = value(x, r);
            Init(w, h, bpp, type);
            for (int r = 0; r < h; r++)
            {
                int o = r * _pitch;
                for (int x = 0; x < w; x++)
                {
                    int p = v[r * w + x];
                    switch (bpp)
                    {
                        case 8: bits[o + x] = (byte)p; break;
                        case 16: bits[o + 2 * x] = (byte)p; bits[o + 2 * x + 1] = (byte)(p >> 8); break;
                        case 24: bits[o + 3 * x] = (byte)p; bits[o + 3 * x + 1] = (byte)(p >> 8); bits[o + 3 * x + 2] = (byte)(p >> 16); break;
                        default: Buffer.BlockCopy(BitConverter.GetBytes(p), 0, bits, o + 4 * x, 4); break;
                    }
                }
            }
        }

        /// <summary>The pixel as 0xFFRRGGBB for 8/24/32-bit, or grey from the high byte of a 16-bit sample.</summary>
        int Argb(int x, int row)
        {
            int p = Pixel(x, row);
            if (_type == FREE_IMAGE_TYPE.FIT_UINT16) { int g = p >> 8; return unchecked((int)0xFF000000) | (g << 16) | (g << 8) | g; }
            return p;
        }

        /// <summary>Converts in place to 8-bit (grey) or 24-bit.</summary>
        public bool ConvertColorDepth(FREE_IMAGE_COLOR_DEPTH bpp)
        {
            int target = (int)bpp & 0xFF;
            if (target == 8)
            {
                Rebuild(8, FREE_IMAGE_TYPE.FIT_BITMAP, (x, r) => Grey(Argb(x, r)));
                return true;
            }
            if (target == 24)
            {
                bool grey = (bpp & FREE_IMAGE_COLOR_DEPTH.FICD_FORCE_GREYSCALE) != 0;
                Rebuild(24, FREE_IMAGE_TYPE.FIT_BITMAP, (x, r) =>
                {
                    int p = Argb(x, r);
                    if (grey) { int g = Grey(p); p = (g << 16) | (g << 8) | g; }
                    return p;
                });
                return true;
            }
            return false;
        }

        public FreeImageBitmap GetColorConvertedInstance(FREE_IMAGE_COLOR_DEPTH bpp)
        {
            FreeImageBitmap copy = new FreeImageBitmap(this);
            copy.ConvertColorDepth(bpp);
            return copy;
        }

        /// <summary>
        /// Converts in place between standard bitmaps and 16-bit grey. To 16-bit, grey g becomes g * 257; to a
        /// standard (8-bit grey) bitmap, samples are stretched from their min..max when scaleLinear, otherwise
        /// their high byte is kept.
        /// </summary>
        public bool ConvertType(FREE_IMAGE_TYPE type, bool scaleLinear)
        {
            if (type == _type) return true;
            if (type == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Rebuild(16, FREE_IMAGE_TYPE.FIT_UINT16, (x, r) => Grey(Pixel(x, r)) * 257);
                return true;
            }
            int min = 65535, max = 0;
            if (scaleLinear)
                for (int r = 0; r < _height; r++)
                    for (int x = 0; x < _width; x++) { int p = Pixel(x, r); min = Math.Min(min, p); max = Math.Max(max, p); }
            Rebuild(8, FREE_IMAGE_TYPE.FIT_BITMAP, (x, r) =>
            {
                int p = Pixel(x, r);
                return scaleLinear ? (max > min ? (p - min) * 255 / (max - min) : 0) : p >> 8;
            });
            return true;
        }

        /// <summary>Inverts the pixels in place (every sample; alpha of 32-bit pixels is kept).</summary>
        public bool Invert()
        {
            if (_type == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                for (int r = 0; r < _height; r++)
                    for (int x = 0; x < _width; x++)
                    {
                        int o = r * _pitch + 2 * x;
                        int v = 65535 - (bits[o] | (bits[o + 1] << 8));
                        bits[o] = (byte)v; bits[o + 1] = (byte)(v >> 8);
                    }
                return true;
            }
            int bytes = _width * _bpp / 8;
            for (int r = 0; r < _height; r++)
                for (int i = 0; i < bytes; i++)
                    if (_bpp != 32 || i % 4 != 3) bits[r * _pitch + i] = (byte)(255 - bits[r * _pitch + i]);
            return true;
        }

        /// <summary>
        /// A GDI+ bitmap with a copy of the pixels: 8-bit indexed with the palette, 24-bit RGB, 32-bit ARGB;
        /// 16-bit grey becomes 8-bit grey (high byte).
        /// </summary>
        public Bitmap ToBitmap()
        {
            FreeImageBitmap src = this;
            if (_type == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                src = new FreeImageBitmap(this);
                src.ConvertType(FREE_IMAGE_TYPE.FIT_BITMAP, false);
            }
            System.Drawing.Imaging.PixelFormat pf = src._bpp == 8 ? System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                : src._bpp == 24 ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format32bppArgb;
            Bitmap b = new Bitmap(_width, _height, pf);
            if (src._bpp == 8)
            {
                ColorPalette pal = b.Palette;
                for (int i = 0; i < 256 && i < pal.Entries.Length; i++) pal.Entries[i] = src._palette[i];
                b.Palette = pal;
            }
            BitmapData d = b.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, pf);
            try
            {
                int n = Math.Min(src._pitch, Math.Abs(d.Stride));
                for (int y = 0; y < _height; y++)
                    Marshal.Copy(src.bits, (_height - 1 - y) * src._pitch, new IntPtr(d.Scan0.ToInt64() + (long)y * d.Stride), n);
            }
            finally { b.UnlockBits(d); }
            if (_dpiX > 0 && _dpiY > 0) b.SetResolution(_dpiX, _dpiY);
            return b;
        }

        public void Save(Stream stream, FREE_IMAGE_FORMAT type)
        {
            Save(stream, type, FREE_IMAGE_SAVE_FLAGS.TIFF_NONE);
        }

        /// <summary>TIFF is written uncompressed by the stand-in (16-bit grey kept); PNG through GDI+.</summary>
        public void Save(Stream stream, FREE_IMAGE_FORMAT type, FREE_IMAGE_SAVE_FLAGS flags)
        {
            if (type == FREE_IMAGE_FORMAT.FIF_TIFF)
            {
                TiffCodec.Write(this, stream);
                return;
            }
            using (Bitmap b = ToBitmap())
                b.Save(stream, ImageFormat.Png);
        }

        public object Clone()
        {
            return new FreeImageBitmap(this);
        }
    }
}
