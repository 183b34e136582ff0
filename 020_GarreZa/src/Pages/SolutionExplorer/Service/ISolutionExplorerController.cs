using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;

namespace GarreZa.Pages.SolutionExplorer.Service;

/// <summary>
/// The controller of the solutionExplorer.
/// </summary>
internal interface ISolutionExplorerController : IUIController
{
    /// <summary>
    /// An event that describes a change of the solution Explorer Items.
    /// </summary>
    Event<Nothing> ItemsChanged { get; }

    /// <summary>
    /// Refreshes the solution explorer items.
    /// </summary>
    void Refresh();
}
