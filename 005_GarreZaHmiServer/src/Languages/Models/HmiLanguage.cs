using System.Globalization;

namespace GarreZa.Hmi.Server.Languages.Models;

/// <summary>A language of the HMI: its LCID code as the project lists it, and its culture.</summary>
public record HmiLanguage(string LcidCode, CultureInfo Culture)
{
    public string DisplayName => Culture.NativeName;

    /// <summary>Takes an LCID ("1031") or a culture name ("de-DE").</summary>
    public static HmiLanguage FromCode(string code) =>
        new(code, int.TryParse(code, out var lcid) ? CultureInfo.GetCultureInfo(lcid) : CultureInfo.GetCultureInfo(code));
}
