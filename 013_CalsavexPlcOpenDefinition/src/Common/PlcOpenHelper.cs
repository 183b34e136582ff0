namespace Calsavex.PlcOpen.Common;

public static class PlcOpenHelper
{
    /// <summary>
    /// True when the name is a valid IEC 61131-3 identifier: it starts with an ASCII letter or an
    /// underscore, holds only ASCII letters, digits and underscores, and has no two underscores in
    /// a row.
    /// </summary>
    public static bool IsNamePlcOpenConform(string name)
    {
        return !string.IsNullOrEmpty(name)
            && !char.IsAsciiDigit(name[0])
            && !name.Contains("__")
            && name.All(c => char.IsAsciiLetterOrDigit(c) || c == '_');
    }
}
