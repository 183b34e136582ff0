/*
 * Edits a GraphDataSet of ordered nodes in place: it inserts single nodes, paired cross-sequence
 * nodes or decision blocks after a target, deletes nodes or whole decision blocks, retypes nodes,
 * moves nodes or decision blocks up and down across lanes, and narrows lanes inside a surrounding
 * decision. Each node has an Order position and a Lane column, and its successors are listed by
 * Guid in NextIds. Insertions push later Orders up and splice NextIds around the new nodes, while
 * deletions rewire one predecessor and pull later Orders down. Moves combine both:
 * NodeFactory.DecoupleNodes turns the selection into the nodes to reinsert, the originals are
 * deleted, and the results are inserted after an anchor node. Every method that returns a
 * GraphDataSet returns the instance it was given, and a request rejected by the checks leaves it
 * unchanged.
 */
namespace GarreZa.Controls.OrderedGraph.Node;

using GarreZa.Controls.OrderedGraph.Graph;

internal static class NodeManipulator
{
    /// <summary>
    /// The overloads that take a Guid store it as the new node's LinkId. ReplaceNodeType keeps a
    /// LinkId only on LoopLimit and Preparation nodes, the same two types these link overloads
    /// create.
    /// </summary>
    internal static GraphDataSet<T> AddLoopAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData, Guid link)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.LoopLimit, link);
    }

    internal static GraphDataSet<T> AddLoopAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.LoopLimit);
    }

    internal static GraphDataSet<T> AddPreparationAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.Preparation);
    }

    internal static GraphDataSet<T> AddPreparationAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData, Guid link)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.Preparation, link);
    }

    internal static GraphDataSet<T> AddStepAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.Standard);
    }

    internal static GraphDataSet<T> AddDelayAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        return TryAddNewNodeAfter(nodeTarget, stepData, NodeType.Delay);
    }

    /// <summary>
    /// Inserts a linked pair: a PageOffLeft node at target Order + 1 and a PageOffRight node at +
    /// 2. Each node's MappedId is set to the other node's RelatedId, and left lists right as its
    /// only successor. AddNodesAfter then makes right inherit the target's successors.
    /// </summary>
    internal static GraphDataSet<T> AddCrossSequenceSenderAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        if (!CanAddStep(stepData, nodeTarget))
        {
            return stepData;
        }

        var left = NodeFactory.CreateNode<T>(nodeTarget.Order + 1, nodeTarget.Lane, NodeType.PageOffLeft);
        var right = NodeFactory.CreateNode<T>(nodeTarget.Order + 2, nodeTarget.Lane, NodeType.PageOffRight);

        left.MappedId = right.RelatedId;
        right.MappedId = left.RelatedId;

        left.NextIds = [right.Id];

        var orderNr = nodeTarget.Order + 1;
        return AddNodesAfter(nodeTarget, stepData, orderNr, [left, right]);
    }
    
    /// <summary>
    /// Mirror of the sender. PageOffRightSub comes first at target Order + 1 and points to
    /// PageOffLeftSub at + 2, with the same MappedId-to-RelatedId cross-wiring. The order of the
    /// list passed on does not matter, because AddNodesAfter sorts by Order.
    /// </summary>
    internal static GraphDataSet<T> AddCrossSequenceReceiverAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData)
    {
        if (!CanAddStep(stepData, nodeTarget))
        {
            return stepData;
        }

        var right = NodeFactory.CreateNode<T>(nodeTarget.Order + 1, nodeTarget.Lane, NodeType.PageOffRightSub);
        var left = NodeFactory.CreateNode<T>(nodeTarget.Order + 2, nodeTarget.Lane, NodeType.PageOffLeftSub);

        left.MappedId = right.RelatedId;
        right.MappedId = left.RelatedId;

        right.NextIds = [left.Id];

        var orderNr = nodeTarget.Order + 1;
        return AddNodesAfter(nodeTarget, stepData, orderNr, [right, left]);
    }
    
    /// <summary>
    /// NodeFactory.CreateDecisionNodes supplies the whole block, starting at selectedItem.Order +
    /// 1. After insertion the selected node points to the block's lowest-Order node, and the
    /// highest-Order node takes over the selected node's former successors.
    /// </summary>
    internal static GraphDataSet<T> AddDecisionAfter<T>(Node<T> selectedItem, GraphDataSet<T> stepData)
    {
        if (!CanAddStep(stepData, selectedItem))
        {
            return stepData;
        }

        var orderNo = selectedItem.Order + 1;
        var nodes = NodeFactory.CreateDecisionNodes<T>(orderNo, selectedItem.Lane);
        return AddNodesAfter(selectedItem, stepData, orderNo, nodes);
    }

    /// <summary>
    /// Looks the target up by its Order position; an order that matches no node leaves the set
    /// unchanged.
    /// </summary>
    internal static GraphDataSet<T> TryAddNewNodeAfter<T>(int nodeOrderNumber, GraphDataSet<T> stepData, NodeType type)
    {
        var node = NodeInfoHelper.FindNode<T>(stepData, nodeOrderNumber);
        if (node == null)
        {
            return stepData;
        }

        return TryAddNewNodeAfter(node, stepData, type);
    }

    internal static GraphDataSet<T> TryAddNewNodeAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData, NodeType type, Guid link)
    {
        if (!CanAddStep(stepData, nodeTarget))
        {
            return stepData;
        }

        var orderNo = nodeTarget.Order + 1;
        var node = NodeFactory.CreateNode<T>(orderNo, nodeTarget.Lane, type);
        node.LinkId = link;
        return AddNodesAfter(nodeTarget, stepData, orderNo, [node]);
    }

    internal static GraphDataSet<T> TryAddNewNodeAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData, NodeType type)
    {
        if (!CanAddStep(stepData, nodeTarget))
        {
            return stepData;
        }

        var orderNo = nodeTarget.Order + 1;
        var node = NodeFactory.CreateNode<T>(orderNo, nodeTarget.Lane, type);
        return AddNodesAfter(nodeTarget, stepData, orderNo, [node]);
    }

    /// <summary>
    /// Core insertion. Existing nodes at or after nxtOrderNo are pushed down by the number of new
    /// nodes before the new ones enter the map, so the new nodes keep the orders the callers gave
    /// them. Example: with the target at Order 3 and new nodes at 4 and 5, the old nodes 4 and 5
    /// become 6 and 7. The target then points only to the lowest-Order new node, and the
    /// highest-Order new node inherits the target's former NextIds, so any links inside the new
    /// group must already be set by the caller.
    /// </summary>
    private static GraphDataSet<T> AddNodesAfter<T>(Node<T> targetNode, GraphDataSet<T> stepData, int nxtOrderNo, List<Node<T>> nodesToAdd)
    {
        var nodesMap = stepData.NodesAsMap;
        var newNodes = RenameNodesIfNotUnique(nodesMap, nodesToAdd);
        
        foreach (var node in nodesMap)
        {
            if (node.Value.Order >= nxtOrderNo)
            {
                node.Value.Order += newNodes.Count;
            }
        }

        var targetNodeId = targetNode.Id;
        var nodeToModify = nodesMap[targetNodeId];
        var orderedNodes = newNodes
            .OrderBy(node => node.Order);
        var topNode = orderedNodes.First();
        var bottomNode = orderedNodes.Last();
        bottomNode.NextIds = nodeToModify.NextIds;
        nodeToModify.NextIds = [topNode.Id];
        nodesMap[nodeToModify.Id] = nodeToModify;

        foreach (var newNode in newNodes)
        {
            nodesMap.Add(newNode.Id, newNode);
        }

        // This test treats Order values as running from 0 to Count - 1, so it holds when the
        // inserted group ends up last.
        if (bottomNode.Order == nodesMap.Count - 1) //if last item make sure no next node is existent
        {
            bottomNode.NextIds = []; 
        }

        return stepData;
    }

    /// <summary>
    /// Makes new node texts differ from existing ones by appending a number. The counter starts at
    /// 1 and is incremented before use, so the first suffix tried is 2; it is also shared across
    /// the whole batch rather than reset for each node. Example: with existing texts "Step" and
    /// "Step2", a new node "Step" finds "Step2" taken and becomes "Step3".
    /// </summary>
    private static List<Node<T>> RenameNodesIfNotUnique<T>(Dictionary<Guid, Node<T>> nodesMap, List<Node<T>> nodesToAdd)
    {
        var names = new HashSet<string>();
        foreach (var existingNode in nodesMap)
        {
            var node = existingNode.Value;
            if (!names.Contains(node.Text))
            {
                names.Add(node.Text);
            }
        }

        var startIndex = 1;
        foreach (var node in nodesToAdd)
        {
            var nodeText = node.Text;
            while (names.Contains(nodeText))
            {
                startIndex++;
                nodeText = $"{node.Text}{startIndex}";
            }

            node.Text = nodeText;
        }

        return nodesToAdd;
    }

    /// <summary>
    /// Renumbers the given nodes consecutively from nodeTarget.Order + 1 before the core insertion.
    /// Nodes carrying any Order values are therefore placed directly after the target, keeping
    /// their relative sequence.
    /// </summary>
    private static GraphDataSet<T> AddNodesAfter<T>(Node<T> nodeTarget, GraphDataSet<T> stepData, List<Node<T>> nodesToAdd)
    {
        var nxtOrderNo = nodeTarget.Order + 1;
        var nodes = ReorderNodes(nodesToAdd, nxtOrderNo);
        return AddNodesAfter(nodeTarget, stepData, nxtOrderNo, nodes);
    }

    /// <summary>
    /// A target whose Id is not found in the map is also rejected.
    /// </summary>
    private static bool CanAddStep<T>(GraphDataSet<T> stepData, Node<T> selectedItem)
    {
        if (selectedItem.Type == NodeType.Decision) //You cannot insert a step after a decision. Select a merge or delay to split the graph
        {
            return false;
        }

        var nodesMap = stepData.NodesAsMap;
        if (!nodesMap.ContainsKey(selectedItem.Id))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// DecisionPath and Merge nodes cannot be deleted on their own; selecting the Decision node
    /// deletes the block returned by NodeInfoHelper.GetFullDecisionInfo.
    /// </summary>
    private static bool CanDeleteStep<T>(Node<T> selectedItem)
    {
        if (selectedItem.Type is NodeType.DecisionPath or NodeType.Merge)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Deletes the selected node, or its whole decision block when it is a Decision. A rejected
    /// selection yields an empty list and leaves the set unchanged.
    /// </summary>
    internal static GraphDataSet<T> DeleteNode<T>(GraphDataSet<T> data, Node<T> selectedItem)
    {
        var nodesToDelete = GetNodesToDelete(data, selectedItem);
        if (nodesToDelete.Count < 1)
        {
            return data;
        }

        data = DeleteNodes(data, nodesToDelete);
        return data;
    }
    
    /// <summary>
    /// Unknown Ids are ignored; a known Id is resolved to the map's own node object before
    /// deleting.
    /// </summary>
    internal static GraphDataSet<T> DeleteNode<T>(GraphDataSet<T> data, Guid nodeId)
    {
        if (!data.NodesAsMap.ContainsKey(nodeId))
        {
            return data;
        }

        var node = data.NodesAsMap[nodeId];
        return DeleteNode(data, node);
    }

    /// <summary>
    /// Finds the lowest-Order and highest-Order nodes of the group, which bound the chain being cut
    /// out. fromNode and toNode start as the list's first and last entries, so they stay set even
    /// when no Order beats the starting thresholds; they are null only for an empty list.
    /// </summary>
    private static GraphDataSet<T> DeleteNodes<T>(GraphDataSet<T> stepData, List<Node<T>> nodesToDelete)
    {
        var fromNode = nodesToDelete.FirstOrDefault();
        var toNode = nodesToDelete.LastOrDefault();
        var lowestOrder = stepData.CountNodes;
        var highestOrder = 0;

        foreach (var node in nodesToDelete)
        {
            if (node.Order < lowestOrder)
            {
                fromNode = node;
                lowestOrder = node.Order;
            }

            if (node.Order > highestOrder)
            {
                toNode = node;
                highestOrder = node.Order;
            }
        }

        if (fromNode == null || toNode == null)
        {
            return stepData;
        }

        return DeleteNodes(stepData, fromNode, toNode, nodesToDelete);
    }
    
    /// <summary>
    /// Bridges the gap left by the group. The first node found whose NextIds contains fromNode gets
    /// toNode's single successor as its only successor, or no successor when toNode has none or
    /// that successor is not in the map. If toNode has more than one successor, the whole deletion
    /// is skipped. Because of the break, only one predecessor is rewired.
    /// </summary>
    private static GraphDataSet<T> DeleteNodes<T>(GraphDataSet<T> stepData, Node<T> fromNode, Node<T> toNode, List<Node<T>> nodesToDelete)
    {
        var nodesMap = stepData.NodesAsMap;
        if (toNode.NextIds.Count > 1)
        {
            return stepData;
        }
        var nextIdOfToNode = new List<Guid>();
        
        var ignoresNextNode = false;
        if (toNode.NextIds.Count == 1)
        {
            var nextIdOfToModeString = toNode.NextIds.ElementAt(0);
            if (nodesMap.ContainsKey(nextIdOfToModeString))
            {
                var nextOfToNode = nodesMap[nextIdOfToModeString];
                ignoresNextNode = true;
                nextIdOfToNode.Add(nextOfToNode.Id);
                nodesMap[nextOfToNode.Id] = nextOfToNode;
            }
        }

        foreach (var nodeEntry in nodesMap)
        {
            var node = nodeEntry.Value;
            if (node.NextIds.Any(nxtId => nxtId == fromNode.Id))
            {
                var nodeToModify = node;
                nodeToModify.NextIds = [];
                if (ignoresNextNode)
                {
                    nodeToModify.NextIds = nextIdOfToNode;
                }

                nodesMap[nodeToModify.Id] = nodeToModify;
                break;
            }
        }

        return DeleteNodesFromDataSet(stepData, nodesToDelete);
    }

    /// <summary>
    /// Removes the nodes and closes the order gap. When the removed orders are contiguous, no
    /// remaining node lies between them, so the Order of whichever removed node is seen last serves
    /// as the threshold. Example: removing orders 4 and 5 out of 0 to 7 sets the threshold to 5,
    /// and nodes 6 and 7 become 4 and 5.
    /// </summary>
    private static GraphDataSet<T> DeleteNodesFromDataSet<T>(GraphDataSet<T> stepData, List<Node<T>> nodesToDelete)
    {
        var firstOrder = nodesToDelete.Count; //if order is not found in map -> last order
        var nodesMap = stepData.NodesAsMap;
        foreach (var node in nodesToDelete)
        {
            if (nodesMap.ContainsKey(node.Id))
            {
                var nodeFromMap = nodesMap[node.Id];
                firstOrder = nodeFromMap.Order;
                nodesMap.Remove(node.Id);
            }
        }

        foreach (var node in nodesMap)
        {
            if (node.Value.Order >= firstOrder)
            {
                node.Value.Order -= nodesToDelete.Count;
            }
        }

        return stepData;
    }

    //Node change
    private static readonly HashSet<NodeType> ReplaceableNodeTypes = new()
    {
        NodeType.Standard,
        NodeType.Delay,
        NodeType.Preparation,
        NodeType.LoopLimit
    };

    /// <summary>
    /// A node can be retyped only if it is in the map and its type is Standard, Delay, Preparation
    /// or LoopLimit.
    /// </summary>
    internal static bool CanReplaceStep<T>(GraphDataSet<T> stepData, Node<T> selectedItem)
    {
        var nodesMap = stepData.NodesAsMap;
        if (!nodesMap.ContainsKey(selectedItem.Id))
        {
            return false;
        }
        
        return ReplaceableNodeTypes.Contains(selectedItem.Type);
    }

    /// <summary>
    /// Both the current type and the new type must be replaceable, so Decision, DecisionPath, Merge
    /// and page-off nodes are never retyped here. Width and HeightFactor are recomputed from
    /// NodeFactory.GetNodeSize for the new type, while Order and NextIds stay as they are.
    /// </summary>
    internal static GraphDataSet<T> ReplaceNodeType<T>(GraphDataSet<T> stepData, Node<T> selectedItem, NodeType newType, string newName)
    {
        if (!CanReplaceStep(stepData, selectedItem))
        {
            return stepData;
        }

        if (!ReplaceableNodeTypes.Contains(newType))
        {
            return stepData;
        }

        var nodesMap = stepData.NodesAsMap;

        var nodeToModify = nodesMap[selectedItem.Id];
        nodeToModify.Type = newType;
        nodeToModify.Text = newName;
        // Only Preparation and LoopLimit keep a LinkId; for any other new type it is reset to
        // Guid.Empty.
        if (newType != NodeType.Preparation && newType != NodeType.LoopLimit)
        {
            nodeToModify.LinkId = Guid.Empty;
        }
        var (width, heightFactor) = NodeFactory.GetNodeSize(newType);
        nodeToModify.Width = width;
        nodeToModify.HeightFactor = heightFactor;

        stepData[nodeToModify.Id] = nodeToModify;

        return stepData;
    }


    /// <summary>
    /// Moves the selection, or its whole decision block, by reinserting it after the node that
    /// GetPreviousNodeMostLeft reports for the preceding node, passing over Decision nodes. The
    /// move is refused when there is no preceding node or that node has Order 0 or less.
    /// </summary>
    internal static GraphDataSet<T> MoveUp<T>(GraphDataSet<T> data, Node<T> selectedItem)
    {
        var previous = NodeInfoHelper.FindPreviousNode(data, selectedItem);

        if (!CanMoveUp(selectedItem, previous))
        {
            return data;
        }

        var previousToAdd = GetPreviousNodeMostLeftToAdd(data, previous);
        if (previousToAdd == null)
        {
            return data;
        }

        data = HandleMoveUpInSet(data, selectedItem, previousToAdd);
        return data;
    }
    
    /// <summary>
    /// Right-hand variant of MoveUp that takes its anchor from GetPreviousNodeMostRight instead.
    /// </summary>
    internal static GraphDataSet<T> MoveUpRight<T>(GraphDataSet<T> data, Node<T> selectedItem)
    {
        var previous = NodeInfoHelper.FindPreviousNode(data, selectedItem);

        if (!CanMoveUp(selectedItem, previous))
        {
            return data;
        }

        if (previous.Type != NodeType.Merge) //Do not reorder when the select step is not directly under a merge block
        {
            return data;
        }

        var previousToAdd = GetPreviousNodeRightToAdd(data, previous);
        if (previousToAdd == null)
        {
            return data;
        }

        data = HandleMoveUpInSet(data, selectedItem, previousToAdd);
        return data;
    }

    /// <summary>
    /// Moves the selection below its next node by reinserting it after that node. For a Decision,
    /// the next node is looked up after the highest-Order node of its whole block. When the next
    /// node is itself a Decision, the node following it becomes the anchor instead.
    /// </summary>
    internal static GraphDataSet<T> MoveDown<T>(GraphDataSet<T> stepData, Node<T> selectedItem)
    {
        var nextNode = NodeInfoHelper.FindNextNode(stepData, selectedItem);

        if (!CanMoveDown(selectedItem, nextNode))
        {
            return stepData;
        }

        if (selectedItem.Type == NodeType.Decision)
        {
            var nodes = NodeInfoHelper.GetFullDecisionInfo(stepData, selectedItem).Nodes;
            var orderedNodes = nodes.OrderBy(x => x.Order).ToArray();
            nextNode = NodeInfoHelper.FindNextNode(stepData, orderedNodes.Last(), selectedItem.Lane +1); //decision to go into = +1 to go one down
            if (nextNode == null)
            {
                return stepData;
            }
        }
        
        if (nextNode.Type == NodeType.Decision)
        {
            nextNode = NodeInfoHelper.FindNextNode(stepData, nextNode); //the node -> +1 {default} there is the other decision start
            if (nextNode == null)
            {
                return stepData;
            }
        }

        stepData = HandleMoveDownInSet(stepData, selectedItem, nextNode);

        return stepData;
    }
    
    /// <summary>
    /// Moves only when the following node is a Decision. The anchor is then the next node in lane
    /// selectedItem.Lane + 1 after that Decision, which places the selection inside that decision.
    /// </summary>
    internal static GraphDataSet<T> MoveDownRight<T>(GraphDataSet<T> stepData, Node<T> selectedItem)
    {
        var nextNode = NodeInfoHelper.FindNextNode(stepData, selectedItem);

        if (!CanMoveDown(selectedItem, nextNode))
        {
            return stepData;
        }

        if (selectedItem.Type == NodeType.Decision)
        {
            var nodes = NodeInfoHelper.GetFullDecisionInfo(stepData, selectedItem).Nodes;
            var orderedNodes = nodes.OrderBy(x => x.Order).ToArray();
            nextNode = NodeInfoHelper.FindNextNode(stepData, orderedNodes.Last(), selectedItem.Lane +1); //decision to go into = +1 to go one down
            if (nextNode == null)
            {
                return stepData;
            }
        }
        
        if (nextNode.Type != NodeType.Decision)
        {
            return stepData;
        }
        nextNode = NodeInfoHelper.FindNextNode(stepData, nextNode, selectedItem.Lane +1); //after decision, find the one after (going right of the decision) to get the order number on that path
        if (nextNode == null)
        {
            return stepData;
        }

        stepData = HandleMoveDownInSet(stepData, selectedItem, nextNode);

        return stepData;
    }


    /// <summary>
    /// The lane offset makes the moved group's lowest lane land on the target's lane: for a
    /// Decision it uses the block's LowestLane, otherwise the node's own lane. Example: a block
    /// spanning lanes 1 to 2 moved after a node in lane 0 gives laneAdd -1, so it ends up in lanes
    /// 0 to 1.
    /// </summary>
    private static GraphDataSet<T> HandleMoveDownInSet<T>(GraphDataSet<T> data, Node<T> selectedItem, Node<T> addTargetNode)
    {
        var nodes = new List<Node<T>>();
         
        var laneAdd = 0;
        
        if (selectedItem.Type == NodeType.Decision)
        {
            var decisionNodes = NodeInfoHelper.GetFullDecisionInfo(data, selectedItem);

            laneAdd = addTargetNode.Lane - decisionNodes.LowestLane;
            nodes = decisionNodes.Nodes;
        }
        else
        {
            laneAdd = addTargetNode.Lane - selectedItem.Lane;
            nodes.Add(selectedItem);
        }

        var newNodes = NodeFactory.DecoupleNodes(nodes);
        foreach (var node in newNodes) 
        {
            node.Lane += laneAdd;
        }

        var ordered = data.GetOrderedNodes();
        // The originals are deleted before insertion, and AddNodesAfter only then reads
        // addTargetNode.Order, so the insertion point uses whatever Order the target carries after
        // the deletion.
        data = DeleteNodes(data, nodes);

        ordered = data.GetOrderedNodes();
        data = AddNodesAfter(addTargetNode, data, newNodes);
        ordered = data.GetOrderedNodes();

        return data;
    }
    
    /// <summary>
    /// Unlike a move down, the lane difference is taken from the selected node itself, even for a
    /// Decision. The same difference is applied to every node of the block, keeping its internal
    /// lane layout.
    /// </summary>
    private static GraphDataSet<T> HandleMoveUpInSet<T>(GraphDataSet<T> data, Node<T> selectedItem, Node<T> previous)
    {
        var nodes = new List<Node<T>>();
        
        var laneChange = previous.Lane - selectedItem.Lane; //north moves selected it 0, one up going left is -1... 
        
        if (selectedItem.Type == NodeType.Decision)
        {
            var decisionNodes = NodeInfoHelper.GetFullDecisionInfo(data, selectedItem);
            nodes = decisionNodes.Nodes;
        }
        else
        {
            nodes.Add(selectedItem);
        }

        var newNodes = NodeFactory.DecoupleNodes(nodes);
        foreach (var node in newNodes) 
        {
            node.Lane += laneChange ;
        }
        var ordered = data.GetOrderedNodes();
        data = DeleteNodes(data, nodes);

        ordered = data.GetOrderedNodes();
        ordered = data.GetOrderedNodes();
        data = AddNodesAfter(previous, data, newNodes);
        ordered = data.GetOrderedNodes();

        return data;
    }
    
    /// <summary>
    /// Walks back from node in the given lane via GetPreviousNode, passing over Decision nodes, and
    /// returns the first other node found. The Order &gt;= 0 test applies only to the first lookup,
    /// and null is returned when that test fails; after that, the walk returns whatever
    /// non-Decision node it reaches.
    /// </summary>
    internal static Node<T>? GetPreviousNodeToAdd<T>(GraphDataSet<T> stepData, Node<T> node, int lane)
    {
        var previous = NodeInfoHelper.GetPreviousNode(stepData, node, lane);
        while (previous is { Order: >= 0 })
        {
            while (true)
            {
                if (previous.Type == NodeType.Decision)
                {
                    previous = NodeInfoHelper.GetPreviousNode(stepData, previous, lane);
                    continue;
                }

                return previous;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Same walk as GetPreviousNodeToAdd, but using GetPreviousNodeMostLeft; MoveUp uses the result
    /// as its insertion anchor.
    /// </summary>
    internal static Node<T>? GetPreviousNodeMostLeftToAdd<T>(GraphDataSet<T> stepData, Node<T> node)
    {
        var previous = NodeInfoHelper.GetPreviousNodeMostLeft(stepData, node);
        while (previous is { Order: >= 0 })
        {
            while (true)
            {
                if (previous.Type == NodeType.Decision)
                {
                    previous = NodeInfoHelper.GetPreviousNodeMostLeft(stepData, previous);
                    continue;
                }

                return previous;
            }
        }

        return null;

    }
    
    /// <summary>
    /// Same walk again, but using GetPreviousNodeMostRight; MoveUpRight uses the result as its
    /// anchor.
    /// </summary>
    internal static Node<T>? GetPreviousNodeRightToAdd<T>(GraphDataSet<T> stepData, Node<T> node)
    {
        var previous = NodeInfoHelper.GetPreviousNodeMostRight(stepData, node);
        while (previous is { Order: >= 0 })
        {
            while (true)
            {
                if (previous.Type == NodeType.Decision)
                {
                    previous = NodeInfoHelper.GetPreviousNodeMostRight(stepData, previous);
                    continue;
                }

                return previous;
            }
        }

        return null;
    }

    /// <summary>
    /// Sorts by current Order and renumbers consecutively from nxtOrderNo, changing the given node
    /// objects. Example: orders 7, 9 and 8 with nxtOrderNo 3 become 3, 5 and 4, because the sorted
    /// 7, 8 and 9 map to 3, 4 and 5.
    /// </summary>
    private static List<Node<T>> ReorderNodes<T>(List<Node<T>> nodes, int nxtOrderNo)
    {
        var reorderedNodes = new List<Node<T>>();
        //sort nodes first if they are not in order
        var sortedNodes = nodes.OrderBy(x => x.Order).ToList();

        for (var i = 0; i < sortedNodes.Count; i++)
        {
            var nodeToAdd = sortedNodes.ElementAt(i);

            nodeToAdd.Order = nxtOrderNo + i;
            reorderedNodes.Add(nodeToAdd);
        }

        return reorderedNodes;
    }

    /// <summary>
    /// Returns an empty list for a selection that cannot be deleted and for a Decision whose block
    /// info has no nodes. A Decision otherwise yields its full block, and any other node yields
    /// only itself.
    /// </summary>
    internal static List<Node<T>> GetNodesToDelete<T>(GraphDataSet<T> stepData, Node<T> selectedItem)
    {
        if (!CanDeleteStep(selectedItem))
        {
            return [];
        }

        if (selectedItem.Type == NodeType.Decision)
        {
            var decisionInfo = NodeInfoHelper.GetFullDecisionInfo(stepData, selectedItem);

            if (decisionInfo.Nodes.Count < 1)
            {
                return [];
            }

            return decisionInfo.Nodes;
        }

        return [selectedItem];
    }
    
    /// <summary>
    /// Narrows lanes inside the decision block surrounding startNode. Every node with Order between
    /// the block's start and end, inclusive, and Lane above startNode.Lane + 1 moves one lane
    /// lower. Example: a startNode in lane 0 gives target lane 1, so a node in lane 3 moves to 2
    /// while nodes in lanes 0 and 1 stay. A span of less than one order, including the (0, 0) and
    /// (-1, -1) results, changes nothing.
    /// </summary>
    public static GraphDataSet<T> CollapseSurroundingDecisionsAfterAdd<T>(GraphDataSet<T> stepData, Node<T> startNode)
    {
        var indexes = GetPositionOfSurroundingDecisions(stepData, startNode);

        var distance = indexes.Item2 - indexes.Item1;
        if (distance < 1)
        {
            return stepData;
        }
        var targetLane = startNode.Lane + 1; //single element of a decision is 1 lane higher.

        foreach (var node in stepData.GetOrderedNodes())
        {
            if(node.Order >= indexes.Item1 && node.Order <= indexes.Item2 && node.Lane > targetLane)
            {
                node.Lane--;
            }
        }

        return stepData;
    }

    /// <summary>
    /// Returns the Orders of the block's start and end, treating array position as Order. The
    /// backward scan runs from startNode down to order 1 and counts Decisions at startNode's lane
    /// or lower, keeping the earliest one found, until it meets a Merge at such a lane. The forward
    /// scan lowers the count at each such Merge, and the Merge that brings it to zero ends the
    /// block. Example: two Decisions found going back means the second qualifying Merge going
    /// forward is the end. With no Decision found, the count goes negative and both values stay -1.
    /// </summary>
    private static (int, int) GetPositionOfSurroundingDecisions<T>(GraphDataSet<T> stepData, Node<T> startNode)
    {
        var nodes = stepData.GetOrderedNodes();
        var decisionStart = -1;
        var decisionCount = 0;

        for (var i = startNode.Order; i > 0; i--)
        {
            var node = nodes[i];
            if (node.Type == NodeType.Decision && node.Lane <= startNode.Lane)
            {
                decisionStart = node.Order;
                decisionCount++;
            }
            else if (node.Type == NodeType.Merge && node.Lane <= startNode.Lane)
            {
                break;
            }
        }

        var decisionEnd = -1;
        for (var i = startNode.Order; i < nodes.Length; i++)
        {
            // i is 0 only on the first pass, when startNode has Order 0, which returns (0, 0).
            if (i == 0) //when it went backward till the start of the nodes then abort
            {
                return (0, 0);
            }

            var node = nodes[i];

            if (node.Type == NodeType.Merge && node.Lane <= startNode.Lane)
            {
                decisionCount--;

                if (decisionCount == 0)
                {
                    decisionEnd = node.Order;
                    break;
                }
            }
        }


        return (decisionStart, decisionEnd);
    }

    /// <summary>
    /// Path and merge nodes cannot move on their own. Nothing moves up when the previous node is
    /// missing or has Order 0 or less.
    /// </summary>
    private static bool CanMoveUp<T>(Node<T> selectedItem, Node<T> previous)
    {
        if (selectedItem.Type == NodeType.DecisionPath || selectedItem.Type == NodeType.Merge)
        {
            return false;
        }

        if (previous == null || previous.Order <= 0)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Moving down needs an existing next node; path and merge nodes are refused, as for moving up.
    /// </summary>
    private static bool CanMoveDown<T>(Node<T> selectedItem, Node<T> nextNode)
    {
        if (selectedItem.Type == NodeType.DecisionPath || selectedItem.Type == NodeType.Merge)
        {
            return false;
        }

        if (nextNode == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Writes the given node back under its Id only when that Id is already in the map; a node with
    /// an unknown Id is not added.
    /// </summary>
    internal static GraphDataSet<T> RefreshNode<T>(GraphDataSet<T> stepData, Node<T> nodeToUpdate)
    {
        var nodesMap = stepData.NodesAsMap;
        if (nodesMap.ContainsKey(nodeToUpdate.Id))
        {
            stepData[nodeToUpdate.Id] = nodeToUpdate;
        }

        return stepData;
    }
}
