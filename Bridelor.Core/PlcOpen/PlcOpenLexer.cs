/*
 * Splits IEC 61131-3 text into words for highlighting. One regular expression cuts out the words,
 * and each word gets the first symbol kind that a fixed order of set and character checks finds.
 * GetWordColorTable returns the words in order and a table of the first kind seen for each
 * distinct word. PlcOpenMethod separately holds a standard function's name, result type and
 * argument types.
 */
using System.Text.RegularExpressions;
using Bridelor.Core.PlcOpen;

namespace Bridelor.Core
{
    /// <summary>A standard function of IEC 61131-3 with its result and argument types.</summary>
    public class PlcOpenMethod
    {
        public PlcOpenMethod(string name, ItemChoiceType1 returnType, ItemChoiceType1[] parameterTypes, bool isExtensible = false)
        {
            Name = name;
            ReturnType = returnType;
            ParameterTypes = parameterTypes;
            IsExtensible = isExtensible;
        }

        public string Name { get; }
        public ItemChoiceType1 ReturnType { get; }
        public ItemChoiceType1[] ParameterTypes { get; }

        /// <summary>The last argument may be repeated (e.g. MAX, MIN, MUX).</summary>
        public bool IsExtensible { get; }
    }

    /// <summary>Splits IEC 61131-3 code (Structured Text, Instruction List) into words and tells what each word is, for highlighting.</summary>
    public class PlcOpenLexer
    {
        public enum SymbolType { VariableSymbol, ConstantSymbol, LabelSymbol, FunctionSymbol, OperatorSymbol, InstructionSymbol, KeywordSymbol }

        /// <summary>
        /// Every set ignores case, so "End_If" counts as a keyword too; the result table does not
        /// ignore case, so "x" and "X" get separate entries.
        /// </summary>
        private static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
        {
            "IF", "THEN", "ELSIF", "ELSE", "END_IF", "CASE", "OF", "END_CASE", "FOR", "TO", "BY", "DO", "END_FOR", "WHILE", "END_WHILE",
            "REPEAT", "UNTIL", "END_REPEAT", "EXIT", "RETURN", "VAR", "VAR_INPUT", "VAR_OUTPUT", "VAR_IN_OUT", "VAR_GLOBAL", "VAR_TEMP",
            "VAR_EXTERNAL", "END_VAR", "CONSTANT", "RETAIN", "PERSISTENT", "AT", "PROGRAM", "END_PROGRAM", "FUNCTION", "END_FUNCTION",
            "FUNCTION_BLOCK", "END_FUNCTION_BLOCK", "TYPE", "END_TYPE", "STRUCT", "END_STRUCT", "ARRAY",
        };

        private static readonly HashSet<string> Operators = new(StringComparer.OrdinalIgnoreCase) { "AND", "OR", "XOR", "NOT", "MOD" };

        private static readonly HashSet<string> Instructions = new(StringComparer.OrdinalIgnoreCase)
        {
            "LD", "LDN", "ST", "STN", "S", "R", "ANDN", "ORN", "XORN", "ADD", "SUB", "MUL", "DIV", "GT", "GE", "EQ", "NE", "LE", "LT",
            "JMP", "JMPC", "JMPCN", "CAL", "CALC", "CALCN", "RET", "RETC", "RETCN",
        };

        private static readonly HashSet<string> Functions = new(StringComparer.OrdinalIgnoreCase)
        {
            "ABS", "SQRT", "LN", "LOG", "EXP", "SIN", "COS", "TAN", "ASIN", "ACOS", "ATAN", "EXPT", "SEL", "MAX", "MIN", "LIMIT", "MUX",
            "SHL", "SHR", "ROL", "ROR", "LEN", "LEFT", "RIGHT", "MID", "CONCAT", "INSERT", "DELETE", "REPLACE", "FIND", "SIZEOF", "TRUNC",
        };

        /// <summary>
        /// At each position the alternatives are tried left to right: a typed literal such as T#5s,
        /// an identifier with an optional trailing colon, a number such as 1_000.5E+3, a quoted
        /// string, then two-character operators before single ones. Whitespace and other characters
        /// that no alternative matches are skipped.
        /// </summary>
        private static readonly Regex Word = new(@"[A-Za-z_][A-Za-z0-9_]*#[A-Za-z0-9_.:]+|[A-Za-z_][A-Za-z0-9_]*:?|\d[\d_.]*(E[+-]?\d+)?|'[^']*'|:=|<=|>=|<>|[+\-*/=<>();,\[\]]");

        /// <summary>Returns each distinct word of the text with its kind, and the words in order in words.</summary>
        public Dictionary<string, SymbolType> GetWordColorTable(string text, out List<string> words)
        {
            words = new List<string>();
            var table = new Dictionary<string, SymbolType>();
            // Null text is read as empty and gives an empty list and an empty table.
            foreach (Match match in Word.Matches(text ?? string.Empty))
            {
                var word = match.Value;
                var type = Classify(word);
                // A label such as "Start:" is stored as "Start", so a later "JMP Start" hits the
                // same key.
                if (type == SymbolType.LabelSymbol)
                {
                    word = word.TrimEnd(':');
                }

                words.Add(word);
                // TryAdd keeps the first kind. In "Start: ... JMP Start" the word stays a label,
                // but if the jump comes first it stays a variable.
                table.TryAdd(word, type);
            }

            return table;
        }

        private static SymbolType Classify(string word)
        {
            // The first check that hits decides. T#5s only reaches the constant check through its
            // '#', and INT_TO_REAL is a function because of its _TO_ infix.
            if (word.EndsWith(':') && word.Length > 1) return SymbolType.LabelSymbol;
            if (Keywords.Contains(word)) return SymbolType.KeywordSymbol;
            // A word starting with anything other than a letter, digit, '_' or quote is
            // punctuation from the regex, such as := or ;, and counts as an operator.
            if (Operators.Contains(word) || !char.IsLetterOrDigit(word[0]) && word[0] != '_' && word[0] != '\'') return SymbolType.OperatorSymbol;
            if (Instructions.Contains(word)) return SymbolType.InstructionSymbol;
            if (Functions.Contains(word) || word.Contains("_TO_", StringComparison.OrdinalIgnoreCase)) return SymbolType.FunctionSymbol;
            if (char.IsDigit(word[0]) || word[0] == '\'' || word.Contains('#') || word.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || word.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return SymbolType.ConstantSymbol;
            return SymbolType.VariableSymbol;
        }
    }
}
