/*
 * Holds a mutable line and column pair that marks a place in source text. Positions are ordered by
 * line first and then by column, and every comparison operator, including == and !=, goes through
 * CompareTo. Adding or subtracting an int moves only the column and keeps the line.
 */
namespace Calsavex.Compilers;

public struct CodePosition : IComparable<CodePosition>
{
    public CodePosition(int line, int column)
    {
        Line   = line;
        Column = column;
    }

    public int Line
    {
        get;
        set;
    }

    public int Column
    {
        get;
        set;
    }

    public override readonly string ToString()
        => $"line: {Line}, column: {Column}";

    /// <summary>
    /// Matches the result of ==: two positions are equal only when both line and column match, and
    /// a boxed CodePosition compares by value.
    /// </summary>
    public override readonly bool Equals(object? obj)
        => obj is CodePosition position &&
           position.Line == Line &&
           position.Column == Column;

    public override readonly int GetHashCode()
        => HashCode.Combine(Line, Column);

    public readonly int CompareTo(CodePosition other)
    {
        if (Line < other.Line)
            return -1;
        if (Line > other.Line)
            return 1;
        if (Column < other.Column)
            return -1;
        if (Column > other.Column)
            return 1;

        return 0;
    }

    public static bool operator ==(CodePosition left, CodePosition right)
        => left.CompareTo(right) == 0;

    public static bool operator !=(CodePosition left, CodePosition right)
        => left.CompareTo(right) != 0;

    public static bool operator <(CodePosition left, CodePosition right)
        => left.CompareTo(right) < 0;

    public static bool operator <=(CodePosition left, CodePosition right)
        => left.CompareTo(right) <= 0;

    public static bool operator >(CodePosition left, CodePosition right)
        => left.CompareTo(right) > 0;

    public static bool operator >=(CodePosition left, CodePosition right)
        => left.CompareTo(right) >= 0;

    /// <summary>
    /// Shifts within the same line with no bounds check. For example, (2, 5) + 3 gives (2, 8), and
    /// (2, 1) - 3 gives column -2.
    /// </summary>
    public static CodePosition operator +(CodePosition left, int right)
        => new(left.Line, left.Column + right);

    public static CodePosition operator +(int left, CodePosition right)
        => right + left;

    public static CodePosition operator -(CodePosition left, int right)
        => new(left.Line, left.Column - right);

    public static CodePosition operator -(int left, CodePosition right)
        => right - left;
}
