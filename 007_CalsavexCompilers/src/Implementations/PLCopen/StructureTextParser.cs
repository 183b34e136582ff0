/*
 * Keeps a registry of variables and types under lower-cased names and parses Structured Text
 * fragments against it. Every public Parse method goes through Parse, which first runs
 * ResolveDependencies. That step rejects unknown dummy types and, when auto-mapping is on,
 * flattens the type hierarchy, parses pending struct member initializers and rebinds variable
 * types; it then parses pending variable initializers. Next the input is lexed with ANTLR, and the
 * parser is handed to a VisitorManager over the shared dictionaries. The visitor result is then
 * wrapped with the syntax errors first and one symbol for each token. The Add methods fill the
 * unresolved and uninitialized sets that this resolution drains.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Types.Minor;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Shared.Types.Nothing;

namespace Calsavex.Compilers.Implementations.PLCopen;

internal class StructureTextParser
    : IStructureTextParser
{
    private readonly StructureTextParserConfig _config;

    /// <summary>
    /// Keys are variable names lower-cased, so "Motor" and "MOTOR" are the same entry.
    /// </summary>
    private readonly Dictionary<string, IVariableDefinition> _variables
        = new();

    /// <summary>
    /// Names whose types still need ReplaceType against the type table; drained by
    /// ResolveVariableDependencies.
    /// </summary>
    private readonly HashSet<string> _unresolvedVariables = new();

    /// <summary>
    /// Names with an initializer held only as text; drained by InitializeVariables.
    /// </summary>
    private readonly HashSet<string> _uninitializedVariables = new();

    /// <summary>
    /// Not readonly because FlattenHierarchy swaps in a rebuilt dictionary.
    /// </summary>
    private Dictionary<string, IType> _types
        = new();

    private readonly HashSet<string> _unresolvedTypes = new();

    /// <summary>
    /// Struct types that have members with a textual initial value but no parsed one.
    /// </summary>
    private readonly HashSet<string> _uninitializedTypes = new();

    /// <summary>
    /// Auto-resolved placeholder types found inside added types; each must have a matching entry in
    /// _types before any parse.
    /// </summary>
    private readonly HashSet<AutoResolvedType> _dummies = new();

    public StructureTextParser(StructureTextParserConfig config)
    {
        _config = config;
    }

    public StructureTextParser()
        : this(new StructureTextParserConfig())
    {
    }

    private static ParserInitialization GetParserComponents(
        string input)
    {
        var lexer = new PlcOpenStructureTextLexer(new AntlrInputStream(input));

        var tokens = new CommonTokenStream(lexer);
        // Fill lexes the whole input, so GetTokens returns every token, including ones the parser
        // never visits.
        tokens.Fill();

        var parser = new PlcOpenStructureTextParser(tokens);

        var syntaxErrors = new List<IParseError>();
        parser.AddErrorListener(new SyntaxErrorListener(syntaxErrors));

        return new ParserInitialization(parser, syntaxErrors, tokens.GetTokens());
    }

    public IParseResult<IFunctionBlockType> ParseFunctionBlock(
        string fb)
    {
        return Parse(fb,
            static (manager, parser) => manager.FunctionBlockVisitor.VisitFunctionBlockOnly(parser.functionBlockOnly()));
    }

    public IParseResult<IFunctionBlockDefinition> ParseFunctionBlockInterface(
        string fbInterface)
    {
        return Parse(fbInterface,
            static (manager, parser) =>
            {
                var defResult = manager.FunctionBlockVisitor.GetFunctionBlockInterface(
                    parser.functionBlockDefinitionOnly());

                // Copies errors, warnings and messages even when no definition is produced; Value
                // stays null in that case.
                var result = new VisitResult<IFunctionBlockDefinition>();
                result.AddMessagesFrom(defResult);

                if (defResult.Value is not null)
                {
                    result.Value = new FunctionBlockDefinition(
                        defResult.Value.Name,
                        defResult.Value.IsAbstract,
                        defResult.Value.IsFinal,
                        defResult.Value.Visibility,
                        defResult.Value.DefinedVariableDefinitions);
                }

                return result;
            });
    }

    public IParseResult<IStructType> ParseStruct(
        string @struct)
    {
        return Parse(@struct,
            static (manager, parser) =>
                manager.StructVisitor.VisitStructDefinition(parser.structDefinition()));
    }

    public IParseResult<Nothing> ParseStatementList(
        string statementList)
    {
        return Parse(statementList,
            static (manager, parser) =>
                manager.StatementVisitor.VisitStatementListOnly(parser.statementListOnly()));
    }

    public IParseResult<Nothing> ParseStatement(
        string statement)
    {
        return Parse(statement,
            static (manager, parser) =>
                manager.StatementVisitor.VisitStatementOnly(parser.statementOnly()));
    }

    public IParseResult<IExpression> ParseExpression(
        string expression,
        IType? expectedType = null)
    {
        // Not static, because the lambda captures expectedType.
        return Parse(expression,
            (manager, parser) =>
                manager.ExpressionVisitor.VisitExpressionOnly(parser.expressionOnly(), expectedType));
    }

    public IParseResult<IType> ParseType(
        string type)
    {
        return Parse(type,
            static (manager, parser) =>
                manager.TypeVisitor.VisitTypeOnly(parser.typeOnly()));
    }

    public IParseResult<IInitialization> ParseInitialization(
        string initialization,
        IType? expectedType = null)
    {
        return Parse(initialization,
            (manager, parser) =>
                manager.InitializationVisitor.VisitVariableInitOnly(parser.variableInitOnly(), expectedType));
    }

    private IParseResult<T> Parse<T>(
        string input,
        Func<VisitorManager, PlcOpenStructureTextParser, VisitResult<T>> rootSelect)
    {
        // Resolution runs before every parse, so definitions added since the last call take effect
        // here.
        ResolveDependencies();

        var (parser, syntaxErrors, tokens) = GetParserComponents(input);
        // Built after resolution, so the visitors see the flattened type dictionary and the
        // updated variables.
        var manager = new VisitorManager(_config, _variables, _types);

        var result = StructureTextParseResult<T>.FromVisitResult(
            rootSelect(manager, parser));

        // Syntax errors come first, followed by the visitor's own errors.
        result.Errors = syntaxErrors
            .Concat(result.Errors)
            .ToArray();

        // symbols from all tokens, this causes symbols to overlap
        // but also covers entries in the code where there are no visitors
        // like in the function block or program io definitions
        result.Symbols = tokens
            .Select(t => Symbol.FromToken(t))
            .ToArray();

        return result;
    }

    /// <summary>
    /// Throws ArgumentException for generated kinds; an alias over a primitive is still accepted.
    /// </summary>
    public void Add(
        IType type)
    {
        // primitives, arrays and auto mapped types are generated internally
        // and are therefore not static or can be resolved at runtime
        if ((TypeInfo.IsPrimitive(type) && type is not IAliasType)
            || type is IArrayType or IPointerType or IReferenceType or AutoResolvedType)
        {
            throw new ArgumentException(
                "please do not add primitive, array, reference, " +
                "pointer or auto resolved types");
        }

        // A type already registered with the same case-insensitive name is replaced.
        ForceTypeOverwrite(type);

        // Dependencies already registered keep their entry, because TryAdd leaves existing names
        // untouched.
        AddConsiderableTypes(type);

        AddAutoMappedTypes(type);
    }

    public void Add(
        IVariableDefinition variable)
    {
        if (variable.Type
            is IMethodType or IPropertyType or IFunctionType or IProgramType)
        {
            throw new ArgumentException(
                "methods, properties, functions and " +
                "program types are not allowed as variable type");
        }

        // Lower-casing makes lookups case-insensitive; Dictionary.Add throws on a duplicate, so a
        // variable whose name differs only in case is rejected.
        var name = variable.Name.ToLower();

        _variables.Add(name, variable);
        _unresolvedVariables.Add(name);

        // An initializer that is still only text is queued and parsed against the variable's type
        // on the next parse.
        if (variable.InitialValue is null
            && !string.IsNullOrEmpty(variable.InitialValueAsPlainText))
        {
            _uninitializedVariables.Add(name);
        }

        AddConsiderableTypes(variable.Type);

        AddAutoMappedTypes(variable.Type);
    }

    /// <summary>
    /// Only variables are cleared; registered types and dummies remain.
    /// </summary>
    public void ClearVariables()
    {
        _variables.Clear();
        _unresolvedVariables.Clear();
        _uninitializedVariables.Clear();
    }

    private void ForceTypeOverwrite(
        IType type)
    {
        var typeName = type.Name.ToLower();

        // The indexer replaces an existing entry, unlike the TryAdd in AddConsiderableTypes.
        _types[typeName] = type;
        _unresolvedTypes.Add(typeName);

        if (NeedsToBeInitialized(type))
        {
            _uninitializedTypes.Add(typeName);
        }
    }

    private static bool NeedsToBeInitialized(
        IType type)
    {
        // Checked first, so a type that is also a struct never needs initialization.
        if (type is IAnyType)
        {
            return false;
        }

        if (type is IStructType structType)
        {
            return structType.DefinedStructMembers.Any(
                m => m.InitialValue is null
                     && !string.IsNullOrEmpty(m.InitialValueAsPlainText));
        }

        return false;
    }

    private void AddConsiderableTypes(
        IType type)
    {
        foreach (var dependency in TypeOperations.GetConsiderableTypesWithin(type))
        {
            var name = dependency.Name.ToLower();

            // Only newly added dependencies are queued for resolution and initialization.
            if (_types.TryAdd(name, dependency))
            {
                _unresolvedTypes.Add(name);

                if (NeedsToBeInitialized(dependency))
                {
                    _uninitializedTypes.Add(name);
                }
            }
        }
    }

    private void AddAutoMappedTypes(
        IType type)
    {
        foreach (var dependency in TypeOperations.GetDummyTypesWithin(type))
        {
            _dummies.Add(dependency);
        }
    }

    /// <summary>
    /// A dummy counts as unresolvable until a type with the same lower-cased name is registered.
    /// </summary>
    public IEnumerable<IType> UnresolvableTypeReferences()
    {
        return _dummies
            .Where(d => !_types.ContainsKey(d.Name.ToLower()));
    }

    private void ResolveDependencies()
    {
        // Throws with the names listed, so no parse starts while a placeholder type is missing.
        if (UnresolvableTypeReferences().Any())
        {
            throw new ArgumentException(
                "there are still unresolved types which definitions have to be added: " +
                string.Join(", ", UnresolvableTypeReferences()));
        }

        // Order matters: types are flattened before struct initializers are parsed against them,
        // and variable types are rebound before their initializers are parsed.
        if (_config.AutoMapTypeDependencies)
        {
            FlattenHierarchy();

            InitializeTypes();

            ResolveVariableDependencies();
        }

        // Runs whether or not auto-mapping is enabled.
        InitializeVariables();
    }

    private void FlattenHierarchy()
    {
        // Clearing these sets before rebuilding means a nested parse triggered from
        // InitializeTypes finds nothing left to flatten.
        if (_dummies.Any() || _unresolvedTypes.Count != 0)
        {
            _dummies.Clear();
            _unresolvedTypes.Clear();

            _types = TypeOperations.FlattenTypeHierarchy(_types)
                .ToDictionary(kp => kp.Key.ToLower(), kp => kp.Value);
        }
    }

    private void InitializeTypes()
    {
        if (_uninitializedTypes.Count == 0)
        {
            return;
        }

        // Collects the struct members whose initializer is still only text; only concrete
        // StructMember instances can be updated.
        var queue = _uninitializedTypes
            // get the struct types with uninitialized members
            .Select(k => _types[k])
            .OfType<IStructType>()
            .SelectMany(s => s.DefinedStructMembers)
            .Where(m =>
                m.InitialValue is null
                && !string.IsNullOrEmpty(m.InitialValueAsPlainText))
            .OfType<StructMember>()
            .ToArray();

        // Cleared before the loop because ParseInitialization re-enters ResolveDependencies; with
        // the set empty, that nested call returns here at once.
        _uninitializedTypes.Clear();

        foreach (var structMember in queue)
        {
            var parseResult = ParseInitialization(
                structMember.InitialValueAsPlainText!,
                structMember.Type);

            // On failure the member keeps only its text, and the errors are dropped; it is not
            // queued again.
            if (parseResult.Value is not null)
            {
                structMember.InitialValue = parseResult.Value;
            }
        }
    }

    private void ResolveVariableDependencies()
    {
        if (_unresolvedVariables.Count == 0)
        {
            return;
        }

        // The queue is copied and the set cleared before rebuilding, for the same re-entrancy
        // reason as in InitializeTypes.
        var queue = _unresolvedVariables.Select(k =>
                new KeyValuePair<string, IVariableDefinition>(k, _variables[k]))
            .ToArray();

        _unresolvedVariables.Clear();

        foreach (var kp in queue)
        {
            var variable = kp.Value;

            // A parsed value is kept as is; otherwise the text is carried over so
            // InitializeVariables can parse it against the rebound type.
            if (variable.InitialValue is not null)
            {
                _variables[kp.Key] = new VariableDefinition(
                    variable.Name,
                    variable.Type.ReplaceType(_types),
                    variable.InitialValue,
                    variable.IsConstant,
                    variable.IOAddress);
            }
            else
            {
                _variables[kp.Key] = new VariableDefinition(
                    variable.Name,
                    variable.Type.ReplaceType(_types),
                    variable.InitialValueAsPlainText,
                    variable.IsConstant,
                    variable.IOAddress);
            }
        }
    }

    private void InitializeVariables()
    {
        if (_uninitializedVariables.Count == 0)
        {
            return;
        }

        var queue = _uninitializedVariables.Select(k =>
                new KeyValuePair<string, IVariableDefinition>(k, _variables[k]))
            .ToArray();

        // Cleared first so the nested ParseInitialization calls do not process these variables
        // again.
        _uninitializedVariables.Clear();

        foreach (var kp in queue)
        {
            var variable = kp.Value;

            var parseResult = ParseInitialization(
                variable.InitialValueAsPlainText!,
                variable.Type);

            // A failed parse leaves the variable with its text initializer, and it is not retried
            // on later parses.
            if (parseResult.Value is not null)
            {
                _variables[kp.Key] = new VariableDefinition(
                    variable.Name,
                    variable.Type,
                    parseResult.Value,
                    variable.IsConstant,
                    variable.IOAddress);
            }
        }
    }

    /// <summary>
    /// Appends each ANTLR syntax error to the list shared with Parse; line and column come from the
    /// offending token.
    /// </summary>
    private sealed class SyntaxErrorListener : IAntlrErrorListener<IToken>
    {
        private readonly IList<IParseError> _errors;

        public SyntaxErrorListener(IList<IParseError> errors)
        {
            _errors = errors;
        }

        public void SyntaxError(
            IRecognizer recognizer,
            IToken offendingSymbol,
            int line, int charPositionInLine,
            string msg,
            RecognitionException e)
        {
            _errors.Add(new SyntaxError(offendingSymbol, msg));
        }
    }

    /// <summary>
    /// Bundles the parser, its error list and all tokens; Deconstruct lets Parse unpack them in a
    /// single tuple assignment.
    /// </summary>
    private sealed class ParserInitialization
    {
        public ParserInitialization(
            PlcOpenStructureTextParser parser,
            IList<IParseError> syntaxErrors,
            IList<IToken> tokens)
        {
            Parser = parser;
            SyntaxErrors = syntaxErrors;
            Tokens = tokens;
        }

        public PlcOpenStructureTextParser Parser { get; }

        public IList<IParseError> SyntaxErrors { get; }

        public IList<IToken> Tokens { get; }

        public void Deconstruct(
            out PlcOpenStructureTextParser parser,
            out IList<IParseError> syntaxErrors,
            out IList<IToken> tokens)
        {
            parser = Parser;
            syntaxErrors = SyntaxErrors;
            tokens = Tokens;
        }
    }
}
