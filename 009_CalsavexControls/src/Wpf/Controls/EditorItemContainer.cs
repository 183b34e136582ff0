/*
 * Abstract ContentControl base for drag-and-drop editor items. Subclasses supply the id, type,
 * scale and original size and implement Copy and ToDefaultSize. The base starts every item at 100
 * by 100 and exposes itself as Element, with its current Width and Height as the interface's size.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using System.Windows;

namespace Calsavex.Controls.Wpf.Controls;

public abstract class EditorItemContainer : System.Windows.Controls.ContentControl, IDragNDropEditorItem
{
    public abstract DragNDropEditorItemId Id { get; }
    public abstract DragNDropEditorItemTypeId ItemType { get; }
    public abstract double ScaleFactor { get; }
    public abstract double OriginalWidth { get; }
    public abstract double OriginalHeight { get; }

    protected EditorItemContainer()
    {
        int DefaultControlDimension = 100;
        Width = DefaultControlDimension;
        Height = DefaultControlDimension;
    }

    public abstract IDragNDropEditorItem Copy();

    public abstract IDragNDropEditorItem ToDefaultSize();

    #region IDragNDropEditorItem Implementation

    public FrameworkElement Element
    {
        get { return this; }
    }

    /// <summary>
    /// Returns the WPF Width as it stands, which is NaN if a subclass or XAML has cleared it.
    /// </summary>
    double IDragNDropEditorItem.Width
    {
        get { return Width; }
    }

    double IDragNDropEditorItem.Height
    {
        get { return Height; }
    }

    #endregion IDragNDropEditorItem Implementation
}
