/*
 * Maps stored DTOs to editor rows and back. Loading goes through Map(dtos, parameters), which
 * resolves each of the three parameter references into a ParameterSelection. Saving goes through
 * Map(entries), which keeps only the parameter ids and turns null text fields into empty strings.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.ParameterLists.Model;

namespace GarreZa.Features.CMZ.Model;

/// <summary>
/// Converts between the stored entries and the rows the editor binds to. A connected parameter
/// shows its name when it is found in the given parameters.
/// </summary>
internal static class CmzTableEntryMapper
{
    /// <summary>
    /// Passes an empty dictionary, so every lookup misses and each selection carries only its id.
    /// </summary>
    internal static IEnumerable<CmzTableEntry> Map(IEnumerable<CmzDto> dtos) => Map(dtos, []);

    /// <summary>
    /// ToList builds the rows at once, and display texts are copied as they are found, so later
    /// changes to the dictionary do not reach the returned rows.
    /// </summary>
    internal static IEnumerable<CmzTableEntry> Map(IEnumerable<CmzDto> dtos, Dictionary<ParameterId, ParameterDto> parameters) =>
        dtos.Select(dto => Map(dto, parameters)).ToList();

    internal static CmzTableEntry Map(CmzDto dto, Dictionary<ParameterId, ParameterDto> parameters) => new()
    {
        Id = dto.Id,
        CmzType = dto.CmzType,
        Name = dto.Name,
        Description = dto.Description,
        VariableName = dto.VariableName,
        PlcOpenType = dto.PlcOpenType,
        SpecialCmzType = dto.SpecialCmzType,
        Title = dto.Title,
        HmiText = dto.DisplayText,
        Inverted = dto.Inverted,
        DeclarationAsHardwareInput = dto.DeclareAsInput,
        Parameter = MapSelection(dto.ConnectedParameter, parameters),
        ParameterMode = dto.ParameterMode,
        ParameterWindowMin = MapSelection(dto.ParameterWindowLower, parameters),
        ParameterWindowMax = MapSelection(dto.ParameterWindowUpper, parameters),
        ErrorDelay = dto.ErrorDelay,
        AutoReset = dto.AutoReset,
        Group = dto.Group
    };

    internal static List<CmzDto> Map(IEnumerable<CmzTableEntry> entries) => entries.Select(Map).ToList();

    /// <summary>
    /// A missing selection maps to the default id, so a row whose Parameter is null is stored the
    /// same way as one whose selection holds the default id.
    /// </summary>
    internal static CmzDto Map(CmzTableEntry entry) => new(entry.Name)
    {
        Id = entry.Id,
        Name = entry.Name,
        Description = entry.Description ?? string.Empty,
        CmzType = entry.CmzType,
        SpecialCmzType = entry.SpecialCmzType,
        VariableName = entry.VariableName ?? string.Empty,
        PlcOpenType = entry.PlcOpenType,
        Title = entry.Title ?? string.Empty,
        DisplayText = entry.HmiText ?? string.Empty,
        Inverted = entry.Inverted,
        DeclareAsInput = entry.DeclarationAsHardwareInput,
        AutoReset = entry.AutoReset,
        ErrorDelay = entry.ErrorDelay,
        ParameterMode = entry.ParameterMode,
        ConnectedParameter = entry.Parameter?.ParameterId ?? default,
        ParameterWindowLower = entry.ParameterWindowMin?.ParameterId ?? default,
        ParameterWindowUpper = entry.ParameterWindowMax?.ParameterId ?? default,
        Group = entry.Group
    };

    /// <summary>
    /// Always returns a selection, even for the default or an unknown id. DisplayText is set only
    /// when the id is a key of parameters; for example, an id absent from the dictionary gives a
    /// selection with only ParameterId set.
    /// </summary>
    private static ParameterSelection MapSelection(ParameterId id, Dictionary<ParameterId, ParameterDto> parameters)
    {
        var selection = new ParameterSelection { ParameterId = id };
        if (parameters.TryGetValue(id, out var parameter))
        {
            selection.DisplayText = parameter.Name;
        }

        return selection;
    }
}
