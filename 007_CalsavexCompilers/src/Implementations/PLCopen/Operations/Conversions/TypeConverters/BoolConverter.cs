/*
 * Converts an expression to BOOL when its type passes the boolish check, and otherwise reports a
 * failed conversion.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters;

internal static class BoolConverter
{
    public static IOperationResult Convert(IExpression expr)
    {
        if (!Types.Common.TypeInfo.IsBoolish(expr.Type))
        {
            return Conversion.CannotConvert(expr.Type, PLCopenTypeSystem.Bool);
        }

        // The value passes through unchanged and the result is marked as not explicitly typed.
        return Success(new Expression(expr.IsConstant, PLCopenTypeSystem.Bool, expr.Value, isExplicitlyTyped: false));
    }
}
