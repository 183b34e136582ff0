/*
 * Builds a function block type from a parsed Structured Text function block declaration and
 * gathers its errors alongside the result. Both public visit entry points go through
 * GetFunctionBlockInterface, which resolves the name, visibility, inheritance and variable blocks;
 * VisitFunctionBlock also passes the body to the manager's statement visitor. Names after EXTENDS
 * and IMPLEMENTS are looked up by lower-cased name in the manager's type table, and variable
 * sections are handed to the manager's definition visitor. While a block is being built it is the
 * manager's creating context, and the previous context is put back afterwards.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using static Calsavex.Compilers.Generated.Grammar.PlcOpenStructureTextParser;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors
{
    internal class FunctionBlockVisitor : Generated.Grammar.PlcOpenStructureTextBaseVisitor<
        VisitResult<IFunctionBlockType>>
    {
        /// <summary>
        /// Shared manager that provides the other visitors, the table of registered types and the
        /// current creating context.
        /// </summary>
        private readonly VisitorManager _manager;

        public FunctionBlockVisitor(VisitorManager manager)
            : base()
        {
            _manager = manager;
        }

        /// <summary>
        /// Yields default rather than an empty result when the rule holds no function block.
        /// </summary>
        public override VisitResult<IFunctionBlockType> VisitFunctionBlockOnly(FunctionBlockOnlyContext context)
            => context.functionBlock() != null ? VisitFunctionBlock(context.functionBlock()) : default;

        public override VisitResult<IFunctionBlockType> VisitFunctionBlock(FunctionBlockContext context)
        {
            VisitResult<IFunctionBlockType> result = new VisitResult<IFunctionBlockType>();
            // The interface is built first and its messages come before those of the statement
            // list, so errors appear in declaration order.
            VisitResult<FunctionBlockType> fb = GetFunctionBlockInterface(context.functionBlockDefinition());
            result.AddMessagesFrom(fb);

            result.AddMessagesFrom(_manager.StatementVisitor.VisitStatementList(context.statementList()));

            // If no type was built, the result has no value but still carries every message from
            // the declaration and the body.
            if (fb.Value != null)
            {
                result.Value = fb.Value;
            }

            return result;
        }

        /// <summary>
        /// Only the messages are kept and the built type is dropped, so this override reports
        /// errors without handing back the type.
        /// </summary>
        public override VisitResult<IFunctionBlockType> VisitFunctionBlockDefinition(FunctionBlockDefinitionContext context)
        {
            VisitResult<IFunctionBlockType> result = new VisitResult<IFunctionBlockType>();
            result.AddMessagesFrom(GetFunctionBlockInterface(context));

            return result;
        }

        /// <summary>
        /// Rejects reserved keywords and names already in the type table, both compared in lower
        /// case; for example "Timer" clashes with a registered "timer". A single name can get both
        /// errors.
        /// </summary>
        private VisitResult<string> GetName(FunctionBlockDefinitionContext context)
        {
            VisitResult<string> result = new VisitResult<string>();

            string? name = context?.identifier()?.GetText();
            if (name != null)
            {
                if (StructureTextGrammar.KeyWords.Contains(name.ToLower()))
                {
                    result.Add(VisitError.KeyWordIsReserved(context!.identifier(), name));
                }

                if (_manager.Types.ContainsKey(name.ToLower()))
                {
                    result.Add(new SemanticError(context!.identifier(), $"a type with name '{name}' is already defined"));
                }
            }

            // A missing identifier gives an empty name and adds no error.
            result.Value = name ?? string.Empty;

            return result;
        }

        public VisitResult<FunctionBlockType> GetFunctionBlockInterface(FunctionBlockDefinitionOnlyContext context)
        {
            // Unwraps the wrapper rule; a null context is passed on and yields default.
            return GetFunctionBlockInterface(context?.functionBlockDefinition());
        }

        private VisitResult<FunctionBlockType> GetFunctionBlockInterface(FunctionBlockDefinitionContext context)
        {
            if (context == null)
            {
                return default;
            }

            VisitResult<FunctionBlockType> result = new VisitResult<FunctionBlockType>();

            VisitResult<string> name = GetName(context);
            result.AddMessagesFrom(name);
            // Created with neutral settings so it can serve as the creating context while its
            // parts are visited; visibility, inheritance and variables are filled in below.
            FunctionBlockType fb = new FunctionBlockType(name.Value ?? string.Empty,
                FunctionBlockVisibility.None, null, null, null, null, null, false, false);

            // The previous context is saved so nested visitors see this block while it is built,
            // and it is restored just before returning.
            IType? oldContext = _manager.CreatingContext;
            _manager.CreatingContext = fb;

            fb.Visibility = GetVisibility(context);
            VisitResult<Inheritance> inheritance = GetInheritance(context);

            result.AddMessagesFrom(inheritance);
            // Inheritance fields are copied only when a value exists; otherwise the neutral values
            // from construction remain.
            if (inheritance.Value != null)
            {
                fb.DefinedImplementedInterfaces = inheritance.Value.ImplementedInterfaces;
                fb.Super = inheritance.Value.Super;
                fb.IsAbstract = inheritance.Value.IsAbstract;
                fb.IsFinal = inheritance.Value.IsFinal;
            }

            VisitResult<IEnumerable<IVariableDefinitionsBlock>> ioVarDeclarations = GetVarDeclarations(context.ioVarDeclarations());
            result.AddMessagesFrom(ioVarDeclarations);
            VisitResult<IEnumerable<IVariableDefinitionsBlock>> varDeclarations = GetVarDeclarations(context.otherVarDeclarations());
            result.AddMessagesFrom(varDeclarations);
            // Input/output sections come before the other sections in the combined array, and a
            // null result from either side counts as empty.
            fb.DefinedVariableDefinitions = SafeConcat(ioVarDeclarations.Value, varDeclarations.Value).ToArray();


            result.Value = fb;

            _manager.CreatingContext = oldContext;

            return result;
        }
        /// <summary>
        /// A null sequence is treated as empty, so two nulls give an empty sequence instead of an
        /// exception.
        /// </summary>
        private static IEnumerable<T> SafeConcat<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            IEnumerable<T> concat = Enumerable.Empty<T>();

            if (a != null)
            {
                concat = concat.Concat(a);
            }
            if (b != null)
            {
                concat = concat.Concat(b);
            }

            return concat;
        }
        /// <summary>
        /// Each context is visited in order; a block that produces no value is skipped, but its
        /// messages are kept. A null array gives an empty list.
        /// </summary>
        private VisitResult<IEnumerable<IVariableDefinitionsBlock>> GetVarDeclarations(ParserRuleContext[]? contexts)
        {
            VisitResult<IEnumerable<IVariableDefinitionsBlock>> result = new VisitResult<IEnumerable<IVariableDefinitionsBlock>>();

            List<IVariableDefinitionsBlock> defs = new List<IVariableDefinitionsBlock>();
            if (contexts != null)
            {
                for (int i = 0; i < contexts.Length; i++)
                {
                    VisitResult<IVariableDefinitionsBlock> def = _manager.DefinitionVisitor.Visit(contexts[i]);

                    result.AddMessagesFrom(def);

                    if (def.Value != null)
                    {
                        defs.Add(def.Value);
                    }
                }
            }

            result.Value = defs;

            return result;
        }

        /// <summary>
        /// PRIVATE is checked first, then PUBLIC, then INTERNAL, and the first one found decides;
        /// with no access options or none of these keywords the result is None.
        /// </summary>
        private static FunctionBlockVisibility GetVisibility(FunctionBlockDefinitionContext context)
        {
            if (context.fbAccessOptions() != null)
            {
                FbAccessOptionsContext opts = context.fbAccessOptions();

                if (opts.PRIVATE() != null)
                {
                    return FunctionBlockVisibility.Private;
                }
                if (opts.PUBLIC() != null)
                {
                    return FunctionBlockVisibility.Public;
                }
                if (opts.INTERNAL() != null)
                {
                    return FunctionBlockVisibility.Internal;
                }
            }

            return FunctionBlockVisibility.None;
        }

        private VisitResult<Inheritance> GetInheritance(FunctionBlockDefinitionContext context)
        {
            VisitResult<Inheritance> result = new VisitResult<Inheritance>();

            VisitResult<IFunctionBlockType> super = GetBaseFunctionBlock(context.fbExtends());
            result.AddMessagesFrom(super);

            VisitResult<IEnumerable<IInterfaceType>> interfaces = GetInterfaces(context.fbImplements());
            result.AddMessagesFrom(interfaces);

            // The first flag is set whenever FINAL is present. The second is set only when
            // ABSTRACT is present and FINAL is not, so a block marked both FINAL and ABSTRACT gets
            // only the first flag.
            result.Value = new Inheritance(!(context.FINAL() == null),
                context.ABSTRACT() != null && context.FINAL() == null,
                super.Value,
                interfaces.Value);

            return result;
        }

        /// <summary>
        /// Without an EXTENDS clause the result has no value and no error. An unknown name, or a
        /// type that is not a function block, adds an error and leaves the value empty.
        /// </summary>
        private VisitResult<IFunctionBlockType> GetBaseFunctionBlock(FbExtendsContext context)
        {
            VisitResult<IFunctionBlockType> result = new VisitResult<IFunctionBlockType>();

            if (context?.identifier() != null)
            {
                string name = context.identifier().GetText();

                if (!_manager.Types.TryGetValue(name.ToLower(), out IType? type))
                {
                    result.Add(new SemanticError(context.identifier(), $"type with name '{name}' does not exist"));
                }
                else
                {
                    IFunctionBlockType? fb = type as IFunctionBlockType;

                    if (fb == null)
                    {
                        result.Add(new SemanticError(context.identifier(), $"can only inherit from function blocks"));
                    }
                    else
                    {
                        result.Value = fb;
                    }
                }
            }

            return result;
        }
        private VisitResult<IEnumerable<IInterfaceType>> GetInterfaces(FbImplementsContext context)
        {
            VisitResult<IEnumerable<IInterfaceType>> result = new VisitResult<IEnumerable<IInterfaceType>>();

            List<IInterfaceType> ifaces = new List<IInterfaceType>();
            if (context != null)
            {
                // Each listed name is checked on its own: an unknown type, a type that is not an
                // interface, or a repeat is reported and skipped. For example, "IMPLEMENTS IA, ia"
                // keeps IA and reports the second entry, since the stored interface's Name is
                // compared with the written text regardless of case.
                foreach (IdentifierContext iface in context.identifier())
                {
                    string ifaceValue = iface.GetText();
                    if (!_manager.Types.TryGetValue(ifaceValue.ToLower(), out IType? type))
                    {
                        result.Add(new SemanticError(iface, $"type with name '{ifaceValue}' does not exist"));
                    }
                    else
                    {
                        IInterfaceType? interfaceType = type as IInterfaceType;

                        if (interfaceType == null)
                        {
                            result.Add(new SemanticError(iface, $"interface expected"));
                        }
                        else if (ifaces.Any(i => i.Name.Equals(ifaceValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            result.Add(new SemanticError(iface, $"multiple usage of the same interface with name '{ifaceValue}'"));
                        }
                        else
                        {
                            ifaces.Add(interfaceType);
                        }
                    }
                }
            }

            // The value is always a list, possibly empty, holding only the interfaces that passed
            // every check.
            result.Value = ifaces;

            return result;
        }
    }
}
