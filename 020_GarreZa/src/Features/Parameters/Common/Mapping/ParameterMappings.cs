using Bridelor.Core;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Parameters.Common.Mapping;

/// <summary>
/// Mappings for parameters.
/// </summary>
/// <remarks>
/// Map from algorithm to dto... as Mapper.
/// </remarks>
internal static class ParameterMappings
{
    /// <summary>
    /// Maps a <see cref="ParameterDto"/> object to a <see cref="BridelorCreatorParameter"/>.
    /// </summary>
    /// <param name="parameter">The parameter dto object to be mapped.</param>
    /// <returns>The creator algorithm.</returns>
    public static BridelorCreatorParameter MapToCreator(ParameterDto parameter)
    {
        // Id is unwrapped to its Guid, PlcOpenType goes to TwinCatDataType, and Disable goes to
        // DisableInputInAutomatic. VariableName, VariableNameFullyQualified, Description, Group
        // and IsDriverParameterConnected are not passed to the creator.
        return new BridelorCreatorParameter
        {
            ID = parameter.Id.Guid,
            Name = parameter.Name,
            Number = parameter.Number,
            HmiText = parameter.HmiText,
            Type = parameter.Type,
            TwinCatDataType = parameter.PlcOpenType,
            PlcStringLength = parameter.PlcStringLength,
            InitialValue = parameter.InitialValue,
            LoadedValue = parameter.LoadedValue,
            Unit = parameter.Unit,
            LimitMin = parameter.LimitMin,
            LimitMax = parameter.LimitMax,
            DecimalDigits = parameter.DecimalDigits,
            DecimalPlace = parameter.DecimalPlace,
            Section = parameter.Section,
            DisableInputInAutomatic = parameter.Disable,
            HideInHmi = parameter.HideInHmi,
            ButtonMode = parameter.ButtonMode
        };
    }

    /// <summary>
    /// Maps a <see cref="BridelorCreatorParameter"/> object to a <see cref="ParameterDto"/>.
    /// </summary>
    /// <param name="parameter">The creator algorithm object to be mapped.</param>
    /// <returns>The parameter dto.</returns>
    public static ParameterDto MapToDto(BridelorCreatorParameter parameter)
    {
        // The Guid is wrapped in a new ParameterId, and IsNotNumeric and IsTypeNotBool are taken
        // from the creator object rather than recomputed. Description and Group are not set here,
        // so a round trip through BridelorCreatorParameter does not keep them.
        return new ParameterDto(parameter.Name)
        {
            Id = new ParameterId(parameter.ID),
            Number = parameter.Number,
            HmiText = parameter.HmiText,
            VariableName = parameter.VariableName,
            VariableNameFullyQualified = parameter.VariableNameFullyQualified,
            Type = parameter.Type,
            PlcOpenType = parameter.TwinCatDataType,
            PlcStringLength = parameter.PlcStringLength,
            InitialValue = parameter.InitialValue,
            LoadedValue = parameter.LoadedValue,
            IsNotNumeric = parameter.IsNotNumeric,
            Unit = parameter.Unit,
            IsTypeNotBool = parameter.IsTypeNotBool,
            LimitMin = parameter.LimitMin,
            LimitMax = parameter.LimitMax,
            DecimalDigits = parameter.DecimalDigits,
            DecimalPlace = parameter.DecimalPlace,
            Section = parameter.Section,
            Disable = parameter.DisableInputInAutomatic,
            HideInHmi = parameter.HideInHmi,
            ButtonMode = parameter.ButtonMode,
            IsDriverParameterConnected = parameter.IsDriverParameterConnected
        };
    }
}
