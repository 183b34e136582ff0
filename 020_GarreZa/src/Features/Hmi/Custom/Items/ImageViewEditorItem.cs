using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Image preview of the page editor. It starts empty when no file is given, and LoadPng shows
    /// a picture from a file.
    /// </summary>
    public class ImageViewEditorItem : PreviewEditorItem
    {
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 60;

        private string _fileName = string.Empty;

        public ImageViewEditorItem(DragNDropEditorItemId id, double width, double height, string fileName)
            : base(id, width, height, DefaultWidth, DefaultHeight, new Image { Stretch = Stretch.Uniform })
        {
            // An empty name leaves the image empty until one is chosen in the properties.
            if (!string.IsNullOrEmpty(fileName))
            {
                LoadPng(fileName);
            }
        }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("b0266dae-4804-48c3-b103-3274fbef3e46"));

        public static ImageViewEditorItem Create(DragNDropEditorItemId id, double width, double height, string fileName)
        {
            return new(id, width, height, fileName);
        }

        public override IDragNDropEditorItem Copy()
        {
            // A copy gets a new guid and the current size, not the default.
            return Create(new(Guid.NewGuid()), Width, Height, _fileName);
        }

        /// <summary>
        /// Shows the picture of the file. The file is read at once, so it is not kept locked.
        /// </summary>
        public void LoadPng(string fileName)
        {
            BitmapImage image = new();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(fileName, UriKind.Absolute);
            image.EndInit();

            _fileName = fileName;
            ((Image)Preview).Source = image;
        }
    }
}
