/*
 * Performs semantic checks on Structured Text operands and suffix operators: bare identifiers,
 * `[]` indexing, `()` calls, `^` dereference, `.member` access and `.N` bit access. Each public
 * handler takes a parse-tree node plus the already-typed expression on its left and returns a
 * VisitResult holding either a new IExpression (type, constness, optional folded value) or
 * SemanticErrors. Sub-expressions are typed by calling back into the manager's ExpressionVisitor
 * or LValueVisitor. Constant values are folded where possible, such as elements of constant
 * arrays, enum members and bits of constant integers. Call arguments are matched to parameters
 * through a per-call array of ArgumentUsage flags that the argument helpers share and mutate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Shared.Types.Nothing;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class ValueHelper
{
    /// <summary>
    /// Looks up the identifier case-insensitively. Variables are checked first, then named types,
    /// then the type currently being created (so it can refer to itself). Anything else is an
    /// "identifier not expected" error.
    /// </summary>
    public static VisitResult<IExpression> HandleInitialIdent(ITerminalNode ident, VisitorManager manager)
    {
        string name = ident.Symbol.Text.ToLower();

        if (manager.Variables.TryGetValue(name, out IVariableDefinition variable))
        {
            bool isConst = variable.IsConstant;
            IType type = variable.Type;
            // A value is attached only for valid constants. It is their initial value, or else the
            // type's default for the configured architecture and alignment. Because `??` binds
            // tighter than `?:`, a non-constant or invalid variable always gets null and never the
            // default.
            object value = variable.IsConstant && variable.IsValid
                ? variable.InitialValue?.Expression?.Value
                ?? TypeConverter.DefaultValueOf(variable.Type,
                manager.ParserConfig.OsArchitectureType,
                manager.ParserConfig.AlignmentStrategy) : null;

            return new VisitResult<IExpression>(new Expression(isConst, type, value));
        }

        if (manager.Types.TryGetValue(name, out IType foundType))
        {
            return HandleTypeExpression(ident, foundType);
        }

        if (manager.CreatingContext?.Name?.ToLower() == name)
        {
            return HandleTypeExpression(ident, manager.CreatingContext);
        }

        VisitResult<IExpression> errorResult = new();
        errorResult.Add(new SemanticError(ident.Symbol, $"identifier '{ident.Symbol.Text}' not expected"));
        return errorResult;
    }

    /// <summary>
    /// Enum types and function types are allowed to stand alone as operands, for member access and
    /// calls. They become constant expressions carrying the type but no value. Any other type named
    /// directly is an error.
    /// </summary>
    private static VisitResult<IExpression> HandleTypeExpression(ITerminalNode ident, IType type)
    {
        if (type is IEnumType<long> || type is IEnumType<ulong>)
        {
            return new VisitResult<IExpression>(new Expression(true, type));
        }

        if(type is IFunctionType fctType)
        {
            return new VisitResult<IExpression>(new Expression(true, fctType));
        }
     
        VisitResult<IExpression> errorResult = new();
        errorResult.Add(new SemanticError(ident.Symbol!, $"type '{type}' not expected"));

        return errorResult;
    }

    /// <summary>
    /// Dispatches on the indexed value's type: pointers take one index, arrays take one per
    /// dimension, and anything else is an error. An empty index list returns `default` without
    /// visiting anything, which also guarantees the helpers below a non-empty list.
    /// </summary>
    public static VisitResult<IExpression> HandleIndex(PlcOpenStructureTextParser.IndexContext context, IExpression expr, VisitorManager manager)
    {
        if (!context.expression().Any())
        {
            return default!;
        }

        if (expr.Type is IPointerType ptrType)
        {
            return HandlePointerIndex(ptrType, context.expression(), manager.ExpressionVisitor);
        }

        if (expr.Type is IArrayType)
        {
            return HandleArrayIndicies(expr, context.expression(), manager);
        }

        VisitResult<IExpression> errorResult = new();
        errorResult.Add(new SemanticError(context, $"can not apply index operator '[]' to value of type '{expr.Type}'"));

        return errorResult;
    }

    /// <summary>
    /// Visits every expression so all of their own errors are collected. The result is false if any
    /// has a non-integer type. Expressions that failed to type (null value) are not reported again
    /// here.
    /// </summary>
    private static VisitResult<bool> CheckIfAllAreIntegers(IEnumerable<PlcOpenStructureTextParser.ExpressionContext> expressions, ExpressionVisitor visitor)
    {
        VisitResult<bool> result = new(true);

        foreach (var expression in expressions)
        {
            VisitResult<IExpression> innerResult = visitor.VisitExpression(expression);
            result.AddMessagesFrom(innerResult);

            if (innerResult.Value is not null && !innerResult.Value.Type.IsInteger())
            {
                result.Add(new SemanticError(expression, "integer expression expected"));
                result.Value = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Indexing a pointer yields a non-constant expression of the pointee type. The caller
    /// guarantees at least one index, so fewer than two means exactly one.
    /// </summary>
    private static VisitResult<IExpression> HandlePointerIndex(IPointerType ptrType, IEnumerable<PlcOpenStructureTextParser.ExpressionContext> indicies, ExpressionVisitor visitor)
    {
        VisitResult<IExpression> result = new(new Expression(false, ptrType.ElementType));
        if (indicies.HasCountLessThan(2))
        {
            VisitResult<IExpression> innerResult = visitor.VisitExpression(indicies.First());
            result.AddMessagesFrom(innerResult);

            if (innerResult.Value is not null && !innerResult.Value.Type.IsInteger())
            {
                result.Add(new SemanticError(indicies.First(), "integer expression expected"));
            }

            return result;
        }

        // With several indices, a single error spans from the first index to the last. All indices
        // are still visited so their own errors surface too.
        result.Add(new SemanticError(indicies.First().Start, indicies.Last().Stop, $"too many indicies for type '{ptrType}'"));
        result.AddMessagesFrom(CheckIfAllAreIntegers(indicies, visitor));

        return result;
    }

    /// <summary>
    /// The index count must equal the dimension count. For ARRAY[1..3, 0..4], one index reports
    /// "requires exactly 2 indicies". The result keeps the array's constness and element type
    /// either way, so later analysis can go on.
    /// </summary>
    private static VisitResult<IExpression> HandleArrayIndicies(IExpression expression, IEnumerable<PlcOpenStructureTextParser.ExpressionContext> indicies, VisitorManager manager)
    {
        IArrayType arrayType = (IArrayType)expression.Type;
        VisitResult<IExpression> result = new();
        int dimensionCount = arrayType.Dimensions.Count();

        if (indicies.Count() == dimensionCount)
        {
            VisitResult<object> indexingResult = ApplyIndicies(expression, indicies, manager);
            result.AddMessagesFrom(indexingResult);

            result.Value = new Expression(expression.IsConstant, arrayType.ElementType, indexingResult.Value);
        }
        else
        {
            result.Value = new Expression(expression.IsConstant, arrayType.ElementType);
            result.Add(new SemanticError(indicies.First().Start, indicies.Last().Stop, $"invalid number of indicies type '{arrayType}' requires exactly {dimensionCount} indicies"));
            result.AddMessagesFrom(CheckIfAllAreIntegers(indicies, manager.ExpressionVisitor));
        }
     
        return result;
    }

    /// <summary>
    /// Walks the index expressions in step with the dimensions, which works because the caller has
    /// already checked that the counts match. Any dynamic dimension, untyped index, non-constant
    /// index or out-of-range index turns off folding. Only bounds checks of constant indices are
    /// still reported.
    /// </summary>
    private static VisitResult<object> ApplyIndicies(IExpression expression, IEnumerable<PlcOpenStructureTextParser.ExpressionContext> expressions, VisitorManager manager)
    {
        IArrayType arrayType = (IArrayType)expression.Type;
        List<ArrayDimension> dimensions = arrayType.Dimensions.ToList();
        bool valueComputable = true;
        int index = 0;


        VisitResult<object> result = new();
        List<long> indicies = new();

        foreach (var exprContext in expressions)
        {
            ArrayDimension dimension = dimensions[index];

            if (dimension.IsDynamic)
            {
                valueComputable = false;
            }

            var innerResult = manager.ExpressionVisitor.VisitExpression(exprContext);
            if (innerResult.Value is null)
            {
                valueComputable = false;

            }
            else if (!innerResult.Value.Type.IsInteger())
            {
                result.Add(new SemanticError(exprContext, "integer expression expected"));
            }
            else if (innerResult.Value.Value is null)
            {
                valueComputable = false;
            }
            else
            {
                // For dimension 10..12 and constant index 11, ApplyIndex yields 11 and it is
                // appended. Index 13 yields no value, which becomes the out-of-bounds error below.
                VisitResult<long> indexResult = ApplyIndex(innerResult.Value.Value, dimension);
                result.AddMessagesFrom(indexResult);

                if (indexResult.HasValue)
                {
                    indicies.Add(indexResult.Value);
                }
                else
                {
                    result.Add(new SemanticError(exprContext, $"index out of bounds, dimension {index} at type '{arrayType}' bounds: '{dimension}'"));
                    valueComputable = false;
                }
            }
            ++index;
        }

        // The element is folded only when every index was constant, the array value is a constant
        // IArray with exactly the declared dimensions, and the element found has the declared
        // element type. Otherwise the result value stays null.
        if (valueComputable && expression.Value is IArray constArray && constArray.Dimensions.SequenceEqual(dimensions))
        {
            IExpression? elementAt = constArray.ElementAt(indicies, manager.ParserConfig.OsArchitectureType, manager.ParserConfig.AlignmentStrategy);
            if (elementAt?.Type.Equals(arrayType.ElementType) == true)
            {
                result.Value = elementAt.Value;
            }
        }

        return result;
    }

    /// <summary>
    /// Only long and ulong constants are accepted; a ulong is cast to long. Any other boxed type,
    /// or an index outside the bounds, leaves the result without a value, and the caller reports
    /// that as out of bounds.
    /// </summary>
    private static VisitResult<long> ApplyIndex(object value, ArrayDimension dim)
    {
        VisitResult<long> result = new();
        long? indicie = null;

        if (value is long l)
        {
            indicie = l;
        }
        else if (value is ulong ul)
        {
            indicie = (long)ul;
        }

        if (indicie.HasValue && IndicieIsWithinBounds(indicie.Value, dim))
        {
            result.Value = indicie.Value;
        }

        return result;
    }

    /// <summary>
    /// Bounds are inclusive: 1..3 accepts 1, 2 and 3. A dynamic dimension never counts as within
    /// bounds, and its bound values are not read.
    /// </summary>
    private static bool IndicieIsWithinBounds(long indicie, ArrayDimension dimension)
    {
        return !dimension.IsDynamic && indicie >= dimension.LowerBound.Value && indicie <= dimension.UpperBound.Value;
    }

    /// <summary>
    /// Only ICallable types can be called. The result is a non-constant expression of the return
    /// type and is set even when argument checking reports errors. For a non-callable, the error is
    /// placed at the opening parenthesis.
    /// </summary>
    public static VisitResult<IExpression> HandleCall(PlcOpenStructureTextParser.CallContext callContext, IType type, VisitorManager manager)
    {
        VisitResult<IExpression> result = new();
        if (type is not ICallable callable)
        {
            result.Add(new SemanticError(callContext.ParLeft().Symbol!, "call operator '()' can only be applied on functions, methods and pou calls"));
        }
        else
        {
            result.Value = new Expression(false, callable.ReturnType);
            result.AddMessagesFrom(HandleCallableArguments(callable, callContext, manager));
        }

        return result;
    }

    /// <summary>
    /// Pairs a parameter with whether the current call has already supplied it. Both positional and
    /// labeled handlers set Used, so parameters are filled at most once per call. ToString is what
    /// appears in error messages.
    /// </summary>
    private sealed class ArgumentUsage
    {
        public ArgumentUsage(IArgument argument, bool used)
        {
            Argument = argument;
            Used = used;
        }

        public IArgument Argument { get; }
        public bool Used { get; set; }

        public override string ToString()
        {
            return $"{Argument}";
        }
    }

    /// <summary>
    /// The usage array follows the callable's parameter order, which is what positional arguments
    /// bind to. Function blocks only require their InOut parameters; for every other callable, all
    /// parameters are required. Arguments are processed left to right, so a labeled argument can
    /// occupy a slot before a later positional argument looks for the next free one.
    /// </summary>
    private static VisitResult<IExpression> HandleCallableArguments(ICallable callable, PlcOpenStructureTextParser.CallContext context, VisitorManager manager)
    {
        VisitResult<IExpression> result = new();
        ArgumentUsage[] argumentUsages = callable.Arguments.Select(arg => new ArgumentUsage(arg, false)).ToArray();

        IEnumerable<IArgument> requiredArguments = callable is IFunctionBlockType ? callable.Arguments.Where(arg => arg.ArgumentType == ArgumentType.InOut) : callable.Arguments;
        foreach (var arg in context.argument())
        {
            if(arg.expression() is not null)
            {
                VisitResult<Nothing> argResult = HandleUnlabeledArgument(callable, argumentUsages, arg, manager.ExpressionVisitor);
                result.AddMessagesFrom(argResult);
            }
            else if(arg.labeledArgument() is not null)
            {              
                result.AddMessagesFrom(HandleLabeledArgument(arg.labeledArgument(), argumentUsages, callable, manager));
            }
        }

        if (callable is IFunctionBlockType)
        {
            // Lists each missing InOut parameter by name: one gets a singular message, several get
            // a braced, comma-separated list.
            IArgument[] usedArgs = argumentUsages.Where(arg => arg.Used).Select(arg => arg.Argument).ToArray();
            IArgument[] unusedArgs = requiredArguments.Where(arg => !usedArgs.Contains(arg)).ToArray();
            if (unusedArgs.Length == 1)
            {
                result.Add(new SemanticError(context, $"argument '{unusedArgs[0].Name}' is not optional"));
            }
            else if (unusedArgs.Length > 1)
            {
                result.Add(new SemanticError(context, $"arguments {{{string.Join(", ", unusedArgs.Select(arg => $"'{arg.Name}'"))}}} are not optional"));
            }
        }
        else if(argumentUsages.Count(argUsage => argUsage.Used) < requiredArguments.Count())
        {
            result.Add(RequiresExactlyError(context, callable, argumentUsages.Length));
        }

        return result;
    }

    /// <summary>
    /// A positional argument binds to the first parameter not yet used. When none is left, the
    /// callable's maximum count is reported. Function blocks reject positional arguments entirely
    /// and must use labeled syntax.
    /// </summary>
    private static VisitResult<Nothing> HandleUnlabeledArgument(ICallable callable, ArgumentUsage[] argumentUsages, PlcOpenStructureTextParser.ArgumentContext arg, ExpressionVisitor visitor)
    {
        VisitResult<Nothing> result = new();
        ArgumentUsage? argUsage = argumentUsages.FirstOrDefault(argUsage => !argUsage.Used);

        if (argUsage is null)
        {
            result.Add(new SemanticError(arg, $"'{callable}' has max argument count {argumentUsages.Length}"));
        }
        else if (callable is IFunctionBlockType)
        {
            result.Add(new SemanticError(arg.expression(), "function block calls must be assigned with labeled arguments, syntax : <argument> ( ':=' | '=>' ) <expression>"));
        }
        else
        {
            result.AddMessagesFrom(HandleExpressionArgument(arg.expression(), argUsage, visitor));
        }

        return result;
    }

    private static IParseError RequiresExactlyError(ParserRuleContext context, ICallable callable, int count)
    {
        return new SemanticError(context, $"'{callable}' requires exactly {count} arguments");
    }

    /// <summary>
    /// Positional arguments cannot fill outputs. For inputs and inouts, the expression is visited
    /// with the parameter type as the expected type, and the slot is marked used only in that
    /// branch.
    /// </summary>
    private static VisitResult<IExpression> HandleExpressionArgument(PlcOpenStructureTextParser.ExpressionContext context, ArgumentUsage argUsage, ExpressionVisitor exprVisitor)
    {
        VisitResult<IExpression> result = new();
        if (argUsage.Argument.ArgumentType == ArgumentType.Output)
        {
            result.Add(new SemanticError(context, $"can not assign output with an unlabeled argument '{context.GetText()}', syntax to assign outputs : '<argument> => <lvalue>'"));
        }
        else if (argUsage.Used)
        {
            result.Add(new SemanticError(context, $"argument '{argUsage}' multiple parameterizations"));
        }
        else
        {
            // Gather all errors
            result.AddMessagesFrom(exprVisitor.VisitExpression(context, argUsage.Argument.Type));

            argUsage.Used = true;
        }

        return result;
    }

    /// <summary>
    /// Parameter names are matched case-insensitively. A repeated name is reported, but its `:=` or
    /// `=&gt;` assignment is still checked, so errors inside the expression are not lost.
    /// </summary>
    private static VisitResult<IExpression> HandleLabeledArgument(PlcOpenStructureTextParser.LabeledArgumentContext context, IEnumerable<ArgumentUsage> argUsages, ICallable callable, VisitorManager manager)
    {
        VisitResult<IExpression> result = new();

        string ident = context.identifier().GetText();

        ArgumentUsage? argUsage = argUsages.FirstOrDefault(a => a.Argument.Name.Equals(ident, StringComparison.OrdinalIgnoreCase));

        if (argUsage is null)
        {
            result.Add(new SemanticError(context.identifier(), $"'{callable}' has no argument with name '{ident}'"));
        }
        else
        {
            IParseError? err = CheckLabeledArgumentUsage(context, argUsage);
            if (err is not null)
            {
                result.Add(err);
            }

            if (context.Assign() is not null)
            {
                result.AddMessagesFrom(HandleLabeledArgumentAssignment(context, argUsage, manager));
            }
            else if (context.Arrow() is not null)
            {
                result.AddMessagesFrom(HandleLabeledArgumentOutputAssignment(context, argUsage, manager.LValueVisitor));
            }
        }

        return result;
    }

    private static IParseError? CheckLabeledArgumentUsage(PlcOpenStructureTextParser.LabeledArgumentContext context, ArgumentUsage argUsage)
    {
        if (argUsage.Used)
        {
            return new SemanticError(context.identifier(), $"argument '{argUsage}' multiple parameterizations");
        }
        return null;
    }

    /// <summary>
    /// Handles `name := expr`. Inputs accept any expression, visited against the parameter type.
    /// Inouts must be an lvalue, and its type is wrapped as a non-constant expression. Outputs are
    /// rejected here.
    /// </summary>
    private static VisitResult<IExpression> HandleLabeledArgumentAssignment(PlcOpenStructureTextParser.LabeledArgumentContext context, ArgumentUsage argUsage, VisitorManager manager)
    {
        VisitResult<IExpression> result = new();
        IExpression? parameterization = null;

        if (argUsage.Argument.ArgumentType == ArgumentType.Input)
        {
            VisitResult<IExpression> iResult = manager.ExpressionVisitor.VisitExpression(context.expression(), argUsage.Argument.Type);

            result.AddMessagesFrom(iResult);
            parameterization = iResult.Value;
        }
        else if (argUsage.Argument.ArgumentType == ArgumentType.InOut)
        {
            VisitResult<IType> iResult = manager.LValueVisitor.VisitExpression(context.expression());
            result.AddMessagesFrom(iResult);

            if (iResult.Value is not null)
            {
                parameterization = new Expression(false, iResult.Value);
            }
        }
        else
        {
            result.Add(new SemanticError(context.Assign().Symbol, $"argument '{argUsage}' is defined as output, " +
                                                                  $"syntax to assign outputs : '<argument> => <lvalue>'"));
        }

        // Whatever was produced is then checked for conversion to the parameter type; a failed
        // conversion becomes an error on the argument expression.
        if(parameterization is not null)
        {
            IOperationResult opResult = TypeConverter.Convert(parameterization, argUsage.Argument.Type);
            if(opResult.ReturnCode != OperationReturnCode.Success)
            {
                result.Add(ErrorHelper.ErrorFromOperation(context.expression(), opResult));
            }
        }

        // The slot is marked used even when the argument was rejected. This way a later duplicate
        // is reported as multiple parameterization and not as missing.
        argUsage.Used = true;
        return result;
    }

    /// <summary>
    /// Handles `name =&gt; lvalue`. Only outputs may use the arrow, and the target is checked by
    /// the lvalue visitor. For inputs and inouts the message points to the right `:=` syntax. The
    /// slot is marked used in every case.
    /// </summary>
    private static VisitResult<IExpression> HandleLabeledArgumentOutputAssignment(PlcOpenStructureTextParser.LabeledArgumentContext context, ArgumentUsage argUsage, LValueVisitor visitor)
    {
        VisitResult<IExpression> result = new();

        if (argUsage.Argument.ArgumentType == ArgumentType.Output)
        {
            result.AddMessagesFrom(visitor.VisitExpression(context.expression()));
        }
        else if (argUsage.Argument.ArgumentType == ArgumentType.Input)
        {
            result.Add(new SemanticError(context.Arrow().Symbol, $"argument '{argUsage}' is not an output, " +
                                                                 $"syntax to assign inputs : '<argument> := <expression>'"));
        }
        else
        {
            result.Add(new SemanticError(context.Arrow().Symbol, $"argument '{argUsage}' is not an output, " +
                                                                 $"syntax to assign inouts : '<argument> := <lvalue>'"));
        }

        argUsage.Used = true;

        return result;
    }

    /// <summary>
    /// Dereferencing keeps the operand's constness and yields the pointee type without any value. A
    /// non-pointer operand reports the error at the `^` token.
    /// </summary>
    public static VisitResult<IExpression> HandleDeref(ITerminalNode circumFlex, IExpression expr)
    {
        VisitResult<IExpression> result = new();

        if (expr.Type is IPointerType ptrType)
        {
            result.Value = new Expression(expr.IsConstant, ptrType.ElementType);
        }
        else
        {
            result.Add(new SemanticError(circumFlex.Symbol, "dereference operator '^' can only be applied on pointer types"));
        }

        return result;
    }

    /// <summary>
    /// `.name` is member access and `.digits` is bit access. A node with neither produces an empty
    /// result with no value and no error.
    /// </summary>
    public static VisitResult<IExpression> HandleAccess(PlcOpenStructureTextParser.AccessContext accessContext, IExpression expr)
    {
        if (accessContext.identifier() is not null)
        {
            return HandleIdentAccess(accessContext, expr);
        }
        if (accessContext.DecimalDigits() is not null)
        {
            return HandleBitAccess(accessContext, expr);
        }

        return new VisitResult<IExpression>();
    }

    private static VisitResult<IExpression> HandleIdentAccess(PlcOpenStructureTextParser.AccessContext accessContext, IExpression expr)
    {
        if (accessContext.identifier() is null)
        {
            return default!;
        }

        VisitResult<IExpression> result = new ();

        // Member access needs an IAccessable type; otherwise the error sits on the dot.
        if (expr.Type is not IAccessable accessable)
        {
            result.Add(new SemanticError(accessContext.Dot().Symbol, $"access operator not allowed at '{expr.Type}'"));
            return result;
        }

        (IType? type, object? val, IParseError? err) = EvaluateMember(expr.Type, accessable, accessContext);

        if (err is not null)
        {
            result.Add(err);
        }
        if (type is not null)
        {
            result.Value = new Expression(expr.IsConstant, type, val);
        }
        else
        {
            result.Add(new SemanticError(accessContext.identifier().Ident().Symbol, $"'{expr.Type}' has no member with name '{accessContext.identifier().Ident().Symbol.Text}' "));
        }

        return result;
    }

    /// <summary>
    /// Enum members carry a folded value. Struct, class or POU members give only a type, and
    /// properties are unwrapped to their return type.
    /// </summary>
    private static (IType?, object?, IParseError?) EvaluateMember(IType exprType, IAccessable accessable, PlcOpenStructureTextParser.AccessContext context)
    {
        IType? type;
        object? value = null;
        IParseError? err = null;
        if (exprType is IEnumType<ulong> || exprType is IEnumType<long>)
        {
            (type, value) = EvaluateEnumMember(exprType, context.identifier().GetText());
        }
        else
        {
            type = GetMember(accessable, context.identifier().GetText())?.Type;

            if (type is IPropertyType property)
            {
                if (!property.HasGetter)
                {
                    err = new SemanticError(context, $"property '{property}' has no getter");
                }

                type = property.ReturnType;
            }
        }

        return (type, value, err);
    }

    /// <summary>
    /// An enum member resolves to the enum's base type together with its value, so accessing a
    /// member whose value is 2 yields a base-type expression with value 2. An unknown name leaves
    /// both null.
    /// </summary>
    private static (IType?, object?) EvaluateEnumMember(IType type, string memberName)
    {
        IType? findType = null;
        object? value = null;
        if (type is IEnumType<ulong> ulongEnum)
        {
            IEnumMember<ulong>? member = GetMember(ulongEnum, memberName);

            if (member is not null)
            {
                findType = ulongEnum.BaseType;
                value = member?.Value;
            }
        }
        else if (type is IEnumType<long> longEnum)
        {
            IEnumMember<long>? member = GetMember(longEnum, memberName);

            if (member is not null)
            {
                findType = longEnum.BaseType;
                value = member?.Value;
            }
        }

        return (findType, value);
    }

    /// <summary>
    /// First member whose name matches case-insensitively, or null.
    /// </summary>
    private static IEnumMember<T>? GetMember<T>(IEnumType<T> type, string memberName) where T : IComparable<T>
    {
        return type.Members.FirstOrDefault(m => m.Name.Equals(memberName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Same case-insensitive first-match lookup, over the members of an accessible type.
    /// </summary>
    private static IMember? GetMember(IAccessable accessable, string memberName)
    {
        return accessable.Members.FirstOrDefault(m => m.Name.Equals(memberName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Bits per byte, used to turn a type's ByteSize into its bit count.
    /// </summary>
    private static readonly byte s_byteBits = 8;
    /// <summary>
    /// Bit access is limited to numeric types backed by ulong or long. The lambdas unbox the
    /// constant as exactly that type to read the requested bit.
    /// </summary>
    private static VisitResult<IExpression> HandleBitAccess(PlcOpenStructureTextParser.AccessContext accessContext, IExpression expr)
    {
        VisitResult<IExpression> result;
        if (expr.Type is INumericType<ulong> ulongType)
        {
            result = HandleBitAccess(accessContext, expr, ulongType.ByteSize(), (o, b) => ((ulong)o).GetBit(b));
        }
        else if (expr.Type is INumericType<long> longType)
        {
            result = HandleBitAccess(accessContext, expr, longType.ByteSize(), (o, b) => ((long)o).GetBit(b));
        }
        else
        {
            result = new();
            result.Add(new SemanticError(accessContext.Dot().Symbol, "bit access only allowed on integer and bitstring types"));
        }

        return result;
    }

    /// <summary>
    /// The bit number is validated before anything else, and an invalid one yields no value. The
    /// result is always BOOL with the operand's constness. A bit value is computed only when the
    /// operand is constant and has a value.
    /// </summary>
    private static VisitResult<IExpression> HandleBitAccess(PlcOpenStructureTextParser.AccessContext accessContext, IExpression expr, int byteSize, Func<object, byte, bool> resultEvaluation)
    {
        VisitResult<IExpression> result = new();
        VisitResult<byte> evaluationResult = EvaluateBitAccessValue(accessContext, byteSize);
        result.AddMessagesFrom(evaluationResult);

        if (!evaluationResult.HasValue)
        {
            return result;
        }

        object? computedValue = null;
        if (expr.IsConstant && expr.Value is not null)
        {
            computedValue = resultEvaluation.Invoke(expr.Value, evaluationResult.Value);
        }

        result.Value = new Expression(expr.IsConstant, PLCopenTypeSystem.Bool, computedValue);

        return result;
    }

    /// <summary>
    /// The digits must parse as a byte and be below the type's bit count. For a 2-byte type, bits 0
    /// to 15 pass, and `.16` reports "can only access 16 bits". A number above 255 fails to parse
    /// and gets the same message.
    /// </summary>
    private static VisitResult<byte> EvaluateBitAccessValue(PlcOpenStructureTextParser.AccessContext accessContext, int byteSize)
    {
        VisitResult<byte> result = new();

        if (byte.TryParse(accessContext.DecimalDigits().Symbol.Text, out byte val) && val < byteSize * s_byteBits)
        {
            result.Value = val;
        }
        else
        {
            result.Add(new SemanticError(accessContext.DecimalDigits().Symbol, $"value '{accessContext.DecimalDigits().Symbol.Text}' too big, " +
                                                                               $"can only access {byteSize * s_byteBits} bits"));
        }

        return result;
    }
}
