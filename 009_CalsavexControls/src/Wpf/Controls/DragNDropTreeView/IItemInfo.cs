/*
 * Describes an item by three optional Guid-based identifiers: its own, its type's and its
 * instance's.
 */
using Calsavex.Shared.Id;

namespace Calsavex.Controls.Wpf.Controls.DragNDropTreeView
{
    public interface IItemInfo
    {
        IGuidBasedId? Id { get; }
        IGuidBasedId? TypeId { get; }
        IGuidBasedId? InstanceId { get; }
    }
}
