// Stand-in for the Vintasoft.Imaging library (VintaSoft Imaging .NET SDK), which no package registry serves.
// The image holds a real System.Drawing Bitmap; only the members that the suite calls are here.
using System;
using System.Drawing;
using System.IO;
using Vintasoft.Imaging.Codecs.Encoders;

namespace Vintasoft.Imaging
{
    /// <summary>Pixel formats the suite names.</summary>
    public enum PixelFormat
    {
        Indexed1,
        Indexed8,
        Grayscale8,
        Bgr24,
        Rgb24,
        Bgra32
    }

    /// <summary>An image in memory, backed by a GDI+ bitmap that it owns.</summary>
    public partial class VintasoftImage : IDisposable
    {
        Bitmap _bitmap;
        // a bitmap handed in by the caller, which the stand-in never disposes
        bool _callersBitmap;

        /// <summary>A blank (white) 24-bit image.</summary>
        public VintasoftImage(int width, int height)
        {
            int[] px = new int[width * height];
            for (int i = 0; i < px.Length; i++) px[i] = -1;
            _bitmap = PixelBuffer.FromArgb(px, width, height, PixelFormat.Bgr24, 96, 96);
        }

        /// <summary>
        /// Wraps a bitmap. With takeOwnership the given bitmap itself is held (when its format is one the stand-in
        /// works on), otherwise a copy; the caller's bitmap is never disposed by the stand-in.
        /// </summary>
        public VintasoftImage(Image image, bool takeOwnership)
        {
            System.Drawing.Imaging.PixelFormat pf = image.PixelFormat;
            if (takeOwnership && image is Bitmap && (pf == System.Drawing.Imaging.PixelFormat.Format1bppIndexed
                || pf == System.Drawing.Imaging.PixelFormat.Format8bppIndexed || pf == System.Drawing.Imaging.PixelFormat.Format24bppRgb
                || pf == System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                _bitmap = (Bitmap)image;
                _callersBitmap = true;
            }
            else
                _bitmap = PixelBuffer.Copy(image);
        }

        /// <summary>
        /// Decodes the first image of the stream into memory at once, so the stream is not needed afterwards
        /// and is left to the caller whatever the flag says.
        /// </summary>
        public VintasoftImage(Stream stream, bool keepStreamOpen)
        {
            using (Image img = Image.FromStream(stream))
                _bitmap = PixelBuffer.Copy(img);
        }

        public VintasoftImage(Stream stream) : this(stream, false) { }

        public VintasoftImage(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            using (Image img = Image.FromStream(fs))
                _bitmap = PixelBuffer.Copy(img);
        }

        /// <summary>The bitmap this image holds; processing commands replace it.</summary>
        internal Bitmap Bitmap
        {
            get { return _bitmap; }
            set
            {
                if (!ReferenceEquals(value, _bitmap))
                {
                    Bitmap old = _bitmap;
                    _bitmap = value;
                    if (old != null && !_callersBitmap) old.Dispose();
                    _callersBitmap = false;
                    OnChanged();
                }
            }
        }

        /// <summary>Raised (inside the stand-in) after the pixels were replaced.</summary>
        partial void OnChanged();

        public int Width { get { return _bitmap.Width; } }
        public int Height { get { return _bitmap.Height; } }
        public PixelFormat PixelFormat { get { return PixelBuffer.FormatOf(_bitmap); } }
        public int BitsPerPixel { get { return PixelBuffer.BitsPerPixel(PixelFormat); } }

        /// <summary>A new GDI+ bitmap with a copy of the pixels; the caller owns it.</summary>
        public Bitmap GetAsBitmap()
        {
            return PixelBuffer.Copy(_bitmap);
        }

        /// <summary>A deep copy.</summary>
        public VintasoftImage Clone()
        {
            return new VintasoftImage(_bitmap, false);
        }

        public void Save(Stream stream, EncoderBase encoder)
        {
            encoder.Encode(_bitmap, stream);
        }

        public void Save(string filename, EncoderBase encoder)
        {
            using (FileStream fs = File.Create(filename))
                Save(fs, encoder);
        }

        public void Dispose()
        {
            if (_bitmap != null && !_callersBitmap) _bitmap.Dispose();
            _bitmap = null;
        }
    }
}

namespace Vintasoft.Imaging
{
    /// <summary>Horizontal and vertical resolution in dots per inch.</summary>
    public struct Resolution
    {
        public Resolution(float horizontal, float vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public float Horizontal { get; private set; }
        public float Vertical { get; private set; }
    }

    public partial class VintasoftImage
    {
        /// <summary>The bitmap's resolution; an axis the bitmap reports as 0 dpi (JPEGs under Mono) answers 96 dpi.</summary>
        public Resolution Resolution
        {
            get
            {
                return new Resolution(_bitmap.HorizontalResolution > 0 ? _bitmap.HorizontalResolution : 96,
                                      _bitmap.VerticalResolution > 0 ? _bitmap.VerticalResolution : 96);
            }
        }
    }
}
