/*
 * Pairs a parsed value with the input text left after it; Deconstruct lets callers write var
 * (value, rest) = consumption.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal class Consumption<T>
{
    public Consumption(T consumed, string remaining)
    {
        Consumed = consumed;
        Remaining = remaining;
    }

    public T Consumed { get; }
    public string Remaining { get; }

    public void Deconstruct(out T consumed, out string remaining)
    {
        consumed = Consumed;
        remaining = Remaining;
    }
}
