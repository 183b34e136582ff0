/*
 * Immutable record describing one parameter, from naming and HMI text to PLC variable, data type,
 * limits and display options. The constructor sets a fresh id and fills every string with an empty
 * string, except Description, which copies the name. All other properties are init-only, so
 * callers set them through an object initializer or a with-expression. The explicit IDto.Id
 * exposes the typed id to code that works through the interface.
 */
namespace Bridelor.Project.Model.Dto;

using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Ids;
using Bridelor.Project.Model.Types;

public sealed record ParameterDto : IDto
{
    public ParameterDto(string name)
    {
        // A new random GUID on every construction means two records built from the same name still
        // differ, because record equality compares Id along with every other property.
        this.Id = new(Guid.NewGuid());
        this.Name = name;
        // Description starts as the name instead of empty, so it has readable text even when no
        // description is supplied.
        this.Description = name;
        this.DefaultDisplayText = string.Empty;
        this.HmiText = string.Empty;

        this.VariableName = string.Empty;
        this.VariableNameFullyQualified = string.Empty;

        this.InitialValue = string.Empty;
        this.LoadedValue = string.Empty;

        this.Unit = string.Empty;
        this.Section = string.Empty;

        // Group is set from Guid.Empty rather than a new GUID, so every parameter starts with the
        // same group id until one is assigned.
        this.Group = new(Guid.Empty);
    }

    public ParameterId     Id                         { get; init; }
    /// <summary>
    /// Explicit implementation: the public Id keeps its ParameterId type, while IDto consumers
    /// receive it as IGuidBasedId.
    /// </summary>
    IGuidBasedId IDto.     Id                         => this.Id;
    public string          Name                       { get; init; }
    public string          Description                { get; init; }
    public string          DefaultDisplayText         { get; init; }
    public int             Number                     { get; init; }
    public string          HmiText                    { get; init; }
    public string          VariableName               { get; init; }
    public string          VariableNameFullyQualified { get; init; }
    public ParameterType   Type                       { get; init; }
    public SpecialParameterType SpecialType           { get; init; }
    public PlcOpenSimpleDataTypes PlcOpenType         { get; init; }
    /// <summary>
    /// The constructor does not set this, so 80 applies unless an initializer or with-expression
    /// overrides it.
    /// </summary>
    public int             PlcStringLength            { get; init; } = 80;
    public string          InitialValue               { get; init; }
    public string          LoadedValue                { get; init; }
    public bool            IsNotNumeric               { get; init; } = false;
    public string          Unit                       { get; init; }
    public bool            IsTypeNotBool              { get; init; } = false;
    public double?         LimitMin                   { get; init; }
    public double?         LimitMax                   { get; init; }
    public int             DecimalDigits              { get; init; } = -1;
    public int             DecimalPlace               { get; init; } = 0;
    public string          Section                    { get; init; }
    public bool            Disable                    { get; init; } = false;
    public bool            HideInHmi                  { get; init; } = false;
    public ButtonMode ButtonMode { get; init; } = ButtonMode.PushButton;
    public bool            IsDriverParameterConnected { get; init; } = false;
    public GroupInfoId Group { get; init; }
}
