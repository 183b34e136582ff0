/*
 * Implements "+" for numeric operands and adds time arithmetic through a lookup table of
 * overloads. OverloadInfoOf looks up both operand orders, so TIME + TIME_OF_DAY is accepted as
 * well as TIME_OF_DAY + TIME. OrganizeOperandSides then restores the table's order before the
 * overload function casts its arguments.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using System;
using System.Collections.Generic;

using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

internal class PlusOperator : NumericOperatorBase
{
    public override string Symbol => "+";

    /// <summary>
    /// The result is always constant and typed LREAL; the floating-point paths ignore the common
    /// result type computed by the base.
    /// </summary>
    protected override IBinaryOperationResult ApplyOnNumerics(double lhs, double rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(true, PLCopenTypeSystem.Lreal, lhs + rhs));

    protected override IBinaryOperationResult ApplyOnNumerics(float lhs, float rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(true, PLCopenTypeSystem.Real, lhs + rhs));

    /// <summary>
    /// The integer sum keeps the base's resultType, and the base then wraps it into that type's
    /// width.
    /// </summary>
    protected override IBinaryOperationResult ApplyOnNumerics(
        long lhs,
        long rhs,
        IType resultType)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(true, resultType, lhs + rhs));

    protected override IBinaryOperationResult ApplyOnNumerics(
        ulong lhs,
        ulong rhs,
        IType resultType)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(true, resultType, lhs + rhs));

    /// <summary>
    /// Returns the operands unchanged when their resolved types form a table key, and swaps them
    /// otherwise. For example, (TIME, TIME_OF_DAY) has no entry, so it becomes (TIME_OF_DAY, TIME).
    /// </summary>
    protected override (IExpression, IExpression) OrganizeOperandSides(
        IExpression lhs,
        IExpression rhs)
    {
        return s_plusOverloads.ContainsKey((
            lhs.Type.Resolved(),
            rhs.Type.Resolved()))
            ? (lhs, rhs)
            : (rhs, lhs);
    }

    /// <summary>
    /// Keys are resolved (left, right) types and values are (result type, function); each entry
    /// pairs a time-like type with a duration of matching width.
    /// </summary>
    private static readonly Dictionary<(IType, IType), (IType, ApplyFunction)> s_plusOverloads = new()
    {
        { (PLCopenTypeSystem.Time, PLCopenTypeSystem.Time), (PLCopenTypeSystem.Time, ApplyOnTimes) },
        { (PLCopenTypeSystem.TimeOfDay, PLCopenTypeSystem.Time), (PLCopenTypeSystem.TimeOfDay, ApplyOnTimeOfDayAndTime) },
        { (PLCopenTypeSystem.DateAndTime, PLCopenTypeSystem.Time), (PLCopenTypeSystem.DateAndTime, ApplyOnDateTimeAndTime) },
        { (PLCopenTypeSystem.Ltime, PLCopenTypeSystem.Ltime), (PLCopenTypeSystem.Ltime, ApplyOnLongTimes) },
        { (PLCopenTypeSystem.LtimeOfDay, PLCopenTypeSystem.Ltime), (PLCopenTypeSystem.LtimeOfDay, ApplyOnLongTimeOfDayAndLongTime) },
        { (PLCopenTypeSystem.LdateAndTime, PLCopenTypeSystem.Ltime), (PLCopenTypeSystem.LdateAndTime, ApplyOnLongDateTimeAndLongTime) },
    };

    /// <summary>
    /// Both types are resolved first so that aliases match the table keys; the reversed pair is
    /// tried only after the direct one.
    /// </summary>
    protected override (IType?, ApplyFunction?) OverloadInfoOf(IType lhs, IType rhs)
    {
        lhs = lhs.Resolved();
        rhs = rhs.Resolved();

        return s_plusOverloads.TryGetValue((lhs, rhs), out var applyInfo)
            ? applyInfo
            : s_plusOverloads.TryGetValue((rhs, lhs), out applyInfo)
                ? applyInfo
                : (null, null);
    }

    /// <summary>
    /// Values are never null here, because ApplyOnOverload returns early when either operand value
    /// is null.
    /// </summary>
    private static IBinaryOperationResult ApplyOnTimes(IExpression lhs, IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.Time,
                ((Time)lhs.Value!) + (Time)rhs.Value!));

    private static IBinaryOperationResult ApplyOnTimeOfDayAndTime(IExpression lhs, IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.TimeOfDay,
                ((TimeOfDay)lhs.Value!) + (Time)rhs.Value!));

    private static IBinaryOperationResult ApplyOnDateTimeAndTime(IExpression lhs, IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.DateAndTime,
                ((DateAndTime)lhs.Value!) + (Time)rhs.Value!));

    private static IBinaryOperationResult ApplyOnLongTimes(IExpression lhs, IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.Ltime,
                ((LongTime)lhs.Value!) + (LongTime)rhs.Value!));

    private static IBinaryOperationResult ApplyOnLongTimeOfDayAndLongTime(
        IExpression lhs,
        IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.LtimeOfDay,
                ((LongTimeOfDay)lhs.Value!) + (LongTime)rhs.Value!));

    private static IBinaryOperationResult ApplyOnLongDateTimeAndLongTime(
        IExpression lhs,
        IExpression rhs)
        => Operations.Results.BinaryOperationResult.Success(
            new Expression(
                lhs.IsConstant && rhs.IsConstant,
                PLCopenTypeSystem.LdateAndTime,
                ((LongDateAndTime)lhs.Value!) + (LongTime)rhs.Value!));
}
