// Stand-in for Vintasoft Imaging (processing commands that the image editor and the layout view run), which no
// package registry serves. Each command changes the pixels as its name says.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Vintasoft.Imaging.ImageProcessing
{
    /// <summary>Scales the image to Width x Height.</summary>
    public partial class ResizeCommand : ProcessingCommandWithRegion
    {
        public ResizeCommand() { Width = 640; Height = 480; InterpolationMode = InterpolationMode.HighQualityBicubic; }
        public ResizeCommand(int width, int height) : this() { Width = width; Height = height; }
        public int Width { get; set; }
        public int Height { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public override string Name { get { return "Resize"; } }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {
            Bitmap dst = new Bitmap(Math.Max(1, Width), Math.Max(1, Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Bitmap src = image.GetAsBitmap())
            {
                EditorCommandsUtil.CopyResolution(src, dst);
                using (Graphics g = Graphics.FromImage(dst))
                {
                    g.InterpolationMode = InterpolationMode == InterpolationMode.Invalid ? InterpolationMode.Bilinear : InterpolationMode;
                    g.PixelOffsetMode = PixelOffsetMode.Half;
                    g.DrawImage(src, new Rectangle(0, 0, dst.Width, dst.Height));
                }
            }
            image.Bitmap = dst;
            return true;
        }
    }

    /// <summary>Turns the image into 8-bit grey.</summary>
    public partial class ChangePixelFormatToGrayscaleCommand : ChangePixelFormatCommand
    {
        public ChangePixelFormatToGrayscaleCommand() : base(PixelFormat.Grayscale8) { }
        public override string Name { get { return "Change pixel format to grayscale"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            for (int i = 0; i < px.Length; i++)
            {
                int l = PixelBuffer.Luminance(px[i]);
                px[i] = (px[i] & unchecked((int)0xFF000000)) | (l << 16) | (l << 8) | l;
            }
            return px;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Transforms
{
    /// <summary>Rotates the image by Angle degrees (clockwise), filling the new corners with BorderColor.</summary>
    public partial class RotateCommand : ProcessingCommandWithRegion
    {
        public RotateCommand() { BorderColor = System.Drawing.Color.Black; }
        public RotateCommand(double angle) : this() { Angle = angle; }
        public double Angle { get; set; }
        public System.Drawing.Color BorderColor { get; set; }
        public override string Name { get { return "Rotate"; } }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {
            int w = image.Width, h = image.Height;
            double rad = Angle * Math.PI / 180, cos = Math.Abs(Math.Cos(rad)), sin = Math.Abs(Math.Sin(rad));
            int nw = Math.Max(1, (int)Math.Round(w * cos + h * sin)), nh = Math.Max(1, (int)Math.Round(w * sin + h * cos));
            Bitmap dst = new Bitmap(nw, nh, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Bitmap src = image.GetAsBitmap())
            {
                EditorCommandsUtil.CopyResolution(src, dst);
                using (Graphics g = Graphics.FromImage(dst))
                {
                    g.Clear(BorderColor);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.TranslateTransform(nw / 2f, nh / 2f);
                    g.RotateTransform((float)Angle);
                    g.TranslateTransform(-w / 2f, -h / 2f);
                    g.DrawImage(src, 0, 0, w, h);
                }
            }
            image.Bitmap = dst;
            return true;
        }
    }

    /// <summary>Keeps only the given rectangle of the image.</summary>
    public partial class CropCommand : ProcessingCommandWithRegion
    {
        public CropCommand(Rectangle rectangle) { Rectangle = rectangle; }
        public Rectangle Rectangle { get; set; }
        public override string Name { get { return "Crop"; } }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {
            Rectangle r = Rectangle;
            r.Intersect(new Rectangle(0, 0, image.Width, image.Height));
            if (r.Width <= 0 || r.Height <= 0) return false;
            using (Bitmap src = image.GetAsBitmap())
            {
                Bitmap part = src.Clone(r, src.PixelFormat);
                EditorCommandsUtil.CopyResolution(src, part);
                image.Bitmap = part;
            }
            return true;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Color
{
    /// <summary>Negative of the image.</summary>
    public partial class InvertCommand : ProcessingCommandWithRegion
    {
        public override string Name { get { return "Invert"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            for (int i = 0; i < px.Length; i++) px[i] = (px[i] & unchecked((int)0xFF000000)) | (~px[i] & 0xFFFFFF);
            return px;
        }
    }

    /// <summary>Shifts hue (degrees), saturation and luminance (percent, -100..100).</summary>
    public partial class ChangeHueSaturationLuminanceCommand : ProcessingCommandWithRegion
    {
        public ChangeHueSaturationLuminanceCommand() { }
        public ChangeHueSaturationLuminanceCommand(int hue, int saturation, int luminance) { Hue = hue; Saturation = saturation; Luminance = luminance; }
        public int Hue { get; set; }
        public int Saturation { get; set; }
        public int Luminance { get; set; }
        public override string Name { get { return "Change hue/saturation/luminance"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            for (int i = 0; i < px.Length; i++)
            {
                System.Drawing.Color c = System.Drawing.Color.FromArgb(px[i]);
                double h = (c.GetHue() + Hue + 360) % 360, s = c.GetSaturation(), l = c.GetBrightness();
                s = Saturation >= 0 ? s + (1 - s) * Saturation / 100.0 : s * (1 + Saturation / 100.0);
                l = Luminance >= 0 ? l + (1 - l) * Luminance / 100.0 : l * (1 + Luminance / 100.0);
                px[i] = (px[i] & unchecked((int)0xFF000000)) | FromHsl(h, Math.Max(0, Math.Min(1, s)), Math.Max(0, Math.Min(1, l)));
            }
            return px;
        }

        static int FromHsl(double h, double s, double l)
        {
            double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q, hk = h / 360;
            Func<double, int> ch = t =>
            {
                t = t < 0 ? t + 1 : t > 1 ? t - 1 : t;
                double v = t < 1 / 6.0 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2 / 3.0 ? p + (q - p) * (2 / 3.0 - t) * 6 : p;
                return PixelBuffer.Clamp(v * 255);
            };
            return (ch(hk + 1 / 3.0) << 16) | (ch(hk) << 8) | ch(hk - 1 / 3.0);
        }
    }

    /// <summary>Reduces each channel to ColorCount levels.</summary>
    public partial class PosterizeCommand : ProcessingCommandWithRegion
    {
        public PosterizeCommand() { ColorCount = 4; }
        public int ColorCount { get; set; }
        public override string Name { get { return "Posterize"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            int[] t = Levels(ColorCount);
            PixelBuffer.ApplyTables(px, t, t, t);
            return px;
        }

        internal static int[] Levels(int count)
        {
            count = Math.Max(2, Math.Min(256, count));
            int[] t = new int[256];
            for (int i = 0; i < 256; i++) t[i] = PixelBuffer.Clamp(Math.Round(Math.Floor(i * count / 256.0) * 255.0 / (count - 1)));
            return t;
        }
    }

    /// <summary>Remaps each channel to its own number of levels (Red, Green, Blue).</summary>
    public partial class RemapColorsCommand : ProcessingCommandWithRegion
    {
        public RemapColorsCommand() { Red = Green = Blue = 2; }
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public override string Name { get { return "Remap colors"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            PixelBuffer.ApplyTables(px, PosterizeCommand.Levels(Red), PosterizeCommand.Levels(Green), PosterizeCommand.Levels(Blue));
            return px;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Filters
{
    /// <summary>Relief: difference to the neighbour in the light's direction, times Depth, around mid grey.</summary>
    public partial class EmbossCommand : ProcessingCommandWithRegion
    {
        public EmbossCommand() { LightDirection = 45; Depth = 3; }
        public int LightDirection { get; set; }
        public int Depth { get; set; }
        public override string Name { get { return "Emboss"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            double rad = LightDirection * Math.PI / 180;
            int dx = (int)Math.Round(Math.Cos(rad)), dy = -(int)Math.Round(Math.Sin(rad));
            int[] res = new int[px.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int nx = Math.Max(0, Math.Min(width - 1, x + dx)), ny = Math.Max(0, Math.Min(height - 1, y + dy));
                    int v = PixelBuffer.Clamp(128 + Depth * (PixelBuffer.Luminance(px[y * width + x]) - PixelBuffer.Luminance(px[ny * width + nx])));
                    res[y * width + x] = (px[y * width + x] & unchecked((int)0xFF000000)) | (v << 16) | (v << 8) | v;
                }
            return res;
        }
    }

    /// <summary>Convolution with KernelMatrix, divided by Divisor and moved by Offset.</summary>
    public partial class ConvolutionCommand : ProcessingCommandWithRegion
    {
        public ConvolutionCommand() { KernelMatrix = new long[,] { { 0, 0, 0 }, { 0, 1, 0 }, { 0, 0, 0 } }; Divisor = 1; }
        public long[,] KernelMatrix { get; set; }
        public long Divisor { get; set; }
        public long Offset { get; set; }
        public override string Name { get { return "Convolution"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            long[,] k = KernelMatrix;
            int kh = k.GetLength(0), kw = k.GetLength(1);
            long div = Divisor == 0 ? 1 : Divisor;
            int[] res = new int[px.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    long r = 0, g = 0, b = 0;
                    for (int j = 0; j < kh; j++)
                        for (int i = 0; i < kw; i++)
                        {
                            int sx = Math.Max(0, Math.Min(width - 1, x + i - kw / 2)), sy = Math.Max(0, Math.Min(height - 1, y + j - kh / 2));
                            int v = px[sy * width + sx];
                            r += k[j, i] * ((v >> 16) & 0xFF); g += k[j, i] * ((v >> 8) & 0xFF); b += k[j, i] * (v & 0xFF);
                        }
                    res[y * width + x] = (px[y * width + x] & unchecked((int)0xFF000000))
                        | (PixelBuffer.Clamp(r / (double)div + Offset) << 16) | (PixelBuffer.Clamp(g / (double)div + Offset) << 8) | PixelBuffer.Clamp(b / (double)div + Offset);
                }
            return res;
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Effects
{
    /// <summary>Replaces each TileSize x TileSize tile by its mean colour.</summary>
    public partial class MosaicCommand : ProcessingCommandWithRegion
    {
        public MosaicCommand() { TileSize = 10; }
        public int TileSize { get; set; }
        public override string Name { get { return "Mosaic"; } }

        internal override int[] ProcessPixels(int[] px, int width, int height)
        {
            int t = Math.Max(1, TileSize);
            for (int ty = 0; ty < height; ty += t)
                for (int tx = 0; tx < width; tx += t)
                {
                    long r = 0, g = 0, b = 0, n = 0;
                    for (int y = ty; y < Math.Min(height, ty + t); y++)
                        for (int x = tx; x < Math.Min(width, tx + t); x++)
                        { int v = px[y * width + x]; r += (v >> 16) & 0xFF; g += (v >> 8) & 0xFF; b += v & 0xFF; n++; }
                    int m = unchecked((int)0xFF000000) | (int)(r / n) << 16 | (int)(g / n) << 8 | (int)(b / n);
                    for (int y = ty; y < Math.Min(height, ty + t); y++)
                        for (int x = tx; x < Math.Min(width, tx + t); x++) px[y * width + x] = m;
                }
            return px;
        }
    }
}
