/*
 * Parsed sign of a number; Negative is an alias of Minus.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal enum SignValue
{
    Plus,
    Minus,
    Negative = Minus
}
