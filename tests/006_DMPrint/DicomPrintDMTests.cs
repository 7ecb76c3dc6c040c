/*
 * Prints an 80 by 60 bitmap, black with a white rectangle, through DicomPrintDM with settings from
 * a temporary folder, then opens the single PNG film named after CalledAE in the folder set by
 * DICOM_PRINT_DIR.
 */
using System;
using System.Drawing;
using System.IO;
using NorbeNex;
using Xunit;

namespace Tests
{
    public class DicomPrintDMTests
    {
        [Fact]
        public void Print_LeavesTheFilmWithTheBackgroundMadeTransparent()
        {
            string dir = Path.Combine(Path.GetTempPath(), "DicomPrintDMTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("DICOM_PRINT_DIR", Path.Combine(dir, "films"));
            DMConfig config = new DMConfig(dir);
            config.dmDicomPrint.Address = "localhost";
            config.dmDicomPrint.CalledAE = "PRINTSCP";
            config.dmDicomPrint.CallingAE = "EVVIZA";

            Bitmap bmp = new Bitmap(80, 60);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, 20, 15, 40, 30);
            }
            new DMPrint.DicomPrintDM { dmConfig = config }.Print(bmp);

            string film = Assert.Single(Directory.GetFiles(Path.Combine(dir, "films"), "PRINTSCP_*.png"));
            using (Bitmap printed = new Bitmap(film))
            {
                Assert.Equal(new Size(80, 60), printed.Size);
                // The corner was black background and must now have alpha 0; (40,30) lies inside
                // the rectangle (20 to 60 by 15 to 45) and stays opaque white.
                Assert.Equal(0, printed.GetPixel(0, 0).A);
                Assert.Equal(Color.White.ToArgb(), printed.GetPixel(40, 30).ToArgb());
            }
        }
    }
}
