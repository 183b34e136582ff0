using Bridelor.Core;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Types;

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
            Type = (BridelorCreatorParameterType)parameter.Type,
            TwinCatDataType = Map(parameter.PlcOpenType),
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
            ButtonMode = parameter.ButtonMode switch
            {
                ButtonMode.None => VarButtonMode.Ignore,
                ButtonMode.Toggle => VarButtonMode.Toggle,
                _ => VarButtonMode.On
            }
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
            Type = (ParameterType)parameter.Type,
            PlcOpenType = Map(parameter.TwinCatDataType),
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
            ButtonMode = Map(parameter.ButtonMode),
            IsDriverParameterConnected = parameter.IsDriverParameterConnected
        };
    }

    internal static ButtonMode Map(VarButtonMode mode) => mode switch
    {
        VarButtonMode.Ignore => ButtonMode.None,
        VarButtonMode.Toggle => ButtonMode.Toggle,
        _ => ButtonMode.PushButton
    };

    /// <summary>
    /// The legacy TwinCAT type names are the PLCopen names; their numbers differ.
    /// </summary>
    internal static PlcOpenSimpleDataTypes Map(ParameterTwinCatType type) =>
        Enum.TryParse(type.ToString(), true, out PlcOpenSimpleDataTypes result) ? result : PlcOpenSimpleDataTypes.UNKNOWN;

    private static ParameterTwinCatType Map(PlcOpenSimpleDataTypes type) =>
        Enum.TryParse(type.ToString(), true, out ParameterTwinCatType result) ? result : ParameterTwinCatType.NONE;
}
