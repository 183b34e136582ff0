namespace Calsavex.Compilers.PLCopen.Types;

/// <summary>
/// The character kind of a string: single byte (STRING) or wide (WSTRING).
/// </summary>
public enum StringElementType
{
    Character,
    WildCharacter
}
