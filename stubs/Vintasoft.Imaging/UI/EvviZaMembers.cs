// Stand-in for Vintasoft Imaging (library registration, thumbnails, saving by file name and adding image files,
// DICOM included, to a collection), which no package registry serves. Members that the imaging program calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using Vintasoft.Imaging.Codecs.Encoders;

namespace Vintasoft.Imaging
{
    /// <summary>The library's registration; the stand-in keeps the registered user and checks nothing.</summary>
    public static class ImagingGlobalSettings
    {
        public static string RegisteredUser { get; private set; }

        public static void RegisterImaging(string user, string email, string registrationCode) { RegisteredUser = user; }
        public static void RegisterWpfImaging(string registrationCode) { }
        public static void RegisterAnnotation(string registrationCode) { }
        public static void RegisterDicom(string registrationCode) { }
    }

    /// <summary>Makes reduced copies of its image.</summary>
    public class ThumbnailImageManager
    {
        readonly VintasoftImage _image;
        internal ThumbnailImageManager(VintasoftImage image) { _image = image; }

        /// <summary>A new image of the given size with the whole image scaled into it.</summary>
        public VintasoftImage GetThumbnailImage(int width, int height)
        {
            Bitmap dst = new Bitmap(Math.Max(1, width), Math.Max(1, height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Bitmap src = _image.GetAsBitmap())
            using (Graphics g = Graphics.FromImage(dst))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(src, 0, 0, dst.Width, dst.Height);
            }
            return new VintasoftImage(dst, true);
        }
    }

    public partial class VintasoftImage
    {
        public ThumbnailImageManager Thumbnail { get { return new ThumbnailImageManager(this); } }

        /// <summary>Saves in the format that the file name's extension names (jpg, png, bmp, gif, tif).</summary>
        public void Save(string filename)
        {
            EncoderBase encoder;
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".jpg": case ".jpeg": encoder = new JpegEncoder(); break;
                case ".png": encoder = new PngEncoder(); break;
                case ".bmp": encoder = new BmpEncoder(); break;
                case ".gif": encoder = new GifEncoder(); break;
                case ".tif": case ".tiff": encoder = new TiffEncoder(); break;
                default: throw new NotSupportedException("No encoder for " + filename);
            }
            Save(filename, encoder);
        }
    }

    public partial class ImageCollection
    {
        /// <summary>Adds the image of a file: a DICOM file (with "DICM" after its preamble) or any file GDI+ reads.</summary>
        public void Add(string filename)
        {
            byte[] data = File.ReadAllBytes(filename);
            if (data.Length > 132 && Encoding.ASCII.GetString(data, 128, 4) == "DICM")
                Add(new VintasoftImage(DicomReader.Read(data), true));
            else
                Add(new VintasoftImage(filename));
        }
    }

    /// <summary>Reads the first frame of an uncompressed DICOM Part 10 file (little endian, explicit or implicit VR).</summary>
    internal static class DicomReader
    {
        internal static Bitmap Read(byte[] d)
        {
            int rows = 0, cols = 0, bits = 8, samples = 1, pos = 132, pixels = -1, length = 0;
            bool explicitVr = true;
            while (pos + 8 <= d.Length)
            {
                int group = BitConverter.ToUInt16(d, pos), element = BitConverter.ToUInt16(d, pos + 2);
                bool ex = group == 2 || explicitVr;
                string vr = ex ? Encoding.ASCII.GetString(d, pos + 4, 2) : "";
                int len, head;
                if (ex && (vr == "OB" || vr == "OW" || vr == "OF" || vr == "SQ" || vr == "UT" || vr == "UN"))
                { len = (int)BitConverter.ToUInt32(d, pos + 8); head = 12; }
                else if (ex) { len = BitConverter.ToUInt16(d, pos + 6); head = 8; }
                else { len = (int)BitConverter.ToUInt32(d, pos + 4); head = 8; }
                int v = pos + head;
                if (group == 2 && element == 0x10) explicitVr = Encoding.ASCII.GetString(d, v, len).TrimEnd('\0', ' ') != "1.2.840.10008.1.2";
                else if (group == 0x28 && element == 0x02) samples = BitConverter.ToUInt16(d, v);
                else if (group == 0x28 && element == 0x10) rows = BitConverter.ToUInt16(d, v);
                else if (group == 0x28 && element == 0x11) cols = BitConverter.ToUInt16(d, v);
                else if (group == 0x28 && element == 0x100) bits = BitConverter.ToUInt16(d, v);
                else if (group == 0x7FE0 && element == 0x10) { pixels = v; length = len; break; }
                if (len < 0 || len == -1) throw new InvalidDataException("Undefined lengths are not read.");
                pos = v + len;
            }
            if (pixels < 0 || rows == 0 || cols == 0) throw new InvalidDataException("The DICOM file holds no pixel data.");
            int n = rows * cols, max = 1;
            int[] px = new int[n];
            if (bits == 16)
                for (int i = 0; i < n; i++) max = Math.Max(max, BitConverter.ToUInt16(d, pixels + 2 * i));
            for (int i = 0; i < n; i++)
            {
                if (samples == 3) { int o = pixels + 3 * i; px[i] = unchecked((int)0xFF000000) | (d[o] << 16) | (d[o + 1] << 8) | d[o + 2]; continue; }
                int g = bits == 16 ? BitConverter.ToUInt16(d, pixels + 2 * i) * 255 / max : d[pixels + i];
                px[i] = unchecked((int)0xFF000000) | (g << 16) | (g << 8) | g;
            }
            return PixelBuffer.FromArgb(px, cols, rows, samples == 3 ? PixelFormat.Bgr24 : PixelFormat.Grayscale8, 96, 96);
        }
    }
}
