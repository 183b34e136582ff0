/*
 * Contract for a receiver that is told which editor element became current.
 */
using GarreZa.Hmi.Controls.Wpf.Entities;
using GarreZa.Hmi.Controls.Wpf.Entities.UIEditorElements;

namespace GarreZa.Hmi.Controls.Wpf.EditorGrid;

public interface ICurrentElementService
{
    void CurrentElementChanged(UIEditorElement element);
}
