/*
 * Reads a function template and maps its connection points into four fixed slots, exposed with the
 * name and the code for binding. The first two input parameters fill the input slots, and the
 * first output parameter and the first external IO point fill the other two. Saving rebuilds the
 * connection points from the used slots only, so further points are dropped. Undo and redo go
 * through GetData and SetData, which copy the slot records.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;

namespace GarreZa.Features.FunctionLite.ViewModel;

/// <summary>
/// One argument slot of a function lite: two parameter inputs, one parameter output and one
/// external IO. An unused slot is not stored.
/// </summary>
internal record FunctionLiteEditorArgument
{
    /// <summary>
    /// Slots are mutable so that bindings can write to them. Only a slot with IsUsed set becomes a
    /// connection point.
    /// </summary>
    public bool IsUsed { get; set; }

    public string Name { get; set; } = string.Empty;

    public FunctionConnectionDataTypes DataType { get; set; } = FunctionConnectionDataTypes.BOOL;
}

/// <summary>
/// A snapshot of everything the function lite editor edits, for undo and redo.
/// </summary>
internal record FunctionLiteEditorViewData(string Name, FunctionLiteEditorArgument ArgumentIn1, FunctionLiteEditorArgument ArgumentIn2,
    FunctionLiteEditorArgument ArgumentOut1, FunctionLiteEditorArgument ExternalIO, string CodeBody);

/// <summary>
/// Edits a function template of the lite kind: its name, its argument slots and its code, which is
/// checked against the interface built from the slots.
/// </summary>
internal class FunctionLiteEditorViewModel : ViewModelInitDataBase<(FunctionTemplateCollectionId CollectionId, FunctionTemplateId Id)>
{
    private readonly IFunctionTemplateService _functionTemplateService;
    /// <summary>
    /// Starts with an empty name, empty code and four unused slots, so bindings see valid values
    /// before InitializeAsync runs.
    /// </summary>
    private FunctionLiteEditorViewData _data = new(string.Empty, new(), new(), new(), new(), string.Empty);
    private string _errorMessage = string.Empty;

    public FunctionLiteEditorViewModel(IFunctionTemplateService functionTemplateService)
    {
        _functionTemplateService = functionTemplateService;
    }

    public IEnumerable<FunctionConnectionDataTypes> DataTypes { get; } = Enum.GetValues<FunctionConnectionDataTypes>();

    public string Name
    {
        get => _data.Name;
        // Replaces the record with a copy holding the new name, keeping all other fields.
        set => _data = _data with { Name = value };
    }

    public FunctionLiteEditorArgument ArgumentIn1 => _data.ArgumentIn1;

    public FunctionLiteEditorArgument ArgumentIn2 => _data.ArgumentIn2;

    public FunctionLiteEditorArgument ArgumentOut1 => _data.ArgumentOut1;

    public FunctionLiteEditorArgument ExternalIO => _data.ExternalIO;

    public string CurrentCodeBody => _data.CodeBody;

    public string ErrorMessage
    {
        get => _errorMessage;
        private set
        {
            _errorMessage = value;
            OnPropertyChanged(nameof(ErrorMessage));
        }
    }

    public override async Task InitializeAsync()
    {
        var template = await _functionTemplateService.Get(InitData.CollectionId, InitData.Id);
        // Filtered once so that inputs can be picked by position. With only one input,
        // ElementAtOrDefault(1) returns null and the second slot maps to unused.
        var inputs = template.ConnectionPoints.Where(x => IsParameter(x, ParameterType.Input)).ToList();
        SetData(new FunctionLiteEditorViewData(
            template.Name,
            Map(inputs.ElementAtOrDefault(0)),
            Map(inputs.ElementAtOrDefault(1)),
            Map(template.ConnectionPoints.FirstOrDefault(x => IsParameter(x, ParameterType.Output))),
            Map(template.ConnectionPoints.FirstOrDefault(x => x.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))),
            template.SourceCode));
    }

    /// <summary>
    /// Each slot is copied with an empty 'with', because slots are mutable records and a snapshot
    /// must not change along with later edits.
    /// </summary>
    internal FunctionLiteEditorViewData GetData() =>
        _data with { ArgumentIn1 = _data.ArgumentIn1 with { }, ArgumentIn2 = _data.ArgumentIn2 with { }, ArgumentOut1 = _data.ArgumentOut1 with { }, ExternalIO = _data.ExternalIO with { } };

    internal void SetData(FunctionLiteEditorViewData data)
    {
        _data = data with { ArgumentIn1 = data.ArgumentIn1 with { }, ArgumentIn2 = data.ArgumentIn2 with { }, ArgumentOut1 = data.ArgumentOut1 with { }, ExternalIO = data.ExternalIO with { } };
        // An empty property name tells bindings that every property changed.
        OnPropertyChanged(string.Empty);
    }

    internal string GetFunctionDefinition() => DriverParseHelper.GetFunctionBlockInterfaceFromConnections(Name, GetConnectionPoints());

    internal void CompileCode(string code)
    {
        _data = _data with { CodeBody = code };
        var checker = new FunctionSyntaxEditorViewModel();
        checker.Parse(GetFunctionDefinition(), code);
        // A null error message from the parser is shown as empty text.
        ErrorMessage = checker.ErrorMessage ?? string.Empty;
    }

    internal async Task Save()
    {
        // Copies the stored template with 'with', so fields other than name, code and connection
        // points keep their stored values.
        var template = await _functionTemplateService.Get(InitData.CollectionId, InitData.Id);
        await _functionTemplateService.Update(InitData.CollectionId, template with
        {
            Name = Name,
            SourceCode = CurrentCodeBody,
            ConnectionPoints = GetConnectionPoints()
        });
    }

    private List<FunctionConnectionPointDefinitionDto> GetConnectionPoints()
    {
        // The order is fixed: input 1, input 2, output, then external IO. For example, with only
        // input 2 and the output used, the list holds two points, with input 2 first.
        var points = new List<FunctionConnectionPointDefinitionDto>();
        AddParameter(points, ArgumentIn1, ParameterType.Input);
        AddParameter(points, ArgumentIn2, ParameterType.Input);
        AddParameter(points, ArgumentOut1, ParameterType.Output);
        if (ExternalIO.IsUsed)
        {
            points.Add(new FunctionConnectionPointDefinitionDto(ExternalIO.Name) { Type = WellKnownFunctionConnectionPointTypeId.ExternalIo, DataType = ExternalIO.DataType });
        }

        return points;
    }

    private static void AddParameter(List<FunctionConnectionPointDefinitionDto> points, FunctionLiteEditorArgument argument, ParameterType parameterType)
    {
        if (!argument.IsUsed) return;
        var point = new FunctionConnectionPointDefinitionDto(argument.Name) { Type = WellKnownFunctionConnectionPointTypeId.Parameter, DataType = argument.DataType };
        // The direction is stored as a property on the point. IsParameter reads the same key to
        // sort points back into slots on load.
        point.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterType, parameterType);
        points.Add(point);
    }

    private static bool IsParameter(FunctionConnectionPointDefinitionDto point, ParameterType parameterType) =>
        point.Type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter)
        && point.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType) == parameterType;

    /// <summary>
    /// A missing point gives an unused slot with an empty name and the BOOL type.
    /// </summary>
    private static FunctionLiteEditorArgument Map(FunctionConnectionPointDefinitionDto? point) =>
        point is null ? new() : new() { IsUsed = true, Name = point.Name, DataType = point.DataType };
}
