/*
 * Sends one bitmap to a DICOM print server and lets a dialog edit the shared dmConfig that holds
 * the film and connection settings. dmConfig must be set before Print is called.
 */
using MultiLang;

using System.Windows.Forms;


namespace DMPrint
{
    public class DicomPrintDM
    {
        NorbeNex.DMConfig _dmConfig;

        public DicomPrintDM()
        {
        }

        public NorbeNex.DMConfig dmConfig
        {
            get
            {
                return _dmConfig;
            }
            set
            {
                _dmConfig = value;
            }
        }

        /// <summary>
        /// Holds the last imported bitmap between calls, so a null bmp prints the image from the
        /// previous call.
        /// </summary>
        DicomObjects.DicomImage image;

        public void Print(System.Drawing.Bitmap bmp)
        {
            if (bmp != null)
            {
                image = new DicomObjects.DicomImage();
                // The top-left pixel is taken as the background colour and made transparent before
                // import.
                System.Drawing.Color bmpBgColor = bmp.GetPixel(0, 0);
                bmp.MakeTransparent(bmpBgColor);
                image.Import(bmp);
            }

            DicomObjects.DicomPrint printer = new DicomObjects.DicomPrint();

            printer.Format = dmConfig.dmDicomPrint.Format;
            printer.Orientation = dmConfig.dmDicomPrint.Orientation;
            printer.FilmSize = dmConfig.dmDicomPrint.FilmSize;

            printer.Open(dmConfig.dmDicomPrint.Address, dmConfig.dmDicomPrint.Port,
                dmConfig.dmDicomPrint.CallingAE, dmConfig.dmDicomPrint.CalledAE);

            // DICOM tag (2010,0060) is the film box Magnification Type, set here to NONE.
            printer.FilmBox.Add(0x2010, 0x0060, "NONE");

            printer.PrintImage(image, false, true);

            printer.Close();
        }

        public void ShowConfig()
        {
            frmDicomOptions frmOpt = new frmDicomOptions();
            frmOpt.dmConfig = dmConfig;
            // The config is replaced only on OK, so Cancel keeps the previous settings.
            if (frmOpt.ShowDialog() == DialogResult.OK)
            {
                dmConfig = frmOpt.dmConfig;
            }
        }

    }
}
