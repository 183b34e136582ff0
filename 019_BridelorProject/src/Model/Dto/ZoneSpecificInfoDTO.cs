/*
 * Holds one zone's input, output, mapping, ghost-mode and decision settings as an immutable record
 * that implements the shared storage DTO interface. One constructor builds a zone's settings from
 * fixed literals and the DefaultValues members. The other copies every setting from an existing
 * instance but attaches a new zone id and zone type. Once built, values change only through init
 * accessors, so altered versions come from the copying constructor, object initializers or
 * with-expressions. The storage identity is the zone id itself.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// As a sealed record, equality compares every property value. FunctionsLite takes part by list
/// reference, because List&lt;T&gt; does not override Equals, so two instances built separately
/// with the same settings but different list objects are unequal.
/// </summary>
public sealed record ZoneSpecificInfoDto : Calsavex.Shared.Dto.IStorageDto
{
    /// <summary>
    /// Sets a baseline configuration: both signal modes start digital, strings start empty, flags
    /// start false, and delays and analog values start at zero. The parameter, parameter-list and
    /// zone references take their DefaultValues members.
    /// </summary>
    public ZoneSpecificInfoDto(ZoneId relatedZone, ZoneType zoneType)
    {
        ZoneType = zoneType;
        ZoneId = relatedZone;
        VirtualInputDelay = 0;
        VirtualInput = "";
        VirtualInputInverted = false;
        InputMode = ZoneSignalMode.Digital;
        InputAnalogFunction = AnalogFunction.None;
        InputAnalogSetpoint = 0.0;
        InputExpression = "";
        InputAnalogSetpointParameter = DefaultValues.InputAnalogSetpointParameter;
        InputParameter = DefaultValues.InputParameter;
        WindowParameterUpperLimit = DefaultValues.WindowParameterUpperLimit;
        WindowParameterLowerLimit = DefaultValues.WindowParameterLowerLimit;
        InputParameterList = DefaultValues.InputParameterList;
        OutputDistribution = DefaultValues.OutputDistribution;
        OutputDistributionStored = false;
        DeclarationAsHardwareInput = false;
        InputDescription = "";
        VirtualOutput = "";
        OutputGroup = "";
        OutputMode = ZoneSignalMode.Digital;
        OutputAnalogValue = 0.0;
        OutputAnalogSetpointParameter = DefaultValues.OutputAnalogSetpointParameter;
        OutputParameter = DefaultValues.OutputParameter;
        DeclarationAsHardwareOutput = false;
        OutputDescription = "";
        OutputParameterList = DefaultValues.OutputParameterList;
        ZoneMapped = DefaultValues.ZoneMapped;
        ZoneExtends = DefaultValues.ZoneExtends;
        GhostMode = false;
        GhostModeDelay = 0;
        DecisionCriteria = DefaultValues.DecisionCriteria;
        DecisionPathZone = DefaultValues.DecisionPathZone;
        DecisionPathParameter = DefaultValues.DecisionPathParameter;
        DecisionVariableId = Guid.Empty;
        DecisionPathZoneInverted = false;
        // Each instance built here gets its own new empty list, so records from this constructor
        // never share a function list.
        FunctionsLite = new List<FunctionInstanceDto>();
    }

    /// <summary>
    /// Copies every setting from from except the zone id and zone type, which come from the first
    /// two arguments. For example, copying zone A's settings with zone B's id gives a record whose
    /// Id is B but whose inputs, outputs and decision settings match A. A null from throws a
    /// NullReferenceException at the first property read.
    /// </summary>
    public ZoneSpecificInfoDto(ZoneId relatedZone, ZoneType zoneType, ZoneSpecificInfoDto from)
    {
        ZoneType = zoneType;
        ZoneId = relatedZone;
        VirtualInputDelay = from.VirtualInputDelay;
        VirtualInput = from.VirtualInput;
        VirtualInputInverted = from.VirtualInputInverted;
        InputMode = from.InputMode;
        InputAnalogFunction = from.InputAnalogFunction;
        InputAnalogSetpoint = from.InputAnalogSetpoint;
        InputExpression = from.InputExpression;
        InputAnalogSetpointParameter = from.InputAnalogSetpointParameter;
        InputParameter = from.InputParameter;
        WindowParameterUpperLimit = from.WindowParameterUpperLimit;
        WindowParameterLowerLimit = from.WindowParameterLowerLimit;
        InputParameterList = from.InputParameterList;
        OutputDistribution = from.OutputDistribution;
        OutputDistributionStored = from.OutputDistributionStored;
        DeclarationAsHardwareInput = from.DeclarationAsHardwareInput;
        InputDescription = from.InputDescription;
        VirtualOutput = from.VirtualOutput;
        OutputGroup = from.OutputGroup;
        OutputMode = from.OutputMode;
        OutputAnalogValue = from.OutputAnalogValue;
        OutputAnalogSetpointParameter = from.OutputAnalogSetpointParameter;
        OutputParameter = from.OutputParameter;
        DeclarationAsHardwareOutput = from.DeclarationAsHardwareOutput;
        OutputDescription = from.OutputDescription;
        OutputParameterList = from.OutputParameterList;
        ZoneMapped = from.ZoneMapped;
        ZoneExtends = from.ZoneExtends;
        GhostMode = from.GhostMode;
        GhostModeDelay = from.GhostModeDelay;
        DecisionCriteria = from.DecisionCriteria;
        DecisionPathZone = from.DecisionPathZone;
        DecisionPathParameter = from.DecisionPathParameter;
        DecisionVariableSource = from.DecisionVariableSource;
        DecisionVariableId = from.DecisionVariableId;
        DecisionPathZoneInverted = from.DecisionPathZoneInverted;
        // Only the reference is assigned, so the new record and from share one function list
        // object.
        FunctionsLite = from.FunctionsLite;
    }

    /// <summary>
    /// Id returns the zone id, so the identity the storage interface sees changes whenever ZoneId
    /// is set to a different zone, as the copying constructor does.
    /// </summary>
    public Calsavex.Shared.Id.IGuidBasedId Id => ZoneId;
    /// <summary>
    /// Name is always the empty string for this record.
    /// </summary>
    public string Name => "";
    public ZoneId ZoneId { get; init; }
    public ZoneType ZoneType { get; init; }
    public int VirtualInputDelay { get; init; }
    public string VirtualInput { get; init; }
    public bool VirtualInputInverted { get; init; }
    public ZoneSignalMode InputMode { get; init; }
    public AnalogFunction InputAnalogFunction { get; init; }
    public double InputAnalogSetpoint { get; init; }
    public string InputExpression { get; init; }
    public ParameterId InputAnalogSetpointParameter { get; init; }
    public ParameterId InputParameter { get; init; }
    public ParameterId WindowParameterUpperLimit { get; init; }
    public ParameterId WindowParameterLowerLimit { get; init; }
    public ParameterListId InputParameterList { get; init; }
    public ParameterId OutputDistribution { get; init; }
    public bool OutputDistributionStored { get; init; }
    public bool DeclarationAsHardwareInput { get; init; }
    public string InputDescription { get; init; }
    public string VirtualOutput { get; init; }
    public string OutputGroup { get; init; }
    public ZoneSignalMode OutputMode { get; init; }
    public double OutputAnalogValue { get; init; }
    public ParameterId OutputAnalogSetpointParameter { get; init; }
    public ParameterId OutputParameter { get; init; }
    public bool DeclarationAsHardwareOutput { get; init; }
    public string OutputDescription { get; init; }
    public ParameterListId OutputParameterList { get; init; }
    public ZoneId ZoneMapped { get; init; }
    public ZoneId ZoneExtends { get; init; }
    public bool GhostMode { get; init; }
    public int GhostModeDelay { get; init; }
    public IReadOnlyList<FunctionInstanceDto> FunctionsLite { get; init; }
    public DecisionCriteria DecisionCriteria { get; init; }
    public ParameterId DecisionPathParameter { get; init; }
    public ZoneId DecisionPathZone { get; init; }
    public bool DecisionPathZoneInverted { get; init; }
    public VariableSource DecisionVariableSource { get; init; }
    public Guid DecisionVariableId { get; init; }
}
