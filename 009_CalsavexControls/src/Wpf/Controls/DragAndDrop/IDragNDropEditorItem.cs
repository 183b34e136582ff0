using System.Windows;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;

namespace Calsavex.Controls.Wpf.Controls.DragAndDrop
{
    /// <summary>
    /// Contract for items placed in the layout editor.
    /// </summary>
    public interface IDragNDropEditorItem
    {
        DragNDropEditorItemId Id { get; }
        public DragNDropEditorItemTypeId ItemType { get; }
        public FrameworkElement Element { get; }
        double ScaleFactor { get; }
        double OriginalWidth { get; }
        double OriginalHeight { get; }
        double Width { get; }
        double Height { get; }

        /// <summary>
        /// Return a copy of the class wrapped into an interface type instance
        /// </summary>
        public IDragNDropEditorItem? Copy();

        /// <summary>
        /// Returns an item sized to its defaults, used as the dragged payload.
        /// </summary>
        public IDragNDropEditorItem ToDefaultSize();
    }
}
