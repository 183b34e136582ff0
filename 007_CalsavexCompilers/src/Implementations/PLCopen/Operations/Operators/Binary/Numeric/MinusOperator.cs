/*
 * Computes PLCopen subtraction. Plain numbers go through the four ApplyOnNumerics overrides. Date
 * and time operands are matched against a static table of type pairs that all instances share.
 * OverloadInfoOf looks up the alias-resolved pair and returns the result type together with the
 * function that computes the value. Each table function reads the boxed operand values as the
 * matching ValueTypes structs and subtracts them with those structs' own operators. It marks the
 * result constant only when both operands are constant.
 */
using System.Collections.Generic;
using Calsavex.Compilers.PLCopen.Types;
using IType = Calsavex.Compilers.PLCopen.Types.IType;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using PLCopenTypeSystem = Calsavex.Compilers.PLCopen.PLCopenTypeSystem;
using Calsavex.Compilers.PLCopen;
using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;
using BinaryOperationResult = Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

using ValueTypes = Calsavex.Compilers.PLCopen.ValueTypes;

internal class MinusOperator : NumericOperatorBase
{
    /// <summary>
    /// Keys are ordered (left, right) pairs, so only the listed orders match. A point minus a
    /// duration keeps the point's type, and two points or two durations give a duration. For
    /// example (TimeOfDay, Time) yields TimeOfDay, while (Time, TimeOfDay) has no entry. Six
    /// entries cover the short types with TIME as the duration, and six mirror them for the long
    /// types with LTIME.
    /// </summary>
    private static readonly Dictionary<(IType lhs, IType rhs), (IType resultType, ApplyFunction applyFunction)> s_minusOverloads 
        = new Dictionary<(IType lhs, IType rhs), (IType resultType, ApplyFunction applyFunction)>() {
            [(PLCopenTypeSystem.Time, PLCopenTypeSystem.Time)]              = (PLCopenTypeSystem.Time, ApplyOnTimes),
            [(PLCopenTypeSystem.Date, PLCopenTypeSystem.Date)]              = (PLCopenTypeSystem.Time, ApplyOnDates),
            [(PLCopenTypeSystem.TimeOfDay, PLCopenTypeSystem.Time)]         = (PLCopenTypeSystem.TimeOfDay, ApplyOnTimeOfDayAndTime),
            [(PLCopenTypeSystem.TimeOfDay, PLCopenTypeSystem.TimeOfDay)]    = (PLCopenTypeSystem.Time, ApplyOnTimesOfDay),
            [(PLCopenTypeSystem.DateAndTime, PLCopenTypeSystem.Time)]       = (PLCopenTypeSystem.DateAndTime, ApplyOnDateTimeAndTime),
            [(PLCopenTypeSystem.DateAndTime, PLCopenTypeSystem.DateAndTime)]= (PLCopenTypeSystem.Time, ApplyOnDateTimes),
            
            [(PLCopenTypeSystem.Ltime, PLCopenTypeSystem.Ltime)]                    = (PLCopenTypeSystem.Ltime, ApplyOnLongTimes),
            [(PLCopenTypeSystem.Ldate, PLCopenTypeSystem.Ldate)]                    = (PLCopenTypeSystem.Ltime, ApplyOnLongDates),
            [(PLCopenTypeSystem.LtimeOfDay, PLCopenTypeSystem.Ltime)]               = (PLCopenTypeSystem.LtimeOfDay, ApplyOnLongTimeOfDayAndLongTime),
            [(PLCopenTypeSystem.LtimeOfDay, PLCopenTypeSystem.LtimeOfDay)]          = (PLCopenTypeSystem.Ltime, ApplyOnLongTimesOfDay),
            [(PLCopenTypeSystem.LdateAndTime, PLCopenTypeSystem.Ltime)]             = (PLCopenTypeSystem.LdateAndTime, ApplyOnLongDateTimeAndLongTime),
            [(PLCopenTypeSystem.LdateAndTime, PLCopenTypeSystem.LdateAndTime)]      = (PLCopenTypeSystem.Ltime, ApplyOnLongDateTimes),
        };
    
    public override string Symbol => "-";

    protected override (IType, ApplyFunction) OverloadInfoOf(IType lhs, IType rhs)
    {
        // Aliases are resolved first because the dictionary compares the underlying
        // PLCopenTypeSystem types; an alias of TIME would otherwise miss the (Time, Time) key.
        lhs = AliasType.Resolved(lhs);
        rhs = AliasType.Resolved(rhs);
        
        if (s_minusOverloads.TryGetValue((lhs, rhs), out (IType resultType, ApplyFunction applyFunction) value))
            return value;
        
        // A (null, null) pair signals that no date or time overload exists for this pair of types.
        return (null, null);
    }
    
