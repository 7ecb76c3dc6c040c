// Stand-in for FreeImageNET (the .NET wrapper FreeImageAPI of the FreeImage library), which no package
// registry serves here. Only the types and members the suite calls; the pixel work is real (own code on a
// byte buffer, System.Drawing for GDI+ bitmaps and for PNG).
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
    public enum FREE_IMAGE_TYPE
    {
        FIT_BITMAP = 1,
        FIT_UINT16 = 2,
        FIT_FLOAT = 6
    }

    public enum FREE_IMAGE_FORMAT
    {
        FIF_PNG = 13,
        FIF_TIFF = 18
    }

    [Flags]
    public enum FREE_IMAGE_COLOR_DEPTH
    {
        FICD_08_BPP = 8,
        FICD_24_BPP = 24,
        FICD_FORCE_GREYSCALE = 0x100
    }

    [Flags]
    public enum FREE_IMAGE_SAVE_FLAGS
    {
        TIFF_NONE = 0
    }

    /// <summary>A 24-bit pixel as it lies in memory: blue, green, red.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RGBTRIPLE
    {
        public byte rgbtBlue;
        public byte rgbtGreen;
        public byte rgbtRed;

        public Color Color
        {
            get { return Color.FromArgb(rgbtRed, rgbtGreen, rgbtBlue); }
        }
    }

    /// <summary>A handle to a bitmap for the static FreeImage functions.</summary>
    public struct FIBITMAP
    {
        internal FreeImageBitmap bitmap;
    }

    /// <summary>One row of a FreeImageBitmap (row 0 is the bottom row), read in place.</summary>
    public sealed class Scanline<T> where T : unmanaged
    {
        readonly FreeImageBitmap _owner;
        readonly int _offset;

        internal Scanline(FreeImageBitmap owner, int row)
        {
            if (row < 0 || row >= owner.Height) throw new ArgumentOutOfRangeException("row");
            _owner = owner;
            _offset = row * owner.Stride;
        }

        public unsafe int Length
        {
            get { return _owner.Width * _owner.ColorDepth / 8 / sizeof(T); }
        }

        public unsafe T this[int index]
        {
            get
            {
                if (index < 0 || index >= Length) throw new ArgumentOutOfRangeException("index");
                fixed (byte* p = &_owner.bits[_offset]) return ((T*)p)[index];
            }
        }

        public unsafe void CopyTo(T[] array, int index)
        {
            int n = Length;
            fixed (byte* p = &_owner.bits[_offset])
                for (int i = 0; i < n; i++) array[index + i] = ((T*)p)[i];
        }
    }

    /// <summary>The static functions the suite calls.</summary>
    public static class FreeImage
    {
        public static FIBITMAP CreateFromBitmap(Bitmap bitmap)
        {
            return new FIBITMAP() { bitmap = new FreeImageBitmap(bitmap) };
        }

        public static FIBITMAP LoadFromStream(Stream stream)
        {
            return new FIBITMAP() { bitmap = new FreeImageBitmap(stream) };
        }

        /// <summary>Converts a 16-bit grey bitmap to 8-bit grey (stretched from its min..max when scaleLinear); others are copied.</summary>
        public static FIBITMAP ConvertToStandardType(FIBITMAP dib, bool scaleLinear)
        {
            FreeImageBitmap copy = new FreeImageBitmap(dib.bitmap);
            if (copy.ImageType != FREE_IMAGE_TYPE.FIT_BITMAP) copy.ConvertType(FREE_IMAGE_TYPE.FIT_BITMAP, scaleLinear);
            return new FIBITMAP() { bitmap = copy };
        }

        public static bool SaveToStream(FIBITMAP dib, Stream stream, FREE_IMAGE_FORMAT format, FREE_IMAGE_SAVE_FLAGS flags)
        {
            if (dib.bitmap == null) return false;
            dib.bitmap.Save(stream, format, flags);
            return true;
        }
    }
}
