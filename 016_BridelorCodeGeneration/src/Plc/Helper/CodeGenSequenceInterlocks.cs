using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// The interlocks of a sequence, one set per source zone.
/// </summary>
internal class CodeGenSequenceInterlocks
{
    internal Dictionary<ZoneId, CodeGenInterlockSet> InterlockSetsPerSourceByRow { get; init; } = [];
}

/// <summary>
/// The interlock values of one source zone.
/// </summary>
internal class CodeGenInterlockSet
{
    internal ZoneId SourceZoneId { get; init; }
    internal string Name { get; init; } = string.Empty;
    internal List<ZoneInterlockValueDto> Values { get; init; } = [];
}
