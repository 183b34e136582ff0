using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.Project.Model.Dto;
using System;
using System.CodeDom;

namespace GarreZa.Driver.DriverEditor.Model.Mapping;

/// <summary>
/// Mapper for converting Bridelor driver templates back into PLCopen XML FBs.
/// </summary>
internal static class BridelorDriverTemplateToPlcOpenMapper
{
    /// <summary>
    /// Load the template of a Bridelor driver file in a Bridelor project and try to convert it into a PLCopen pou.
    /// </summary>
    /// <param name="bridelorDriverTemplate">Template of a Bridelor driver.</param>
    /// <returns>The PLCopen pou of the Bridelor driver.</returns>
    public static projectTypesPou Map(FunctionTemplateDto bridelorDriverTemplate)
        => FunctionTemplateToFbPou.GenerateTemplatePou(bridelorDriverTemplate, Version.Parse("1.0.0"));

    /// <summary>
    /// Load the template of a Bridelor driver file in a Bridelor project and try to convert it into a PLCopen pou.
    /// </summary>
    /// <param name="bridelorDriverTemplate">Template of a Bridelor driver.</param>
    /// <param name="studioVersion">Version of Bridelor Studio.</param>
    /// <returns>The PLCopen pou of the Bridelor driver.</returns>
    public static projectTypesPou Map(FunctionTemplateDto bridelorDriverTemplate, Version studioVersion)
    {
        // The caller's studio version goes straight to the generator. The one-argument overload
        // uses a fixed 1.0.0 instead.
        return FunctionTemplateToFbPou.GenerateTemplatePou(bridelorDriverTemplate, studioVersion);
    }
}
