/*
 * Converts between ParameterDto and the table models. The list overloads loop over their input and
 * call the single-item Map for each element, keeping input order, and an empty input yields an
 * empty list. MapShort builds the reduced entries used for parameter selection. The two
 * single-item Map methods copy fields in opposite directions.
 */
using Bridelor.Project.Model.Dto;

namespace GarreZa.Features.Parameters.Common.Model;

/// <summary>
/// Maps between <see cref="ParameterDto"/> and the table entries.
/// </summary>
internal static class ParameterTableEntryMapper
{
    internal static List<ParameterTableEntry> Map(IEnumerable<ParameterDto> allParameter)
    {
        var entries = new List<ParameterTableEntry>();
        foreach (ParameterDto parameter in allParameter)
        {
            ParameterTableEntry entry = Map(parameter);
            entries.Add(entry);
        }
        return entries;
    }

    /// <summary>
    /// Only six fields are copied. VariableName is not set, so every short entry leaves it null.
    /// </summary>
    internal static List<ParameterTableEntryShort> MapShort(IEnumerable<ParameterDto> allParameter)
    {
        var entries = new List<ParameterTableEntryShort>();
        foreach (ParameterDto parameter in allParameter)
        {
            var entry = new ParameterTableEntryShort
            {
                Id = parameter.Id,
                Name = parameter.Name,
                HmiText = parameter.HmiText,
                Type = parameter.Type,
                PlcOpenType = parameter.PlcOpenType,
                Unit = parameter.Unit
            };
            entries.Add(entry);
        }
        return entries;
    }

    /// <summary>
    /// Takes an IList of ParameterTableEntry, so overload resolution picks it over the ParameterDto
    /// overload by element type.
    /// </summary>
    internal static List<ParameterDto> Map(IList<ParameterTableEntry> parameters)
    {
        var dtos = new List<ParameterDto>();
        foreach (ParameterTableEntry parameter in parameters)
        {
            ParameterDto dto = Map(parameter);
            dtos.Add(dto);
        }
        return dtos;
    }

    /// <summary>
    /// IsNotNumeric and IsTypeNotBool are snapshots, computed from PlcOpenType at the time of the
    /// call. DotNetDataType, DotNetDataTypeString and HasError have no counterpart here and are
    /// dropped.
    /// </summary>
    internal static ParameterDto Map(ParameterTableEntry from)
    {
        return new ParameterDto(from.Name)
        {
            Id = from.Id,
            ButtonMode = from.ButtonMode,
            DecimalDigits = from.DecimalDigits,
            DecimalPlace = from.DecimalPlace,
            Disable = from.Disable,
            HideInHmi = from.HideInHmi,
            HmiText = from.HmiText,
            InitialValue = from.InitialValue,
            IsNotNumeric = from.IsNotNumeric,
            IsTypeNotBool = from.IsTypeNotBool,
            LimitMax = from.LimitMax,
            LimitMin = from.LimitMin,
            LoadedValue = from.LoadedValue,
            PlcOpenType = from.PlcOpenType,
            SpecialType = from.SpecialType,
            Section = from.Section,
            Type = from.Type,
            Unit = from.Unit,
            VariableName = from.VariableName,
            VariableNameFullyQualified = from.VariableNameFullyQualified,
            Description = from.Description,
            IsDriverParameterConnected = from.IsDriverParameterConnected,
            Number = from.Number,
            PlcStringLength = from.PlcStringLength,
            Group = from.Group
        };
    }

    /// <summary>
    /// The computed flags are not assigned because the entry derives them from PlcOpenType.
    /// VariableName is required, so the code no longer compiles if it is removed from this
    /// initializer. Each assignment runs the entry's setter, but a new entry has no PropertyChanged
    /// subscribers yet.
    /// </summary>
    internal static ParameterTableEntry Map(ParameterDto from)
    {
        return new ParameterTableEntry
        {
            Id = from.Id,
            Name = from.Name,
            ButtonMode = from.ButtonMode,
            DecimalDigits = from.DecimalDigits,
            DecimalPlace = from.DecimalPlace,
            Disable = from.Disable,
            HideInHmi = from.HideInHmi,
            HmiText = from.HmiText,
            InitialValue = from.InitialValue,
            LimitMax = from.LimitMax,
            LimitMin = from.LimitMin,
            LoadedValue = from.LoadedValue,
            PlcOpenType = from.PlcOpenType,
            SpecialType = from.SpecialType,
            Section = from.Section,
            Type = from.Type,
            Unit = from.Unit,
            VariableName = from.VariableName,
            VariableNameFullyQualified = from.VariableNameFullyQualified,
            Description = from.Description,
            IsDriverParameterConnected = from.IsDriverParameterConnected,
            Number = from.Number,
            PlcStringLength = from.PlcStringLength,
            Group = from.Group
        };
    }
}
