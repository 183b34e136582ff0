/*
 * Parses a real literal into a constant Expression. The literal has an optional sign, an optional
 * type prefix ending in '#', and a second optional sign. Without a prefix, the range picks REAL or
 * LREAL. With a prefix, the value must fit the named type or a fault is returned.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using System.Globalization;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.RealLiteralMessages;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class RealLiteral
{
    public static IOperationResult Parse(string literal)
    {
        (SignValue sign, literal) = Sign.ConsumeFrom(literal);
        (IType? concreteType, literal) = ConsumeTypePrefix(literal);
        (SignValue signAfterTypePrefix, literal) = Sign.ConsumeFrom(literal);
        sign = Sign.Combine(sign, signAfterTypePrefix);
        // TryParse can succeed with infinity for values past double range, such as "1e400", or
        // with "NaN"; both are rejected as not a real.
        if(!double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
            || double.IsInfinity(value) || double.IsNaN(value))
            return NoReal(literal);
        if (sign == SignValue.Negative)
            value = -value;
        // Untyped: 1e39 is beyond float.MaxValue, so it stays a double LREAL, while 1.5 becomes a
        // float REAL.
        if(concreteType is null)
            return OperationResult.Success(value < float.MinValue || value > float.MaxValue
                ? new Expression(true, PLCopenTypeSystem.Lreal, value)
                : new Expression(true, PLCopenTypeSystem.Real, (float)value));

        if (concreteType.Equals(PLCopenTypeSystem.Lreal))
            return OperationResult.Success(new Expression(true, concreteType, value, true));
        
        // float.MinValue is the most negative float, so the check is about magnitude; a failing
        // negative value is reported as too small.
        if (concreteType.Equals(PLCopenTypeSystem.Real) && value >= float.MinValue && value <= float.MaxValue)
            return OperationResult.Success(new Expression(true, concreteType, (float)value, true));

        return value < 0 ? TooSmallForReal($"{value}") : TooBigForReal($"{value}");
    }

    private static Consumption<IType?> ConsumeTypePrefix(string literal)
    {
        int indexOfPound = literal.IndexOf('#');
        // Only a prefix equal to real, in any case, selects REAL; any other text before '#'
        // selects LREAL.
        return indexOfPound < 0 ? new(null, literal) : new(
            literal[..indexOfPound].ToLower() is "real" ? PLCopenTypeSystem.Real : PLCopenTypeSystem.Lreal,
            literal[(indexOfPound + 1)..]);
    }
}
