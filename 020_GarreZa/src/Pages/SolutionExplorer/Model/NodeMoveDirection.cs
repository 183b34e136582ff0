using Calsavex.Serializing.Json;

namespace GarreZa.Pages.SolutionExplorer.Model;

/// <summary>
/// Direction in which a node can be moved
/// </summary>
[SerializeAsJsonValue]
internal enum NodeMoveDirection
{
    //Move the selected node towards the root (up in the TreeView)
    Up = 1000,

    //Move the selected node towards the leaves (down in the TreeVIew)
    Down = 2000
}
