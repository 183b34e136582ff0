using System.Collections;
using Antlr4.Runtime;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Shared.Types.Nothing;
using IType = Calsavex.Compilers.PLCopen.Types.IType;


namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

/// <summary>
/// Visitor to visit and evaluate struct types.
/// </summary>
internal class StructVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IStructType>>
{
    /// <summary>
    /// Declaration / Creation Context of a struct
    /// </summary>
    private readonly VisitorManager _manager;

    public StructVisitor(VisitorManager manager)
        => _manager = manager;

    public override VisitResult<IStructType> VisitStructDefinition(PlcOpenStructureTextParser.StructDefinitionContext context)
    {
        var ident = context.identifier()?.GetText() ?? string.Empty;
        var identErrors = HandleIdent(context);
        // Inheritance is resolved before the members are visited because VisitStructExtends adds
        // the super's members to the manager's variables, which the member definitions can then
        // see.
        var superErrors = HandleInheritance(context);

        // The caller's creating context is saved here and restored after the members are visited,
        // so nested visits see this struct only while its own definition block is processed.
        var backup = _manager.CreatingContext;

        // The struct is created with no members and no super first so it can serve as the creating
        // context; Super and the members are filled in afterwards.
        var structDecl = new StructType(ident, Enumerable.Empty<IStructMember>(), null, PackMode.Default);
        _manager.CreatingContext = structDecl;

        //Changes the creating context, so that the definitions are part of the struct.
        var definitions = HandleDefinitions(context);

        //Adding super and new variables afterward.
        structDecl.Super = superErrors.Value;
        // The members are materialised into an array so the lazy conversion runs once, while the
        // definitions are still current.
        structDecl.DefinedStructMembers = ConvertToStructMembers(definitions.Value).ToArray();

        _manager.CreatingContext = backup;

        var result = new VisitResult<IStructType>(structDecl);
        result.AddMessagesFrom(identErrors);
        result.AddMessagesFrom(superErrors);
        result.AddMessagesFrom(definitions);

        return result;
    }


    /// <summary>
    /// Handles the indentifier of the struct. 
    /// </summary>
    /// <remarks>
    /// Checks if the indentifier does already exists, or is a valid PLC-Api conform name. 
    /// </remarks>
    /// <param name="context">The context, of the whole struct definition - node.</param>
    /// <returns>A visitresult.inidcating errors that may have occured.</returns>
    private VisitResult<Nothing> HandleIdent(PlcOpenStructureTextParser.StructDefinitionContext context)
    {
        // Missing or erroneous identifiers are left to the parser errors; no further semantic
        // error is added.
        if ((context.identifier() == null) || context.identifier().HasError())
        {
            return default;
        }

        var result = new VisitResult<Nothing>();
        var structName = context.identifier().GetText() ?? string.Empty;

        if (!structName.IsPlcOpenCompliant())
        {
            result.Add(new SemanticError(context.identifier(), $"PLCopen compliant name expected instead of '{structName}'."));
        }

        else if (_manager.Types.ContainsKey(structName.ToLower()))
        {
            result.Add(new SemanticError(context.identifier(), $"type with name '{structName}' is already defined."));
        }

        return result;
    }

    /// <summary>
    /// Handles the definition block of the struct.
    /// </summary>  
    /// <remarks>
    /// Visits each variable definition, in the definition block of the struct. <br />
    /// Declares each type and variable definition and adds them to the current declaration context.
    /// </remarks>
    /// <param name="context">The context, of the whole struct definition - node.</param>
    /// <returns>A visitresult being a list of definitions.</returns>
    private VisitResult<IEnumerable<IVariableDefinition>> HandleDefinitions(PlcOpenStructureTextParser.StructDefinitionContext context)
    {
        // Without a definition block or a name there is nothing to check, and default is returned
        // instead of an empty result.
        if ((context.variableDefinitions() == null) || (context.identifier() == null))
        {
            return default;
        }

        var result = _manager.DefinitionVisitor.GetVariableDefinitions(context.variableDefinitions());

        // The "must define members" error is added only when the block parsed to an empty list
        // without errors of its own, so it does not pile onto existing errors.
        if (result.Value != null && !result.Value.Any() && !result.Errors.Any())
        {
            result.Add(new SemanticError(context.identifier(), "struct definition must define members."));
        }

        return result;
    }

