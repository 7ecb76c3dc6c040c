// Stand-in for Windows Image Acquisition's COM objects "WIA.CommonDialog" and "WIA.Vector" (a Windows host service that
// Mono cannot activate). Only the members EvviZa calls. The photo printing wizard prints nothing: each image it is handed
// is copied into the folder named by the environment variable WIA_PRINT_DIR (default: <temp>/WiaPrint).
using System;
using System.Collections.Generic;
using System.IO;

namespace WIA
{
    /// <summary>A list of items, here the file names of the photos to print.</summary>
    public class Vector
    {
        readonly List<object> _items = new List<object>();

        public int Count { get { return _items.Count; } }

        public void Add(object item)
        {
            _items.Add(item);
        }

        internal IEnumerable<object> Items { get { return _items; } }
    }

    /// <summary>WIA's common dialogs.</summary>
    public class CommonDialog
    {
        /// <summary>Prints the files in the vector: each one is copied into the print folder.</summary>
        public void ShowPhotoPrintingWizard(Vector files)
        {
            if (files == null || files.Count == 0)
                throw new ArgumentException("No photo to print.", "files");
            string dir = Environment.GetEnvironmentVariable("WIA_PRINT_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Path.GetTempPath(), "WiaPrint");
            Directory.CreateDirectory(dir);
            foreach (object file in files.Items)
                File.Copy((string)file, Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff_") + Path.GetFileName((string)file)), true);
        }
    }
}
