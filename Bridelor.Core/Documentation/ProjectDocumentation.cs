/*
 * Writes the documentation PDF sections for the project settings and the plant. Each section is a
 * list of text lines that BridelorPdf.DrawTextPages draws on pages, wrapped in a
 * DocumentHirarchyTree node with a group name. The plant node holds one child per hardware zone,
 * and each zone node holds one child per sequence. Page headers are backslash-joined paths, e.g.
 * Plant\Zone1\Seq1.
 */
using PdfSharpCore.Pdf;

namespace Bridelor.Core
{
    public partial class BridelorCreatorProjectSettings
    {
        /// <summary>Writes the project settings section of the documentation.</summary>
        public DocumentHirarchyTree ExportSettingsAsPdf(PdfDocument document, int[] margins)
        {
            // TargetSystem may be null; the null-conditional then leaves the target system and
            // communication lines with an empty value.
            var settings = GenerationSettings;
            var lines = new List<string>
            {
                $"Project: {ProjectName}",
                $"File: {ProjectFilePath}",
                $"Last saved: {LastSaved}",
                $"Languages: {string.Join(", ", Languages)}",
                string.Empty,
                $"Target system: {settings.TargetSystem?.Name}",
                $"Communication: {settings.TargetSystem?.CommunicationType}",
                $"PLC interval: {settings.PlcInterval} ms",
                $"HMI title: {settings.Title}",
                $"Basic library: {settings.BasicLibVersion}",
            };
            // The header is the project name followed by \Settings, e.g. Demo\Settings.
            var docInfo = new DocInfo(margins) { HeaderText = $"{ProjectName}\\Settings" };
            return new DocumentHirarchyTree(BridelorPdf.DrawTextPages(document, docInfo, lines)) { GroupName = "Project settings" };
        }
    }

    public partial class BridelorCreatorPlant
    {
        /// <summary>Writes the plant section of the documentation: the plant, then each hardware zone and its sequences.</summary>
        public DocumentHirarchyTree ExportToPdf(PdfDocument document, int[] margins)
        {
            // The plant's own section lists its parameters, then every CMZ in AllTcmz, with the
            // plant name as header.
            var plantNode = Section(document, margins, Name, Name, ParameterLines(Parameters).Concat(CmzLines(AllTcmz)));
            foreach (var hwZone in HwZones)
            {
                // Header path of the hardware zone and base path of its sequences, e.g.
                // Plant\Zone1.
                var path = $"{Name}\\{hwZone.Name}";
                var hwZoneNode = Section(document, margins, hwZone.Name, path, ParameterLines(hwZone.Parameters).Concat(CmzLines(hwZone.AllTcmz)));
                foreach (var sequence in hwZone.Sequences)
                {
                    // A sequence section lists steps, zones and drivers under their captions, then
                    // its parameters and CMZ; each entry line is indented by two spaces.
                    var lines = new List<string> { "Steps:" };
                    lines.AddRange(sequence.Steps.Select(s => $"  {s.ID}  {s.Name}  {s.HmiDisplayText}"));
                    lines.Add("Zones:");
                    lines.AddRange(sequence.Zones.Select(z => $"  {z.ZoneValueIndex}  {z.Name}  {z.VirtualInput}  {z.VirtualOutput}"));
                    lines.Add("Drivers:");
                    lines.AddRange(sequence.Drivers.Select(d => $"  {d.FriendlyName} ({d.Name})"));
                    lines.AddRange(ParameterLines(sequence.Parameters));
                    lines.AddRange(CmzLines(sequence.CMZ));
                    hwZoneNode.Children.Add(Section(document, margins, sequence.Name, $"{path}\\{sequence.Name}", lines));
                }

                // The zone node is added only after all its sequence children are built, so the
                // plant's children follow the order of HwZones.
                plantNode.Children.Add(hwZoneNode);
            }

            return plantNode;
        }

        /// <summary>
        /// Draws the lines onto new pages of the document with the path as page header, and wraps
        /// the pages in a tree node named after the item.
        /// </summary>
        private static DocumentHirarchyTree Section(PdfDocument document, int[] margins, string name, string path, IEnumerable<string> lines) =>
            new(BridelorPdf.DrawTextPages(document, new DocInfo(margins) { HeaderText = path }, lines)) { GroupName = name };

        /// <summary>
        /// The caption comes first, so an empty list still yields the "Parameters:" line; each
        /// entry gives the number, name, variable, data type, initial value and unit.
        /// </summary>
        private static IEnumerable<string> ParameterLines(IEnumerable<BridelorCreatorParameter> parameters) =>
            new[] { "Parameters:" }.Concat(parameters.Select(p => $"  {p.Number}  {p.Name}  {p.VariableName}  {p.TwinCatDataType}  {p.InitialValue} {p.Unit}"));

        /// <summary>
        /// Same layout for CMZ: the caption, then the id, variable name and HMI text of each CMZ.
        /// </summary>
        private static IEnumerable<string> CmzLines(IEnumerable<BridelorCreatorCMZ> cmzs) =>
            new[] { "CMZ:" }.Concat(cmzs.Select(c => $"  {c.ID}  {c.VariableName}  {c.HmiText}"));
    }
}
