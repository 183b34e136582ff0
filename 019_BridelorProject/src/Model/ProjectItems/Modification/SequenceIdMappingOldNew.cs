/*
 * Translates old identifiers to new ones for zones, steps, parameter lists, logic diagram steps
 * and groups, each through its own init-only dictionary set when the object is created. Each GetId
 * overload looks up the dictionary for its type, and most return the input unchanged when no
 * mapping exists.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.ProjectItems.Modification;

internal class SequenceIdMappingOldNew : ItemMapper
{
    internal Dictionary<ParameterListId, ParameterListId> OldNewParameterLists
    {
        get;
        init;
    }

    internal Dictionary<LogicDiagramStepId, LogicDiagramStepId> OldNewDiagramSteps
    {
        get;
        init;
    }

    internal Dictionary<StepId, StepId> OldNewSteps
    {
        get;
        init;
    }

    internal Dictionary<ZoneId, ZoneId> OldNewZones
    {
        get;
        init;
    }

    internal Dictionary<GroupInfoId, GroupInfoId> OldNewGroups
    {
        get;
        init;
    }

    /// <summary>
    /// Unmapped zones pass through unchanged, so callers can map every id without checking
    /// membership first.
    /// </summary>
    internal ZoneId GetId(ZoneId id)
    {
        if (OldNewZones.ContainsKey(id))
        {
            return OldNewZones[id];
        }

        return id;
    }

    internal StepId GetId(StepId id)
    {
        if (OldNewSteps.ContainsKey(id))
        {
            return OldNewSteps[id];
        }

        return id;
    }

    internal ParameterListId GetId(ParameterListId id)
    {
        if (OldNewParameterLists.ContainsKey(id))
        {
            return OldNewParameterLists[id];
        }

        return id;
    }

    internal LogicDiagramStepId? GetId(LogicDiagramStepId? id)
    {
        if (id == null)
        {
            return null;
        }

        if (OldNewDiagramSteps.ContainsKey(id.Value))
        {
            return OldNewDiagramSteps[id.Value];
        }

        // A non-null id missing from the map yields default(LogicDiagramStepId) rather than the
        // input id, while a null id stays null.
        return default(LogicDiagramStepId);
    }

    internal GroupInfoId GetId(GroupInfoId id)
    {
        if (OldNewGroups.ContainsKey(id))
        {
            return OldNewGroups[id];
        }

        return id;
    }
}
