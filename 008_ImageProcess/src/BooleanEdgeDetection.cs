/*
 * Wraps DMFilters.BooleanEdgeDetection, with its Threshold filter type, both as a Vintasoft
 * processing command and as a standalone Process call. Both paths pass the image to the filter as
 * a System.Drawing bitmap and replace it with a new VintasoftImage built from the result, declared
 * as Bgr24. The in-place path reports failure by returning false. Process first converts 16-bit
 * images to BGR and rethrows any error.
 */
using System;
using Vintasoft.Imaging;
using Vintasoft.Imaging.ImageProcessing;
using InternalDefault;

namespace ImageProcess
{
    public class BooleanEdgeDetection : ProcessingCommandWithRegion
    {

        /// <summary>
        /// The value is cast to byte before it reaches the filter, so in the default unchecked
        /// context 300 becomes 44 and -1 becomes 255.
        /// </summary>
        private int _threshold;
        public int Threshold { get { return _threshold; } set { _threshold = value; } }

        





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
            get { return "BooleanEdgeDetection"; }
        }

        #endregion

        #region ProcessingCommandWithRegion Members

        public override string ToString()
        {
            return "BooleanEdgeDetection";
        }

        protected override bool ProcessImage(VintasoftImage sourceImage, out VintasoftImage processedImage)
        {
            return base.ProcessImage(sourceImage, out processedImage);
        }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {

            try
            {
                image.SetImage(new VintasoftImage(DMFilters.BooleanEdgeDetection(image.GetAsBitmap(),(byte)Threshold,ExtBitmap.BooleanFilterType.Threshold), true).Clone());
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
                // The 16-bit conversion changes the caller's image in place before the filter
                // reads it; ProcessImageInPlace does no such conversion.
                if (image.BitsPerPixel == 16)
                {
                    new ChangePixelFormatToBgrCommand().ExecuteInPlace(image);
                }

                image = new VintasoftImage(DMFilters.BooleanEdgeDetection(image.GetAsBitmap(), (byte)Threshold, ExtBitmap.BooleanFilterType.Threshold), true).Clone();
                
            }
            catch (Exception ex) { throw new Exception(ex.Message); }




            return image;
        }
        #endregion 
    }
}
