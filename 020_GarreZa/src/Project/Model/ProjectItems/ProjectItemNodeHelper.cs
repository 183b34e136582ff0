/*
 * Edits and queries a tree of project configuration nodes, where the root configuration and every
 * node keep their children in a dictionary keyed by instance id. The editing methods never change
 * their input. They walk the tree recursively and rebuild each level with `with` expressions and
 * fresh dictionaries, so callers must use the returned configuration. The queries search depth
 * first: each child is tested, then its subtree is searched, before the next sibling. They report
 * absence through Maybe rather than null. Most operations pair a root entry point with a node
 * overload that does the recursion, and SwitchNodes combines FindNode and ReplaceNode into a
 * three-step swap.
 */
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Project.Model.ProjectItems;

/// <summary>
/// Sibling order in these methods is the enumeration order of each Children dictionary. The
/// rebuilds add entries in the order they read them, and an inserted or replacing entry is added at
/// the position of the entry it follows or replaces.
/// </summary>
internal static class ProjectItemNodeHelper
{
    /// <summary>
    /// Swaps two items anywhere in the tree, even under different parents. Each item keeps its own
    /// children, and each takes the other's slot in its sibling order. Throws
    /// InvalidOperationException if either id is missing or one item holds the other.
    /// </summary>
    public static ProjectConfigurationDto SwitchNodes(
        ProjectConfigurationDto projectConfig,
        ProjectItemInstanceId left,
        ProjectItemInstanceId right)
    {
        // Both lookups use the root overload keyed by instance id, which compares dictionary keys
        // at every depth.
        global::Calsavex.Shared.Types.Maybe.Maybe<ProjectConfigurationNodeDto> foundLeft = FindNode(projectConfig, left);
        global::Calsavex.Shared.Types.Maybe.Maybe<ProjectConfigurationNodeDto> foundRight = FindNode(projectConfig, right);

        if (foundLeft.HasNoValue || foundRight.HasNoValue)
        {
            throw new InvalidOperationException("Cannot SwitchNodes(). Node not found.");
        }

        // Each found node's own subtree is searched for the other id. The node-level FindNode
        // checks only descendants, so a node is never reported as containing itself.
        if (FindNode(foundLeft.Value, right).HasValue || FindNode(foundRight.Value, left).HasValue)
        {
            throw new InvalidOperationException("Cannot SwitchNodes(). One node contains the other.");
        }

        // Since we're copying it, and replacing left... the instanceID doesn't match
        // so the copy gets a new one
        ProjectConfigurationNodeDto copyOfLeft = CopyWithNewInstanceId(foundLeft.Value);

        // REPLACE L AND R
        ProjectConfigurationDto replaceLeft = ReplaceNode(projectConfig, copyOfLeft, foundRight.Value.ItemInfo.InstanceId);
        // Three passes are needed because ReplaceNode swaps every entry whose key matches. The
        // copy placed in right's slot carries a fresh id, so left's id survives only in left's
        // original slot and this pass changes just that one. For siblings the fresh id also keeps
        // Dictionary.Add from meeting a duplicate key in the shared parent. Trace for siblings [L,
        // R]: the passes give [L, L'], then [R, L'], then [R, L].
        ProjectConfigurationDto replaceRight = ReplaceNode(replaceLeft, foundRight.Value, foundLeft.Value.ItemInfo.InstanceId);
        // Puts the original left record, with its own instance id and children, into the slot the
        // copy held.
        ProjectConfigurationDto replaceLeftBack = ReplaceNode(replaceRight, foundLeft.Value, copyOfLeft.ItemInfo.InstanceId);

        // When left and right are the same id, the containment check passes. The second pass finds
        // nothing to replace, and the third restores left, so the tree comes back unchanged.
        return replaceLeftBack;
    }

    /// <summary>
    /// Gives a node a fresh random instance id and keeps its other item info and its children. Only
    /// the node's own id changes; its descendants keep theirs.
    /// </summary>
    private static ProjectConfigurationNodeDto CopyWithNewInstanceId(ProjectConfigurationNodeDto node)
    {
        ProjectItemInfoDto newInfo = node.ItemInfo with { InstanceId = new ProjectItemInstanceId(Guid.NewGuid()) };
        ProjectConfigurationNodeDto newNode = node with { ItemInfo = newInfo };
        return newNode;
    }


