namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

/// <summary>
/// Tells whether the lower-cased text before a literal's '#' is a prefix the literal accepts.
/// </summary>
internal delegate bool PrefixMatch(string prefix);
