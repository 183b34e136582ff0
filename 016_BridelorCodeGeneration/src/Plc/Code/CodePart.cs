namespace Bridelor.CodeGeneration.Plc.Code;

/// <summary>
/// Hilft beim Bauen von speziellen Code Schleifen.
/// </summary>
internal class CodePart
{
    private string _indent;

    private CodePart(string indent)
    {
        _indent = indent;
    }

    public static CodePart Create(string indent)
    {
        return new CodePart(indent);
    }
}
