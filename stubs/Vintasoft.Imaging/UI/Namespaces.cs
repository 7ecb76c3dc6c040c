// Stand-in for Vintasoft Imaging: namespaces that the image editor and the layout view import but take no type from.
// Each holds one internal marker so that the import resolves.

namespace Vintasoft.Imaging.Utils
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.ImageProcessing.Info
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Codecs.Decoders
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Annotation.Comments
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Annotation.Comments.UI
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Annotation.Utilities
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Annotation.Utils
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Codecs.ImageFiles.Png
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Codecs.ImageFiles.Jpeg
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Codecs.ImageFiles.Gif
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Codecs.ImageFiles.Bmp
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Palette
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.ImageSmoothing
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.ImageColors
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.ImageProcessing.FoldPatterns
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.FileSystem
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Colors
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.UI.Categories.Commands.ImageProcessing.ColorProcessing
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.ColorManagement
{
    internal static class NamespaceMarker { }
}

namespace Vintasoft.Imaging.Drawing
{
    internal static class NamespaceMarker { }
}