    /// <summary>
    /// Checks if, the super-struct is valid.
    /// </summary>
    /// <remarks>
    /// Calls StructExtends - Visitor. <br />
    /// Additional checks if the new struct's indentifier's match the super-struct's identifier.
    /// </remarks>
    /// <param name="context">The context of the whole structure definition.</param>
    /// <returns>A visitresult, being a struct type.</returns>
    private VisitResult<IStructType> HandleInheritance(PlcOpenStructureTextParser.StructDefinitionContext context)
    {
        if ((context.identifier() == null) || context.identifier().HasError() || (context.structExtends() == null))
        {
            return default;
        }
        var result = new VisitResult<IStructType>();
        var superExtensionErrors = VisitStructExtends(context.structExtends());

        result.AddMessagesFrom(superExtensionErrors);
        if (superExtensionErrors.Value != null)
        {
            var circularDependencyErrors = CheckCircularDependency(context.identifier(), superExtensionErrors.Value);

            result.AddMessagesFrom(circularDependencyErrors);

            // On a cycle the super stays unset, so the struct is built without a parent while the
            // error is still reported.
            if (circularDependencyErrors.Value)
            {
                result.Value = superExtensionErrors.Value;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets all struct members from given enumerable.
    /// </summary>
    /// <param name="definitions">the definitions to be enumerated.</param>
    /// <returns>An enumerable containing only the struct members.</returns>
    private static IEnumerable<StructMember>? ConvertToStructMembers(IEnumerable<IVariableDefinition>? definitions)
    {
        // A null list, for example from a default result, yields no members instead of throwing.
        if (definitions == null)
        {
            yield break;
        }
        foreach (var definition in definitions)
        {
            yield return new StructMember(definition.Name, definition.Type, definition.InitialValue);
        }
    }

    /// <summary>
    /// Checks if there is a circular inheritance.
    /// </summary>
    /// <remarks>
    /// Collects the struct types super identifications in a queue. <br />
    /// Starts with the super identification of the struct being defined. <br />
    /// Iterates all supers to see, if one is already in the queue. <br />
    ///     If so, a semantic error is generated -> The definition is an error.
    ///     If so, a from the struct definition, deeper inherited struct definition is defined -> The definition is an error.
    /// </remarks>
    /// <param name="identContext">The context of the struct definition identification.</param>
    /// <param name="super">The super struct type.</param>
    /// <returns>A visitresult, indiciating if there is a circular dependency, or not.</returns>
    private static VisitResult<bool> CheckCircularDependency(ParserRuleContext identContext, IStructType super)
    {
        var result = new VisitResult<bool>();
        // The set is seeded with the new struct's own name, so a chain that leads back to it, such
        // as B extends A while A already extends B, is reported as circular.
        var superIdents = new HashSet<string>() { identContext.GetText().ToLower() };

        // The walk stops at the first name seen twice, so it ends even if an existing chain
        // already loops on itself.
        do
        {
            if (superIdents.Contains(super.Name.ToLower()))
            {
                result.Add(new SemanticError(identContext, "circular dependency detected"));
                // False means a cycle was found; HandleInheritance sets the super only when this
                // is true.
                result.Value = false;

                return result;
            }

            superIdents.Add(super.Name.ToLower());
            // A struct with no super yields null here, which ends the loop.
            super = super.Super!;
        }
        while (super != null);

        result.Value = true;
        return result;
    }

    public override VisitResult<IStructType> VisitStructExtends(PlcOpenStructureTextParser.StructExtendsContext context)
    {
        if ((context.identifier()?.start == null) || context.identifier().HasError())
        {
            return default;
        }
        var result = new VisitResult<IStructType>();
        var structName = context.identifier().GetText();

        // Type lookups use lower-case names, so names that differ only in case refer to the same
        // type.
        if (!_manager.Types.TryGetValue(structName.ToLower(), out var structType))
        {
            result.Add(new SemanticError(context.identifier(), $"type with name '{structName}' does not exist"));
            return result;
        }

        // The pattern reads as not IAnyType and is IStructType, so a generic any-type that also
        // implements IStructType is rejected as a parent.
        if (structType is not IAnyType and IStructType)
        {
            switch (structType)
            {
                case IStructType superType:
                {
                    result.Value = superType;

                    //Add the variables of the supers.
                    foreach (var member in superType.StructMembers)
                    {
                        // TryAdd keeps any variable already registered under the same lower-case
                        // name instead of overwriting it or failing.
                        _manager.Variables.TryAdd(member.Name.ToLower(), new VariableDefinition(member.Name, member.Type, member.InitialValue, false, null));
                    }

                    break;
                }
            }
        }

        else
        {
            result.Add(new SemanticError(context.identifier(), $"struct type expected instead of '{context.identifier().GetText()}'"));
        }

        return result;
    }
}
