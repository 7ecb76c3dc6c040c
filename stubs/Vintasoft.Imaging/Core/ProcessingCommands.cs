// Stand-in for the Vintasoft.Imaging library (VintaSoft Imaging .NET SDK), which no package registry serves.
// Processing commands: the base classes the suite derives from, and the commands its jobs run, each
// changing the pixels of the image's System.Drawing bitmap as its name says.
using System;
using System.Collections.Generic;

namespace Vintasoft.Imaging.ImageProcessing
{
    public enum BlendingMode
    {
        Normal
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
        UnsharpMasking
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Fft.Filters
{
    using Vintasoft.Imaging.ImageProcessing.Fft.Filtering;

    /// <summary>
    /// Sharpening by unsharp masking. Radius is the cut-off radius in the frequency domain; the stand-in
    /// removes the same low frequencies in the spatial domain with a blur of sigma = size / (2 pi Radius)
    /// (three box passes), adds the difference to the image and blends the result with OverlayAlpha.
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

        public int Radius { get; set; }
        public double OverlayAlpha { get; set; }
        public FrequencyFilterType Filter { get; set; }
        public BlendingMode BlendingMode { get; set; }

        public override string Name { get { return "Image sharpening"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            double sigma = Math.Max(width, height) / (2 * Math.PI * Math.Max(1, Radius));
            // three box passes of width n approximate a Gaussian of variance 3 (n^2 - 1) / 12
            int n = Math.Max(1, (int)Math.Round(Math.Sqrt(4 * sigma * sigma + 1)));
            if (n % 2 == 0) n++;
            int[] blur = px;
            for (int i = 0; i < 3; i++) blur = PixelBuffer.BoxMean(blur, width, height, n);
            double a = OverlayAlpha;
            int[] res = new int[px.Length];
            for (int i = 0; i < px.Length; i++)
            {
                int v = px[i], b = blur[i];
                int r = Sharp((v >> 16) & 0xFF, (b >> 16) & 0xFF, a);
                int g = Sharp((v >> 8) & 0xFF, (b >> 8) & 0xFF, a);
                int bl = Sharp(v & 0xFF, b & 0xFF, a);
                res[i] = (v & unchecked((int)0xFF000000)) | (r << 16) | (g << 8) | bl;
            }
            return res;
        }

        static int Sharp(int v, int blurred, double alpha)
        {
            int sharpened = PixelBuffer.Clamp(2.0 * v - blurred);
            return PixelBuffer.Clamp(alpha * sharpened + (1 - alpha) * v);
        }
    }
}
