/*
 * Plain data holder with a subset of a parameter's fields. ParameterTableEntryMapper.MapShort
 * fills it when parameters are offered for selection. It raises no change notices, so edits after
 * construction are not pushed to bindings.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Pages.Helper;

namespace GarreZa.Features.Parameters.Common.Model;

/// <summary>
/// Reduced view of a parameter, used when selecting parameters.
/// </summary>
internal class ParameterTableEntryShort
{
    [Browsable(false)]
    public ParameterId Id { get; set; }

    [Browsable(false)]
    public string? VariableName { get; init; }

    /// <summary>
    /// Computed straight from PlcOpenType, like the flags on ParameterTableEntry, without storing
    /// anything.
    /// </summary>
    [Browsable(false)]
    public bool IsTypeNotBool => PlcOpenType != PlcOpenSimpleDataTypes.BOOL;

    [Browsable(false)]
    public bool IsNotNumeric => !PlcOpenValueValidator.IsNumericType(PlcOpenType);

    /// <summary>
    /// Reuses the ParameterTableEntry resource keys, for example
    /// ParameterTableEntry_Name_DisplayName, so labels match the full table.
    /// </summary>
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Name)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Name)}_Description")]
    public string Name { get; set; }

    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(HmiText)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(HmiText)}_Description")]
    public string HmiText { get; set; }

    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Type)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Type)}_Description")]
    public ParameterType Type { get; set; }

    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(PlcOpenType)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(PlcOpenType)}_Description")]
    public PlcOpenSimpleDataTypes PlcOpenType { get; set; }

    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Unit)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Unit)}_Description")]
    public string? Unit { get; set; }
}
