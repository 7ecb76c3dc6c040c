/*
 * Image adjustment routines for FreeImage, GDI+ and Vintasoft images: equalization, normalization,
 * inversion, gamma, brightness, contrast, unsharp masking, false-colour lookup and edge detection.
 * Most FreeImage entry points follow one path. They copy 16-bit greyscale scanlines into a flat
 * ushort array, build a lookup table of 65536 entries, map the samples through applyTable, and
 * wrap the result in a new FreeImageBitmap with a packed stride of Width * 2. 24-bit images
 * instead go through a 256-entry table applied to packed RGB words, or are handed to the unsafe
 * GDI+ filters. The equalization methods share the static histogram field with getWeightedValue,
 * so an EqualizeHistogram overload must store it before any weight is read. The combined gamma,
 * brightness and contrast call is delegated to Vintasoft commands, moving images through in-memory
 * TIFF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using FreeImageAPI;
using System.IO;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Codecs.Encoders;

using System.Drawing.Imaging;
using PixelFormat = System.Drawing.Imaging.PixelFormat;


namespace InternalDefault
{
    /// <summary>
    /// All members are static; depending on the path, a method either returns a new image or
    /// changes and returns the one passed in.
    /// </summary>
    public class DMFilters
    {
        /// <summary>
        /// When true, getWeightedValue returns raw bin counts; while false, bins with two or more
        /// pixels are weighted by their square root, which flattens tall peaks. Nothing in this
        /// class assigns it.
        /// </summary>
        private static bool classicEqualization = false;

        /// <summary>
        /// Assigned by each EqualizeHistogram overload and read only by getWeightedValue, so it
        /// holds the histogram of the most recent equalization call.
        /// </summary>
        private static int[] histogram;

        /// <summary>
        /// Equalizes the specified image according to the equalization histogram.
        /// </summary>
        /// <param name="fib">The FreeImageBitmap object with image.</param>
        /// <returns> A FreeImageBitmap object that represents the equalized image.</returns>
        public static FreeImageBitmap Equalize(FreeImageBitmap fib)
        {
            // Depths other than 16 and 24 bits are converted in place to 24 bpp, so the caller's
            // bitmap is changed. If conversion fails, the localized message with id 17 is thrown.
            if (fib.ColorDepth != 16 && fib.ColorDepth != 24)
            {
                if (!fib.ConvertColorDepth(FREE_IMAGE_COLOR_DEPTH.FICD_24_BPP))
                {
                    throw new Exception(MultiLang.ml.ml_string(17, "Tipo de imagem não suportada"));
                }
            }

            

            // FIT_UINT16 images are handled as one 16-bit grey channel; everything else reaching
            // this point is read as RGB triples.
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                // Each scanline is copied into the flat buffer at offset i * Width, so row i
                // occupies indexes i * Width up to (i + 1) * Width - 1.
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];
                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);
              
                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }

                int brightest = buffer.Max();
                int darkest = buffer.Min();

                // Stretches the range to 0..65535. For example, samples spanning 1000..5000 map
                // 3000 to (3000 - 1000) * 65535 / 4000 = 32767.5, truncated to 32767. If the range
                // is already 0..65535, the same array comes back.
                UInt16[] norm = Normalize(buffer, 0, 65535, fib.Width, fib.Height);

                // The table is applied to the stretched values, so it is built from their histogram.
                int[] histogram = new int[65536];
                // This local histogram shadows the static field; the field only receives it when
                // EqualizeHistogram copies its argument in.
                foreach (UInt16 value in norm) histogram[value]++;
                // Passing 65535 selects the 65536-level table, the only size the ushort applyTable
                // accepts.
                norm = EqualizeHistogram(norm, histogram, 65535, fib.Width, fib.Height);
                byte[] newByte = new byte[norm.Length * 2];
                // BlockCopy reinterprets each ushort as two bytes in machine byte order, which is
                // the layout FreeImage expects on little-endian hardware.
                Buffer.BlockCopy(norm, 0, newByte, 0, norm.Length * 2);
                // The result is read as packed rows of Width * 2 bytes, as the buffer was filled,
                // and keeps the source resolution.
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 2, fib.ColorDepth, FREE_IMAGE_TYPE.FIT_UINT16, newByte);
                result.SetResolution(fib.HorizontalResolution, fib.VerticalResolution);
                return result;
            }
            else
            {
                // Each pixel is packed into a uint so the same 256-entry table can be applied to
                // each of its three bytes.
                Scanline<RGBTRIPLE> scanline;
                uint[] buffer = new uint[fib.Height * fib.Width];

                int index = 0;
                // Rows are read from the highest scanline index down to 0; the stride sign passed
                // when building the result controls how these rows are laid back out.
                for (int i = fib.Height - 1; i >= 0; i--)
                {
                    scanline = fib.GetScanline<RGBTRIPLE>(i);
                
                    for (int j = 0; j < scanline.Length; j++)
                    {
                        // Color.Name of an ARGB colour is its eight-digit hex form; dropping the
                        // first two characters removes alpha, leaving a 24-bit word with red in
                        // bits 16..23 and blue in bits 0..7.
                        buffer[index++] = Convert.ToUInt32(scanline[j].Color.Name.Substring(2),16);
                    }
                }

                uint brightest = buffer.Max();
                uint darkest = buffer.Min();

                uint[] norm = new uint[fib.Height * fib.Width];

                // The table is built from a 256-bin histogram of a greyscale copy (see
                // GetHistogramFull), and the single resulting table is then applied to each colour
                // byte separately.
                int[] histogram = GetHistogramFull(fib);

                byte[] bgr = new byte[norm.Length * 3];
                // Returns three bytes per pixel, the remapped low three bytes of each packed word.
                bgr = EqualizeHistogram(buffer, histogram, 255, fib.Width, fib.Height);



                // The stride is negative here, unlike the 16-bit path; its sign sets the row order
                // in which FreeImageBitmap reads bgr, and its magnitude is the packed row size of
                // Width * 3 bytes.
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, (fib.Width * 3) * -1,fib.ColorDepth, fib.ImageType, bgr);
                result.SetResolution(fib.HorizontalResolution, fib.VerticalResolution);
                return result;
            }
        

        }
        /// <summary>
        /// Linearly stretches src so its minimum becomes 0 and its maximum becomes brightest.
        /// darkest only takes part in the early-return test, so the lower end of the output is
        /// always 0. For brightest 255 and samples spanning 100..300, the sample 200 becomes 100 *
        /// 255 / 200 = 127.5, truncated to 127.
        /// </summary>
        public static ushort[] Normalize(UInt16[] src, double darkest, double brightest, int width, int height)
        {
            ushort[] dst = new ushort[src.Length];
           

            int min_ = src.Min();
            int max_ = src.Max();

           
            // Returns src itself, not a copy, when its range already matches; callers that change
            // the result then change their input too.
            if (min_ == darkest && max_ == brightest) 
            {
                return src;
            }
            
            for (int i = 0; i < src.Length; i++) 
            {
                dst[i] = (UInt16)((src[i] - min_) * brightest / (max_ - min_));
            }

            return dst;
        }
        /// <summary>
        /// Reads buffer as 16-bit samples with the low byte first, stretches them to 0..brightest
        /// and writes them back into the same buffer, which is also returned. A sample above
        /// brightest raises it, so the top of the output range is the larger of the argument and
        /// the largest sample.
        /// </summary>
        public static byte[] Normalize(byte[] buffer, int darkest, int brightest, int width, int height)
        {
            ushort[] src = new ushort[buffer.Length / 2];
            for (int i = 0; i < src.Length; i++)
            {
                if (i >= src.Length-2)
                {
                    src[i] = src[i];
                }
                // Bytes 0x34 followed by 0x12 assemble to 0x1234, which is 4660.
                src[i] = (ushort)((buffer[(i * 2) + 1] << 8) + buffer[(i * 2)]);
                if (src[i] < darkest)
                {
                    darkest = src[i];
                }
                else if (src[i] > brightest)
                {
                    brightest = src[i];
                }
            }

            ushort[] dst = new ushort[src.Length];

            int min_ = src.Min();
            int max_ = src.Max();

            for (int i = 0; i < src.Length; i++)
            {
                // The long cast keeps (src - min) * brightest from overflowing int, since 65535 *
                // 65535 is larger than int.MaxValue.
                dst[i] = (UInt16)((long)(src[i] - min_) * brightest / (max_ - min_));

            }
            Array.Clear(buffer, 0, buffer.Length);    
            // BlockCopy writes the ushorts back in machine byte order, which matches the
            // low-byte-first reading on little-endian hardware.
            Buffer.BlockCopy(dst, 0, buffer, 0, buffer.Length);
            
           return buffer;
        }
        /// <summary>
        /// Normalize the specified image.
        /// </summary>
        /// <param name="fib"> The FreeImageBitmap object with image. </param>
        /// <returns> A FreeImageBitmap object that represents the normalized image. </returns>
        public static FreeImageBitmap Normalize(FreeImageBitmap fib)
        {
            // Only FIT_UINT16 images are stretched; any other type is returned as the same object,
            // unchanged.
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];
                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }
                buffer = Normalize(buffer, 0, 65535, fib.Width, fib.Height);
                
                byte[] newByte = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 2);
                // The new bitmap is built from packed rows of Width * 2 bytes, matching how the
                // buffer was filled.
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 2, fib.ColorDepth, FREE_IMAGE_TYPE.FIT_UINT16, newByte);
                return result;
            }
            return fib;

        }
        // Get (cumulative) histogram from image from normalized values
        public static int[] GetHistogramFull_Cumulative(int[] hist)
        {
            // Turns a 65536-bin histogram into a running sum scaled so that the full pixel count
            // maps to about 65535. A null array, or one of any other length, yields an all-zero
            // array.
            int[] hist_cumulative = new int[65536]; // 0..65535

            if (hist != null && hist.Length == 65536) 
            {

                int sum = 0;
                for (int i = 0; i < hist.Length; i++)
                {
                    sum += hist[i];
                }

                // Each bin is scaled and rounded before it is added. With one pixel in each of
                // bins 0, 1 and 2, each step adds round(65535 / 3) = 21845, giving 21845, 43690
                // and 65535; rounding can leave the final total slightly off 65535 in other cases.
                hist_cumulative[0] = (int)Math.Round(
                    (decimal)hist[0] * 65535 / (decimal)sum, 0);
                for (int i = 1; i < 65536; i++)
                {
                    hist_cumulative[i] = (int)Math.Round(
                        (decimal)hist[i] * 65535 / (decimal)sum, 0) + hist_cumulative[i - 1];
                }
            }
            return hist_cumulative;
        } // GetHistogramFull_Cumulative

        /// <summary>
        /// For a FIT_UINT16 image, builds a 65536-bin histogram from the raw samples. For any other
        /// type, it builds a 256-bin histogram from a 16-bit copy stretched to 0..255.
        /// </summary>
        public static int[] GetHistogramFull(FreeImageBitmap fib)
        {

            int[] hist;
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                hist = new int[65536];
            }
            else
            {
                hist = new int[256];
            }
            int width = fib.Width;
            int height = fib.Height;

            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                for (int i = (fib.Height - 1); i >= 0; i--)
                {
                    scanLine = fib.GetScanline<UInt16>(i);
                    int val = 0;
                    for (int j = 0; j < scanLine.Length; j++)
                    {
                        // Every ushort is within 0..65535, so each value is a valid bin index.
                        val = Convert.ToUInt16(scanLine[j]);
                        hist[val]++;
                    }
                }
            }
            else
            {
                // Works on a copy, so converting the type to FIT_UINT16 leaves the caller's bitmap
                // unchanged.
                FreeImageBitmap gray = new FreeImageBitmap(fib);
                gray.ConvertType(FREE_IMAGE_TYPE.FIT_UINT16, false);

                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[gray.Height * gray.Width];
                for (int i = fib.Height - 1; i >= 0; i--)
                {
                    scanLine = gray.GetScanline<UInt16>(i);

                    // Rows are stored last scanline first; the order does not affect the counts.
                    scanLine.CopyTo(buffer, (gray.Height - i - 1) * gray.Width);
                }

                // Stretching to 0..255 keeps every value inside the 256 bins, with the darkest
                // sample in bin 0 and the brightest in bin 255.
                buffer = Normalize(buffer, 0, 255, gray.Width, gray.Height);
                int val = 0;
                for (int i = 0; i < buffer.Length; i++)
                {
                    val = Convert.ToUInt16(buffer[i]);
                    hist[val]++;
                }
            }
            return hist;
        } // GetHistogramFull


        /// <summary>
        /// Builds a lookup table from a weighted running sum of histogram_ and maps src through it.
        /// max_ 65535 gives 65536 levels and any other value gives 256 levels, but only the
        /// 65536-entry table passes applyTable's length check. Returns null for a null or empty
        /// histogram, and histogram_ needs at least MAX + 1 bins.
        /// </summary>
        public static UInt16[] EqualizeHistogram(UInt16[] src, int[] histogram_, int max_, int width, int height)
        {
            int MAX = max_ == 65535 ? 65535 : 255;
            int maxOut = MAX;
            if (histogram_ == null || histogram_.Length == 0)
                return null;

            histogram = histogram_;

            // this table does weighted summing, not streching:
            double tmp = getWeightedValue(0); // histogram reducer
            // Trapezoidal sum: the two end bins count once and the interior bins twice, so tmp
            // becomes twice the area under the weighted histogram.
            for (int i = 1; i < MAX; i++)
            {
                tmp += 2 * getWeightedValue(i);
            }
            tmp += getWeightedValue(MAX);

            // Scales that doubled area onto 0..maxOut, so the running sum at the last bin lands on
            // maxOut.
            double reduceFaktor = (double)maxOut / tmp;

            int[] table = new int[maxOut + 1];
            table[0] = 0;

            tmp = getWeightedValue(0); // histogram recalc
            // Each bin's weight is added once before its table value is taken and once after, so
            // entry i reflects the running sum up to the middle of bin i. For three bins weighted
            // 1, 4, 1 the total is 1 + 8 + 1 = 10 and the factor is 2 / 10 = 0.2, giving entry 1 =
            // round((1 + 4) * 0.2) = 1.
            for (int i = 1; i < MAX; i++)
            {
                double tmpGW = getWeightedValue(i);
                tmp += tmpGW;
                table[i] = (int)Math.Round(tmp * reduceFaktor);
                tmp += tmpGW;
            }
            // Both ends are pinned, so 0 maps to 0 and MAX maps to MAX whatever the histogram
            // holds.
            table[MAX] = MAX;
            return applyTable(table, src, width, height);
        } // equalizeHistogram

        /// <summary>
        /// Uses the same table construction fixed at 256 levels, whatever max_ is, and applies the
        /// table to each byte of the packed colour words, returning three bytes per pixel.
        /// histogram_ needs at least 256 bins.
        /// </summary>
        public static byte[] EqualizeHistogram(uint[] src, int[] histogram_, int max_, int width, int height)
        {
            int MAX = 255;
            int maxOut = MAX;
            if (histogram_ == null || histogram_.Length == 0)
                return null;

            histogram = histogram_;

            // this table does weighted summing, not streching:
            double tmp = getWeightedValue(0); // histogram reducer
            for (int i = 1; i < MAX; i++)
            {
                tmp += 2 * getWeightedValue(i);
            }
            tmp += getWeightedValue(MAX);

            double reduceFaktor = (double)maxOut / tmp;

            int[] table = new int[maxOut + 1];
            table[0] = 0;

            tmp = getWeightedValue(0); // histogram recalc
            for (int i = 1; i < MAX; i++)
            {
                double tmpGW = getWeightedValue(i);
                tmp += tmpGW;
                table[i] = (int)Math.Round(tmp * reduceFaktor);
                tmp += tmpGW;
            }
            table[MAX] = MAX;

            
            return applyTable(table, src, width, height);
        } // equalizeHistogram

        // Get the intensity weighted value for a given intensity.
        private static double getWeightedValue(int i)
        {
            // Reads the static histogram field, so it only gives meaningful weights after an
            // EqualizeHistogram overload has set it. Counts of 0 and 1 pass through unchanged,
            // since their square roots equal themselves; a bin of 100 pixels weighs 10.
            int tmp = histogram[i];
            if (tmp < 2 || classicEqualization)
            {
                return tmp;
            } // normal
            return Math.Sqrt(tmp); // weighted
        } // getWeightedValue


        /// <summary>
        /// Maps each sample through a 65536-entry table into a new array, walking each row of width
        /// samples from its end back to its start; src must hold at least width * height samples.
        /// Table values are cast to UInt16 without clamping, so callers keep entries within
        /// 0..65535.
        /// </summary>
        public static UInt16[] applyTable(int[] lut, UInt16[] src, int width, int height)
        {
            if (lut.Length != 65536) {
                throw new Exception("lut.length!=65536");
            }
          
            UInt16[] brightPixels = new UInt16[src.Length];

            int i, j, k;
            for (int pos = 0; pos < height; pos++) 
            {
                i = pos * width;
                j = i + width;
                while (--j >= i) 
                {
                    
                    k = lut[src[j] & 0xffff];
                    brightPixels[j] = (UInt16)k;
                }
            }
            return brightPixels;
        } // applyTable

        /// <summary>
        /// Treats each word as three 8-bit channels, remaps each channel through the same 256-entry
        /// lut, and writes three bytes per pixel into newResult. On a little-endian machine, the
        /// channel from bits 0..7 is written first and the one from bits 16..23 third. For words
        /// from the 24-bit readers, where red is the high channel, the output is therefore in blue,
        /// green, red order.
        /// </summary>
        public static byte[] applyTable(int[] lut, uint[] src, int width, int height)
        {
            byte[] newResult = new byte[width * height * 3];

            uint[] brightPixels = new uint[width * height];
            int i = 0;
            for (int posy = 0; posy < height; posy++)
            {
                i = posy * width;

                for (int posx = 0; posx < width; posx++)
                {
                    int pixel = (int)src[i] & 0xFFFFFF;

                    int B = lut[(pixel & 0xFF0000) >> 0x10];
                    int G = lut[(pixel & 0xFF00) >> 0x08];
                    int R = lut[(pixel & 0xFF)];

                    brightPixels[i] = (UInt32)((pixel & 0xFF000000) + (B << 0x10) + (G << 0x08) + R);

                    // Copies the low three bytes of the rebuilt word, in BitConverter order, to
                    // the pixel's three-byte slot at i * 3.
                    Array.Copy(BitConverter.GetBytes(BitConverter.ToUInt32(BitConverter.GetBytes(brightPixels[i]), 0)), 0, newResult, i * 3, 3);

                    i++;
                }
            }
            return newResult;
        } // applyTable

        /// <summary>
        /// Reads 16-bit samples with the low byte first, inverts them, and writes them back into
        /// the same buffer, which is returned.
        /// </summary>
        public static byte[] Invert(byte[] buffer, int width, int height)
        {
            ushort[] src = new ushort[buffer.Length / 2];
            for (int i = 0; i < src.Length; i++)
            {
                if (i >= src.Length - 2)
                {
                    src[i] = src[i];
                }
                src[i] = (ushort)((buffer[(i * 2) + 1] << 8) + buffer[(i * 2)]);
  
            }
            src = DMFilters.Invert(src, width, height);
            

            Array.Clear(buffer, 0, buffer.Length);
            Buffer.BlockCopy(src, 0, buffer, 0, buffer.Length);
            return buffer;

        }

        public static ushort[] Invert(ushort[] src, int width, int height)
        {
            int[] lut = new int[65536];	// look up table
            for (int i = 0; i < 65536; i++)
            {
                // Entry i is 65535 - i, so 0 becomes 65535 and 1000 becomes 64535.
                lut[i] = 65535 - i;
            }
            return applyTable(lut, src, width, height);
        } // Invert

        public static FreeImageBitmap Invert(FreeImageBitmap fib)
        {
            // 16-bit samples are stretched to the full range before inversion, so samples spanning
            // 1000..5000 end up spanning 65535 down to 0.
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {

                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];
                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }

                buffer = Normalize(buffer, 0, 65535, fib.Width, fib.Height);

                buffer = Invert(buffer, fib.Width, fib.Height);

                byte[] newByte = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 2);
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 2, fib.ColorDepth, FREE_IMAGE_TYPE.FIT_UINT16, newByte);
                return result;
            }

            // Float samples become 1 - v, which maps 0..1 onto 1..0; values outside that range go
            // through the same formula, so 1.5 becomes -0.5.
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_FLOAT)
            {
                Scanline<float> scanLine;
                float[] buffer = new float[fib.Height * fib.Width];

                int index = 0;
                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<float>(i);

                    for (int j = 0; j < scanLine.Length; j++)
                    {
                        buffer[index++] = scanLine[j];
                    }
                }

                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = 1.0f - buffer[i];
                }
                byte[] newByte = new byte[buffer.Length * 4];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 4);
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Stride, fib.ColorDepth, fib.ImageType, newByte);
                
                return result;
            }
            // Any other type is inverted in place by FreeImage, and the same object is returned,
            // so the caller's bitmap changes.
            fib.Invert();
            return fib;
        }

        public static FreeImageBitmap GammaCorrection(FreeImageBitmap fib, double value)
        {
            // A value of exactly 1.0 returns the input object untouched.
            if (value == 1.0) { return fib; }

            // Other depths are converted in place to 24 bpp. If that fails, the image is rebuilt
            // from a GDI+ bitmap, converted to a standard type, and reloaded from an in-memory
            // TIFF.
            if (fib.ColorDepth != 16 && fib.ColorDepth != 24)
            {
                if (!fib.ConvertColorDepth(FREE_IMAGE_COLOR_DEPTH.FICD_24_BPP))
                {
                    FIBITMAP fib2 = FreeImage.CreateFromBitmap(fib.ToBitmap());
                    fib2 = FreeImage.ConvertToStandardType(fib2, true);
                    using (MemoryStream memory = new MemoryStream())
                    {
                        FreeImage.SaveToStream(fib2, memory, FREE_IMAGE_FORMAT.FIF_TIFF, FREE_IMAGE_SAVE_FLAGS.TIFF_NONE);
                        FreeImageBitmap fib3 = new FreeImageBitmap(memory, FREE_IMAGE_FORMAT.FIF_TIFF);
                        fib = new FreeImageBitmap(fib3);
                    }
                }
            }

            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];

                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }


                int[] table = new int[65536];
                int n = 0;
                for (int i = 0; i < 65536; i++)
                {
                    // Entry i is (i / 65535) raised to value, times 65535, computed as exp(log(x)
                    // * value) and truncated. For i = 0, log gives negative infinity, so a
                    // positive value yields an entry of 0.
                    n = (int)(Math.Exp((Math.Log((double)i / 65535)) * value) * 65535);
                    table[i] = n;
                }
                buffer = DMFilters.applyTable(table, buffer, fib.Width, fib.Height);
                byte[] newByte = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 2);
                // The new bitmap is built from packed rows of Width * 2 bytes, matching how the
                // buffer was filled.
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 2, fib.ColorDepth, FREE_IMAGE_TYPE.FIT_UINT16, newByte);
                
                return result;
            }
            else
            {
                Scanline<RGBTRIPLE> scanline;
                uint[] buffer = new uint[fib.Height * fib.Width];

                int index = 0;
                for (int i = 0; i < fib.Height; i++)
                {
                    scanline = fib.GetScanline<RGBTRIPLE>(i);

                    for (int j = 0; j < scanline.Length; j++)
                    {
                        // Each pixel is packed as a 24-bit word from the hex form of its colour
                        // name, the same way as in Equalize.
                        buffer[index++] = Convert.ToUInt32(scanline[j].Color.Name.Substring(2), 16);
                    }
                }

                int[] table = new int[256];
                int n = 0;
                for (int i = 0; i < 256; i++)
                {
                    // With value 2, entry i equals i * i / 255 truncated, so i = 128 gives 16384 /
                    // 255 = 64.25, stored as 64.
                    n = (int)(Math.Exp((Math.Log((double)i / 255)) * value) * 255);
                    table[i] = n;
                }
                byte[] newByte = DMFilters.applyTable(table, buffer, fib.Width, fib.Height);


                // newByte holds three bytes per pixel, in the order applyTable writes them, packed
                // at Width * 3 bytes per row.
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 3, fib.ColorDepth, fib.ImageType, newByte);

                return result;
            }

        } // Gamma


        /// <summary>
        /// Reads 16-bit samples with the low byte first, shifts them by the brightness offset,
        /// stretches the result back to 0..65535, and writes it into the same buffer.
        /// </summary>
        private static byte[] BrightnessAdjust(byte[] buffer, int width, int height, double value)
        {
            if (value == 0) { return buffer; }

            ushort[] src = new ushort[buffer.Length / 2];
            for (int i = 0; i < src.Length; i++)
            {
                if (i >= src.Length - 2)
                {
                    src[i] = src[i];
                }
                src[i] = (ushort)((buffer[(i * 2) + 1] << 8) + buffer[(i * 2)]);

            }
            src = DMFilters.BrightnessAdjust(src, width, height, value);
            src = DMFilters.Normalize(src, 0, 65535, width, height);

            Array.Clear(buffer, 0, buffer.Length);
            Buffer.BlockCopy(src, 0, buffer, 0, buffer.Length);

            return buffer;
        }
        private static ushort[] BrightnessAdjust(ushort[] src, int width, int height, double value)
        {
            if (value == 0) { return src; }
            // value is a percentage of half the 16-bit range: 50 gives an offset of 50 * 32766 /
            // 100 = 16383, and -100 gives -32766.
            int offset = (int)(value * 32766 / 100);

            
            int[] table = new int[65536];
            int p = 0;
            for (int i = 0; i < 65536; i++)
            {
                p = i + offset;
                // Clamping to 0..65535 keeps every entry within the range that applyTable's UInt16
                // cast can hold; for offset 16383, sample 60000 maps to 65535.
                table[i] = (p > 65535 ? 65535 : p < 0 ? 0 : p);
            }

            return DMFilters.applyTable(table, src, width, height);
        }


        public static FreeImageBitmap BrightnessAdjust(FreeImageBitmap fib, double value)
        {
            if (value == 0) { return fib; }
            
            
            // 16-bit images use the ushort overload, which shifts the samples without stretching
            // them afterwards.
            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];

                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }

                
                buffer = BrightnessAdjust(buffer, fib.Width, fib.Height, value);

                
                byte[] newByte = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 2);
                FreeImageBitmap result = new FreeImageBitmap(fib.Width,fib.Height,fib.Width * 2,fib.ColorDepth,FREE_IMAGE_TYPE.FIT_UINT16,newByte);
                
                return result;
            }
            else
            {
                // Other types go through GDI+. value is truncated to int, and BrightnessFilter1
                // treats it as a percentage of 255.
                FreeImageBitmap result = new FreeImageBitmap(BrightnessFilter1(fib.ToBitmap(), (int)value));
                
                return result;
            }
        }

        /// <summary>
        /// Reads 16-bit samples with the low byte first, applies contrast about the midpoint,
        /// stretches the result back to 0..65535, and writes it into the same buffer.
        /// </summary>
        public static byte[] ContrastAdjust(byte[] buffer, int width, int height, double value)
        {
            if (value == 0) { return buffer; }

            ushort[] src = new ushort[buffer.Length / 2];
            for (int i = 0; i < src.Length; i++)
            {
                src[i] = (ushort)((buffer[(i * 2) + 1] << 8) + buffer[(i * 2)]);
            }
            src = DMFilters.ContrastAdjust(src, width, height, value);
            src = DMFilters.Normalize(src, 0, 65535, width, height);


            Array.Clear(buffer, 0, buffer.Length);
            Buffer.BlockCopy(src, 0, buffer, 0, buffer.Length);

            return buffer;
        }
        /// <summary>
        /// Changes src in place and returns the same array.
        /// </summary>
        private static ushort[] ContrastAdjust(ushort[] src, int width, int height, double value)
        {
            if (value == 0) { return src; }


            // The coefficient is ((100 + value) / 100) squared, so value 50 gives 2.25, -50 gives
            // 0.25, and -100 gives 0, which flattens every sample to 32767.
            double coefficient = Math.Pow((100.0 + value) / 100.0, 2);
            int p = 0;

            for (int i = 0; i < src.Length; i++)
            {
                // Samples are scaled about the midpoint 0.5. With coefficient 2.25, sample 49151
                // (about 0.75) becomes (0.25 * 2.25 + 0.5) * 65535, about 69630, which is clamped
                // to 65535.
                p = (int)((((src[i] / 65535.0 - 0.5) * coefficient) + 0.5) * 65535);
                src[i] = (ushort)(p > 65535 ? 65535 : p < 0 ? 0 : p);
            }
            return src;
        }
        public static FreeImageBitmap ContrastAdjust(FreeImageBitmap fib, double value)
        {
            if (value == 0) { return fib; }

            // Uses the same conversion and TIFF fallback as GammaCorrection, and also converts the
            // caller's bitmap in place when the first conversion succeeds.
            if (fib.ColorDepth != 16 && fib.ColorDepth != 24)
            {
                if (!fib.ConvertColorDepth(FREE_IMAGE_COLOR_DEPTH.FICD_24_BPP))
                {
                    FIBITMAP fib2 = FreeImage.CreateFromBitmap(fib.ToBitmap());
                    fib2 = FreeImage.ConvertToStandardType(fib2, true);
                    using (MemoryStream memory = new MemoryStream())
                    {
                        FreeImage.SaveToStream(fib2, memory, FREE_IMAGE_FORMAT.FIF_TIFF, FREE_IMAGE_SAVE_FLAGS.TIFF_NONE);
                        FreeImageBitmap fib3 = new FreeImageBitmap(memory, FREE_IMAGE_FORMAT.FIF_TIFF);
                        fib = new FreeImageBitmap(fib3);
                    }
                }
            }

            if (fib.ImageType == FREE_IMAGE_TYPE.FIT_UINT16)
            {
                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];

                for (int i = 0; i < fib.Height; i++)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (i) * fib.Width);
                }
    

                buffer = ContrastAdjust(buffer, fib.Width, fib.Height, value);

                
                byte[] newByte = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newByte, 0, buffer.Length * 2);
                FreeImageBitmap result = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 2, fib.ColorDepth, FREE_IMAGE_TYPE.FIT_UINT16, newByte);
            
                return result;
            }
            else
            {
                // ContrastFilter1 returns the bitmap unchanged for 0 and for values outside
                // -100..100.
                FreeImageBitmap result = new FreeImageBitmap(ContrastFilter1(fib.ToBitmap(), (sbyte)value));
                
                return result;
            }
        }      
       
        public static Bitmap UnSharp(Bitmap b, int intensity, Matrix.eMatrix uMatrix)
        {
            // An intensity of 0 returns the input Bitmap itself.
            if (intensity == 0)
            {
                return b;
            }

            // The integer steps give exactly intensity * 3, so the strength is intensity * 3 /
            // 100; intensity 50 gives 1.5.
            float Strength = intensity * 300 / 100 / 100.0f;

            Bitmap result = b;

            // A uMatrix value not listed here leaves result as b, so the input is returned
            // unchanged.
            switch (uMatrix)
            {
                case Matrix.eMatrix.eGaussian3x3:
                    result = ExtBitmap.UnsharpGaussian3x3(b, Strength);
                    break;
                case
                    Matrix.eMatrix.eGaussian5x5Type1:
                    result = ExtBitmap.UnsharpGaussian5x5(b, Strength);
                    break;
                case Matrix.eMatrix.eMean3x3:
                    result = ExtBitmap.UnsharpMean3x3(b, Strength);
                    break;
                case Matrix.eMatrix.eMean5x5:
                    result = ExtBitmap.UnsharpMean5x5(b, Strength);
                    break;

            }

            return result;

           
        }

        /// <summary>
        /// Locks the whole bitmap as 24bppRgb and rewrites every pixel in place, applying the same
        /// midpoint contrast formula to each channel with clamping, then returns the same Bitmap.
        /// </summary>
        unsafe public static Bitmap ContrastFilter1(Bitmap b, sbyte nContrast)
        {
            if (nContrast < -100) return b;
            if (nContrast > 100) return b;
            if (nContrast == 0) return b;

            // The factor is squared as in the 16-bit overload, so nContrast 50 gives 2.25.
            double pixel = 0, contrast = (100.0 + nContrast) / 100.0;
            contrast *= contrast;
            int red, green, blue;

            BitmapData srcData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int stride = srcData.Stride;

            System.IntPtr Scan0 = srcData.Scan0;

            unsafe
            {
                byte* p = (byte*)(void*)Scan0;

                // nOffset skips the padding at each row's end, because a GDI+ stride is rounded up
                // to a multiple of four bytes; a width of 5 has 15 data bytes in a 16-byte stride,
                // so one byte is skipped.
                int nOffset = stride - b.Width * 3;

                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // Format24bppRgb stores each pixel's bytes in blue, green, red order.
                        blue = *(p);
                        green = *(p + 1); ;
                        red = *(p + 2);

                        // Contrast #1
                        pixel = (double)red / 255.0;
                        pixel -= 0.5;
                        pixel *= contrast;
                        pixel += 0.5;
                        // With red 200 and contrast 2.25: 200 / 255 - 0.5 is 0.284, times 2.25 is
                        // 0.640, plus 0.5 is 1.140, times 255 is about 290.6, which is clamped to
                        // 255.
                        pixel *= 255;
                        if (pixel < 0) pixel = 0;
                        if (pixel > 255) pixel = 255;
                        *(p + 2) = (byte)pixel;

                        // Contrast #2                      
                        pixel = (double)green / 255.0;
                        pixel -= 0.5;
                        pixel *= contrast;
                        pixel += 0.5;
                        pixel *= 255;
                        if (pixel < 0) pixel = 0;
                        if (pixel > 255) pixel = 255;
                        *(p + 1) = (byte)pixel;

                        // Contrast #3
                        pixel = (double)blue / 255.0;
                        pixel -= 0.5;
                        pixel *= contrast;
                        pixel += 0.5;
                        pixel *= 255;
                        if (pixel < 0) pixel = 0;
                        if (pixel > 255) pixel = 255;
                        *p = (byte)pixel;

                        p += 3;
                    }
                    p += nOffset;
                }

                // The changes only reach the Bitmap when UnlockBits runs.
                b.UnlockBits(srcData);


                return b;
            }
        }
        unsafe public static Bitmap BrightnessFilter1(Bitmap b, int nBrightness)
        {
            // The percentage becomes a byte offset: 40 gives 40 * 255 / 100 = 102. An input of 101
            // gives 257, which is out of range, so the bitmap is returned unchanged.
            nBrightness = (int)(nBrightness * 255 / 100);
            if (nBrightness < -255 || nBrightness > 255)
                return b;
            if (nBrightness == 0)
                return b;

            int nVal;

            BitmapData srcData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int stride = srcData.Stride;

            System.IntPtr Scan0 = srcData.Scan0;

            unsafe
            {
                byte* p = (byte*)(void*)Scan0;

                int nOffset = stride - b.Width * 3;
                // Every byte in a row gets the same offset, so all three channels shift alike.
                int nWidth = b.Width * 3;

                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        // With offset 102, a byte of 200 becomes 302 and is clamped to 255.
                        nVal = (int)(*p) + nBrightness;

                        if (nVal < 0) nVal = 0;
                        if (nVal > 255) nVal = 255;

                        *p = (byte)nVal;

                        ++p;
                    }
                    p += nOffset;
                }

            }

            b.UnlockBits(srcData);

            return b;
        }


        /// <summary>
        /// Encodes the image as TIFF into a new stream and rewinds it to 0 for reading; the caller
        /// owns the stream.
        /// </summary>
        public static MemoryStream FreeBmpToStream(FreeImageBitmap fib)
        {
            MemoryStream memS = new MemoryStream();
            fib.Save(memS, FREE_IMAGE_FORMAT.FIF_TIFF);
            memS.Position = 0;
            return memS;
        }
        public static FreeImageBitmap ConvertToGray(FreeImageBitmap fib) 
        {
            // 8-bit and 16-bit images are returned as the same object; any other depth becomes a
            // new 8-bit greyscale instance.
            if (fib.ColorDepth != 8 && fib.ColorDepth != 16)
            {
                fib = fib.GetColorConvertedInstance(FREE_IMAGE_COLOR_DEPTH.FICD_08_BPP | FREE_IMAGE_COLOR_DEPTH.FICD_FORCE_GREYSCALE);
            }
            return fib;
        }
        public static FreeImageBitmap Colorize(FreeImageBitmap fib, clsLUT.eTypesLUT typeLut)
        {
            fib = ConvertToGray(fib);

            // The lut must have 256 entries, because both applyColorize overloads throw otherwise.
            int[] lut = clsLUT.FillLUT(typeLut);

            // Stays empty when the depth is neither 8 nor 16.
            int[] newResult = new int[] { };

            if (fib.ColorDepth == 8)
            {
                Scanline<Byte> scanLine;
                Byte[] buffer = new Byte[fib.Height * fib.Width];
                for (int i = fib.Height - 1; i >= 0; i--)
                {
                    scanLine = fib.GetScanline<Byte>(i);

                    // Rows are stored last scanline first, the same order used by
                    // GetHistogramFull's greyscale path.
                    scanLine.CopyTo(buffer, (fib.Height - i - 1) * fib.Width);
                }

                newResult = applyColorize(lut, buffer, fib.Width, fib.Height);
            }
            else if (fib.ColorDepth == 16)
            {
                Scanline<UInt16> scanLine;
                UInt16[] buffer = new UInt16[fib.Height * fib.Width];
                for (int i = fib.Height - 1; i >= 0; i--)
                {
                    scanLine = fib.GetScanline<UInt16>(i);

                    scanLine.CopyTo(buffer, (fib.Height - i - 1) * fib.Width);
                }

                newResult = applyColorize(lut, buffer, fib.Width, fib.Height);
            }

            // Image RGB 24 bits
            using (MemoryStream memory = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memory))
                {
                    for (int i = 0; i < newResult.Length; i++)
                    {

                        // Writes the three low bytes of each lut entry, lowest first, giving three
                        // bytes per pixel.
                        writer.Write(BitConverter.GetBytes(newResult[i])[0]);
                        writer.Write(BitConverter.GetBytes(newResult[i])[1]);
                        writer.Write(BitConverter.GetBytes(newResult[i])[2]);

                    }
                }
                // The resolution is read before fib is replaced, so it can be restored on the new
                // bitmap.
                float vr = fib.VerticalResolution;
                float hr = fib.HorizontalResolution;
                // ToArray still works after the writer has closed the stream, because
                // MemoryStream.ToArray is allowed on a closed stream.
                fib = new FreeImageBitmap(fib.Width, fib.Height, fib.Width * 3, PixelFormat.Format24bppRgb, memory.ToArray());
                fib.SetResolution(hr, vr);
                return fib;
            }

        }
        public static int[] applyColorize(int[] lut, UInt16[] src, int width, int height)
        {
            int[] result = new int[src.Length];
            if (lut.Length != 256)
            {
                throw new Exception("lut.length!=256");
            }

            for (int i = 0; i < src.Length; i++)
            {
                // Scales each 16-bit sample to 0..255 with rounding before the lookup: 32768 * 255
                // / 65535 is about 127.502, which rounds to 128.
                result[i] = lut[(int)Math.Round((double)(src[i] * 255.0f / 65535.0f)) & 0xffff];
            }
            return result;
        } // applyColorize
        public static int[] applyColorize(int[] lut, byte[] src, int width, int height)
        {
            int[] result = new int[src.Length];
            if (lut.Length != 256)
            {
                throw new Exception("lut.length!=256");
            }

            for (int i = 0; i < src.Length; i++)
            {
                // 8-bit samples index the 256-entry table directly.
                result[i] = lut[(int)src[i]];
            }
            return result;
        } // applyColorize


        public static Bitmap BooleanEdgeDetection(Bitmap b, byte threshold, ExtBitmap.BooleanFilterType booleanFilterType)
        {
            // Passes 1, 1 and 1 as the three arguments before the threshold.
            return ExtBitmap.BooleanEdgeDetectionFilter(b, booleanFilterType, 1, 1, 1, threshold);
        }



        public static Image GammaContrastBrightness(Image image, int gamma, int brightness, int contrast)
        {
            // A 10x10 image is created first, so vtImage is assigned even if the constructor below
            // throws. Every exception inside the try is caught, and whatever vtImage then holds is
            // returned.
            VintasoftImage vtImage = new VintasoftImage(10, 10);
            try
            {
                vtImage = new VintasoftImage(image, false);
                
                object myCommand;
                if (gamma != 100)
                {
                    // gamma is a percentage where 100 means no change. Values below 20 are applied
                    // as 0.2, then followed by a second gamma of (gamma + 80) / 100, so gamma 10
                    // gives 0.2 and then 0.9. For gamma of 20 or more, the second step is skipped.
                    double g = gamma < 20 ? 20 : gamma;
                    myCommand = new ChangeGammaCommand(g / 100.0, g / 100.0, g / 100.0);
                    (myCommand as ChangeGammaCommand).ExecuteInPlace(vtImage);
                    g = (gamma < 20 ? (gamma + 80) / 100.0 : 1.0);
                    if (g < 1.0)
                    {
                        myCommand = new ChangeGammaCommand(g, g, g);
                        (myCommand as ChangeGammaCommand).ExecuteInPlace(vtImage);
                    }
                    // Brightness and contrast are applied after gamma, in the same image.
                    if (brightness != 0 || contrast != 0)
                    {
                        myCommand = new ChangeBrightnessContrastCommand(brightness, contrast);
                        (myCommand as ChangeBrightnessContrastCommand).ExecuteInPlace(vtImage);
                    }
                }
                else if (brightness != 0 || contrast != 0)
                {
                    // With gamma at 100, only brightness and contrast are applied, and only if
                    // either is nonzero.
                    myCommand = new ChangeBrightnessContrastCommand(brightness, contrast);
                    (myCommand as ChangeBrightnessContrastCommand).ExecuteInPlace(vtImage);
                }
            }
            catch
            {
            }

            return vtImage.GetAsBitmap();
        }

        /// <summary>
        /// Applies the same gamma, brightness and contrast steps as the Image overload, but moves
        /// the image into Vintasoft and back as in-memory TIFF. Exceptions inside the try are
        /// swallowed in the same way.
        /// </summary>
        public static FreeImageBitmap GammaContrastBrightness(FreeImageBitmap image, int gamma, int brightness, int contrast)
        {
            VintasoftImage vtImage = new VintasoftImage(10, 10);
            try
            {
                object myCommand;
                using (MemoryStream memS = new MemoryStream())
                {
                    image.Save(memS, FREE_IMAGE_FORMAT.FIF_TIFF, FREE_IMAGE_SAVE_FLAGS.TIFF_NONE);
                    memS.Position = 0;
                    // The loaded image is cloned before memS is disposed at the end of the using
                    // block.
                    vtImage = (VintasoftImage)(new VintasoftImage(memS, true)).Clone();
                }


                if (gamma != 100)
                {
                    // Gamma values below 20 are handled the same way as in the Image overload: 0.2
                    // first, then (gamma + 80) / 100.
                    double g = gamma < 20 ? 20 : gamma;
                    myCommand = new ChangeGammaCommand(g / 100.0, g / 100.0, g / 100.0);
                    (myCommand as ChangeGammaCommand).ExecuteInPlace(vtImage);

                    g = (gamma < 20 ? (gamma + 80) / 100.0 : 1.0);
                    if (g < 1.0)
                    {
                        myCommand = new ChangeGammaCommand(g, g, g);
                        (myCommand as ChangeGammaCommand).ExecuteInPlace(vtImage);
                    }
                    if (brightness != 0 || contrast != 0)
                    {
                        myCommand = new ChangeBrightnessContrastCommand(brightness, contrast);
                        (myCommand as ChangeBrightnessContrastCommand).ExecuteInPlace(vtImage);
                    }
                }
                else if (brightness != 0 || contrast != 0)
                {
                    myCommand = new ChangeBrightnessContrastCommand(brightness, contrast);
                    (myCommand as ChangeBrightnessContrastCommand).ExecuteInPlace(vtImage);
                }
            
            }
            catch
            {
            }
            FreeImageBitmap result = image;
            using (MemoryStream memS = new MemoryStream())
            {
                // The result is always decoded from the TIFF that vtImage writes, never taken
                // directly from the input.
                vtImage.Save(memS, new TiffEncoder());
                memS.Position = 0;
                // The clone is made while memS is still open, so the returned bitmap does not need
                // the stream.
                result = (FreeImageBitmap)(new FreeImageBitmap(memS, FREE_IMAGE_FORMAT.FIF_TIFF)).Clone();
            }

            return result;
        }
    }
}
