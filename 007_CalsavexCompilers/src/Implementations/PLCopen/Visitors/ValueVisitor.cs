/*
 * Resolves a value path such as a.b[1]^ into an expression. The first child must be an identifier,
 * which ValueHelper resolves against the shared VisitorManager. Each following child then
 * transforms the current expression in turn, and the result collects the diagnostics of every
 * step.
 */
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Antlr4.Runtime;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;
using Antlr4.Runtime.Tree;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

internal class ValueVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IExpression>>
{
    private readonly VisitorManager _manager;

    public ValueVisitor(VisitorManager manager)
        => _manager = manager;

    public override VisitResult<IExpression> VisitValue(PlcOpenStructureTextParser.ValueContext context)
    {
        // A value that does not start with an identifier gives an empty result with no
        // diagnostics.
        if (context.ChildCount < 1 || context.GetChild(0) is not PlcOpenStructureTextParser.IdentifierContext identifierContext)
        {
            return default;
        }

        var result = ValueHelper.HandleInitialIdent(identifierContext.Ident(), _manager);

        // Each step replaces Value with its own result, so a step that fails ends the chain on the
        // next pass. In a.b[1], for example, if the access to b yields no value, the index is
        // never handled.
        for (int i = 1; i < context.ChildCount; i++)
        {
            if (result.Value is null)
            {
                break;
            }

            var childResult = new VisitResult<IExpression>();
            IParseTree child = context.GetChild(i);

            if (child is PlcOpenStructureTextParser.AccessContext access)
            {
                childResult = ValueHelper.HandleAccess(access, result.Value);
            }
            else if (child is PlcOpenStructureTextParser.IndexContext index)
            {
                childResult = ValueHelper.HandleIndex(index, result.Value, _manager);
            }
            else if (child is PlcOpenStructureTextParser.CallContext call)
            {
                // A call is resolved against the type of the expression built so far, not against
                // the expression itself.
                childResult = ValueHelper.HandleCall(call, result.Value.Type, _manager);
            }
            else if (child is ITerminalNode astNode && astNode.GetText() == "^")
            {
                childResult = ValueHelper.HandleDeref(astNode, result.Value);
            }

            // A child of any other kind leaves childResult empty, so Value becomes null and the
            // loop stops.
            result.AddMessagesFrom(childResult);
            result.Value = childResult.Value;
        }

        return result;
    }
}
