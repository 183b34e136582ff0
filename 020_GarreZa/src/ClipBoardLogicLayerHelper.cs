using Telerik.Windows.Diagrams.Core;

namespace GarreZa;

/// <summary>
/// The diagram items that the last copy or cut of the sequence logic layer put on the studio's
/// clipboard; paste clones them.
/// </summary>
internal static class ClipBoardLogicLayerHelper
{
    public static List<IDiagramItem> ItemsInClipBoard { get; } = new();
}
