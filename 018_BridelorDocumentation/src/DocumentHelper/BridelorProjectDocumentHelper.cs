/*
 * Builds a Markdown-style documentation page for a project by walking its model from the top down:
 * the project, each plant, the plant's hardware zones, and each hardware zone's sequences. Each
 * level adds a level-2 header and hands its parts to the overloaded CreateParagraph methods, which
 * the compiler picks by argument type. Every overload returns a ParagraphBuilder that the caller
 * builds at once and adds as an element, so the output order is the order of the
 * AddDocumentElement calls. Leaf items such as parameters, CMZs, zones and function instances each
 * become one text element, built with a StringBuilder as a bold name line followed by indented
 * bullets. The class has no fields, so calls share no state.
 */
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;
using Calsavex.Shared.Types.Maybe;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Documentation.Converter;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using System.Text;

namespace Bridelor.Documentation.DocumentHelper;

internal static class BridelorProjectDocumentHelper
{
    /// <summary>
    /// Returns the builder unbuilt so the caller can add more elements. The content is a level-1
    /// title, then the target-system info, then one built page per plant.
    /// </summary>
    public static PageBuilder CreateFullProjectDocumentationPage(BridelorProject project, DocumentationPdfConfig documentationPdfConfig)
    {
        PageBuilder projectPageBuilder = new();
        projectPageBuilder.AddDocumentElement(Header.Create(1, $"Documentation project {project.Name}"));
        projectPageBuilder.AddDocumentElement(BridelorConfigDocumentationParts.CreateMarkDownTargetSystemInfoPage(project, 1).Build());

        foreach (var plantPage in CreatePlantPages(project, documentationPdfConfig))
            projectPageBuilder.AddDocumentElement(plantPage.Build());
        return projectPageBuilder;
    }

    /// <summary>
    /// Produces one page per plant, in the order of project.Plants. An empty plant list gives an
    /// empty list, and the project page then holds only the title and the target-system info.
    /// </summary>
    public static List<PageBuilder> CreatePlantPages(BridelorProject project, DocumentationPdfConfig documentationPdfConfig)
    {
        List<PageBuilder> plantPageBuilders = new();
        foreach (var plant in project.Plants)
        {
            var projectPageBuilder = GetProjectDocumentationPage(plant);
            plantPageBuilders.Add(projectPageBuilder);
        }
        return plantPageBuilders;
    }

    /// <summary>
    /// Sections come in a fixed order: plant header, control-monitoring zones, parameters, then
    /// hardware zones. A section with no content still adds a built, empty paragraph element.
    /// </summary>
    public static PageBuilder GetProjectDocumentationPage(ProjectItemCollectionPlant plant)
    {
        PageBuilder projectPageBuilder = new();
        projectPageBuilder.AddDocumentElement(Header.Create(2, $"Plant '{plant.PlantInfo.Name}'"));
        //Mzs
        projectPageBuilder.AddDocumentElement(CreateParagraph(plant.CmzCollection).Build());
        //Parameters
        projectPageBuilder.AddDocumentElement(CreateParagraph(plant.ParameterCollection).Build());
        //Zones
        projectPageBuilder.AddDocumentElement(CreateParagraph(plant.HardwareZones).Build());

        return projectPageBuilder;
    }

    /// <summary>
    /// Returns an empty builder with no "Parameters" header only when the list holds no
    /// collections. Each collection adds one element, even an empty one, so the header appears as
    /// soon as one collection exists, even if none of them has parameters.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(List<ParameterCollectionDto> parameterCollection)
    {
        if (!parameterCollection.Any())
            return new ParagraphBuilder();

        var paragraphs = new List<IDocumentElement>();
        foreach (var collection in parameterCollection)
            paragraphs.Add(CreateParagraph(collection).Build());

        if (!paragraphs.Any())
            return new ParagraphBuilder();
        //header
        var headerBuilder = new ParagraphBuilder();
        headerBuilder.AddDocumentElement(Header.Create(2, "Parameters"));
        foreach (var paragraph in paragraphs)
        {
            headerBuilder.AddDocumentElement(paragraph);
        }
        return headerBuilder;
    }

