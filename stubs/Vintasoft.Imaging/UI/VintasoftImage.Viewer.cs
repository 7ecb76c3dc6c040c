// Stand-in for Vintasoft Imaging (members of the image that the viewer, the editor and the layout view use),
// which no package registry serves.
using System.Drawing;

namespace Vintasoft.Imaging
{
    /// <summary>Where an image came from; a new image made from it is a copy of that image.</summary>
    public class ImageSourceInfo
    {
        internal ImageSourceInfo(VintasoftImage image) { Image = image; }
        internal VintasoftImage Image { get; private set; }
    }

    public partial class VintasoftImage
    {
        public VintasoftImage(ImageSourceInfo sourceInfo)
        {
            Bitmap = sourceInfo.Image.GetAsBitmap();
        }

        /// <summary>Free text kept with the image (not copied by Clone).</summary>
        public object Tag { get; set; }

        public ImageSourceInfo SourceInfo { get { return new ImageSourceInfo(this); } }

        /// <summary>Processing in this stand-in is synchronous, so the image is never busy.</summary>
        public bool IsProcessing { get { return false; } }

        /// <summary>A new GDI+ bitmap with a copy of the pixels.</summary>
        public Bitmap GetAsVintasoftBitmap() { return GetAsBitmap(); }

        /// <summary>Replaces the pixels with a copy of another image's pixels.</summary>
        public void SetImage(VintasoftImage image)
        {
            Bitmap = image.GetAsBitmap();
        }

        public void Flip(ImageRotateFlipType flipType)
        {
            Bitmap b = GetAsBitmap();
            b.RotateFlip(flipType == ImageRotateFlipType.Horizontal ? RotateFlipType.RotateNoneFlipX : RotateFlipType.RotateNoneFlipY);
            Bitmap = b;
        }
    }
}
