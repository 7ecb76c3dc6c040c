// Stand-in for Vintasoft Imaging (members of the core commands that only the image editor uses), which no
// package registry serves.
using System.Collections.Generic;

namespace Vintasoft.Imaging.ImageProcessing
{
    public partial class CompositeCommand
    {
        /// <summary>The commands, in the order they run.</summary>
        public ProcessingCommandBase[] GetCommands() { return _commands.ToArray(); }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Fft.Filters
{
    public partial class ImageSharpeningCommand
    {
        /// <summary>Whether the filter works on the luminance only (the editor sets it for its sharpening).</summary>
        public bool GrayscaleFiltration { get; set; }
    }
}

namespace Vintasoft.Imaging
{
    internal static class EditorCommandsUtil
    {
        /// <summary>Gives dst the resolution of src (bitmaps made in memory may have none).</summary>
        internal static void CopyResolution(System.Drawing.Image src, System.Drawing.Bitmap dst)
        {
            if (src.HorizontalResolution > 0 && src.VerticalResolution > 0)
                dst.SetResolution(src.HorizontalResolution, src.VerticalResolution);
        }
    }
}
