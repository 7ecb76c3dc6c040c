// Stand-in for the Vintasoft.Imaging library (VintaSoft Imaging .NET SDK), which no package registry serves.
// Processing commands: the base classes the suite derives from, and the commands its jobs run, each
// changing the pixels of the image's System.Drawing bitmap as its name says.
using System;
using System.Collections.Generic;

namespace Vintasoft.Imaging.ImageProcessing
{
    public enum BlendingMode
    {
        Normal,
        Multiply,
        DarkColor,
        Overlay
    }

    /// <summary>A command that turns one image into another, or changes an image in place.</summary>
    public abstract partial class ProcessingCommandBase : ICloneable
    {
        public abstract string Name { get; }

        /// <summary>Formats the command takes; by default every format but the indexed ones.</summary>
        public virtual PixelFormat[] SupportedPixelFormats
        {
            get { return new PixelFormat[] { PixelFormat.Grayscale8, PixelFormat.Bgr24, PixelFormat.Rgb24, PixelFormat.Bgra32 }; }
        }

        public virtual bool IsPixelFormatSupported(PixelFormat pixelFormat)
        {
            return Array.IndexOf(SupportedPixelFormats, pixelFormat) >= 0;
        }

        public virtual PixelFormat GetOutputPixelFormat(PixelFormat inputPixelFormat)
        {
            return inputPixelFormat;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>Returns a new processed image; the source is left as it is.</summary>
        public VintasoftImage Execute(VintasoftImage image)
        {
            VintasoftImage processed;
            if (!ProcessImage(image, out processed))
                throw new InvalidOperationException(Name + ": the image could not be processed.");
            return processed;
        }

        /// <summary>Processes the image itself.</summary>
        public void ExecuteInPlace(VintasoftImage image)
        {
            if (!ProcessImageInPlace(image))
                throw new InvalidOperationException(Name + ": the image could not be processed.");
        }

        protected virtual bool ProcessImage(VintasoftImage sourceImage, out VintasoftImage processedImage)
        {
            processedImage = sourceImage.Clone();
            return ProcessImageInPlace(processedImage);
        }

        /// <summary>Commands of the stand-in override this and work on the ARGB pixels.</summary>
        protected virtual bool ProcessImageInPlace(VintasoftImage image)
        {
            if (!IsPixelFormatSupported(image.PixelFormat))
                throw new NotSupportedException(Name + ": pixel format " + image.PixelFormat + " is not supported.");
            int w = image.Width, h = image.Height;
            int[] px = PixelBuffer.ToArgb(image.Bitmap);
            px = ProcessPixels(px, w, h);
            image.Bitmap = PixelBuffer.FromArgb(px, w, h, GetOutputPixelFormat(image.PixelFormat),
                image.Bitmap.HorizontalResolution, image.Bitmap.VerticalResolution);
            return true;
        }

        /// <summary>The pixel work of a stand-in command (0xAARRGGBB, top row first).</summary>
        internal virtual int[] ProcessPixels(int[] px, int width, int height)
        {
            throw new NotSupportedException(Name);
        }
    }

    /// <summary>A command that the suite's own commands derive from.</summary>
    public abstract partial class ProcessingCommandWithRegion : ProcessingCommandBase
    {
    }

    /// <summary>Converts the image to another pixel format.</summary>
    public partial class ChangePixelFormatCommand : ProcessingCommandBase
    {
        public ChangePixelFormatCommand() : this(PixelFormat.Bgr24) { }

        public ChangePixelFormatCommand(PixelFormat pixelFormat)
        {
            PixelFormat = pixelFormat;
        }

        public PixelFormat PixelFormat { get; set; }

        public override string Name { get { return "Change pixel format"; } }

        public override PixelFormat[] SupportedPixelFormats
        {
            get { return (PixelFormat[])Enum.GetValues(typeof(PixelFormat)); }
        }

