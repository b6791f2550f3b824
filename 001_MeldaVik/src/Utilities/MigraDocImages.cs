using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;

namespace MeldaVik.Utilities;

/// <summary>
/// The PDF code hands images to MigraDoc as a string: a file name or "base64:" + the encoded image file. The
/// MigraDoc port used here (MigraDocCore) takes an image source instead; these overloads build it from such a
/// string, with the ImageSharp image support that comes with PdfSharpCore.
/// </summary>
internal static class MigraDocImages
{
    private const string Base64Prefix = "base64:";
    private static int _count;

    public static Image AddImage(this Section section, string image)
    {
        return section.AddImage(FromString(image));
    }

    public static Image AddImage(this Paragraph paragraph, string image)
    {
        return paragraph.AddImage(FromString(image));
    }

    private static ImageSource.IImageSource FromString(string image)
    {
        ImageSource.ImageSourceImpl ??= new ImageSharpImageSource<Rgba32>();
        if (!image.StartsWith(Base64Prefix))
            return ImageSource.FromFile(image);
        byte[] bytes = Convert.FromBase64String(image.Substring(Base64Prefix.Length));
        // Each image gets a name of its own; the PDF writer tells images apart by it.
        return ImageSource.FromBinary("image" + Interlocked.Increment(ref _count), () => bytes);
    }
}
