using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FreeImageAPI;
using Vintasoft.Imaging;

namespace NorbeNex
{
    /// <summary>
    /// Imagem capturada (sensor, Twain ou arquivo) com a profundidade original (TIFF de 16 bits)
    /// e a marca do dispositivo que a gerou. Entrega a imagem como GDI+, VintasoftImage,
    /// FreeImageBitmap ou BitmapSource (WPF).
    /// </summary>
    public class BitmapEx
    {
        private FreeImageBitmap _bitmap;

        ///<summary>
        ///Marca do sensor de origem: prefixo e1/e2 (Evo), s1/s2 (EvoS), h1/h2 (EvoH) ou f1/f2 (Fit) seguido do dispositivo
        ///</summary>
        public string Mark { get; set; } = "";

        public object Tag { get; set; }

        /// <summary>
        /// Lê a imagem inteira do início do stream (TIFF ou formato lido pelo GDI+).
        /// </summary>
        public BitmapEx(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            _bitmap = new FreeImageBitmap(stream);
        }

        public BitmapEx(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                _bitmap = new FreeImageBitmap(stream);
        }

        public int Width { get { return _bitmap.Width; } }

        public int Height { get { return _bitmap.Height; } }

        /// <summary>
        /// Cópia GDI+ da imagem (16 bits reduzidos a 8; paleta convertida em cores).
        /// </summary>
        public Image GetImage()
        {
            Bitmap bitmap = _bitmap.ToBitmap();
            if ((bitmap.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) == 0) return bitmap;
            Bitmap color = new Bitmap(bitmap);
            bitmap.Dispose();
            return color;
        }

        public VintasoftImage GetVImage()
        {
            return new VintasoftImage(GetImage(), true);
        }

        public FreeImageBitmap GetFreeImage()
        {
            return new FreeImageBitmap(_bitmap);
        }

        public System.Windows.Media.Imaging.BitmapSource GetSource()
        {
            return (System.Windows.Media.Imaging.BitmapSource)General.ImageToImageSource(GetImage());
        }

        /// <summary>
        /// Nome do dispositivo: a marca sem o prefixo do sensor.
        /// </summary>
        public string GetDevice()
        {
            return Mark.Length > 2 ? Mark.Substring(2) : "";
        }

        /// <summary>
        /// Cópia de image (ou desta imagem, se null) levando a marca em Tag.
        /// </summary>
        public Image GetImageMark(Image image)
        {
            Image marked = image == null ? GetImage() : new Bitmap(image);
            marked.Tag = Mark;
            return marked;
        }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
                Save(stream, Path.GetExtension(path));
        }

        /// <summary>
        /// Grava no formato da extensão (".tif" mantém os 16 bits; ".png", ".jpg", ".bmp").
        /// </summary>
        public void Save(Stream stream, string extension)
        {
            if (IsTiff(extension))
                _bitmap.Save(stream, FREE_IMAGE_FORMAT.FIF_TIFF);
            else
                using (Image image = GetImage())
                    image.Save(stream, GetFormat(extension));
        }

        /// <summary>
        /// Grava redimensionada para width x height.
        /// </summary>
        public void Save(Stream stream, string extension, int width, int height)
        {
            if (width == Width && height == Height)
            {
                Save(stream, extension);
                return;
            }
            using (Image image = GetImage())
            using (Bitmap resized = new Bitmap(image, width, height))
                resized.Save(stream, IsTiff(extension) ? ImageFormat.Tiff : GetFormat(extension));
        }

        private static bool IsTiff(string extension)
        {
            return extension.ToLower().TrimStart('.').StartsWith("tif");
        }

        private static ImageFormat GetFormat(string extension)
        {
            switch (extension.ToLower().TrimStart('.'))
            {
                case "jpg":
                case "jpeg": return ImageFormat.Jpeg;
                case "bmp": return ImageFormat.Bmp;
                case "gif": return ImageFormat.Gif;
                default: return ImageFormat.Png;
            }
        }
    }
}