    /// <summary>
    /// Floating-point results are typed by operand width: double gives LREAL and float gives REAL.
    /// Both overrides pass true as the constancy flag.
    /// </summary>
    protected override IBinaryOperationResult ApplyOnNumerics(double lhs, double rhs)
    {
        return Success(new Expression(true, PLCopenTypeSystem.Lreal, lhs - rhs, false));
    }

    protected override IBinaryOperationResult ApplyOnNumerics(float lhs, float rhs)
    {
        return Success(new Expression(true, PLCopenTypeSystem.Real, lhs - rhs, false));
    }

    /// <summary>
    /// The integer overrides take the result type from the caller rather than choosing one, and
    /// subtract in 64-bit long or ulong arithmetic.
    /// </summary>
    protected override IBinaryOperationResult ApplyOnNumerics(long lhs, long rhs, IType resultType)
    {
        return Success(new Expression(true, resultType, lhs - rhs, false));
    }

    protected override IBinaryOperationResult ApplyOnNumerics(ulong lhs, ulong rhs, IType resultType)
    {
        return Success(new Expression(true, resultType, lhs - rhs, false));
    }

    /// <summary>
    /// The subtraction is done by the Time struct's own operator; the casts require the boxed
    /// values to be Time instances.
    /// </summary>
    private static IBinaryOperationResult ApplyOnTimes(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time,((ValueTypes.Time)lhs.Value - (ValueTypes.Time)rhs.Value), false));
    }

    /// <summary>
    /// A difference that is negative or too big for TIME is reported instead of wrapping.
    /// </summary>
    private static IBinaryOperationResult ApplyOnDates(IExpression lhs, IExpression rhs)
    {
        try
        {
            // The catch relies on the Date subtraction throwing OverflowException for such
            // differences; any other exception goes on to the caller.
            return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time, ((ValueTypes.Date)lhs.Value - (ValueTypes.Date)rhs.Value), false));
        }
        catch (System.OverflowException)
        {
            // BinaryMessagePosition.All attaches the message to the whole expression rather than
            // to one operand.
            return Faulted($"result out of range of type {PLCopenTypeSystem.Time}", BinaryMessagePosition.All);
        }
    }

    /// <summary>
    /// Moving a time of day back by a duration keeps the TimeOfDay type, so the result is still a
    /// point in the day and not a span.
    /// </summary>
    private static IBinaryOperationResult ApplyOnTimeOfDayAndTime(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.TimeOfDay, ((ValueTypes.TimeOfDay)lhs.Value - (ValueTypes.Time)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnTimesOfDay(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time,((ValueTypes.TimeOfDay)lhs.Value - (ValueTypes.TimeOfDay)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnDateTimeAndTime(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.DateAndTime, ((ValueTypes.DateAndTime)lhs.Value - (ValueTypes.Time)rhs.Value), false));
    }

    /// <summary>
    /// A difference that is negative or too big for TIME is reported instead of wrapping.
    /// </summary>
    private static IBinaryOperationResult ApplyOnDateTimes(IExpression lhs, IExpression rhs)
    {
        try
        {
            // Same overflow handling as ApplyOnDates, here for two DATE_AND_TIME values, with the
            // difference typed as TIME.
            return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time, ((ValueTypes.DateAndTime)lhs.Value - (ValueTypes.DateAndTime)rhs.Value), false));
        }
        catch (System.OverflowException)
        {
            return Faulted($"result out of range of type {PLCopenTypeSystem.Time}", BinaryMessagePosition.All);
        }
    }

    /// <summary>
    /// The long variants mirror the short ones with LTIME as the duration type. None of them has an
    /// OverflowException handler, so an exception from these subtractions reaches the caller.
    /// </summary>
    private static IBinaryOperationResult ApplyOnLongTimes(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, ((ValueTypes.LongTime)lhs.Value - (ValueTypes.LongTime)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnLongDates(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, ((ValueTypes.LongDate)lhs.Value - (ValueTypes.LongDate)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnLongTimeOfDayAndLongTime(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.LtimeOfDay, ((ValueTypes.LongTimeOfDay)lhs.Value - (ValueTypes.LongTime)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnLongTimesOfDay(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, ((ValueTypes.LongTimeOfDay)lhs.Value - (ValueTypes.LongTimeOfDay)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnLongDateTimeAndLongTime(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.LdateAndTime, ((ValueTypes.LongDateAndTime)lhs.Value - (ValueTypes.LongTime)rhs.Value), false));
    }

    private static IBinaryOperationResult ApplyOnLongDateTimes(IExpression lhs, IExpression rhs)
    {
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, ((ValueTypes.LongDateAndTime)lhs.Value - (ValueTypes.LongDateAndTime)rhs.Value), false));
    }
}
