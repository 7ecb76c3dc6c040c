// Stand-in for the DicomObjects library (served by no registry here) and for the DICOM print server (a host).
// Only the members DMPrint calls. Nothing is sent over the network: PrintImage writes the film as a PNG into the folder
// named by the environment variable DICOM_PRINT_DIR (default: <temp>/DicomPrint), with the session's settings in its name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DicomObjects
{
    /// <summary>A DICOM image; Import keeps a copy of the bitmap as its pixel data.</summary>
    public class DicomImage
    {
        internal Bitmap Pixels { get; private set; }

        public void Import(Image image)
        {
            Pixels = new Bitmap(image);
        }
    }

    /// <summary>Attributes of a film box: (group, element) = value.</summary>
    public class DicomAttributes
    {
        readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public void Add(int group, int element, object value)
        {
            _items[string.Format("({0:X4},{1:X4})", group, element)] = value;
        }
    }

    /// <summary>A print session with a print server (SCP).</summary>
    public class DicomPrint
    {
        string _address;
        int _port;
        string _calledAE;
        bool _open;

        public string Format { get; set; }
        public string Orientation { get; set; }
        public string FilmSize { get; set; }
        public DicomAttributes FilmBox { get; } = new DicomAttributes();

        static string OutputFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("DICOM_PRINT_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "DicomPrint") : dir;
            }
        }

        public void Open(string address, int port, string callingAE, string calledAE)
        {
            if (string.IsNullOrEmpty(address))
                throw new ArgumentException("No print server address.", "address");
            _address = address;
            _port = port;
            _calledAE = calledAE;
            _open = true;
        }

        /// <summary>Prints one image on a film: the PNG file in OutputFolder.</summary>
        public void PrintImage(DicomImage image, bool annotate, bool wait)
        {
            if (!_open)
                throw new InvalidOperationException("Print session is not open.");
            if (image == null || image.Pixels == null)
                throw new ArgumentNullException("image");
            Directory.CreateDirectory(OutputFolder);
            string name = string.Format("{0}_{1}_{2}_{3}_{4}_{5:yyyyMMddHHmmssfff}.png", _calledAE, _address, _port,
                FilmSize, Orientation, DateTime.Now);
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '-');
            string file = Path.Combine(OutputFolder, name);
            image.Pixels.Save(file, ImageFormat.Png);
        }

        public void Close()
        {
            _open = false;
        }
    }
}
