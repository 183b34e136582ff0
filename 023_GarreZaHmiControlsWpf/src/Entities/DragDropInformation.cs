using System.Windows;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

/// <summary>
/// Data of a toolbox drag: the dragged element and where the mouse held it, relative to the toolbox.
/// </summary>
public sealed class DragDropInformation
{
    private DragDropInformation(UIEditorElement uiElement, Point positionFrom)
    {
        UIElement = uiElement;
        PositionFrom = positionFrom;
    }

    public UIEditorElement UIElement { get; }

    public Point PositionFrom { get; }

    public static DragDropInformation Create(UIEditorElement uiElement, Point positionFrom) => new(uiElement, positionFrom);
}
