/*
 * Immutable bundle that gathers a zone with the collection ids, zone list, function templates,
 * project variables and optional sequence info that its property views draw on. Values can only be
 * supplied through Create, and each property is set once in the constructor.
 */
using System.Collections.Generic;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace GarreZa.Features.SystemLayer.View.Property;

internal class ZonePropertyRelevantData
{
    public ParameterCollectionId ParameterCollectionId { get; }
    public GroupInfoCollectionId GroupInfoCollectionId { get; }
    public IReadOnlyList<ZoneInfo> ZoneInfos { get; }
    public IReadOnlyList<FunctionTemplateDto> FunctionLiteTemplates { get; }
    public IReadOnlyList<ProjectVariableDescription> ProjectVariables { get; }
    /// <summary>
    /// Maybe marks that a zone can come without sequence info.
    /// </summary>
    public Maybe<SequenceInfoDto> SequenceInfo { get; }
    public ZoneDto Zone { get; }

    private ZonePropertyRelevantData(ZoneDto zone, ParameterCollectionId parameterCollectionId, GroupInfoCollectionId groupInfoCollectionId, IReadOnlyList<ZoneInfo> zoneInfos, IReadOnlyList<FunctionTemplateDto> functionLite, IReadOnlyList<ProjectVariableDescription> projectVariables, Maybe<SequenceInfoDto> sequenceInfo)
    {
        Zone = zone;
        ParameterCollectionId = parameterCollectionId;
        GroupInfoCollectionId = groupInfoCollectionId;
        ZoneInfos = zoneInfos;
        FunctionLiteTemplates = functionLite;
        SequenceInfo = sequenceInfo;
        ProjectVariables = projectVariables;
    }

    /// <summary>
    /// Passes every argument straight through without checks; the list references are stored as
    /// given.
    /// </summary>
    public static ZonePropertyRelevantData Create(ZoneDto zone, ParameterCollectionId parameterCollectionId, GroupInfoCollectionId groupInfoCollectionId, IReadOnlyList<ZoneInfo> zoneInfos, IReadOnlyList<FunctionTemplateDto> functionLite, IReadOnlyList<ProjectVariableDescription> projectVariables, Maybe<SequenceInfoDto> sequenceInfo)
    {
        return new(zone, parameterCollectionId, groupInfoCollectionId, zoneInfos, functionLite, projectVariables, sequenceInfo);
    }
}
