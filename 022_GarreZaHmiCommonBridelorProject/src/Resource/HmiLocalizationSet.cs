namespace GarreZa.Hmi.Common.BridelorProject.Resource;

/// <summary>
/// One language's texts: the fixed panel texts plus free user-defined entries, tagged with a
/// culture postfix.
/// </summary>
public class HmiLocalizationSet
{
    /// <summary>
    /// Nothing here checks that only one set in a collection has this flag set.
    /// </summary>
    public bool IsDefault { get; init; } = false;
    
    public string ResxCulturePostfix { get; init; } = string.Empty;
    
    public HmiBridelorSpecificLocalizations VelreNiaLocalizations { get; init; } = new();
    
    /// <summary>
    /// The keys are free strings and are not checked against the key names from
    /// VelreNiaLocalizations.ToDictionary.
    /// </summary>
    public Dictionary<string, string> UserDefinedLocalizations { get; init; } = [];
}
