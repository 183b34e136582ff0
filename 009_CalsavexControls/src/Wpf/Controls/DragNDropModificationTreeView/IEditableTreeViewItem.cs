/*
 * Contract for tree view items that can enter an editing state on request.
 */
namespace Calsavex.Controls.Wpf.Controls.DragNDropModificationTreeView;

public interface IEditableTreeViewItem
{
    public bool IsInEditMode { get; }

    void ActivateEdit();
}