    /// <summary>
    /// Concatenates one block per parameter in list order, without a header of its own. A
    /// collection with no parameters yields an empty builder.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(ParameterCollectionDto collection)
    {
        var paragraphBuilder = new ParagraphBuilder();
        if (!collection.Parameters.Any())
            return paragraphBuilder;
        foreach (var parameter in collection.Parameters)
        {
            paragraphBuilder.AddDocumentElement(CreateParagraph(parameter).Build());
        }
        return paragraphBuilder;
    }

    /// <summary>
    /// Example: a parameter Speed with PLCopen type INT and type Analog gives the line "**Speed**
    /// \&lt;INT&gt; (Analog)". The raw string keeps the backslash, which escapes the angle bracket
    /// in Markdown.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(ParameterDto parameter)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"""
            **{parameter.Name}** \<{parameter.PlcOpenType}> ({parameter.Type})
            """);
        // The description bullet is left out for null or empty text. The initial value and both
        // limits are always printed, even when they are empty.
        if (!string.IsNullOrEmpty(parameter.Description))
            sb.AppendLine($"  - {parameter.Description}");
        // Display text is listed only for parameters that are shown on the HMI.
        if (!parameter.HideInHmi)
            sb.AppendLine($"  - Display Text: {parameter.HmiText}");
        sb.AppendLine($"  - Initial Value: {parameter.InitialValue}");
        sb.AppendLine($"  - Limit Min: {parameter.LimitMin}");
        sb.AppendLine($"  - Limit Max: {parameter.LimitMax}");
        // A blank line ends the parameter block, so the next parameter's bold line starts apart
        // from these bullets.
        sb.AppendLine();

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    /// <summary>
    /// Works like the parameter-list overload: the "Control Monitoring Zones" header is omitted
    /// only when the list is empty.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(List<CmzCollectionDto> cmzCollection)
    {
        if (!cmzCollection.Any())
            return new ParagraphBuilder();

        var paragraphs = new List<IDocumentElement>();
        foreach (var collection in cmzCollection)
            paragraphs.Add(CreateParagraph(collection).Build());

        if (!paragraphs.Any())
            return new ParagraphBuilder();
        //header
        var headerBuilder = new ParagraphBuilder();
        headerBuilder.AddDocumentElement(Header.Create(2, "Control Monitoring Zones"));
        foreach (var paragraph in paragraphs)
        {
            headerBuilder.AddDocumentElement(paragraph);
        }
        return headerBuilder;
    }

    /// <summary>
    /// Each non-empty collection adds its own "Cmz" header. A plant with two non-empty CMZ
    /// collections therefore shows two "Cmz" headers under a single "Control Monitoring Zones"
    /// header.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(CmzCollectionDto collection)
    {
        var paragraphBuilder = new ParagraphBuilder();
        if (!collection.Cmzs.Any())
            return paragraphBuilder;

        paragraphBuilder.AddDocumentElement(Header.Create(2, "Cmz"));
        foreach (var cmz in collection.Cmzs)
        {
            paragraphBuilder.AddDocumentElement(CreateParagraph(cmz).Build());
        }
        return paragraphBuilder;
    }

    /// <summary>
    /// Unlike the parameter block, all five bullets are always written, and the block ends without
    /// a blank line.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(CmzDto cmz)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"""
            **{cmz.Name}** '{cmz.CmzType}'
            """);
        if (!string.IsNullOrEmpty(cmz.Description))
            sb.AppendLine($"  - {cmz.Description}");
        sb.AppendLine($"  - Auto Reset = {cmz.AutoReset}");
        sb.AppendLine($"  - Error Delay = {cmz.ErrorDelay}");
        sb.AppendLine($"  - Title = {cmz.Title}");
        sb.AppendLine($"  - Display Text = {cmz.DisplayText}");
        sb.AppendLine($"  - Inverted = {cmz.Inverted}");

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    /// <summary>
    /// Writes one section per hardware zone in list order: a header with the zone's name, then its
    /// CMZs, parameters and sequences. These reuse the same overloads as the plant level.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(List<ProjectItemCollectionHwInfo> hardwareZones)
    {
        StringBuilder sb = new StringBuilder();
        var paragraphBuilder = new ParagraphBuilder();

        //hwlocks
        foreach (var zone in hardwareZones)
        {
            paragraphBuilder.AddDocumentElement(Header.Create(2, $"HWZ '{zone.HardwareZoneInfo.Name}'"));
            //cmz
            paragraphBuilder.AddDocumentElement(CreateParagraph(zone.CmzCollection).Build());
            //parameters
            paragraphBuilder.AddDocumentElement(CreateParagraph(zone.ParameterCollection).Build());
            //sequence
            paragraphBuilder.AddDocumentElement(CreateParagraph(zone.Sequences).Build());
        }

        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    /// <summary>
    /// Each sequence gets eight parts in a fixed order: header, CMZs, parameters, function
    /// instances, sequence zones, diagram, step conditions and zone operands, and MXIC.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(List<ProjectItemCollectionSequence> sequences)
    {
        var paragraphBuilder = new ParagraphBuilder();

        //seqences
        foreach (var sequence in sequences)
        {
            //info
            paragraphBuilder.AddDocumentElement(Header.Create(2, $"Sequence '{sequence.SequenceInfo.Name}'"));
            //cmz
            paragraphBuilder.AddDocumentElement(CreateParagraph(sequence.CmzCollection).Build());
            //parameters
            paragraphBuilder.AddDocumentElement(CreateParagraph(sequence.ParameterCollection).Build());

            paragraphBuilder.AddDocumentElement(CreateParagraph(sequence.FunctionInstanceCollection).Build());

            //zones
            paragraphBuilder.AddDocumentElement(CreateParagraph(sequence.ZoneCollection).Build());
            //forwarding info
            paragraphBuilder.AddDocumentElement(CreateParagraph(sequence.LogicDiagram).Build());

            //logic conditions
            paragraphBuilder.AddDocumentElement(CreateParagraphLogicConditions(sequence).Build());

            //MXIC
            paragraphBuilder.AddDocumentElement(CreateParagraphMxic(sequence).Build());
        }

        return paragraphBuilder;
    }

    /// <summary>
    /// Returns an empty builder, without the "Sequence Zones" header, when no zone passes the
    /// filter.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(ZoneCollectionDto collection)
    {
        // Only sequence zones are listed here. The step condition and
        // operand sections below still cover every zone of the sequence.
        // 019 marks the sequence's own zones with SystemZoneType.None; it has no control-monitoring zone type.
        var zones = collection.Zones.Where(x => x.SystemZoneType == Project.Model.Types.SystemZoneType.None);
        if (!zones.Any())
            return new ParagraphBuilder();
        var paragraphBuilder = new ParagraphBuilder();

        paragraphBuilder.AddDocumentElement(Header.Create(2, $"Sequence Zones"));
        foreach (var zone in zones)
        {
            paragraphBuilder.AddDocumentElement(CreateParagraph(zone).Build());
        }
        return paragraphBuilder;
    }

    /// <summary>
    /// The bold line holds the name and the zone type. A description bullet follows only when the
    /// description is non-empty, then four bullets that are always present and a blank line, then
    /// the element built from the zone's specific info.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(ZoneDto zone)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"""
**{zone.Name}** '{zone.ZoneType}'
""");
        if (!string.IsNullOrEmpty(zone.Description))
            sb.AppendLine($"- {zone.Description}");
        sb.AppendLine($"  - Display Text = {zone.HmiDisplayText}");
        sb.AppendLine($"  - Hmi Button = {zone.HmiButton}");
        sb.AppendLine($"  - Pair Check = {zone.PairCheck}");
        sb.AppendLine($"  - Pair Check Group = {zone.PairCheckGroup}");
        sb.AppendLine();
        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));

        //subInfo
        paragraphBuilder.AddDocumentElement(GetSpecificInfo(zone.SpecificInfo).Build());

        return paragraphBuilder;
    }

    private static ParagraphBuilder GetSpecificInfo(ZoneSpecificInfoDto specificInfo)
    {
        return new ParagraphBuilder();
    }

    /// <summary>
    /// The diagram text comes entirely from LogicDiagramToMermaid.CreateMermaid. This method only
    /// puts a bold caption and a blank line in front of it.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(LogicDiagramDto logicDiagram)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"""
            **Sequence Diagram**
            """);
        sb.AppendLine();
        //building logic diagram
        string mermaid = LogicDiagramToMermaid.CreateMermaid(logicDiagram);
        sb.AppendLine(mermaid);

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    private static ParagraphBuilder CreateParagraphLogicConditions(ProjectItemCollectionSequence sequence)
    {
        var sb = new StringBuilder();

        // These id lookups serve both listings below. ToDictionary throws if two zones or two
        // steps share an id, which aborts the whole section.
        var zoneDictionary = sequence.ZoneCollection.Zones.ToDictionary(z => z.Id);
        var stepDictionary = sequence.StepCollection.Steps.ToDictionary(s => s.Id);
        var stepOperandDictionary = new Dictionary<StepId, List<ZoneOperandDto>>();
        var zoneOperandDictionary = new Dictionary<ZoneId, List<ZoneOperandDto>>();
        foreach (var operand in sequence.ZoneOperandCollection.Operands)
        {
            // Only sequence check (S), interlock (I) and memory (M) operands are listed per zone, and other
            // operand values are ignored entirely. Of these, only S operands count as step
            // forwarding conditions.
            if (operand.OperandValue == Project.Model.OperandValues.SeCheck ||
                operand.OperandValue == Project.Model.OperandValues.Interlock ||
                operand.OperandValue == Project.Model.OperandValues.Memory)
            {
                if (!zoneOperandDictionary.ContainsKey(operand.ZoneId))
                    zoneOperandDictionary.Add(operand.ZoneId, new List<ZoneOperandDto>());
                zoneOperandDictionary[operand.ZoneId].Add(operand);

                if (operand.OperandValue == Project.Model.OperandValues.SeCheck)
                {
                    if (!stepOperandDictionary.ContainsKey(operand.StepId))
                        stepOperandDictionary.Add(operand.StepId, new List<ZoneOperandDto>());
                    stepOperandDictionary[operand.StepId].Add(operand);
                }
            }
        }

        sb.AppendLine();
        sb.AppendLine($"""
**Sequence Step Conditions**
""");
        sb.AppendLine();
        // Steps are printed in ascending Index order, not in collection order.
        foreach (var step in sequence.StepCollection.Steps.OrderBy(s => s.Index))
        {
            var fullStepInfo = Formatter.GetFullStepInfo(step);
            sb.AppendLine();
            sb.AppendLine($"""
**Forwarding for {fullStepInfo}**
""");
            sb.AppendLine();
            // A step with no S operands still gets a heading and prints "no conditions", so
            // every step appears.
            if (!stepOperandDictionary.ContainsKey(step.Id) || stepOperandDictionary[step.Id].Count <= 0)
            {
                sb.AppendLine($"""
- no conditions
""");
                continue;
            }
            // An operand whose zone is not in this sequence's zone collection is skipped without
            // output.
            foreach (var operand in stepOperandDictionary[step.Id])
            {
                if (!zoneDictionary.ContainsKey(operand.ZoneId))
                    continue;
                var zone = zoneDictionary[operand.ZoneId];

                sb.AppendLine($"- {Formatter.GetFullZoneInfo(zone)} = {Formatter.FormatOperandShort(operand)}");
            }
        }
        sb.AppendLine();
        sb.AppendLine($"""
**Zone Operands**
""");
        sb.AppendLine();
        var sequenceName = sequence.SequenceInfo.Name;
        // Variables are members of the sequence's IO list, as the generated code names them: a
        // sequence "Fill" with the IN variable "i_xDoor" gives "GVL_Fill_IOs.i_xDoor".
        sequenceName = $"GVL_{sequenceName}_IOs.";
        // Numbers are 1-based positions in the zone collection. Here they are used only for the
        // mapped zone that is passed to GetVirtualConnections.
        var zoneNumberDictionary = GetZoneNumbers(sequence.ZoneCollection);
        foreach (var zone in sequence.ZoneCollection.Zones)
        {
            var zoneNumber = zoneNumberDictionary[zone.Id];
            var zoneSpecificInfo = zone.SpecificInfo;
            Maybe<(ZoneDto virtualZoneDto, int)> virtualZone = Maybe.Nothing<(ZoneDto virtualZoneDto, int)>();
            // The mapped zone is resolved only when it belongs to this sequence. Otherwise Nothing
            // is passed, and GetVirtualConnections gets no partner zone.
            if (zoneDictionary.ContainsKey(zoneSpecificInfo.ZoneMapped))
            {
                var virtualZoneNumber = zoneNumberDictionary[zoneSpecificInfo.ZoneMapped];
                virtualZone = (zoneDictionary[zoneSpecificInfo.ZoneMapped], virtualZoneNumber);
            }

            //hmi mapping
            (Maybe<string> virtualIn, Maybe<string> virtualOut) zoneVirtuals = HelperNames.GetVirtualConnections(zone, virtualZone);

            sb.AppendLine();
            sb.AppendLine($"""
Zone {Formatter.GetFullZoneInfo(zone)}
""");
            // The IN and OUT lines each appear only when GetVirtualConnections returned a name for
            // that direction, and each is prefixed with the IO list name built above.
            if (zoneVirtuals.virtualIn.HasValue)
                sb.AppendLine($"- IN Variable: {sequenceName}{zoneVirtuals.virtualIn.Value}");
            if (zoneVirtuals.virtualOut.HasValue)
                sb.AppendLine($"- OUT Variable: {sequenceName}{zoneVirtuals.virtualOut.Value}");

            sb.AppendLine();
            if (!zoneOperandDictionary.ContainsKey(zone.Id))
            {
                sb.AppendLine($"""
- no Operands
""");
                continue;
            }
            foreach (var operand in zoneOperandDictionary[zone.Id])
            {
                // Operands that point to a step outside this sequence are dropped. Each listed
                // line shows the step name and the short form of the operand.
                if (!stepDictionary.ContainsKey(operand.StepId))
                    continue;
                var step = stepDictionary[operand.StepId];

                sb.AppendLine($"- {step.Name} ({Formatter.FormatOperandShort(operand)})");
            }
        }

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    /// <summary>
    /// Example: zones A, B and C in collection order map to 1, 2 and 3. Add throws on a repeated
    /// zone id.
    /// </summary>
    private static Dictionary<ZoneId, int> GetZoneNumbers(ZoneCollectionDto collection)
    {
        Dictionary<ZoneId, int> result = new();
        int index = 1;
        foreach (var zone in collection.Zones)
        {
            result.Add(zone.Id, index++);
        }
        return result;
    }

    /// <summary>
    /// Adds no header when there are no instances. Otherwise it adds a "Function Instances" header
    /// followed by one name-and-description block per instance.
    /// </summary>
    private static ParagraphBuilder CreateParagraph(FunctionInstanceCollectionDto collection)
    {
        var paragraphBuilder = new ParagraphBuilder();
        if (!collection.Instances.Any())
            return paragraphBuilder;
        paragraphBuilder.AddDocumentElement(Header.Create(2, "Function Instances"));
        foreach (var functionInstance in collection.Instances)
        {
            paragraphBuilder.AddDocumentElement(CreateParagraph(functionInstance).Build());
        }
        return paragraphBuilder;
    }

    private static ParagraphBuilder CreateParagraph(FunctionInstanceDto instance)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"""
            **{instance.Name}**
            """);
        if (!string.IsNullOrEmpty(instance.Description))
            sb.AppendLine($"- {instance.Description}");

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }

    /// <summary>
    /// The MXIC caption is always written, even when there are no interlocks. Each interlock whose
    /// source zone is in the sequence yields one line per value whose target zone is also in it,
    /// and each line is preceded by a blank line.
    /// </summary>
    private static ParagraphBuilder CreateParagraphMxic(ProjectItemCollectionSequence sequence)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("**MXIC**");

        var zoneDictionary = sequence.ZoneCollection.Zones.ToDictionary(z => z.Id);

        foreach (var interlock in sequence.InterlockCollection.Interlocks)
        {
            if (zoneDictionary.ContainsKey(interlock.SourceZoneId))
            {
                var sourceString = Formatter.GetFullButtonZoneInfo(zoneDictionary[interlock.SourceZoneId]);
                foreach (var value in interlock.Values)
                {
                    if (zoneDictionary.ContainsKey(value.TargetZone))
                    {
                        var targetZone = zoneDictionary[value.TargetZone];
                        var targetString = Formatter.GetFullZoneInfo(targetZone);

                        sb.AppendLine();
                        // Each line shows the source in button-zone form, a space, then the target
                        // in full zone form. Interlocks or values that refer to zones outside the
                        // sequence are left out.
                        sb.AppendLine($"{sourceString} {targetString}");
                    }
                }
            }
        }

        var paragraphBuilder = new ParagraphBuilder();
        paragraphBuilder.AddDocumentElement(TextElement.Create(sb.ToString()));
        return paragraphBuilder;
    }
}
