namespace Bridelor.Documentation;
/// <summary>
/// Both flags default to true, so a new instance includes all code.
/// </summary>
public record DocumentationPdfConfig
{
    /// <summary>
    /// Generate the Bridelor standard PLC code
    /// </summary>
    public bool GenerateBridelorStandard { get; set; } = true;
    /// <summary>
    /// Generate the dynamically generated PLC code by Bridelor
    /// </summary>
    public bool GenerateDynamicPlcCode { get; set; } = true;

}
