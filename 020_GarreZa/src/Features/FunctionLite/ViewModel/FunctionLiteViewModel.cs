using Bridelor.Project.Model.Types;
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Features.FunctionLite.Model;

namespace GarreZa.Features.FunctionLite.ViewModel;

/// <summary>
/// Edits a function lite entry handed in by the caller; the header text is built from its name,
/// return type and arguments.
/// </summary>
internal class FunctionLiteViewModel : ViewModelInitDataBase<FunctionLiteEntry>
{
    internal const string FunctionEnd = "END_FUNCTION";
    private string _errorMessage = string.Empty;

    public FunctionLiteEntry FunctionLiteEntry => InitData;

    public IEnumerable<FunctionLiteType> Types { get; } = Enum.GetValues<FunctionLiteType>();

    public IEnumerable<FunctionConnectionDataTypes> DataTypes { get; } = Enum.GetValues<FunctionConnectionDataTypes>();

    public string ErrorMessage
    {
        get => _errorMessage;
        private set
        {
            _errorMessage = value;
            OnPropertyChanged(nameof(ErrorMessage));
        }
    }

    internal void Add() => FunctionLiteEntry.Arguments.Add(new FunctionLiteArgument { Name = $"In{FunctionLiteEntry.Arguments.Count + 1}" });

    internal void Delete(FunctionLiteArgument argument) => FunctionLiteEntry.Arguments.Remove(argument);

    /// <summary>
    /// A comparison returns BOOL and keeps at least its first argument.
    /// </summary>
    internal void SelectionChanged(FunctionLiteType type)
    {
        FunctionLiteEntry.Type = type;
        if (type != FunctionLiteType.Comparison) return;

        FunctionLiteEntry.ReturnType = FunctionConnectionDataTypes.BOOL;
        if (FunctionLiteEntry.Arguments.Count == 0) Add();
        OnPropertyChanged(nameof(FunctionLiteEntry));
    }

    internal string GetFunctionDefinition()
    {
        var arguments = string.Concat(FunctionLiteEntry.Arguments.Select(a => $"{Environment.NewLine}{a};"));
        return $"FUNCTION {FunctionLiteEntry.Name} : {FunctionLiteEntry.ReturnType}{Environment.NewLine}VAR_INPUT{arguments}{Environment.NewLine}END_VAR";
    }

    /// <summary>
    /// Takes the body out of the whole text (header, body, END_FUNCTION) and checks it against the
    /// arguments and the return value.
    /// </summary>
    internal void CompileCode(string code)
    {
        var header = GetFunctionDefinition();
        var body = code.StartsWith(header) ? code[header.Length..] : code;
        var end = body.LastIndexOf(FunctionEnd, StringComparison.Ordinal);
        FunctionLiteEntry.SourceCode = (end < 0 ? body : body[..end]).Trim();

        var definition = $"FUNCTION_BLOCK {FunctionLiteEntry.Name}{Environment.NewLine}VAR_INPUT" +
            string.Concat(FunctionLiteEntry.Arguments.Select(a => $"{Environment.NewLine}{a};")) +
            $"{Environment.NewLine}END_VAR{Environment.NewLine}VAR_OUTPUT{Environment.NewLine}{FunctionLiteEntry.Name} : {FunctionLiteEntry.ReturnType};{Environment.NewLine}END_VAR";
        var checker = new FunctionSyntaxEditorViewModel();
        checker.Parse(definition, FunctionLiteEntry.SourceCode);
        ErrorMessage = checker.ErrorMessage ?? string.Empty;
    }
}
