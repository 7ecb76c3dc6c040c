/*
 * Applies a false-color lookup table to an image through DMFilters.Colorize, after re-encoding the
 * image as an in-memory TIFF and loading that into a FreeImageBitmap. ProcessImageInPlace, used by
 * the Vintasoft command pipeline, always applies the Fire table and returns false on any error.
 * Process lets the caller choose the clsLUT.eTypesLUT table and, on error, returns the image it
 * was given. The output is declared as Bgr24.
 */
using System.IO;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.Utils;
using Vintasoft.Imaging.ImageProcessing.Effects;
using InternalDefault;
using FreeImageAPI;
using AForge.Imaging.Filters;

namespace ImageProcess
{
    public class Colorize : ProcessingCommandWithRegion
    {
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
            get { return "Colorize"; }
        }

        #endregion

        #region ProcessingCommandWithRegion Members

        public override string ToString()
        {

            return "Colorize";
        }

        protected override bool ProcessImage(VintasoftImage sourceImage, out VintasoftImage processedImage)
        {
            return base.ProcessImage(sourceImage, out processedImage);
        }

        protected override bool ProcessImageInPlace(VintasoftImage image)
        {

            try
            {
                FreeImageBitmap _bb;


                using (MemoryStream mstr = new MemoryStream())
                {

                    ((VintasoftImage)image.Clone()).Save(mstr, new TiffEncoder());
                    // Rewinding is required so the FreeImageBitmap decoder reads the TIFF from its
                    // first byte.
                    mstr.Position = 0;


                    _bb = new FreeImageBitmap(mstr);
                }



                // Only the Fire table is reachable through this path; any other table needs
                // Process.
                image.SetImage(new VintasoftImage(DMFilters.FreeBmpToStream(DMFilters.Colorize(_bb, clsLUT.eTypesLUT.Fire)), true).Clone());

            }
            catch { return false; }


            return true;
        }

        #endregion

        #region operações

        public VintasoftImage Process(VintasoftImage image, clsLUT.eTypesLUT LUT)
        {

            #region Processo Sequencial
            try
            {
                FreeImageBitmap _bb;


                using (MemoryStream mstr = new MemoryStream())
                {

                    ((VintasoftImage)image.Clone()).Save(mstr, new TiffEncoder());
                    mstr.Position = 0;


                    _bb = new FreeImageBitmap(mstr);
                }



                // image is replaced only after every step has succeeded; otherwise the empty catch
                // below lets the original be returned.
                image = new VintasoftImage(DMFilters.FreeBmpToStream(DMFilters.Colorize(_bb, LUT)), true).Clone();

            }
            catch { } 
            #endregion
            
            return image;
        }

        #endregion
    }
}
