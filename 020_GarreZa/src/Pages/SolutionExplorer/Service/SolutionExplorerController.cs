using Amarok.Events;
using Calsavex.Shared.Types.Nothing;

namespace GarreZa.Pages.SolutionExplorer.Service;

/// <summary>
/// Lets editors tell the solution explorer that the project items changed, so it rebuilds its tree.
/// </summary>
internal class SolutionExplorerController : ISolutionExplorerController
{
    private readonly EventSource<Nothing> _itemsChanged = new();

    public Event<Nothing> ItemsChanged => _itemsChanged.Event;

    public void Refresh() => _itemsChanged.Invoke(Nothing.Instance());
}
