/*
 * Kinds of node in an ordered graph, each pinned to a fixed, spaced number.
 */
using Calsavex.Serializing.Json;

namespace GarreZa.Controls.OrderedGraph.Node;


[SerializeAsJsonValue]
public enum NodeType
    {
    Standard = 0,


    Delay = 1000,


    LoopLimit = 2000,


    Decision = 3000,


    DecisionPath = 4000,

    Preparation = 5000,

    Merge=6000,

    /// <summary>
    /// The four page-off kinds share the 70xx range, spaced by 10.
    /// </summary>
    PageOffRight = 7010,
    PageOffLeft=7020,

    PageOffRightSub = 7030,
    PageOffLeftSub = 7040
}
