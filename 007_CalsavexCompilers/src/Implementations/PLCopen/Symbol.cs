/*
 * Keeps an immutable copy of one lexer token: its text, token type number, line, column and stream
 * index. Parse creates one for every token through FromToken and exposes them as ISymbol.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen;

internal class Symbol : ISymbol
{
    public Symbol(
        string text,
        int type,
        int line,
        int column,
        int tokenIndex)
    {
        Text = text;
        Type = type;
        Line = line;
        Column = column;
        TokenIndex = tokenIndex;
    }

    public string Text { get; }

    public int Type { get; }

    public int Line { get; }

    /// <summary>
    /// Taken from IToken.Column, the zero-based character position within the line, while Line
    /// starts at one.
    /// </summary>
    public int Column { get; }

    public int TokenIndex { get; }

    public override string ToString()
    {
        return Text;
    }

    /// <summary>
    /// TokenIndex is left out of the hash; this stays consistent with Equals, because equal symbols
    /// share all four hashed fields.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(
            Type, Column,
            Line, Text);
    }

    public override bool Equals(object? obj)
    {
        // All five fields must match, so identical text at the same position with a different
        // token index is not equal.
        return obj is Symbol that &&
               that.Text.Equals(Text) &&
               that.Type == Type &&
               that.Line == Line &&
               that.Column == Column &&
               that.TokenIndex == TokenIndex;
    }

    internal static Symbol FromToken(
        IToken token)
    {
        return new Symbol(
            token.Text,
            token.Type,
            token.Line,
            token.Column,
            token.TokenIndex);
    }
}
