// Stand-in for the Vintasoft.Imaging library (VintaSoft Imaging .NET SDK), which no package registry serves.
// Encoders that write real files: JPEG, PNG, BMP and GIF through System.Drawing, TIFF as an uncompressed
// baseline TIFF written here (so the raw pixel bytes can be read back as they are).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Vintasoft.Imaging.Codecs.ImageFiles.Tiff;

namespace Vintasoft.Imaging.Codecs.ImageFiles.Tiff
{
    public enum TiffCompression
    {
        None
    }
}

namespace Vintasoft.Imaging.Codecs.Encoders
{
    public abstract partial class EncoderBase
    {
        internal abstract void Encode(Bitmap bitmap, Stream stream);

        internal static void EncodeGdi(Bitmap bitmap, Stream stream, ImageFormat format)
        {
            bitmap.Save(stream, format);
        }
    }

    public partial class JpegEncoder : EncoderBase
    {
        internal override void Encode(Bitmap bitmap, Stream stream) { EncodeGdi(bitmap, stream, ImageFormat.Jpeg); }
    }

    public partial class PngEncoder : EncoderBase
    {
        internal override void Encode(Bitmap bitmap, Stream stream) { EncodeGdi(bitmap, stream, ImageFormat.Png); }
    }

    public partial class BmpEncoder : EncoderBase
    {
        internal override void Encode(Bitmap bitmap, Stream stream) { EncodeGdi(bitmap, stream, ImageFormat.Bmp); }
    }

    public partial class GifEncoder : EncoderBase
    {
        internal override void Encode(Bitmap bitmap, Stream stream) { EncodeGdi(bitmap, stream, ImageFormat.Gif); }
    }

    public partial class TiffEncoderSettings
    {
        public TiffCompression Compression { get; set; }
        public int JpegQuality { get; set; }
    }

    public partial class TiffEncoder : EncoderBase
    {
        TiffEncoderSettings _settings = new TiffEncoderSettings() { Compression = TiffCompression.None, JpegQuality = 90 };
        public TiffEncoderSettings Settings { get { return _settings; } }

        /// <summary>
        /// Writes one uncompressed strip: 8-bit grey for grey images, RGB for 24-bit and indexed colour,
        /// RGBA for 32-bit.
        /// </summary>
        internal override void Encode(Bitmap bitmap, Stream stream)
        {
            int w = bitmap.Width, h = bitmap.Height;
            Imaging.PixelFormat f = PixelBuffer.FormatOf(bitmap);
            int samples = f == Imaging.PixelFormat.Grayscale8 || f == Imaging.PixelFormat.Indexed1 ? 1 : f == Imaging.PixelFormat.Bgra32 ? 4 : 3;
            int[] px = PixelBuffer.ToArgb(bitmap);
            byte[] data = new byte[w * h * samples];
            for (int i = 0, o = 0; i < px.Length; i++)
            {
                int v = px[i];
                if (samples == 1) { data[o++] = (byte)PixelBuffer.Luminance(v); continue; }
                data[o++] = (byte)(v >> 16); data[o++] = (byte)(v >> 8); data[o++] = (byte)v;
                if (samples == 4) data[o++] = (byte)(v >> 24);
            }

            BinaryWriter bw = new BinaryWriter(stream, Encoding.ASCII);
            int entries = samples == 4 ? 12 : 11;
            // the strip comes right after the 8-byte header, then the IFD (on a word boundary) and its arrays
            int pixels = 8;
            int ifd = pixels + data.Length + (data.Length & 1);
            int extra = ifd + 2 + entries * 12 + 4;          // after the IFD: bits-per-sample array, resolutions
            int bpsOffset = extra, xres = bpsOffset + 8, yres = xres + 8;
            bw.Write((byte)'I'); bw.Write((byte)'I'); bw.Write((ushort)42); bw.Write(ifd);
            bw.Write(data);
            if ((data.Length & 1) != 0) bw.Write((byte)0);
            bw.Write((ushort)entries);
            Action<ushort, ushort, int, int> tag = (id, type, count, value) =>
            {
                bw.Write(id); bw.Write(type); bw.Write(count);
                if (type == 3 && count == 1) { bw.Write((ushort)value); bw.Write((ushort)0); } else bw.Write(value);
            };
            tag(256, 4, 1, w);
            tag(257, 4, 1, h);
            if (samples == 1) tag(258, 3, 1, 8); else tag(258, 3, samples, bpsOffset);
            tag(259, 3, 1, 1);                                   // no compression
            tag(262, 3, 1, samples == 1 ? 1 : 2);                // black is zero / RGB
            tag(273, 4, 1, pixels);
            tag(277, 3, 1, samples);
            tag(278, 4, 1, h);
            tag(279, 4, 1, data.Length);
            tag(282, 5, 1, xres);
            tag(283, 5, 1, yres);
            if (samples == 4) tag(338, 3, 1, 2);                 // unassociated alpha
            bw.Write(0);
            for (int i = 0; i < 4; i++) bw.Write((ushort)(i < samples ? 8 : 0));
            bw.Write((int)Math.Round(bitmap.HorizontalResolution * 100)); bw.Write(100);
            bw.Write((int)Math.Round(bitmap.VerticalResolution * 100)); bw.Write(100);
            bw.Flush();
        }
    }
}
