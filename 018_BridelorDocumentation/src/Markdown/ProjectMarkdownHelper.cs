/*
 * Writes a plant's project data as one Markdown string. The entry method walks the plant, its
 * hardware zones and each zone's sequences, and at each level emits CMZ and parameter sections
 * through CreateMarkDown overloads chosen by argument type. Sequences also emit their own zones
 * and a Mermaid diagram produced by LogicDiagramToMermaid. The CMZ, parameter and zone list
 * overloads return an empty string for empty input, so their headings are skipped, and each item
 * overload writes a bold name line followed by property bullets.
 */
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Documentation.Converter;

namespace Bridelor.Documentation.Markdown;

internal static class ProjectMarkdownHelper
{
    internal static string CreateMarkDown(ProjectItemCollectionPlant plant)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"# Plant ({plant.PlantInfo.Name})");
        sb.AppendLine(CreateMarkDown(plant.CmzCollection));
        sb.AppendLine(CreateMarkDown(plant.ParameterCollection));
        // Each hardware zone gets its own "# HWZ" heading, at the same level as the plant heading.
        sb.AppendLine(CreateMarkDown(plant.HardwareZones));
        return sb.ToString();
    }

    #region private.Parameter

    private static string CreateMarkDown(List<ParameterCollectionDto> parameterCollection)
    {
        // An empty list writes nothing, not even the "## Parameters" heading.
        if (parameterCollection.Any() == false)
        {
            return string.Empty;
        }
        
        List<string> lines = new List<string>();
        foreach (ParameterCollectionDto collection in parameterCollection)
        {
            // A collection with no parameters adds an empty string, which still becomes a blank
            // line under the heading.
            lines.Add(CreateMarkDown(collection));   
        }

        if (lines.Any() == false)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("## Parameters");
        sb.AppendLine("");
        
        foreach (string line in lines)
        {
            sb.AppendLine(line);
        }

        return sb.ToString();
    }
    private static string CreateMarkDown(ParameterCollectionDto collection)
    {
        StringBuilder sb = new StringBuilder();
        foreach (ParameterDto parameter in collection.Parameters)
        {
            sb.AppendLine(CreateMarkDown(parameter));
        }
        return sb.ToString();
    }
    private static string CreateMarkDown(ParameterDto parameter)
    {
        StringBuilder sb = new StringBuilder();
        // The HTML entities make the PlcOpenType show between literal angle brackets, so Markdown
        // does not read it as an HTML tag.
        sb.AppendLine($"**{parameter.Name}** &lt;{parameter.PlcOpenType}&gt; ({parameter.Type})");
        if (string.IsNullOrEmpty(parameter.Description) == false)
        { 
            sb.AppendLine($"  - {parameter.Description}");   
        }
        // The display text line appears only for parameters that are shown in the HMI.
        if (parameter.HideInHmi == false)
        {
            sb.AppendLine($"  - Display Text: {parameter.HmiText}");       
        }
        sb.AppendLine($"  - Initial Value: {parameter.InitialValue}");
        sb.AppendLine($"  - Limit Min: {parameter.LimitMin}");
        sb.AppendLine($"  - Limit Max: {parameter.LimitMax}");
        
        // The trailing blank line plus the caller's AppendLine leave two empty lines between
        // parameters.
        sb.AppendLine();
        return sb.ToString();
    }
    #endregion
    
    #region private.Cmz
    private static string CreateMarkDown(List<CmzCollectionDto> cmzCollection)
    {
        if (cmzCollection.Any() == false)
        {
            return string.Empty;
        }
        
        List<string> lines = new List<string>();
        foreach (CmzCollectionDto collection in cmzCollection)
        {
            lines.Add(CreateMarkDown(collection));   
        }

        if (lines.Any() == false)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("## Control Monitoring Zones");
        sb.AppendLine("");
        
        foreach (string line in lines)
        {
            sb.AppendLine(line);
        }

        return sb.ToString();
    }
    private static string CreateMarkDown(CmzCollectionDto collection)
    {
        StringBuilder sb = new StringBuilder();
        foreach (CmzDto cmz in collection.Cmzs)
        {
            sb.AppendLine(CreateMarkDown(cmz));   
        }

        return sb.ToString();
    }
    private static string CreateMarkDown(CmzDto cmz)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"**{cmz.Name}** '{cmz.CmzType}'");
        
        if (string.IsNullOrEmpty(cmz.Description) == false)
        { 
            sb.AppendLine($"  - {cmz.Description}");   
        }
        // Unlike parameters, no blank line is added here; the caller's AppendLine after this text,
        // which ends in a newline, yields the single blank line between CMZs.
        sb.AppendLine($"  - Auto Reset = {cmz.AutoReset}");
        sb.AppendLine($"  - Error Delay = {cmz.ErrorDelay}");
        sb.AppendLine($"  - Title = {cmz.Title}");
        sb.AppendLine($"  - Display Text = {cmz.DisplayText}");
        sb.AppendLine($"  - Inverted = {cmz.Inverted}");
        
        return sb.ToString();
    }
    #endregion

    #region private.HardwareZone
    private static string CreateMarkDown(List<ProjectItemCollectionHwInfo> hardwareZones)
    {
        StringBuilder sb = new StringBuilder();
        foreach (ProjectItemCollectionHwInfo hardwareZone in hardwareZones)
        {
            // An empty list of hardware zones writes nothing.
            sb.AppendLine($"# HWZ '{hardwareZone.HardwareZoneInfo.Name}'");
            sb.AppendLine(CreateMarkDown(hardwareZone.CmzCollection));
            sb.AppendLine(CreateMarkDown(hardwareZone.ParameterCollection));
            sb.AppendLine(CreateMarkDown(hardwareZone.Sequences));
        }
        
        return sb.ToString();
    }

    #endregion
    #region private.Sequence

    private static string CreateMarkDown(List<ProjectItemCollectionSequence> sequences)
    {
        StringBuilder sb = new StringBuilder();
        foreach (ProjectItemCollectionSequence sequence in sequences)
        {
            sb.AppendLine($"## Sequence '{sequence.SequenceInfo.Name}'");
            // These "## Cmz" and "## Parameters" headings are written even for empty collections.
            // A non-empty one gets a second heading: one CMZ gives "## Cmz", a blank line, then
            // "## Control Monitoring Zones".
            sb.AppendLine($"## Cmz");
            sb.AppendLine("");
            sb.AppendLine(CreateMarkDown(sequence.CmzCollection));
            sb.AppendLine("## Parameters");
            sb.AppendLine("");
            sb.AppendLine(CreateMarkDown(sequence.ParameterCollection));
            sb.AppendLine(CreateMarkDown(sequence.ZoneCollection));
            sb.AppendLine(CreateMarkDown(sequence.LogicDiagram));
        }

        return sb.ToString();
    }
    
    /// <summary>
    /// Only the sequence's own zones (019's SystemZoneType.None) are listed, and all system zones
    /// are skipped. With no such zones, nothing is written, not even the heading.
    /// </summary>
    private static string CreateMarkDown(ZoneCollectionDto collection)
    {
        // Where is evaluated lazily, so the filter runs again for Any and for the loop.
        IEnumerable<ZoneDto> zones = collection.Zones.Where(x => x.SystemZoneType == SystemZoneType.None);

        if (zones.Any() == false)
        {
            return string.Empty;
        }
        
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"## Sequence Zones ");
        sb.AppendLine();
        foreach (ZoneDto zone in zones)
        {
            sb.AppendLine(CreateMarkDown(zone));
        }

        return sb.ToString();
    }
    private static string CreateMarkDown(ZoneDto zone)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"**{zone.Name}** '{zone.ZoneType}'");

        if (string.IsNullOrEmpty(zone.Description) == false)
        {
            // The description bullet starts at column zero with "- ", while the property bullets
            // below are indented by two spaces.
            sb.AppendLine($"- {zone.Description}");
        }
        
        sb.AppendLine($"  - Display Text = {zone.HmiDisplayText}");
        sb.AppendLine($"  - Hmi Button = {zone.HmiButton}");
        sb.AppendLine($"  - Pair Check = {zone.PairCheck}");
        sb.AppendLine($"  - Pair Check Group = {zone.PairCheckGroup}");
        sb.AppendLine();
        sb.AppendLine(GetSpecificInfo(zone.SpecificInfo));
        return sb.ToString();
    }
    private static string GetSpecificInfo(ZoneSpecificInfoDto specificInfo)
    {
        return "";
    }
    
    private static string CreateMarkDown(LogicDiagramDto logicDiagram)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("**Sequence Diagram**");
        sb.AppendLine();
        // The diagram text from LogicDiagramToMermaid is appended unchanged under the bold label.
        string mermaid = LogicDiagramToMermaid.CreateMermaid(logicDiagram);
        sb.AppendLine(mermaid);
        return sb.ToString();
    }

    #endregion
}
