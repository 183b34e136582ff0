/*
 * Holds the reserved words of Structured Text as one lowercase set that other code can look up.
 */
namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// Only static data; there is nothing to instantiate.
/// </summary>
public static class StructureTextGrammar
{
    /// <summary>
    /// The set uses the default string comparer, so lookups are case-sensitive. Contains("if") is
    /// true but Contains("IF") is false, so callers must lowercase a word before checking it.
    /// Entries listed twice, such as "super", are stored once. Besides statement and type keywords,
    /// the set holds instruction-list mnemonics such as "ld", "st" and "jmpc", short forms such as
    /// "dt", "tod" and "ltod", and the single letters "r" and "s". Through IReadOnlySet it offers
    /// lookups but no Add.
    /// </summary>
    public static readonly IReadOnlySet<string> KeyWords = new SortedSet<string>(new[]
                                                                                 {
                                                                                 "abs", "abstract", "acos", "action", "add", "adr", "and", "andn", "array",
                                                                                 "asin", "at", "atan", "bit", "bitadr", "bool", "by", "byte", "cal", "calc",
                                                                                 "calcn", "case", "constant", "continue", "cos", "date", "date_and_time",
                                                                                 "dint", "div", "do", "dt", "dword", "else", "elsif", "end_action",
                                                                                 "end_case", "end_for", "end_function", "end_function_block", "end_if",
                                                                                 "end_program", "end_repeat", "end_struct", "end_type", "end_union", "end_var",
                                                                                 "end_while", "eq", "exit", "exp", "expt", "extends", "false", "final", "for",
                                                                                 "function", "function_block", "ge", "gt", "if", "implements", "indexof",
                                                                                 "int", "internal", "interface", "jmp", "jmpc", "jmpcn", "ld", "ldn", "ldate",
                                                                                 "ldate_and_time", "ldt", "le", "lint", "ln", "log", "lreal", "lt", "ltime",
                                                                                 "ltime_of_day", "ltod", "lword", "max", "method", "min", "mod", "move", "mul",
                                                                                 "mux", "ne", "not", "of", "or", "orn", "params", "persistent", "pointer",
                                                                                 "private", "program", "protected", "public", "r", "read_only", "read_write",
                                                                                 "real", "reference", "repeat", "ret", "retain", "retc", "retcn", "return",
                                                                                 "rol", "ror", "s", "sel", "shl", "shr", "sin", "sint", "sizeof", "super",
                                                                                 "sqrt", "st", "stn", "string", "struct", "super", "sub", "tan", "then",
                                                                                 "this", "time", "time_of_day", "to", "tod", "true", "trunc", "type", "udint",
                                                                                 "uint", "ulint", "until", "usint", "var", "var_config", "var_external",
                                                                                 "var_global", "var_in_out", "var_input", "var_output", "var_stat", "var_temp",
                                                                                 "while", "word", "wstring", "xor", "xorn",
                                                                                 }
                                                                                );
}
