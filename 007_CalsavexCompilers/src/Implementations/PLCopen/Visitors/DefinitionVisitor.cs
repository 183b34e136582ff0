/*
 * Turns the variable sections of parsed structured text into definition blocks, reporting problems
 * as messages instead of stopping. Each section visitor picks the block's kind and option from the
 * section's keywords. A shared loop then runs a per-line handler over every line and adds what it
 * yields to the block. A line handler resolves the type once, checks each name for compliance and
 * duplicates, creates the definition and registers it under its lower-cased name in the manager's
 * variable table, so later lines and other visitors see it. Initial values, IO addresses and data
 * recursion against the manager's creating context are checked along the way.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Types;
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors
{
    internal class DefinitionVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IVariableDefinitionsBlock>>
    {
        private readonly VisitorManager _manager;

        public DefinitionVisitor(VisitorManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Builds a flat list of definitions for a section that is not wrapped in a block, with
        /// constant and reference treatment both off. Messages from every line are gathered, even
        /// from lines that yield no definitions. Each created definition is also registered in the
        /// manager's variable table as a side effect.
        /// </summary>
        public VisitResult<IEnumerable<IVariableDefinition>> GetVariableDefinitions(PlcOpenStructureTextParser.VariableDefinitionsContext context)
        {
            if (context is null)
            {
                // A missing section yields the result type's default value, not an empty result.
                return default;
            }

            var result = new VisitResult<IEnumerable<IVariableDefinition>>();
            var definitions = new List<VariableDefinition>();
            // A null list of line contexts is treated as empty.
            foreach (var def in context.variableDefinition() ?? Enumerable.Empty<PlcOpenStructureTextParser.VariableDefinitionContext>())
            {
                var hlp = HandleVariableDefinition(def, false, false);
                result.AddMessagesFrom(hlp);
                if (hlp.Value != null)
                {
                    definitions.AddRange(hlp.Value);
                }
            }
            result.Value = definitions;
            return result;       
        }

        public override VisitResult<IVariableDefinitionsBlock> VisitInputDefinitions(PlcOpenStructureTextParser.InputDefinitionsContext context)
        {
            if (context.variableDefinitions() is null)
            {
                return default;
            }
            
            // Input blocks never carry an option, so their lines are built as non-constant values.
            return HandleVariableDefinitionBlock(context.variableDefinitions(), 
                new VariableDefinitionsBlock(DefinitionType.Input, DefinitionOption.None), false);
        }

        public override VisitResult<IVariableDefinitionsBlock> VisitOutputDefinitions(PlcOpenStructureTextParser.OutputDefinitionsContext context)
        {
            if (context.variableDefinitions() is null)
            {
                return default;
            }

            // RETAIN marks the block as retained; without it the block has no option.
            var option = context.RETAIN() is null ? DefinitionOption.None : DefinitionOption.Retain;

            return HandleVariableDefinitionBlock(context.variableDefinitions(),
                new VariableDefinitionsBlock(DefinitionType.Output, option), false);
        }

        public override VisitResult<IVariableDefinitionsBlock> VisitInoutDefinitions(PlcOpenStructureTextParser.InoutDefinitionsContext context)
        {
            if (context.variableDeclarations() is null)
            {
                return default;
            }

            // In-out sections take declarations without initial values and are treated as
            // references, which skips the data recursion check on their types.
            return HandleVariableDeclarationBlock(context.variableDeclarations(),
                new VariableDefinitionsBlock(DefinitionType.InOut, DefinitionOption.None), true);
        }

        public override VisitResult<IVariableDefinitionsBlock> VisitExternalDefinitions(PlcOpenStructureTextParser.ExternalDefinitionsContext context)
        {
            if (context.variableDeclarations() is null)
            {
                return default;
            }

            // External sections also take bare declarations but are not references, so their types
            // are checked for data recursion.
            return HandleVariableDeclarationBlock(context.variableDeclarations(),
                new VariableDefinitionsBlock(DefinitionType.External, DefinitionOption.None), false);
        }

        public override VisitResult<IVariableDefinitionsBlock> VisitLocalDefinitions(PlcOpenStructureTextParser.LocalDefinitionsContext context)
        {
            if (context.localVariableDefinitions() is null)            
            {
                return default;
            }

            // CONSTANT takes precedence over RETAIN: when both tokens are present, only Constant
            // is kept.
            var option = DefinitionOption.None;
            if (context.CONSTANT() is not null)
            {
                option = DefinitionOption.Constant;
            }
            else if (context.RETAIN() is not null)
            {
                option = DefinitionOption.Retain;
            }

            return HandleLocalVariableDefinitionBlock(context.localVariableDefinitions(),
                new VariableDefinitionsBlock(DefinitionType.Local, option));
        }

        private VisitResult<IVariableDefinitionsBlock> HandleLocalVariableDefinitionBlock(PlcOpenStructureTextParser.LocalVariableDefinitionsContext context,
                                                                                          IVariableDefinitionsBlock definition)
        {
            // Local lines handle their own IO address and initializer, and take the constant flag
            // from the block's option inside the handler.
            return HandleVariableDefinitions(context.localVariableDefinition(),
                                             definition,
                                             dec => HandleLocalVariableDefinition(dec, definition));
        }

        private VisitResult<IVariableDefinitionsBlock> HandleVariableDefinitionBlock(PlcOpenStructureTextParser.VariableDefinitionsContext context,
                                                                                     IVariableDefinitionsBlock definition, 
                                                                                     bool treatAsReference)
        {
            // On this path the block comes only from the input and output visitors, whose option
            // is never Constant, so isConst is false here.
            return HandleVariableDefinitions(context.variableDefinition(),
                                             definition, 
                                             def => HandleVariableDefinition(def, 
                                                                             definition.Option == DefinitionOption.Constant,
                                                                             treatAsReference));
        }

        private VisitResult<IVariableDefinitionsBlock> HandleVariableDeclarationBlock(PlcOpenStructureTextParser.VariableDeclarationsContext context,
                                                                                      IVariableDefinitionsBlock definition,
                                                                                      bool treatAsReference)
        {
            return HandleVariableDefinitions(context.variableDeclaration(),
                                             definition, 
                                             dec => HandleVariableDeclaration(dec,
                                                                              definition.Option == DefinitionOption.Constant,
                                                                              treatAsReference));
        }

        /// <summary>
        /// Maps one line context to the definitions it produced, together with its messages.
        /// </summary>
        private delegate VisitResult<IEnumerable<VariableDefinition>> DefinitionTransformation<T>(T parentContext);

        private static VisitResult<IVariableDefinitionsBlock> HandleVariableDefinitions<T>(IEnumerable<T> definitionContexts,
                                                                                           IVariableDefinitionsBlock definition,
                                                                                           DefinitionTransformation<T> transformation)
            where T : ParserRuleContext
        {
            // The result starts with the given block as its value. It is returned even when lines
            // report errors, holding whatever definitions succeeded.
            var visitResult = new VisitResult<IVariableDefinitionsBlock>(definition);
            foreach (var defContext in definitionContexts) 
            {
                var handlerResult = transformation(defContext);
                visitResult.AddMessagesFrom(handlerResult);
                // A failed line contributes only its messages.
                if (handlerResult.Value is not null)
                {
                    foreach (var variable in handlerResult.Value)
                    {
                        visitResult.Value.AddDefinition(variable);
                    }
                }
            }
            return visitResult;
        }

        /// <summary>
        /// Builds one definition from a name and the already resolved type. It is called once per
        /// identifier, so all names on a line share one type.
        /// </summary>
        private delegate VisitResult<VariableDefinition> VariableCreate(string variableName, IType variableType);

        private VisitResult<IEnumerable<VariableDefinition>> HandleLocalVariableDefinition(PlcOpenStructureTextParser.LocalVariableDefinitionContext context,
                                                                                          IVariableDefinitionsBlock definition)
        {
            return HandleDefinitionLine(context.identifier(),
                                        context.type(), 
                                        (varName, varType) => 
                                        {
                                            var returnResult = new VisitResult<VariableDefinition>();
                                            string? scopePosition = null;
                                            // The IO address is validated against the variable's
                                            // type. An invalid address is reported, but the
                                            // variable is still created, just without a scope
                                            // position.
                                            if (context.IoAddress() is not null)
                                            { 
                                                if (IOAddress.IsValid(context.IoAddress().GetText(), varType))
                                                {
                                                    scopePosition = context.IoAddress().Symbol?.Text;
                                                }
                                                else
                                                {
                                                    returnResult.Add(new SemanticError(context.IoAddress().Symbol, $"malformed IO-Address, value '{context.IoAddress().Symbol?.Text}'"));
                                                }
                                            }

                                            IInitialization? initialization = null;
                                            if (context.variableInit() is not null)
                                            {
                                                // The initializer is visited with the target type,
                                                // and its expression is then run through conversion
                                                // to that type. A failed conversion is reported, yet
                                                // the initialization is still kept on the
                                                // definition.
                                                var initVisit = _manager.InitializationVisitor.VisitVariableInit(context.variableInit(), varType);
                                                returnResult.AddMessagesFrom(initVisit);
                                                if (initVisit.Value is not null)
                                                {
                                                    initialization = initVisit.Value;
                                                    var result = TypeConverter.Convert(initialization.Expression, varType);
                                                    if (result.ReturnCode is not OperationReturnCode.Success)
                                                    {
                                                        returnResult.Add(ErrorHelper.ErrorFromOperation(context.variableInit(), result));
                                                    }
                                                }
                                            }

                                            // The constant flag comes from the block option, so
                                            // locals in a block with the Constant option are
                                            // marked constant.
                                            returnResult.Value = new VariableDefinition(varName,
                                                                                        varType,
                                                                                        initialization,
                                                                                        definition.Option == DefinitionOption.Constant,
                                                                                        scopePosition);
                                            return returnResult;
                                        },
                                        false); 
        }

        private VisitResult<IEnumerable<VariableDefinition>> HandleVariableDeclaration(PlcOpenStructureTextParser.VariableDeclarationContext context,
                                                                                       bool isConst,
                                                                                       bool treatAsReference)
        {
            // Declarations are created without an initializer; HandleVariableDefinition attaches
            // one afterwards when the line has one.
            return HandleDefinitionLine(context.identifier(), 
                                        context.type(), 
                                        (varName, varType) => new VisitResult<VariableDefinition>(new VariableDefinition(varName, varType, null, isConst)),
                                        treatAsReference);
        }
        
        private VisitResult<IEnumerable<VariableDefinition>> HandleDefinitionLine(PlcOpenStructureTextParser.IdentifierContext[] identContext,
                                                                                  PlcOpenStructureTextParser.TypeContext typeContext, 
                                                                                  VariableCreate creation,
                                                                                  bool treatAsReference)
        {
            // Starts with an empty sequence, so every early return still hands back an empty
            // result rather than a missing one.
            var variableResult = new VisitResult<IEnumerable<VariableDefinition>>(Enumerable.Empty<VariableDefinition>());

            // A line without a type or without names yields nothing and no message.
            if (typeContext is null || !identContext.Any())
            {
                return variableResult;
            }
            
            // The type is resolved once for the whole line. For a line declaring a and b of one
            // type, both definitions receive the same type object.
            var typeResult = HandleDefinitionType(typeContext, treatAsReference);
            variableResult.AddMessagesFrom(typeResult);
            // When the type cannot be resolved or causes data recursion, none of the line's names
            // are created; only the type's messages are returned.
            if (typeResult.Value is null)
            {
                return variableResult;
            }

            var createdVariables = new List<VariableDefinition>();
            foreach (var currIdent in identContext)
            {
                var varName = currIdent.GetText();

                // A non-compliant name is reported but still defined.
                if (!Validations.IsPlcOpenCompliant(varName))
                {
                    variableResult.Add(VisitError.IsNotPlcOpenCompliant(currIdent, varName));
                }

                // Names are compared in lower case, so declaring Count after count is reported and
                // that name skipped. Repeats within the same line are caught too, because each
                // name is registered before the next one is checked.
                if (_manager.Variables.ContainsKey(varName.ToLower()))
                {
                    variableResult.Add(VisitError.MemberAlreadyDefined(currIdent, varName));
                    continue;
                }

                var createdVariableResult = creation(varName, typeResult.Value);
                variableResult.AddMessagesFrom(createdVariableResult);
                if (createdVariableResult.Value is not null)
                {
                    createdVariables.Add(createdVariableResult.Value);
                    // Registering at once makes the name visible to every later line and to the
                    // other visitors that share the manager.
                    _manager.Variables.Add(varName.ToLower(), createdVariableResult.Value);
                }
            }

            variableResult.Value = createdVariables;
            return variableResult;
        }

        private VisitResult<IType> HandleDefinitionType(PlcOpenStructureTextParser.TypeContext typeContext, 
                                                        bool treatAsReference)
        {
            if (typeContext is null)
            {
                return default;
            }

            var typeResult = _manager.TypeVisitor.VisitType(typeContext);

            // Reference-treated types skip the recursion check. When recursion is found, the error
            // is attached and the value cleared, so callers see a failed type.
            if (!treatAsReference && typeResult.Value is not null)
            {
                var dataRecError = GetDataRecursionError(typeContext, typeResult.Value);
                if (dataRecError is not null)
                {
                    typeResult.Add(dataRecError);
                    typeResult.Value = null;
                }
            }

            return typeResult;
        }

        private IParseError? GetDataRecursionError(PlcOpenStructureTextParser.TypeContext typeContext, IType type)
        {
            // Outside the building of a type, no recursion check is made.
            if (_manager.CreatingContext is null)
            {
                return default;
            }

            // Recursion is judged by passing the member's type and the name of the type being
            // created to the validation helper.
            if (Validations.ResultsInDataRecursion(type, _manager.CreatingContext.Name))
            {
                return new SemanticError(typeContext, "data recursion detected");
            }

            return null;
        }

        private VisitResult<IEnumerable<VariableDefinition>> HandleVariableDefinition(PlcOpenStructureTextParser.VariableDefinitionContext context,
                                                                                      bool isConst, 
                                                                                      bool treatAsReference)
        {
            // A line without a declaration part yields the default result.
            if (context.variableDeclaration() is null) 
            {
                return default!;
            }

            // Names are created and registered first, without an initial value.
            var result = HandleVariableDeclaration(context.variableDeclaration(), isConst, treatAsReference);

            if (context.variableInit() is not null)
            {
                // The initializer is checked against the type of the first created definition,
                // which is null when no definition was created. Unlike local lines, no conversion
                // check is made here.
                var initVisit = _manager.InitializationVisitor.VisitVariableInit(context.variableInit(), result.Value?.FirstOrDefault()?.Type);
                result.AddMessagesFrom(initVisit);
                if (result.Value is not null && initVisit.Value is not null)
                {
                    // The same initialization object is attached to every name on the line. The
                    // definitions are the objects already held in the manager's variable table, so
                    // those entries receive it too.
                    foreach (var def in result.Value)
                    {
                        def.InitialValue = initVisit.Value;
                    }
                }
            }

            return result;
        }
    }
}
