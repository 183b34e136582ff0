/*
 * Holds the state shared by one parse of structured text and hands out the visitors that walk it.
 * Each visitor property builds its visitor on first read and returns that same instance afterward.
 * Every visitor except the literal one receives this manager, so they reach one another through
 * it. Through it they also share the variable table, the type table, the parser configuration and
 * the creating context.
 */
using Calsavex.Compilers.Implementations.PLCopen.Visitors;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.Implementations.PLCopen
{
    internal class VisitorManager
    {
        private readonly Dictionary<string, IVariableDefinition> _variables;
        private readonly Dictionary<string, IType> _types;

        private ExpressionVisitor? _expressionVisitor;
        private LiteralVisitor? _literalVisitor;
        private LValueVisitor? _lValueVisitor;
        private TypeVisitor? _typeVisitor;
        private ValueVisitor? _valueVisitor;
        private DefinitionVisitor? _definitionVisitor;
        private InitializationVisitor? _initializationVisitor;
        private StatementVisitor? _statementVisitor;
        private FunctionBlockVisitor? _functionBlockVisitor;
        private StructVisitor? _structVisitor;

        public VisitorManager(StructureTextParserConfig config, 
                              IReadOnlyDictionary<string, IVariableDefinition> variables,
                              IReadOnlyDictionary<string, IType> types)
        {
            // ToDictionary builds new dictionaries, so definitions added later through Variables
            // never reach the dictionaries passed in. The definition and type objects themselves
            // are shared, not copied.
            _variables = variables.ToDictionary(kp => kp.Key, kp => kp.Value);
            _types = types.ToDictionary(kp => kp.Key, kp => kp.Value);
            ParserConfig = config;
        }

        /// <summary>
        /// The type currently being built, if any. While it is set, DefinitionVisitor rejects
        /// member types that lead back to it; while it is null, that check is skipped.
        /// </summary>
        public IType? CreatingContext { get; set; }
        /// <summary>
        /// Exposed as mutable so that visitors can register new definitions. DefinitionVisitor
        /// stores new keys in lower case and checks for duplicates against the lower-cased name.
        /// </summary>
        public IDictionary<string, IVariableDefinition> Variables { get => _variables; }
        public IReadOnlyDictionary<string, IType> Types { get => _types; }

        public ExpressionVisitor ExpressionVisitor 
        { 
            get
            {
                // Created with this manager on the first read; later reads return the same
                // instance. The other visitor properties below follow the same pattern.
                _expressionVisitor ??= new ExpressionVisitor(this);
                return _expressionVisitor;
            }
        }

        public LiteralVisitor LiteralVisitor 
        { 
            get
            {
                // Built without the manager, so it cannot see the shared variables, types or
                // configuration.
                _literalVisitor ??= new LiteralVisitor();
                return _literalVisitor;
            } 
        }

        public LValueVisitor LValueVisitor 
        { 
            get
            {
                _lValueVisitor ??= new LValueVisitor(this);
                return _lValueVisitor;
            } 
        }

        public TypeVisitor TypeVisitor 
        { 
            get
            {
                _typeVisitor ??= new TypeVisitor(this);
                return _typeVisitor;
            } 
        }

        public ValueVisitor ValueVisitor 
        { 
            get
            {
                _valueVisitor ??= new ValueVisitor(this);
                return _valueVisitor;
            } 
        }

        public DefinitionVisitor DefinitionVisitor 
        { 
            get
            {
                _definitionVisitor ??= new DefinitionVisitor(this);
                return _definitionVisitor;
            } 
        }

        public InitializationVisitor InitializationVisitor 
        { 
            get
            {
                _initializationVisitor ??= new InitializationVisitor(this);
                return _initializationVisitor;
            } 
        }

        public StatementVisitor StatementVisitor 
        { 
            get
            {
                _statementVisitor ??= new StatementVisitor(this);
                return _statementVisitor;
            } 
        }

        public FunctionBlockVisitor FunctionBlockVisitor 
        { 
            get
            {
                _functionBlockVisitor ??= new FunctionBlockVisitor(this);
                return _functionBlockVisitor;
            } 
        }

        public StructVisitor StructVisitor 
        { 
            get
            {
                _structVisitor ??= new StructVisitor(this);
                return _structVisitor;
            } 
        }

        public StructureTextParserConfig ParserConfig { get; }
    }
}
