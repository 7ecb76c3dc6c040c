/*
 * Histogram-equalizes an image by encoding it to an in-memory TIFF, loading that into a
 * FreeImageBitmap, running DMFilters.Equalize and loading the result back as a VintasoftImage.
 * ProcessImageInPlace is the command-pipeline path, and it reports any failure by returning false.
 * Process is a standalone call that never throws and returns its input unchanged when a step
 * fails. When the DMFilters step throws, Process falls back to AForge's HistogramEqualization. The
 * output is declared as Bgr24 whatever the input format.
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
    public class AutoEqualize : ProcessingCommandWithRegion
    {

        #region ICloneableFilter Members

        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Every input format maps to Bgr24, including 8-bit grayscale or 16-bit input.
        /// </summary>
        public override PixelFormat GetOutputPixelFormat(PixelFormat inputPixelFormat)
        {
            return PixelFormat.Bgr24;
        }

        public override string Name
        {
            get { return "Auto Equalize"; }
        }

        #endregion

        #region ProcessingCommandWithRegion Members

        public override string ToString()
        {
            return "Auto Equalize";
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
                    // Rewinds the stream after encoding; without it the FreeImage reader would
                    // start at the end and find no data.
                    mstr.Position = 0;


                    // No format is passed here, so FreeImage has to detect the TIFF itself;
                    // Process names FIF_TIFF explicitly.
                    _bb = new FreeImageBitmap(mstr);
                }



                // Any exception from the encode, decode or filter reaches the catch before
                // SetImage runs, so the image stays unchanged and the method returns false.
                image.SetImage(new VintasoftImage(DMFilters.FreeBmpToStream(DMFilters.Equalize(_bb)), true).Clone());

            }
            catch { return false; }


            return true;
        }

        #endregion

        #region operações

        public VintasoftImage Process(VintasoftImage image)
        {
            // img ends up holding either the FreeImageBitmap from DMFilters or the
            // System.Drawing.Bitmap that the AForge fallback worked on.
            object img = null;
            try
            {

                #region Processo Sequencial                
 
                FreeImageBitmap _bb;
                using (MemoryStream mstr = new MemoryStream())
                {
                    ((VintasoftImage)image.Clone()).Save(mstr, new TiffEncoder());
                    mstr.Position = 0;
                    _bb = new FreeImageBitmap(mstr, FREE_IMAGE_FORMAT.FIF_TIFF);
                   
                }

                // If DMFilters.Equalize throws, AForge HistogramEqualization runs on a Bitmap copy
                // held in img, and its result is the one returned.
                try
                {                   
                    
                    _bb = DMFilters.Equalize(_bb);
                    img = _bb;
                }
                catch
                {
                    AForge.Imaging.Filters.HistogramEqualization filter = new HistogramEqualization();
                    // The fallback converts _bb to a System.Drawing.Bitmap for the AForge filter,
                    // then wraps the filtered bitmap back into a FreeImageBitmap.
                    img = _bb.ToBitmap();
                    filter.ApplyInPlace(img as System.Drawing.Bitmap);
                    _bb = new FreeImageBitmap(img as System.Drawing.Bitmap);
                }
                // image is reassigned only here, so if anything above throws, the swallowed
                // exception makes Process return the caller's original image.
                image = new VintasoftImage(DMFilters.FreeBmpToStream(_bb), true).Clone();
                #endregion
            }
            catch { }



            return image;
        }
        #endregion 
    }
}
