using System.Collections.ObjectModel;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.FunctionLite.Model;

/// <summary>
/// A function lite as its editor shows it: the header is built from name, return type and
/// arguments, the body is the source code.
/// </summary>
public class FunctionLiteEntry
{
    public string Name { get; set; } = string.Empty;

    public FunctionLiteType Type { get; set; } = FunctionLiteType.Standard;

    public FunctionConnectionDataTypes ReturnType { get; set; } = FunctionConnectionDataTypes.BOOL;

    public ObservableCollection<FunctionLiteArgument> Arguments { get; set; } = [];

    public string SourceCode { get; set; } = string.Empty;
}

/// <summary>
/// One input argument of a function lite.
/// </summary>
public class FunctionLiteArgument
{
    public string Name { get; set; } = string.Empty;

    public FunctionConnectionDataTypes DataType { get; set; } = FunctionConnectionDataTypes.BOOL;

    public override string ToString() => $"{Name} : {DataType}";
}
