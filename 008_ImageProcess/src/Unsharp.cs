/*
 * Wraps DMFilters.UnSharp both as a Vintasoft processing command and as a standalone Process call,
 * passing Intensity and the uMatrix kernel choice unchanged. Both paths pass the image to the
 * filter as a System.Drawing bitmap and replace it with a new VintasoftImage built from the
 * result, declared as Bgr24. The in-place path returns false on errors. Process first converts
 * 16-bit input to BGR and rethrows any error.
 */
using System;
using Vintasoft.Imaging;
using Vintasoft.Imaging.ImageProcessing;
using InternalDefault;

namespace ImageProcess
{
    public class Unsharp : ProcessingCommandWithRegion
    {
        private Matrix.eMatrix _uMatrix;
        public Matrix.eMatrix uMatrix { get { return _uMatrix; } set { _uMatrix = value; } }
        private int _intensity;
        /// <summary>
        /// No range check is made here, so the value reaches DMFilters.UnSharp as given, and it
        /// defaults to zero.
        /// </summary>
        public int Intensity { get { return _intensity; } set { _intensity = value; } }








        #region ICloneableFilter Members

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override PixelFormat GetOutputPixelFormat(PixelFormat inputPixelFormat)
        {
            return PixelFormat.Bgr24;
        }

        public override string Name
        {
            get { return "Unsharp"; }
        }

        #endregion

        #region ProcessingCommandWithRegion Members

        public override string ToString()
        {
            return "Unsharp";
        }

        protected override bool ProcessImage(VintasoftImage sourceImage, out VintasoftImage processedImage)
        {
            return base.ProcessImage(sourceImage, out processedImage);
        }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {

            try
            {
                image.SetImage(new VintasoftImage(DMFilters.UnSharp(image.GetAsBitmap(), Intensity, uMatrix), true).Clone());
            }
            catch { return false; }


            return true;
        }

        #endregion

        #region operações

        public VintasoftImage Process(VintasoftImage image)
        {
                      

            try
            {
                // Only 16 bits per pixel is converted, and the conversion alters the caller's
                // image before the filter runs.
                if (image.BitsPerPixel == 16)
                {
                    new ChangePixelFormatToBgrCommand().ExecuteInPlace(image);
                }

                image = new VintasoftImage(DMFilters.UnSharp(image.GetAsBitmap(), Intensity, uMatrix), true).Clone();
                

            }
            catch (Exception ex) { throw new Exception(ex.Message); }


            return image;
        }

        #endregion 
    }
}
