using GarreZa.Hmi.Controls.Wpf.Entities;

namespace GarreZa.Hmi.Controls.Wpf.Global;

/// <summary>
/// Builds the element that takes a grid cell when an element moves or is cleared.
/// </summary>
internal static class UIEditorElementHelper
{
    /// <summary>
    /// Returns a new element of the same control type for the cell; unless it is to stay empty it
    /// carries every value of the given element, the control's own settings included.
    /// </summary>
    internal static UIEditorElement GetCorrectUIElement(UIEditorElement element, int cellId, bool isEmpty)
    {
        var result = (UIEditorElement)Activator.CreateInstance(element.GetType())!;
        if (!isEmpty)
        {
            foreach (var property in element.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                property.SetValue(result, property.GetValue(element));
            }
        }

        result.CellId = cellId;
        return result;
    }
}
