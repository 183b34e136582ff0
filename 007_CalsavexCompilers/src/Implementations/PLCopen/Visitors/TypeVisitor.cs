/*
 * Turns type syntax from the structured-text parse tree into IType values. Keywords map to fixed
 * PLCopenTypeSystem types, and pointer, reference and array types are built on a recursively
 * visited element type. Each visit returns a VisitResult whose Value is null when the node names
 * no usable type, and whose diagnostics gather those of nested visits through AddMessagesFrom. The
 * shared VisitorManager supplies the named types, the type currently being created and the
 * expression visitor that evaluates string sizes and array bounds. Most keyword rules pick a type
 * only when the node has exactly one child, the keyword token itself.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;
internal class TypeVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IType>>
{
    /// <summary>
    /// Shared with the other visitors. This class reads its Types, CreatingContext and
    /// ExpressionVisitor.
    /// </summary>
    private readonly VisitorManager _manager;

    public TypeVisitor(VisitorManager manager) 
        => _manager = manager;

    /// <summary>
    /// Returns an empty result when the rule has no type child, instead of visiting a null node.
    /// </summary>
    public override VisitResult<IType> VisitTypeOnly(PlcOpenStructureTextParser.TypeOnlyContext context)
    {
        if (context.type() == null)
        {
            return default;
        }

        return VisitType(context.type());
    }

    #region Date and Time Types

    /// <summary>
    /// Either spelling, DT or DATE_AND_TIME, yields DateAndTime. With neither token the initializer
    /// sets Value to null, which also leaves HasValue false. The three rules below follow the same
    /// pattern for their own pairs of spellings.
    /// </summary>
    public override VisitResult<IType> VisitDtType(PlcOpenStructureTextParser.DtTypeContext context) 
        => new()
        { 
            Value = context.DT() is null && context.DATE_AND_TIME() is null 
                ? null 
                : PLCopenTypeSystem.DateAndTime 
        };

    public override VisitResult<IType> VisitLdtType(PlcOpenStructureTextParser.LdtTypeContext context)
        => new()
        {
            Value = context.LDT() is null && context.LDATE_AND_TIME() is null
                ? null
                : PLCopenTypeSystem.LdateAndTime
        };

    public override VisitResult<IType> VisitTodType(PlcOpenStructureTextParser.TodTypeContext context)
        => new()
        {
            Value = context.TOD() is null && context.TIME_OF_DAY() is null 
                ? null 
                : PLCopenTypeSystem.TimeOfDay
        };

    public override VisitResult<IType> VisitLtodType(PlcOpenStructureTextParser.LtodTypeContext context)
        => new()
        {
            Value = context.LTOD() is null && context.LTIME_OF_DAY() is null 
                ? null 
                : PLCopenTypeSystem.LtimeOfDay
        };

    public override VisitResult<IType> VisitAnyDateType(PlcOpenStructureTextParser.AnyDateTypeContext context)
    {
        // The base visitor's VisitChildren keeps the result of the last child it visits. A nested
        // date-and-time rule such as those above therefore supplies the value here. A bare DATE or
        // LDATE token visits to a default result and falls through to the checks below.
        var childrenResult = VisitChildren(context);
        if (childrenResult.Value is not null) { return childrenResult; }

        if (context.ChildCount == 1)
        {
            if (context.DATE() != null)
            {
                childrenResult.Value = PLCopenTypeSystem.Date;
            }
            else if (context.LDATE() != null)
            {
                childrenResult.Value = PLCopenTypeSystem.Ldate;
            }
        }

        return childrenResult;
    }
    #endregion

    #region Bitstring Types

    public override VisitResult<IType> VisitAnyBitType(PlcOpenStructureTextParser.AnyBitTypeContext context)
    {
        // Only a lone keyword token is matched. Anything else returns default, an empty result
        // whose null Value tells the caller that no type was named. The integer and real rules
        // below work the same way.
        if (context.ChildCount == 1)
        {
            if (context.BYTE() != null)
            {
                return new(PLCopenTypeSystem.Byte);
            }
            else if (context.WORD() != null)
            {
                return new(PLCopenTypeSystem.Word);
            }
            else if (context.DWORD() != null)
            {
                return new(PLCopenTypeSystem.Dword);
            }
            else if (context.LWORD() != null)
            {
                return new(PLCopenTypeSystem.Lword);
            }
        }

        return default;
    }
    #endregion

    #region Integer Types

    public override VisitResult<IType> VisitAnySignedIntType(PlcOpenStructureTextParser.AnySignedIntTypeContext context)
    {
        if (context.ChildCount == 1)
        {
            if (context.INT() != null)
            {
                return new(PLCopenTypeSystem.Int);
            }
            else if (context.DINT() != null)
            {
                return new(PLCopenTypeSystem.Dint);
            }
            else if (context.LINT() != null)
            {
                return new(PLCopenTypeSystem.Lint);
            }
            else if (context.SINT() != null)
            {
                return new(PLCopenTypeSystem.Sint);
            }
        }

        return default;
    }

    public override VisitResult<IType> VisitAnyUnsignedIntType(PlcOpenStructureTextParser.AnyUnsignedIntTypeContext context)
    {
        if (context.ChildCount == 1)
        {
            if (context.UINT() != null)
            {
                return new(PLCopenTypeSystem.Uint);
            }
            else if (context.UDINT() != null)
            {
                return new(PLCopenTypeSystem.Udint);
            }
            else if (context.ULINT() != null)
            {
                return new(PLCopenTypeSystem.Ulint);
            }
            else if (context.USINT() != null)
            {
                return new(PLCopenTypeSystem.Usint);
            }
        }

        return default;
    }

    #endregion

    #region Real Types

    public override VisitResult<IType> VisitAnyRealType(PlcOpenStructureTextParser.AnyRealTypeContext context)
    {
        if (context.ChildCount == 1)
        {
            if (context.LREAL() != null)
            {
                return new(PLCopenTypeSystem.Lreal);
            }
            else if (context.REAL() != null)
            {
                return new(PLCopenTypeSystem.Real);

            }
        }

        return default;

    }
    #endregion

    #region String Types

    
    public override VisitResult<IType> VisitAnyStringType(PlcOpenStructureTextParser.AnyStringTypeContext context)
    {
        var result = new VisitResult<IType>();
        // The size is evaluated first, so its diagnostics reach the result even when no type is
        // built. Without a size value, the result carries only those messages.
        var sizeResult = TypeHelper.EvaluateStringSize(context, _manager.ExpressionVisitor);
        result.AddMessagesFrom(sizeResult);

        if (sizeResult.HasValue)
        {
            // The keyword picks the string kind, and the same evaluated size goes to either one.
            if (context.STRING() is not null)
            {
                result.Value = PLCopenTypeSystem.String(sizeResult.Value);
            }
            else if (context.WSTRING() is not null)
            {
                result.Value = PLCopenTypeSystem.Wstring(sizeResult.Value);
            }
        }
        
        return result;
    }
    #endregion

    public override VisitResult<IType> VisitElementaryType(PlcOpenStructureTextParser.ElementaryTypeContext context)
    {
        // As with dates, a nested rule's result from VisitChildren wins. Only when it gives no
        // value are the lone BIT, BOOL, TIME and LTIME tokens checked here.
        var childrenResult = VisitChildren(context);
        if (childrenResult.Value is not null) { return childrenResult; }

        if (context.ChildCount == 1)
        {
            if (context.BIT() != null)
            {
                childrenResult.Value = PLCopenTypeSystem.Bit;
            }
            else if (context.BOOL() != null)
            {
                childrenResult.Value =  PLCopenTypeSystem.Bool;
            }
            else if (context.TIME() != null)
            {
                childrenResult.Value = PLCopenTypeSystem.Time;
            }
            else if (context.LTIME() != null)
            {
                childrenResult.Value = PLCopenTypeSystem.Ltime;
            }
        }

        return childrenResult;
    }

    public override VisitResult<IType> VisitIdentifier(PlcOpenStructureTextParser.IdentifierContext context)
    {
        // An identifier node with more than one child names no type here, so the result is empty
        // and carries no error.
        if (context.ChildCount != 1)
        {
            return default;
        }

        // The name is lowercased before both comparisons, so MyType and MYTYPE are looked up
        // alike.
        var name = context.GetText().ToLower();

        // The type currently being created is matched first, so a definition can refer to itself.
        // For example, inside the definition of Node, a pointer to Node resolves here.
        if (_manager.CreatingContext?.Name?.ToLower() == name)
        {
            return new(_manager.CreatingContext);
        }

        // A found entry that is a function, program, property or method type counts as not found
        // and falls through to the error.
        if (_manager.Types.TryGetValue(name, out var type) && TypeIsAllowed(type))
        {
            return new(type);
        }

        // The error keeps the source spelling, giving for example "Foo is no valid type", and the
        // result has no value.
        var errorResult = new VisitResult<IType>();
        errorResult.Add(
            new SemanticError(
            context,
            context.GetText() + " is no valid type"));

        return errorResult;
    }

    /// <summary>
    /// Lists the kinds of named entity that can't stand in for a data type.
    /// </summary>
    private static bool TypeIsAllowed(IType type)
        => type is not IFunctionType
        && type is not IProgramType
        && type is not IPropertyType
        && type is not IMethodType;

    public override VisitResult<IType> VisitPointerType(PlcOpenStructureTextParser.PointerTypeContext context)
    {
        var result = new VisitResult<IType>();
        // Without an element type, the result stays empty and carries no error.
        if (context.type() != null)
        {
            var typeResult = VisitType(context.type());
            result.AddMessagesFrom(typeResult);

            // The element's diagnostics are copied first. A reference element adds an error and
            // gives no value, while any other non-null element, including another pointer, is
            // wrapped.
            if (typeResult.Value is IReferenceType)
            {
                result.Add(VisitError.ReferenceAsElementTypeNotAllowed(context, "pointer"));
            }
            else if (typeResult.Value is not null)
            {
                result.Value = new PointerType(typeResult.Value);
            }
        }

        return result;
    }

    public override VisitResult<IType> VisitReferenceType(PlcOpenStructureTextParser.ReferenceTypeContext context)
    {
        var result = new VisitResult<IType>();

        if (context.type() != null)
        {
            var typeResult = VisitType(context.type());
            result.AddMessagesFrom(typeResult);

            // Two element kinds are rejected, each with its own error: another reference and BIT.
            // A null element leaves only the copied diagnostics.
            if (typeResult.Value is IReferenceType)
            {
                result.Add(VisitError.ReferenceToTypeNotAllowed(context, "reference"));
            }
            else if (PLCopenTypeSystem.Bit.Equals(typeResult.Value))
            {
                result.Add(VisitError.ReferenceToTypeNotAllowed(context, "bit"));
            }
            else if (typeResult.Value is not null)
            {
                result.Value = new ReferenceType(typeResult.Value);
            }
        }

        return result;
    }

    public override VisitResult<IType> VisitArrayType(PlcOpenStructureTextParser.ArrayTypeContext context)
    {
        // Both the range and the element type must be present; otherwise the result is empty and
        // carries no error.
        if (context.arrayRange() == null || context.type() == null)
        {
            return default;
        }

        var result = new VisitResult<IType>();
        var arrayDim = TypeHelper.HandleArrayDimensions(context.arrayRange(), _manager.ExpressionVisitor);
        result.AddMessagesFrom(arrayDim);

        // The element type is visited only when at least one dimension was evaluated. A range that
        // yields no dimensions therefore skips the element's own diagnostics.
        if (arrayDim.Value?.Any() == true)
        {
            var typeInArray = VisitType(context.type());
            result.AddMessagesFrom(typeInArray);

            // A reference is not allowed as an array element. Pointers and nested arrays pass and
            // are wrapped together with the evaluated dimensions.
            if (typeInArray.Value is IReferenceType)
            {
                result.Add(VisitError.ReferenceAsElementTypeNotAllowed(context, "array"));
            }
            else if (typeInArray.Value is not null)
            {
                result.Value = new ArrayType(arrayDim.Value, typeInArray.Value);
            }
        }

        return result;
    }    
}
