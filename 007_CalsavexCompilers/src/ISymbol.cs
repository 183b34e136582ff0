namespace Calsavex.Compilers;

/// <summary>
/// One lexer token of the parsed text; Type is the lexer's token type number.
/// </summary>
public interface ISymbol
{
    string Text { get; }

    int Type { get; }

    int Line { get; }

    int Column { get; }

    int TokenIndex { get; }
}
