/*
 * Stores the output of LibraryCompare.Compare: a list of deleted template ids, and, for each
 * template that survives, the set of its deleted connection point ids. Both collections are
 * returned directly, so callers can read and change them.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver;

internal class LibraryCompareResult
{
    private readonly List<FunctionTemplateId> _deletedTemplates;
    private readonly Dictionary<FunctionTemplateId, HashSet<FunctionConnectionPointId>> _deletedConnections;

    public List<FunctionTemplateId> DeletedTemplates => _deletedTemplates;
    public Dictionary<FunctionTemplateId, HashSet<FunctionConnectionPointId>> DeletedConnections => _deletedConnections;

    public LibraryCompareResult()
    {
        _deletedTemplates = new List<FunctionTemplateId>();
        _deletedConnections = new Dictionary<FunctionTemplateId, HashSet<FunctionConnectionPointId>>();
    }

    internal void Add(FunctionTemplateId id)
    {
        _deletedTemplates.Add(id);
    }

    internal void Add(FunctionTemplateId id, HashSet<FunctionConnectionPointId> functionConnectionPointIds)
    {
        // Empty sets are dropped and the first set for an id wins, so any entry here holds at
        // least one deletion.
        if (functionConnectionPointIds.Count > 0 && !_deletedConnections.ContainsKey(id))
        {
            _deletedConnections.Add(id, functionConnectionPointIds);
        }
    }
}
