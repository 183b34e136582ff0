/*
 * Defines the shape of a visitor result: a value plus errors, warnings and messages. A typed view
 * sits over an untyped one, and a set of factories builds the recurring semantic errors.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;

/// <summary>
/// The out parameter lets a result over a derived reference type stand where one over its base type
/// is expected.
/// </summary>
internal interface IVisitResult<out T> : IVisitResult
{
    new T Value { get; }

    /// <summary>
    /// This default implementation lets code holding only the untyped interface read the same
    /// value, boxed if T is a value type.
    /// </summary>
    object? IVisitResult.Value
        => Value;
}

/// <summary>
/// Each factory wraps a fixed message, filled with the given name or word, in a SemanticError
/// located at the given node.
/// </summary>
internal static class VisitError
{
    public static IParseError MemberAlreadyDefined(ParserRuleContext context, string name)
        => new SemanticError(context, $"member with name '{name}' already defined in current context");

    public static IParseError KeyWordIsReserved(ParserRuleContext context, string keyWord)
        => new SemanticError(context, $"the value '{keyWord}' is a reserved key word");

    public static IParseError IsNotPlcOpenCompliant(ParserRuleContext context, string keyWord)
        => new SemanticError(context, $"the value '{keyWord}' is not PLCopen compliant");

    public static IParseError ReferenceToTypeNotAllowed(ParserRuleContext context, string toWhat)
        => new SemanticError(context, $"references to {toWhat} are not allowed");

    public static IParseError ReferenceAsElementTypeNotAllowed(ParserRuleContext context, string fromWhat)
          => new SemanticError(context, $"{fromWhat} types are not allowed to have references as element type");
}

/// <summary>
/// A visit result read without knowing its value type.
/// </summary>
internal interface IVisitResult
{
    object? Value { get; }

    /// <summary>
    /// Diagnostics are split by severity so a receiver can copy each kind into its own list.
    /// </summary>
    IEnumerable<IParseError> Errors { get; }

    IEnumerable<IParseError> Warnings { get; }

    IEnumerable<IParseError> Messages { get; }
}