    /// <summary>
    /// Inserts nodeToAdd as the next sibling right after the node whose key matches instanceId, at
    /// any depth. The matched node's subtree is not searched further. If no key matches, the result
    /// has the same structure as the input. Dictionary.Add throws ArgumentException when
    /// nodeToAdd's id equals the matched id or a key among its siblings.
    /// </summary>
    public static ProjectConfigurationDto AddNodeAfter(
        ProjectConfigurationDto projectConfig,
        ProjectConfigurationNodeDto nodeToAdd,
        ProjectItemInstanceId instanceId)
    {
        // Entries go in as they are enumerated, so adding nodeToAdd right after the match places
        // it before the match's next sibling. Example: children [A, B, C] with instanceId B become
        // [A, B, N, C].
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            // Since if found, will iterate...
            // if nextItem is found, commit that one
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto node = child.Value;

                // Load Children Into New Dictionary
                var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
                // The matched node gets a new dictionary holding the same child entries; its other
                // properties are kept.
                foreach (var subChild in node.Children)
                {
                    newChildren.Add(subChild.Key, subChild.Value);
                }

                ProjectConfigurationNodeDto newNode = node with { Children = newChildren };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
                // then
                children.Add(nodeToAdd.ItemInfo.InstanceId, nodeToAdd);
            }
            else
            {
                // Recursive
                ProjectConfigurationNodeDto node = AddNodeAfter(child.Value, nodeToAdd, instanceId);
                // Non-matching children are rebuilt recursively even when the id is not below
                // them, so every node on every path becomes a new record.
                children.Add(node.ItemInfo.InstanceId, node);
            }
        }

        // The root keeps all its other properties; only Children is swapped.
        ProjectConfigurationDto newProjectConfig = projectConfig with { Children = children };
        return newProjectConfig;
    }

    /// <summary>
    /// Node-level recursion for the same rule. Only the keys of node's children are compared, so
    /// node itself is never the match.
    /// </summary>
    private static ProjectConfigurationNodeDto AddNodeAfter(
        ProjectConfigurationNodeDto node,
        ProjectConfigurationNodeDto nodeToAdd,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            // Since if found, will iterate...
            // if nextItem is found, commit that one
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto foundNode = child.Value;

                // Load Children Into New Dictionary
                var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
                foreach (var subChild in foundNode.Children)
                {
                    newChildren.Add(subChild.Key, subChild.Value);
                }

                ProjectConfigurationNodeDto newNode = foundNode with { Children = newChildren };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
                // then
                children.Add(nodeToAdd.ItemInfo.InstanceId, nodeToAdd);
            }
            else
            {
                // Recursive
                ProjectConfigurationNodeDto newNode = AddNodeAfter(child.Value, nodeToAdd, instanceId);
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
        }

        ProjectConfigurationNodeDto newProjectConfigNode = node with { Children = children };
        return newProjectConfigNode;
    }


    /// <summary>
    /// Appends nodeToAdd as the last child of the node whose key matches instanceId, at any depth,
    /// and does not search below the match. Adding an id that is already among the matched node's
    /// children makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public static ProjectConfigurationDto AddNodeAsChildren(
        ProjectConfigurationDto projectConfig,
        ProjectConfigurationNodeDto nodeToAdd,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            // Since if found, will iterate...
            // if nextItem is found, commit that one
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto foundNode = child.Value;

                // Load Children Into New Dictionary
                var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
                foreach (var subChild in foundNode.Children)
                {
                    newChildren.Add(subChild.Key, subChild.Value);
                }

                // It is added after the copied entries so it comes last. Example: children [X, Y]
                // become [X, Y, N].
                newChildren.Add(nodeToAdd.ItemInfo.InstanceId, nodeToAdd);

                ProjectConfigurationNodeDto newNode = foundNode with { Children = newChildren };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
            else
            {
                // Recursive
                ProjectConfigurationNodeDto newNode = AddNodeAsChildren(child.Value, nodeToAdd, instanceId);
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
        }

        ProjectConfigurationDto newProjectConfig = projectConfig with { Children = children };
        return newProjectConfig;
    }

    /// <summary>
    /// Public node overload. As with the root version, node itself cannot be the match, only one of
    /// its descendants.
    /// </summary>
    public static ProjectConfigurationNodeDto AddNodeAsChildren(
        ProjectConfigurationNodeDto node,
        ProjectConfigurationNodeDto nodeToAdd,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            // Since if found, will iterate...
            // if nextItem is found, commit that one
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto foundNode = child.Value;

                // Load Children Into New Dictionary
                var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
                foreach (var subChild in foundNode.Children)
                {
                    newChildren.Add(subChild.Key, subChild.Value);
                }

                newChildren.Add(nodeToAdd.ItemInfo.InstanceId, nodeToAdd);

                ProjectConfigurationNodeDto newNode = foundNode with { Children = newChildren };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
            else
            {
                // Recursive
                ProjectConfigurationNodeDto newNode = AddNodeAsChildren(child.Value, nodeToAdd, instanceId);
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
        }

        ProjectConfigurationNodeDto newProjectConfigNode = node with { Children = children };
        return newProjectConfigNode;
    }


    /// <summary>
    /// Extension on the root that gathers every node of the given type at any depth. A matching
    /// node comes before its own matching descendants, and nodes nested under a match are still
    /// collected. No match gives an empty sequence.
    /// </summary>
    public static IEnumerable<ProjectConfigurationNodeDto> FindNodes(
        this ProjectConfigurationDto config,
        ProjectItemTypeId projectItemType)
    {
        IEnumerable<ProjectConfigurationNodeDto> nodeOut =
            FindNodesRecursive(config.Children, node => node.ItemInfo.TypeId.Equals(projectItemType));
        return nodeOut;
    }

    /// <summary>
    /// Builds a complete list at each level and merges child lists upward, so the results are
    /// computed eagerly rather than yielded lazily.
    /// </summary>
    private static IEnumerable<ProjectConfigurationNodeDto> FindNodesRecursive(
        IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> children,
        Predicate<ProjectConfigurationNodeDto> match)
    {
        List<ProjectConfigurationNodeDto> nodes = new();
        foreach (var child in children)
        {
            if (match(child.Value))
            {
                nodes.Add(child.Value);
            }

            nodes.AddRange(FindNodesRecursive(child.Value.Children, match));
        }

        return nodes;
    }


    /// <summary>
    /// Returns the first node of the given type. A top-level child is tested, then its whole
    /// subtree, before the next top-level child is tried.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationDto config,
        ProjectItemTypeId projectItemType)
    {
        foreach (var child in config.Children)
        {
            if (child.Value.ItemInfo.TypeId.Equals(projectItemType))
            {
                return Maybe.From(child.Value);
            }

            // The private node overload tests only the descendants of child, since child itself
            // was just tested.
            Maybe<ProjectConfigurationNodeDto> node = FindNode(child.Value, projectItemType);
            if (node.HasValue)
            {
                return node;
            }
        }

        return Maybe.Nothing<ProjectConfigurationNodeDto>();
    }

    private static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationNodeDto node,
        ProjectItemTypeId projectItemType)
    {
        // FindNodeRecursive takes a predicate over key/value pairs, so the same walk serves type
        // searches here.
        return FindNodeRecursive(node, item => item.Value.ItemInfo.TypeId.Equals(projectItemType));
    }

    /// <summary>
    /// Looks up by the info's InstanceId alone; no other field of the info record is used.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationDto config,
        ProjectItemInfoDto projectItemInfoDto)
    {
        return FindNode(config, projectItemInfoDto.InstanceId);
    }

    private static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationNodeDto node,
        ProjectItemInfoDto projectItemInfoDto)
    {
        return FindNode(node, projectItemInfoDto.InstanceId);
    }

    /// <summary>
    /// Matches on the dictionary key, not on ItemInfo.InstanceId, and never tests node itself.
    /// Nothing means the id is not below node.
    /// </summary>
    private static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationNodeDto node,
        ProjectItemInstanceId instanceId)
    {
        Maybe<ProjectConfigurationNodeDto> nodeOut = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                return Maybe.From(child.Value);
            }

            nodeOut = FindNode(child.Value, instanceId);
            if (nodeOut.HasValue)
            {
                return nodeOut;
            }
        }

        return nodeOut;
    }


    /// <summary>
    /// Generic search below node. The first child for which match holds wins, and each child's
    /// subtree is searched before its next sibling.
    /// </summary>
    private static Maybe<ProjectConfigurationNodeDto> FindNodeRecursive(
        ProjectConfigurationNodeDto node,
        Predicate<KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto>> match)
    {
        Maybe<ProjectConfigurationNodeDto> nodeOut = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            if (match(child))
            {
                return Maybe.From(child.Value);
            }

            nodeOut = FindNodeRecursive(child.Value, match);
            if (nodeOut.HasValue)
            {
                return nodeOut;
            }
        }

        return nodeOut;
    }

    /// <summary>
    /// Root lookup by instance id, used by SwitchNodes. On an empty tree or a missing id, nodeOut
    /// stays Nothing.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindNode(
        ProjectConfigurationDto config,
        ProjectItemInstanceId instanceId)
    {
        Maybe<ProjectConfigurationNodeDto> nodeOut = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in config.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                return Maybe.From(child.Value);
            }

            nodeOut = FindNode(child.Value, instanceId);
            if (nodeOut.HasValue)
            {
                return nodeOut;
            }
        }

        return nodeOut;
    }


    /// <summary>
    /// Returns the node whose Children dictionary holds instanceId as a key. A top-level match
    /// yields Nothing because the root configuration is not a node and cannot be returned. So
    /// Nothing means either a top-level item or an absent one.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindParentNode(
        ProjectConfigurationDto config,
        ProjectItemInstanceId instanceId)
    {
        Maybe<ProjectConfigurationNodeDto> nodeOut = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in config.Children)
        {
            // Skip first parent, because it will return a first parent, which doesn't exist
            if (child.Key.Equals(instanceId))
            {
                return Maybe.Nothing<ProjectConfigurationNodeDto>();
            }

            nodeOut = FindParentNode(child.Value, instanceId);
            if (nodeOut.HasValue)
            {
                return nodeOut;
            }
        }

        return nodeOut;
    }

    private static Maybe<ProjectConfigurationNodeDto> FindParentNode(
        ProjectConfigurationNodeDto node,
        ProjectItemInstanceId instanceId)
    {
        Maybe<ProjectConfigurationNodeDto> nodeOut = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                // The node being scanned is the result, since its dictionary is the one holding
                // the key.
                return Maybe.From(node);
            }

            nodeOut = FindParentNode(child.Value, instanceId);
            if (nodeOut.HasValue)
            {
                return nodeOut;
            }
        }

        return nodeOut;
    }


    /// <summary>
    /// Returns the sibling just before the node whose ItemInfo.InstanceId matches, within the same
    /// parent. It never steps up to a parent or into the previous sibling's subtree. Example:
    /// top-level [A, B, C] with B as target: A fails, A's subtree yields nothing, previousNode
    /// becomes A, and when B matches, A is returned.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindPreviousNode(
        ProjectConfigurationDto config,
        ProjectItemInstanceId projectItemId)
    {
        Predicate<KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto>> match =
            item => item.Value.ItemInfo.InstanceId.Equals(projectItemId);
        Maybe<ProjectConfigurationNodeDto> previousNode = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in config.Children)
        {
            // If the first item matches, then there is no previous, so end the function
            if (match(child))
            {
                // For the first child, previousNode is still Nothing here.
                return previousNode;
            }

            // Check if previous is in child
            previousNode = FindPreviousNodeInChildrenRecursive(child.Value, match);
            // A nested match that is a first child also comes back as Nothing, so the loop goes on
            // through the remaining siblings. Unless the id occurs again elsewhere, the final
            // result for such a target is Nothing.
            if (previousNode.HasValue)
            {
                return previousNode;
            }

            // Save the previous node
            previousNode = child.Value;
        }

        // Reached when no child in the tree matches, or when the only match was a nested first
        // child.
        return Maybe.Nothing<ProjectConfigurationNodeDto>();
    }

    /// <summary>
    /// Same sibling lookup, but it matches on ItemInfo.Id, a ProjectItemId, instead of the instance
    /// id. It searches only below node, with node's own children as the first level checked.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindPreviousNodeInChildren(
        ProjectConfigurationNodeDto node,
        ProjectItemId projectItemId)
    {
        return FindPreviousNodeInChildrenRecursive(
            node,
            item => item.Value.ItemInfo.Id.Equals(projectItemId));
    }

    /// <summary>
    /// Shared recursion for both previous-sibling lookups; the predicate decides which id is
    /// compared.
    /// </summary>
    private static Maybe<ProjectConfigurationNodeDto> FindPreviousNodeInChildrenRecursive(
        ProjectConfigurationNodeDto node,
        Predicate<KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto>> match)
    {
        Maybe<ProjectConfigurationNodeDto> previousNode = Maybe.Nothing<ProjectConfigurationNodeDto>();
        foreach (var child in node.Children)
        {
            // If the first item matches, then there is no previous, so end the function
            if (match(child))
            {
                return previousNode;
            }

            // Check if previous is in child
            previousNode = FindPreviousNodeInChildrenRecursive(child.Value, match);
            if (previousNode.HasValue)
            {
                return previousNode;
            }

            // Save the previous node
            previousNode = child.Value;
        }

        return Maybe.Nothing<ProjectConfigurationNodeDto>();
    }


    /// <summary>
    /// Returns the sibling right after the matching node in the same parent, or Nothing when the
    /// match is the last child. A nested match that is a last child also yields Nothing, and
    /// scanning continues with later children.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindNextNode(
        ProjectConfigurationDto config,
        ProjectItemInstanceId projectItemId)
    {
        Predicate<KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto>> match =
            item => item.Value.ItemInfo.InstanceId.Equals(projectItemId);
        Maybe<ProjectConfigurationNodeDto> nextNode = Maybe.Nothing<ProjectConfigurationNodeDto>();
        int i = 0;
        int count = config.Children.Count;
        foreach (var child in config.Children)
        {
            if (match(child))
            {
                // Example: with three siblings and the match at i = 1, ElementAt(2) is taken. At i
                // = 2 the guard fails and Nothing is returned, because there is no later sibling.
                if (i < count - 1)
                {
                    // ElementAt enumerates the dictionary again up to that index, in the same
                    // order the loop saw.
                    nextNode = config.Children.ElementAt(i + 1).Value;
                }

                return nextNode;
            }

            nextNode = FindNextNodeInChildrenRecursive(child.Value, match);
            if (nextNode.HasValue)
            {
                return nextNode;
            }

            // Incremented only after a non-matching child, so i equals the match's index when the
            // match is found.
            i++;
        }

        return Maybe.Nothing<ProjectConfigurationNodeDto>();
    }

    /// <summary>
    /// Matches on ItemInfo.Id rather than the instance id and searches only below node.
    /// </summary>
    public static Maybe<ProjectConfigurationNodeDto> FindNextNodeInChildren(
        ProjectConfigurationNodeDto node,
        ProjectItemId projectItemId)
    {
        return FindNextNodeInChildrenRecursive(node, item => item.Value.ItemInfo.Id.Equals(projectItemId));
    }

    private static Maybe<ProjectConfigurationNodeDto> FindNextNodeInChildrenRecursive(
        ProjectConfigurationNodeDto node,
        Predicate<KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto>> match)
    {
        Maybe<ProjectConfigurationNodeDto> nextNode = Maybe.Nothing<ProjectConfigurationNodeDto>();
        int i = 0;
        int count = node.Children.Count;
        foreach (var child in node.Children)
        {
            if (match(child))
            {
                if (i < count - 1)
                {
                    nextNode = node.Children.ElementAt(i + 1).Value;
                }

                return nextNode;
            }

            nextNode = FindNextNodeInChildrenRecursive(child.Value, match);
            if (nextNode.HasValue)
            {
                return nextNode;
            }

            i++;
        }

        return Maybe.Nothing<ProjectConfigurationNodeDto>();
    }


    /// <summary>
    /// Returns the path of zero-based sibling indices from the top level down to the node with the
    /// given ItemInfo.InstanceId. Example: the third child of the second top-level item gives [1,
    /// 2], and a top-level item at index 0 gives [0]. Nothing when the id is absent.
    /// </summary>
    public static Maybe<int[]> FindLevel(ProjectConfigurationDto config, ProjectItemInstanceId instanceId)
    {
        var levelsOut = new List<int>();
        int level = 0;
        foreach (var child in config.Children)
        {
            if (child.Value.ItemInfo.InstanceId.Equals(instanceId))
            {
                levelsOut.Add(level);
                return levelsOut.ToArray();
            }

            // levelsOut is still empty here. The private overload copies it and appends level, the
            // index of child, before scanning child's children.
            Maybe<int[]> levels = FindLevel(child.Value, instanceId, levelsOut, level);
            if (levels.HasValue)
            {
                return levels;
            }

            level++;
        }


        return Maybe.Nothing<int[]>();
    }

    private static Maybe<int[]> FindLevel(
        ProjectConfigurationNodeDto node,
        ProjectItemInstanceId instanceId,
        List<int> levelsParent,
        int levelParent)
    {
        // Copying the parent's list keeps sibling branches from sharing one path list, so indices
        // from a branch already searched never carry into the next. Trace for [1, 2]: at top-level
        // index 1 the call gets [] and 1, this list becomes [1], and the match at child index 2
        // appends 2.
        var levelsOut = new List<int>(levelsParent);
        levelsOut.Add(levelParent);

        int level = 0;
        foreach (var child in node.Children)
        {
            if (child.Value.ItemInfo.InstanceId.Equals(instanceId))
            {
                levelsOut.Add(level);
                return levelsOut.ToArray();
            }

            Maybe<int[]> levels = FindLevel(child.Value, instanceId, levelsOut, level);
            if (levels.HasValue)
            {
                return levels;
            }

            level++;
        }

        return Maybe.Nothing<int[]>();
    }


    /// <summary>
    /// Puts nodeToReplace in the matched slot but keeps the old node's Children, so the subtree
    /// below stays. The entry is keyed by nodeToReplace's own InstanceId, which may differ from
    /// instanceId. The reused children are neither rebuilt nor searched.
    /// </summary>
    public static ProjectConfigurationDto ReplaceNodeAndKeepChildren(
        ProjectConfigurationDto projectConfig,
        ProjectConfigurationNodeDto nodeToReplace,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto oldNode = child.Value;
                // The `with` copy drops whatever children nodeToReplace carried.
                ProjectConfigurationNodeDto newNode = nodeToReplace with { Children = oldNode.Children };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
            else
            {
                ProjectConfigurationNodeDto node = ReplaceNodeAndKeepChildren(child.Value, nodeToReplace, instanceId);
                children.Add(node.ItemInfo.InstanceId, node);
            }
        }

        ProjectConfigurationDto newProjectLibraryConfig = projectConfig with { Children = children };
        return newProjectLibraryConfig;
    }

    /// <summary>
    /// Node-level recursion for the same rule. Every key match below projectConfig is replaced, not
    /// just the first.
    /// </summary>
    private static ProjectConfigurationNodeDto ReplaceNodeAndKeepChildren(
        ProjectConfigurationNodeDto projectConfig,
        ProjectConfigurationNodeDto nodeToReplace,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                ProjectConfigurationNodeDto oldNode = child.Value;
                ProjectConfigurationNodeDto newNode = nodeToReplace with { Children = oldNode.Children };
                children.Add(newNode.ItemInfo.InstanceId, newNode);
            }
            else
            {
                ProjectConfigurationNodeDto node = ReplaceNodeAndKeepChildren(child.Value, nodeToReplace, instanceId);
                children.Add(node.ItemInfo.InstanceId, node);
            }
        }

        ProjectConfigurationNodeDto newProjectConfigNode = projectConfig with { Children = children };
        return newProjectConfigNode;
    }


    /// <summary>
    /// Swaps the whole subtree at each matching key for nodeToReplace with its own children,
    /// dropping the old children. Every entry with that key anywhere in the tree is replaced, which
    /// is why SwitchNodes stages its swap through a copy with a fresh id. If nodeToReplace's id
    /// already keys another sibling, Dictionary.Add throws ArgumentException.
    /// </summary>
    public static ProjectConfigurationDto ReplaceNode(
        ProjectConfigurationDto projectConfig,
        ProjectConfigurationNodeDto nodeToReplace,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                // The new entry takes the old one's place in the sibling order, even though its
                // key changes.
                children.Add(nodeToReplace.ItemInfo.InstanceId, nodeToReplace);
            }
            else
            {
                ProjectConfigurationNodeDto node = ReplaceNode(child.Value, nodeToReplace, instanceId);
                children.Add(node.ItemInfo.InstanceId, node);
            }
        }

        ProjectConfigurationDto newProjectLibraryConfig = projectConfig with { Children = children };
        return newProjectLibraryConfig;
    }

    /// <summary>
    /// Node-level recursion for ReplaceNode. The replacement itself is not searched, so a
    /// nodeToReplace holding the same key below it is inserted once and not replaced again.
    /// </summary>
    private static ProjectConfigurationNodeDto ReplaceNode(
        ProjectConfigurationNodeDto projectConfig,
        ProjectConfigurationNodeDto nodeToReplace,
        ProjectItemInstanceId instanceId)
    {
        var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in projectConfig.Children)
        {
            if (child.Key.Equals(instanceId))
            {
                children.Add(nodeToReplace.ItemInfo.InstanceId, nodeToReplace);
            }
            else
            {
                ProjectConfigurationNodeDto node = ReplaceNode(child.Value, nodeToReplace, instanceId);
                children.Add(node.ItemInfo.InstanceId, node);
            }
        }

        ProjectConfigurationNodeDto newProjectConfigNode = projectConfig with { Children = children };
        return newProjectConfigNode;
    }


    /// <summary>
    /// Removes by the info's InstanceId through the root overload keyed by instance id.
    /// </summary>
    public static ProjectConfigurationDto RemoveNode(
        ProjectConfigurationDto config,
        ProjectItemInfoDto projectItemInfoDto)
    {
        return RemoveNode(config, projectItemInfoDto.InstanceId);
    }

    private static ProjectConfigurationNodeDto RemoveNode(
        ProjectConfigurationNodeDto node,
        ProjectItemInfoDto projectItemInfoDto)
    {
        return RemoveNode(node, projectItemInfoDto.InstanceId);
    }

    /// <summary>
    /// Returns a copy of node without the entry keyed instanceId. When node holds the key directly,
    /// only that dictionary is copied and trimmed, and the siblings' subtrees are left as they
    /// were. Otherwise each child is rebuilt recursively under its original key.
    /// </summary>
    private static ProjectConfigurationNodeDto RemoveNode(
        ProjectConfigurationNodeDto node,
        ProjectItemInstanceId instanceId)
    {
        // `with { }` is a shallow record copy whose Children still refers to the input's
        // dictionary. Copying that dictionary before Remove is what leaves the input unchanged.
        ProjectConfigurationNodeDto nodeOut = node with { };
        // Checking the direct children first stops the walk at the shallowest level that holds the
        // key. Deeper entries with the same key in sibling subtrees stay in place.
        if (nodeOut.Children.Any(child => child.Key.Equals(instanceId)))
        {
            var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>(nodeOut.Children);
            children.Remove(instanceId);

            ProjectConfigurationNodeDto newNode = node with { Children = children };
            return newNode;
        }

        var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in nodeOut.Children)
        {
            ProjectConfigurationNodeDto newChild = RemoveNode(child.Value, instanceId);
            // Keys are taken from the original dictionary here, unlike the insert and replace
            // methods, which key by ItemInfo.InstanceId.
            newChildren.Add(child.Key, newChild);
        }

        return nodeOut with { Children = newChildren };
    }


    /// <summary>
    /// Removes each id in turn, and each pass rebuilds the tree from the previous result. Ids not
    /// in the tree change nothing, and an empty list returns config itself. A removed node takes
    /// its descendants with it, so a later id inside that subtree is already gone.
    /// </summary>
    public static ProjectConfigurationDto RemoveNodes(
        ProjectConfigurationDto config,
        params ProjectItemInstanceId[] instanceIds)
    {
        foreach (var instanceId in instanceIds)
        {
            config = RemoveNode(config, instanceId);
        }

        return config;
    }

    /// <summary>
    /// Root counterpart of the node-level removal, with the same shallowest-level rule. A top-level
    /// match is removed from the root's own dictionary, and with no match anywhere the tree is
    /// rebuilt with the same structure.
    /// </summary>
    public static ProjectConfigurationDto RemoveNode(
        ProjectConfigurationDto config,
        ProjectItemInstanceId instanceId)
    {
        ProjectConfigurationDto configOut = config with { };
        if (configOut.Children.Any(child => child.Key.Equals(instanceId)))
        {
            var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>(configOut.Children);
            children.Remove(instanceId);

            ProjectConfigurationDto newProjectConfig = config with { Children = children };
            return newProjectConfig;
        }

        var newChildren = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        foreach (var child in configOut.Children)
        {
            ProjectConfigurationNodeDto newChild = RemoveNode(child.Value, instanceId);
            newChildren.Add(child.Key, newChild);
        }

        return configOut with { Children = newChildren };
    }
}
