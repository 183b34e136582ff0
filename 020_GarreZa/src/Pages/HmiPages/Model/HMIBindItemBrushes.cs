using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Bridelor.Core.BridelorCreatorTypes.HMIPage;

/// <summary>
/// The on and off pictures of a switching image as WPF brushes; the model keeps them as bitmaps.
/// </summary>
internal static class HMIBindItemBrushes
{
    extension(HMIBindItem item)
    {
        public ImageBrush BrushOn => ToBrush(item.ImageOn);

        public ImageBrush BrushOff => ToBrush(item.ImageOff);
    }

    private static ImageBrush ToBrush(object image)
    {
        if (image is not System.Drawing.Image bitmap)
        {
            return null;
        }

        using var stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Png);
        stream.Position = 0;
        return new ImageBrush(BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
    }
}
