/*
 * Storage and transfer records for a named collection of parameters. Each ParameterDto describes
 * one parameter: its identity and names, PLC type and variable names, display text and unit, value
 * limits and formatting, and links to its parent sequence, hardware zone and plant.
 */
using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Common.BridelorProject.Types;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;

namespace GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;

public record ParameterCollectionDto : IStorageDto
{
    public ParameterCollectionId Id { get; init; }
    /// <summary>
    /// The explicit implementation exposes the typed id as IGuidBasedId for code that handles DTOs
    /// generically.
    /// </summary>
    IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public List<ParameterDto> Parameters { get; init; }
}

public class ParameterDto : IDto
{
    public ParameterId Id { get; init; }
    IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public string Description { get; init; }
    public string DefaultDisplayText { get; init; }
    public HmiPlcType PlcType { get; init; }
    /// <summary>
    /// Number, InitialValue, LoadedValue and Section are the only settable members; all others are
    /// fixed at initialization.
    /// </summary>
    public int Number { get; set; }
    public string HmiText { get; init; }
    public string VariableName { get; init; }
    public string VariableNameFullyQualified { get; init; }
    public string InitialValue { get; set; }
    public string LoadedValue { get; set; }
    public bool IsNotNumeric { get; init; }
    public string Unit { get; init; }
    public bool IsTypeNotBool { get; init; }
    public ParameterType Type { get; init; }
    public double? LimitMin { get; init; }
    public double? LimitMax { get; init; }

    /// <summary>
    ///     Restrict the number of displayed decimal places in the HMI.
    /// </summary>
    public int DecimalPlace { get; init; }

    public bool HideInHmi { get; init; }
    public SequenceId ParentSequence { get; init; }
    public HardwareZoneId ParentHwZone { get; init; }
    public PlantId ParentPlant { get; init; }
    public bool IsDriverParameterConnected { get; init; }
    public string IsDriverParameterConnectedImage { get; init; }
    public string Section { get; set; }
    /// <summary>
    /// Defaults to 80 when the object initializer does not set it.
    /// </summary>
    public int PlcStringLength { get; init; } = 80;
    public string IsDriverConnectedImageToolTip { get; init; }

    public  TestProcessValueInfo ProcessValueInfo { get; init; }

    /// <summary>
    ///     Amount of decimal digits of the value listing view header
    /// </summary>
    public int DecimalDigits { get; init; } = -1;
}
