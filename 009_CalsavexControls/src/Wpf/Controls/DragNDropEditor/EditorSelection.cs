/*
 * Records one selected editor item, along with the point and canvas offsets taken when it was
 * selected or last moved.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;
using System.Windows.Documents;

namespace Calsavex.Controls.Wpf.Controls.DragNDropEditor;

public class EditorSelection
{
    public IDragNDropEditorItem Content { get; internal set; }

    internal double OriginalLeft { get; set; }

    internal double OriginalTop { get; set; }

    /// <summary>
    /// Reads through Content, so it fails while Content is null.
    /// </summary>
    public DragNDropEditorItemId Id => Content.Id;

    public Point StartPoint { get; internal set; }

    internal AdornerLayer AdornerLayer { get; set; }
}