        public override PixelFormat GetOutputPixelFormat(PixelFormat inputPixelFormat)
        {
            return PixelFormat;
        }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            return px;
        }
    }

    /// <summary>Converts the image to 24-bit BGR.</summary>
    public partial class ChangePixelFormatToBgrCommand : ChangePixelFormatCommand
    {
        public ChangePixelFormatToBgrCommand() : base(PixelFormat.Bgr24) { }

        public override string Name { get { return "Change pixel format to BGR"; } }
    }

    /// <summary>Runs several commands one after another.</summary>
    public partial class CompositeCommand : ProcessingCommandBase
    {
        List<ProcessingCommandBase> _commands;

        public CompositeCommand(params ProcessingCommandBase[] commands)
        {
            _commands = new List<ProcessingCommandBase>(commands);
        }

        public override string Name { get { return "Composite"; } }

        public override bool IsPixelFormatSupported(PixelFormat pixelFormat)
        {
            return _commands.Count == 0 || _commands[0].IsPixelFormatSupported(pixelFormat);
        }

        public override PixelFormat GetOutputPixelFormat(PixelFormat inputPixelFormat)
        {
            foreach (ProcessingCommandBase c in _commands) inputPixelFormat = c.GetOutputPixelFormat(inputPixelFormat);
            return inputPixelFormat;
        }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {
            foreach (ProcessingCommandBase c in _commands) c.ExecuteInPlace(image);
            return true;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Color
{
    /// <summary>
    /// Brightness and contrast in -100..100: brightness shifts every channel by brightness% of the full range,
    /// contrast scales the distance from middle grey by (100 + contrast)%.
    /// </summary>
    public partial class ChangeBrightnessContrastCommand : ProcessingCommandWithRegion
    {
        public ChangeBrightnessContrastCommand() { }

        public ChangeBrightnessContrastCommand(int brightness, int contrast)
        {
            Brightness = brightness;
            Contrast = contrast;
        }

        public int Brightness { get; set; }
        public int Contrast { get; set; }

        public override string Name { get { return "Change brightness/contrast"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            int[] table = new int[256];
            double factor = (100.0 + Math.Max(-100, Contrast)) / 100.0;
            double shift = Brightness * 255.0 / 100.0;
            for (int i = 0; i < 256; i++) table[i] = PixelBuffer.Clamp((i - 127.5) * factor + 127.5 + shift);
            PixelBuffer.ApplyTables(px, table, table, table);
            return px;
        }
    }

    /// <summary>Gamma per channel: out = 255 * (in / 255) ^ (1 / gamma); above 1 brightens, below 1 darkens.</summary>
    public partial class ChangeGammaCommand : ProcessingCommandWithRegion
    {
        public ChangeGammaCommand() : this(1, 1, 1) { }

        public ChangeGammaCommand(double red, double green, double blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public double Red { get; set; }
        public double Green { get; set; }
        public double Blue { get; set; }

        public override string Name { get { return "Change gamma"; } }

        static int[] Table(double gamma)
        {
            int[] t = new int[256];
            for (int i = 0; i < 256; i++) t[i] = gamma <= 0 ? 0 : PixelBuffer.Clamp(255.0 * Math.Pow(i / 255.0, 1.0 / gamma));
            return t;
        }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            PixelBuffer.ApplyTables(px, Table(Red), Table(Green), Table(Blue));
            return px;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Filters
{
    /// <summary>Mean (box) filter over a square window of WindowSize pixels.</summary>
    public partial class MeanCommand : ProcessingCommandWithRegion
    {
        public MeanCommand()
        {
            WindowSize = 3;
        }

        public int WindowSize { get; set; }

        public override string Name { get { return "Mean"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            return PixelBuffer.BoxMean(px, width, height, WindowSize);
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Fft.Filtering
{
    public enum FrequencyFilterType
    {
        UnsharpMasking,
        BandPass,
        Gaussian,
        HighPass,
        SharpeningHighpass
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Fft.Filters
{
    using Vintasoft.Imaging.ImageProcessing.Fft.Filtering;

    /// <summary>
    /// Frequency filter with a cut-off Radius (in the frequency domain) whose result is blended with the image.
    /// The stand-in works in the spatial domain: the low-pass L below the radius is a blur of
    /// sigma = size / (2 pi Radius) (three box passes). Filters: Gaussian gives L; UnsharpMasking gives
    /// I + (I - L); HighPass and SharpeningHighpass give the high frequencies I - L around middle grey;
    /// BandPass gives the frequencies between Radius / 2 and Radius around middle grey. Blending of the
    /// image I with the filtered F: Normal F, Multiply I * F / 255, DarkColor min(I, F), Overlay the usual
    /// overlay; the blend is mixed with the image by OverlayAlpha. GrayscaleFiltration filters the luminance.
    /// </summary>
    public partial class ImageSharpeningCommand : ProcessingCommandWithRegion
    {
        public ImageSharpeningCommand()
        {
            Radius = 30;
            OverlayAlpha = 1;
            Filter = FrequencyFilterType.UnsharpMasking;
            BlendingMode = BlendingMode.Normal;
        }

        public float Radius { get; set; }
        public double OverlayAlpha { get; set; }
        public FrequencyFilterType Filter { get; set; }
        public BlendingMode BlendingMode { get; set; }

        public override string Name { get { return "Image sharpening"; } }

        static int[] LowPass(int[] px, int width, int height, double radius)
        {
            double sigma = Math.Max(width, height) / (2 * Math.PI * Math.Max(0.5, radius));
            // three box passes of width n approximate a Gaussian of variance 3 (n^2 - 1) / 12
            int n = Math.Max(1, (int)Math.Round(Math.Sqrt(4 * sigma * sigma + 1)));
            if (n % 2 == 0) n++;
            int[] blur = px;
            for (int i = 0; i < 3; i++) blur = PixelBuffer.BoxMean(blur, width, height, n);
            return blur;
        }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            int[] source = px;
            if (GrayscaleFiltration)
            {
                source = new int[px.Length];
                for (int i = 0; i < px.Length; i++) { int g = PixelBuffer.Luminance(px[i]); source[i] = (g << 16) | (g << 8) | g; }
            }
            int[] low = LowPass(source, width, height, Radius);
            int[] lowBand = Filter == FrequencyFilterType.BandPass ? LowPass(source, width, height, Radius / 2) : null;
            int[] res = new int[px.Length];
            for (int i = 0; i < px.Length; i++)
            {
                int v = px[i], result = v & unchecked((int)0xFF000000);
                for (int shift = 0; shift <= 16; shift += 8)
                {
                    int c = (v >> shift) & 0xFF, s = (source[i] >> shift) & 0xFF, l = (low[i] >> shift) & 0xFF;
                    double f;
                    switch (Filter)
                    {
                        case FrequencyFilterType.Gaussian: f = c + (l - s); break;
                        case FrequencyFilterType.UnsharpMasking: f = c + (s - l); break;
                        case FrequencyFilterType.BandPass: f = 127.5 + (l - ((lowBand[i] >> shift) & 0xFF)); break;
                        default: f = 127.5 + (s - l); break;
                    }
                    f = PixelBuffer.Clamp(f);
                    double b;
                    switch (BlendingMode)
                    {
                        case BlendingMode.Multiply: b = c * f / 255.0; break;
                        case BlendingMode.DarkColor: b = Math.Min(c, f); break;
                        case BlendingMode.Overlay: b = c < 128 ? 2 * c * f / 255.0 : 255 - 2 * (255 - c) * (255 - f) / 255.0; break;
                        default: b = f; break;
                    }
                    result |= PixelBuffer.Clamp(OverlayAlpha * b + (1 - OverlayAlpha) * c) << shift;
                }
                res[i] = result;
            }
            return res;
        }
    }
}
