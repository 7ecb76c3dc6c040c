/*
 * Checks the DMFilters filters on tiny images built in code, against exact values or bounds worked
 * out from each filter's expected formula. Grey16 and Samples convert between top-first ushort
 * arrays and bottom-up FreeImage 16-bit rows, so each test reads its output in the order it wrote
 * its input. Step gives a 24-bit picture with one vertical edge, on which the edge and sharpening
 * filters are checked. The row-width test covers images whose rows are padded beyond their data.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using FreeImageAPI;
using InternalDefault;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The filters of InternalDefault.DMFilters on small images: 16-bit grey (as the sensors give) through
    /// FreeImage, 24-bit through GDI+.
    /// </summary>
    public class DMFiltersTests
    {
        /// <summary>A 16-bit grey image from samples given top row first.</summary>
        static FreeImageBitmap Grey16(int width, ushort[] samples)
        {
            byte[] bytes = new byte[samples.Length * 2];
            // Copies the samples' bytes in machine order, two per sample.
            Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
            // Height is samples.Length / width, e.g. 8 samples at width 4 give 2 rows; the
            // negative stride puts the first given row on top.
            return new FreeImageBitmap(width, samples.Length / width, -width * 2, 16, FREE_IMAGE_TYPE.FIT_UINT16, bytes);
        }

        /// <summary>The samples of a 16-bit grey image, top row first.</summary>
        static ushort[] Samples(FreeImageBitmap fib)
        {
            ushort[] result = new ushort[fib.Width * fib.Height];
            for (int row = 0; row < fib.Height; row++)
                fib.GetScanline<ushort>(row).CopyTo(result, (fib.Height - 1 - row) * fib.Width);
            return result;
        }

        /// <summary>A 24-bit image, dark (80) on the left half and light (160) on the right half.</summary>
        static Bitmap Step()
        {
            Bitmap b = new Bitmap(12, 8, PixelFormat.Format24bppRgb);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 12; x++)
                    b.SetPixel(x, y, x < 6 ? Color.FromArgb(80, 80, 80) : Color.FromArgb(160, 160, 160));
            return b;
        }

        [Fact]
        public void Colorize_PintaCadaNivelDeCinzaComACorDaLUT()
        {
            int[] levels = { 0, 40, 90, 128, 170, 200, 230, 255 };
            // l * 257 maps an 8-bit level to 16 bits, e.g. 255 becomes 65535 and 128 becomes
            // 32896.
            FreeImageBitmap grey = Grey16(4, levels.Select(l => (ushort)(l * 257)).ToArray());

            using (Bitmap colour = DMFilters.Colorize(grey, clsLUT.eTypesLUT.Fire).ToBitmap())
            {
                int[] lut = clsLUT.FillLUT(clsLUT.eTypesLUT.Fire);
                for (int i = 0; i < levels.Length; i++)
                    Assert.Equal(lut[levels[i]], colour.GetPixel(i % 4, i / 4).ToArgb() & 0xFFFFFF);
            }
        }

        [Fact]
        public void Equalize_EspalhaOs16BitsPelaFaixaToda()
        {
            // Twelve samples four wide, three rows; eight of them crowd between 1000 and 1200.
            ushort[] raw = { 1000, 1000, 1000, 1000, 1100, 1100, 1200, 1200, 2000, 2000, 2000, 3000 };

            ushort[] result = Samples(DMFilters.Equalize(Grey16(4, raw)));

            Assert.Equal(0, result.Min());
            Assert.Equal(65535, result.Max());
            // the order of the grey levels stays, and the crowded dark levels are pulled apart
            for (int i = 1; i < raw.Length; i++) Assert.True(result[i] >= result[i - 1]);
            // The first 1100 and the first 1200 sit far apart, and 2000 stays below the top.
            Assert.True(result[4] > 10000 && result[6] > result[4] + 10000 && result[8] < 65535, string.Join(",", result));
        }

        [Fact]
        public void GammaCorrection_ClareiaOsCinzasMediosComValorAbaixoDeUm()
        {
            ushort[] result = Samples(DMFilters.GammaCorrection(Grey16(2, new ushort[] { 0, 16384, 32768, 65535 }), 0.5));

            // Gamma 0.5 takes the square root of the fraction, truncated: 65535 *
            // sqrt(16384/65535) is 32767.8, giving 32767, and 32768 gives 46340.
            Assert.Equal(new ushort[] { 0, 32767, 46340, 65535 }, result);
        }

        [Fact]
        public void EqualizeEGamma_MantemAsLinhasDeUmaLarguraQueNaoEnchePalavras()
        {
            // 16 bits, three samples a row: the filters' packed rows are shorter than the image's padded stride
            ushort[] raw = { 16384, 16384, 16384, 65535, 65535, 65535 };
            // Rows of three 16-bit samples are 6 bytes, so a filter that mixed up row lengths
            // would shift values across rows.
            Assert.Equal(new ushort[] { 32767, 32767, 32767, 65535, 65535, 65535 }, Samples(DMFilters.GammaCorrection(Grey16(3, raw), 0.5)));
            ushort[] equalized = Samples(DMFilters.Equalize(Grey16(3, raw)));
            // Each row stays uniform and the darker row stays darker.
            Assert.True(equalized.Take(3).Distinct().Count() == 1 && equalized.Skip(3).Distinct().Count() == 1 && equalized[0] < equalized[3], string.Join(",", equalized));

            // 24 bits, five pixels a row (15 bytes, padded to 16): each row has one colour, and keeps one
            using (Bitmap rows = new Bitmap(5, 2, PixelFormat.Format24bppRgb))
            {
                for (int x = 0; x < 5; x++) { rows.SetPixel(x, 0, Color.FromArgb(40, 120, 200)); rows.SetPixel(x, 1, Color.FromArgb(200, 120, 40)); }
                // Both filters take the same two-colour image; any stride slip would spread one
                // row's colour into the other.
                foreach (FreeImageBitmap filtered in new[] { DMFilters.GammaCorrection(new FreeImageBitmap(rows), 0.5), DMFilters.Equalize(new FreeImageBitmap(rows)) })
                    using (Bitmap result = filtered.ToBitmap())
                        for (int x = 1; x < 5; x++)
                        {
                            Assert.Equal(result.GetPixel(0, 0), result.GetPixel(x, 0));
                            Assert.Equal(result.GetPixel(0, 1), result.GetPixel(x, 1));
                        }
            }
        }

        [Fact]
        public void ContrastEBrightness_MudamOs16BitsEOs24Bits()
        {
            // 16 bits: 50% scales the distance from mid-grey by 2.25
            ushort[] contrast = Samples(DMFilters.ContrastAdjust(Grey16(2, new ushort[] { 20000, 30000, 35000, 45000 }), 50));
            // Values move about 32768: 20000 is 12768 below, times 2.25 is 28728, giving 4040;
            // 45000 gives 32768 + 27522 = 60290.
            Assert.Equal(new ushort[] { 4040, 26540, 37790, 60290 }, contrast);

            // 24 bits: GDI+ brightness, 50% adds 127 to every channel
            FreeImageBitmap colour = new FreeImageBitmap(Step());
            using (Bitmap bright = DMFilters.BrightnessAdjust(colour, 50).ToBitmap())
            {
                // 80 + 127 = 207, while 160 + 127 = 287 clips to 255.
                Assert.Equal(Color.FromArgb(207, 207, 207).ToArgb(), bright.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), bright.GetPixel(11, 7).ToArgb());
            }
        }

        [Fact]
        public void Invert_Normaliza16BitsEInverte()
        {
            ushort[] result = Samples(DMFilters.Invert(Grey16(2, new ushort[] { 1000, 2000, 3000, 1000 })));

            // Stretching 1000..3000 to 0..65535 sends 2000 to 32767 (32767.5 truncated), and
            // inverting gives 32768.
            Assert.Equal(new ushort[] { 65535, 32768, 0, 65535 }, result);

            // a 32-bit colour image with alpha inverts its colour bytes and keeps its alpha
            Bitmap cor = new Bitmap(2, 1, PixelFormat.Format32bppArgb);
            cor.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
            cor.SetPixel(1, 0, Color.FromArgb(255, 200, 100, 0));
            Bitmap invertida = DMFilters.Invert(new FreeImageBitmap(cor)).ToBitmap();
            Assert.Equal(Color.FromArgb(255, 245, 235, 225).ToArgb(), invertida.GetPixel(0, 0).ToArgb());
            // Each colour byte becomes 255 minus itself, e.g. 10, 20, 30 becomes 245, 235, 225.
            Assert.Equal(Color.FromArgb(255, 55, 155, 255).ToArgb(), invertida.GetPixel(1, 0).ToArgb());

            // samples above 46341 are stretched without overflowing
            byte[] bruto = new byte[6];
            Buffer.BlockCopy(new ushort[] { 0, 50000, 60000 }, 0, bruto, 0, 6);
            ushort[] esticado = new ushort[3];
            Buffer.BlockCopy(DMFilters.Normalize(bruto, 0, 65535, 3, 1), 0, esticado, 0, 6);
            // 50000 * 65535 / 60000 is 54612.5, kept as 54612; the product 3276750000 is beyond
            // int.MaxValue.
            Assert.Equal(new ushort[] { 0, 54612, 65535 }, esticado);
        }

        [Theory]
        [InlineData(Matrix.eMatrix.eGaussian3x3)]
        [InlineData(Matrix.eMatrix.eGaussian5x5Type1)]
        [InlineData(Matrix.eMatrix.eMean3x3)]
        [InlineData(Matrix.eMatrix.eMean5x5)]
        public void UnSharp_RealcaABordaEMantemAsAreasLisas(Matrix.eMatrix matrix)
        {
            using (Bitmap source = Step())
            using (Bitmap result = DMFilters.UnSharp(source, 50, matrix))
            {
                // Column 5 is the last dark one and column 6 the first light one, so sharpening
                // must push them apart.
                Assert.True(result.GetPixel(5, 4).R < 80, "dark side of the edge gets darker");
                Assert.True(result.GetPixel(6, 4).R > 160, "light side of the edge gets lighter");
                // Far from the edge the kernels see a flat area, so the values must stay
                // unchanged.
                Assert.Equal(80, result.GetPixel(0, 4).R);
                Assert.Equal(160, result.GetPixel(11, 4).R);
                // The source must be left as it was; UnSharp returns a new bitmap.
                Assert.Equal(80, source.GetPixel(5, 4).R);
            }
        }

        [Fact]
        public void BooleanEdgeDetection_MarcaSoABordaAcimaDoLimiar()
        {
            using (Bitmap source = Step())
            {
                using (Bitmap edges = DMFilters.BooleanEdgeDetection(source, 50, ExtBitmap.BooleanFilterType.Threshold))
                {
                    for (int x = 1; x < 11; x++)
                        Assert.Equal(x == 5 || x == 6 ? 255 : 0, (int)edges.GetPixel(x, 4).R);
                }
                // an edge of 80 grey levels is below a threshold of 100
                using (Bitmap none = DMFilters.BooleanEdgeDetection(source, 100, ExtBitmap.BooleanFilterType.Threshold))
                    Assert.Equal(0, (int)none.GetPixel(5, 4).R);
            }
        }

        [Fact]
        public void GammaContrastBrightness_PassaPeloTiffEAumentaOContraste()
        {
            // The grey levels are about 64 and 191 in 8 bits; the filter must push them further
            // apart.
            FreeImageBitmap grey = Grey16(2, new ushort[] { 16384, 16384, 49152, 49152 });

            using (Bitmap result = DMFilters.GammaContrastBrightness(grey, 100, 0, 50).ToBitmap())
            {
                Assert.True(result.GetPixel(0, 0).R < 60, result.GetPixel(0, 0).ToString());
                Assert.True(result.GetPixel(0, 1).R > 195, result.GetPixel(0, 1).ToString());
            }
        }
    }
}
