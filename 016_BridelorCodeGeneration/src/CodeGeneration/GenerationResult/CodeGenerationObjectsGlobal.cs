/*
 * Collects generated PLC code objects into a tree of plants, hardware zones and sequences, and
 * renders that tree as text. The Add overloads first turn their tuple shapes into a common
 * (folder, POU builder list, variable collection list) form and then file it at the right level.
 * Plant-level Adds create a missing plant entry. Hardware-zone and sequence Adds look up their
 * parents by indexer, so the plant, and for sequences the hardware zone, must be added first.
 * GetDiagnosticInfo, ToCodeAsText and CreateVariableList then walk Plants in the dictionaries'
 * enumeration order to build Markdown or code text.
 */
using System.Text;

using Bridelor.CodeGeneration.Plc;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult
{
    public class CodeGenerationObjectsGlobal
    {
        /// <summary>
        /// Root of the tree, with one entry per plant id. Entries are only created by the
        /// plant-level Add paths, never replaced.
        /// </summary>
        public Dictionary<PlantId, CodeGenerationObjectsPlant> Plants { get; private set; } = new Dictionary<PlantId, CodeGenerationObjectsPlant>();

        /// <summary>
        /// Global-level items that ToCodeAsText renders under the "Global" label ahead of all plant
        /// output.
        /// </summary>
        internal List<(FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists)> Items { get; set; } = new List<(FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists)>();

        public BridelorProject? DissolvedProject { get; set; }

        /// <summary>
        /// Builds a Markdown report with headings for plant (##), hardware zone (###) and sequence
        /// (####). Under each sequence it lists every zone with its lamp bit variable and its
        /// pair-check variable.
        /// </summary>
        public string GetDiagnosticInfo(TargetSystemInfoDto targetSystemInfo)
        {
            var sb = new StringBuilder();

            sb.AppendLine("# Diagnostic");
            sb.AppendLine();

            foreach (var plant in Plants)
            {
                sb.AppendLine($"## Plant({plant.Value.Name})");
                sb.AppendLine();

                foreach (var hwzone in plant.Value.HwZones)
                {
                    sb.AppendLine($"### Hardware Zone({hwzone.Value.Name})");
                    sb.AppendLine();

                    foreach (var seq in hwzone.Value.Sequences)
                    {
                        sb.AppendLine($"#### Sequence({seq.Value.Name})");
                        sb.AppendLine();

                        sb.AppendLine("**Zones**");
                        sb.AppendLine();

                        // Zone data is computed per target system, so the same tree can produce a
                        // different report for a different targetSystemInfo.
                        var zoneInfo = seq.Value.GetZoneInfo(targetSystemInfo);

                        foreach (var zone in zoneInfo)
                        {
                            var zoneVars = zone.Value;

                            // Adds the HMI text in parentheses only when it is present. For
                            // example, a zone named Z1 with text "Door" prints "**Z1** (Door)".
                            // With no text it prints "**Z1** " with a trailing space.
                            var displayText = string.Empty;

                            if (!string.IsNullOrEmpty(zoneVars.zoneInfo.HmiDisplayText))
                            {
                                displayText = "(" + zoneVars.zoneInfo.HmiDisplayText + ")";
                            }

                            sb.AppendLine($"**{zoneVars.zoneInfo.Name}** {displayText}");

                            sb.Append("(Bit) ");
                            sb.AppendLine($"{zoneVars.lampIdx.VariableFullPlcName}");

                            sb.Append("(Bit Pair Check) ");
                            sb.AppendLine($"{zoneVars.lampPairIdx.VariableFullPlcName}");

                            sb.AppendLine();
                        }

                        sb.AppendLine();
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Renders the global items first, then a separator comment line, then each plant's own
        /// code text appended in order without extra separators.
        /// </summary>
        public string ToCodeAsText()
        {
            var sb = new StringBuilder();

            sb.Append(Bridelor.CodeGeneration.Plc.PlcOpenShema.ShemaElementHelper.ToCodeAsText(Items, "Global"));
            sb.AppendLine();

            sb.AppendLine("// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> All Plants >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            sb.AppendLine();

            foreach (var plant in Plants)
            {
                sb.Append(plant.Value.ToCodeAsText());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Entry point that the other single-plant POU overloads funnel into. The Convert call is
        /// an identity copy of the tuple, and AddToPlant files the item in the plant's Items.
        /// </summary>
        internal void Add(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            this.AddToPlant(id, genInfoPlant, Convert(item));
        }

        /// <summary>
        /// Data-type path: the variable list builders are upcast into a collection list, and the
        /// item goes to the plant's DataTypes instead of Items.
        /// </summary>
        internal void Add(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, List<DataTypeBuilder> builders, List<VariableListBuilder> variableLists) item)
        {
            AddToPlant(id, genInfoPlant, Convert(item));
        }

        /// <summary>
        /// Wraps the single POU builder into a one-element list and upcasts the variable lists. The
        /// converted tuple then matches the overload above, which files it in the plant's Items.
        /// </summary>
        internal void Add(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, PouBuilder builder, List<VariableListBuilder> variableLists) item)
        {
            this.Add(id, genInfoPlant, Convert(item));
        }

        internal void Add(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, PouBuilder builder, List<IPlcVariableCollection> variableLists) item)
        {
            this.Add(id, genInfoPlant, this.Convert(item));
        }

        /// <summary>
        /// Creates the plant entry if it is missing, then stores the converted tuple in that
        /// plant's Items. This gives the same result as the first overload, for callers holding
        /// concrete VariableListBuilder lists.
        /// </summary>
        internal void Add(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, List<PouBuilder> builders, List<VariableListBuilder> variableLists) item)
        {
            if (Plants.ContainsKey(id) == false)
            {
                Plants.Add(id, new CodeGenerationObjectsPlant { Id = id, Name = genInfoPlant.Name, PlantInfo = genInfoPlant });
            }

            Plants[id].Items.Add(Convert(item));
        }

        private void AddToPlant(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            if (Plants.ContainsKey(id) == false)
            {
                Plants.Add(id, new CodeGenerationObjectsPlant { Id = id, Name = genInfoPlant.Name, PlantInfo = genInfoPlant });
            }

            Plants[id].Items.Add(Convert(item));
        }

        /// <summary>
        /// Mirrors the POU AddToPlant but targets DataTypes, so data types and POUs are kept in
        /// separate lists per plant.
        /// </summary>
        private void AddToPlant(PlantId id, CodeGenInfoPlant genInfoPlant, (FolderBuilder folder, List<DataTypeBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            if (this.Plants.ContainsKey(id) == false)
            {
                this.Plants.Add(id, new CodeGenerationObjectsPlant { Id = id, Name = genInfoPlant.Name, PlantInfo = genInfoPlant });
            }

            this.Plants[id].DataTypes.Add(Convert(item));
        }

        /// <summary>
        /// Normalizes a single builder into a list and forwards it to the hardware-zone overload
        /// below.
        /// </summary>
        internal void Add(PlantId id, HardwareZoneId hwzId, CodeGenInfoHwZone hwZoneInfo, (FolderBuilder folder, PouBuilder builder, List<VariableListBuilder> variableLists) item)
        {
            this.Add(id, hwzId, hwZoneInfo, Convert(item));
        }

        /// <summary>
        /// The plant must already exist: Plants[id] throws KeyNotFoundException otherwise. The same
        /// tuple is added to both the plant's Items and the hardware zone's Items, so
        /// CreateVariableList prints its variables under both headings.
        /// </summary>
        internal void Add(PlantId id, HardwareZoneId hwzId, CodeGenInfoHwZone hwZoneInfo, (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            var plant = Plants[id];

            plant.Items.Add(item);

            if (plant.HwZones.ContainsKey(hwzId) == false)
            {
                plant.HwZones.Add(hwzId, new CodeGenerationObjectsHwZone { Id = hwzId, Name = hwZoneInfo.PlcName, HwZoneInfo = hwZoneInfo });
            }

            plant.HwZones[hwzId].Items.Add(item);
        }

        /// <summary>
        /// Both the plant and the hardware zone must already exist, or the indexers throw. Unlike
        /// the hardware-zone overload, the item is stored only in the sequence, not in its parents.
        /// </summary>
        internal void Add(PlantId id, HardwareZoneId hwzId, CodeGenInfoSequence seqGenInfo, (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            var hwz = Plants[id].HwZones[hwzId];

            var seqId = seqGenInfo.Id;

            if (hwz.Sequences.ContainsKey(seqId) == false)
            {
                hwz.Sequences.Add(seqId, new CodeGenerationObjectsSequence { Id = seqId, Name = seqGenInfo.PlcName, SequenceInfo = seqGenInfo });
            }

            hwz.Sequences[seqId].Items.Add(item);
        }

        /// <summary>
        /// Turns a single builder into a one-element list using a collection expression, and copies
        /// the variable lists into a new IPlcVariableCollection list.
        /// </summary>
        private static (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, PouBuilder builder, List<VariableListBuilder> variableLists) item)
        {
            var variableLists = ToCollection(item);

            return (item.folder, [item.builder], variableLists);
        }

        private static (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            return (item.folder, item.builders, item.variableLists);
        }

        private static (FolderBuilder folder, List<DataTypeBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, List<DataTypeBuilder> builders, List<IPlcVariableCollection> variableLists) item)
        {
            return (item.folder, item.builders, item.variableLists);
        }

        private static (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, List<PouBuilder> builders, List<VariableListBuilder> variableLists) item)
        {
            var variableLists = ToCollection(item.variableLists);

            return (item.folder, item.builders, variableLists);
        }

        private static (FolderBuilder folder, List<DataTypeBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, List<DataTypeBuilder> builders, List<VariableListBuilder> variableLists) item)
        {
            var variableLists = ToCollection(item.variableLists);

            return (item.folder, item.builders, variableLists);
        }

        private static List<IPlcVariableCollection> ToCollection((FolderBuilder folder, PouBuilder builder, List<VariableListBuilder> variableLists) item)
        {
            return ToCollection(item.variableLists);
        }

        /// <summary>
        /// A new list is needed because List&lt;VariableListBuilder&gt; cannot be used as
        /// List&lt;IPlcVariableCollection&gt;, since List&lt;T&gt; is invariant. Each builder is
        /// added in order, and an empty input yields an empty list.
        /// </summary>
        private static List<IPlcVariableCollection> ToCollection(List<VariableListBuilder> varBuilders)
        {
            var list = new List<IPlcVariableCollection>();

            foreach (var builder in varBuilders)
            {
                list.Add(builder);
            }

            return list;
        }

        /// <summary>
        /// Instance counterpart of the single-builder Convert, for callers whose variable lists are
        /// already IPlcVariableCollection. The variable list is passed through as the same list
        /// object, not copied.
        /// </summary>
        private (FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists) Convert((FolderBuilder folder, PouBuilder builder, List<IPlcVariableCollection> variableLists) item)
        {
            return (item.folder, new List<PouBuilder>() { item.builder }, item.variableLists);
        }

        /// <summary>
        /// Builds a Markdown listing of variables, with headings for plant (#), hardware zone (##)
        /// and sequence (###). Each heading is followed by the variables of that level's own Items.
        /// DataTypes entries are not listed.
        /// </summary>
        public string CreateVariableList()
        {
            var sb = new StringBuilder();

            foreach (var plantItem in Plants)
            {
                var plant = plantItem.Value;

                sb.AppendLine($"# Variables for Plant {plant.Name}");
                sb.AppendLine("");

                // The nested result already ends each variable line with a newline, so AppendLine
                // adds one blank line after each section. An empty level yields just that blank
                // line.
                sb.AppendLine($"{CreateVariableList(plant.Items)}");

                foreach (var hwzItem in plant.HwZones)
                {
                    var hwz = hwzItem.Value;

                    sb.AppendLine($"## Variables for Hardware Zone {hwz.Name}");
                    sb.AppendLine("");

                    sb.AppendLine($"{CreateVariableList(hwz.Items)}");

                    foreach (var seqItem in hwz.Sequences)
                    {
                        var seq = seqItem.Value;

                        sb.AppendLine($"### Variables for Sequence {seq.Name}");
                        sb.AppendLine("");

                        sb.AppendLine($"{CreateVariableList(seq.Items)}");
                    }
                }
            }

            return sb.ToString();
        }

        private string CreateVariableList(List<(FolderBuilder folder, List<PouBuilder> builders, List<IPlcVariableCollection> variableLists)> items)
        {
            var sb = new StringBuilder();

            foreach (var item in items)
            {
                sb.Append(CreateVariableList(item.variableLists));
            }

            return sb.ToString();
        }

        private string CreateVariableList(List<IPlcVariableCollection> variableCollections)
        {
            var sb = new StringBuilder();

            foreach (var collection in variableCollections)
            {
                sb.Append(CreateVariableList(collection));
            }

            return sb.ToString();
        }

        private string CreateVariableList(IPlcVariableCollection collection)
        {
            var sb = new StringBuilder();

            foreach (var variable in collection.ToVarInfoList())
            {
                var dataType = ValueFormatter.FormatDataType(variable);

                // Produces one line per variable as collection.variable, then the type in
                // backticks and angle brackets, then the access attribute. For example, collection
                // G with variable V and formatted type T gives "G.V `<T>` [Access :: ...]".
                var variableLine = $"{collection.Name}.{variable.Name} `<{dataType}>` [Access :: {variable.VariableAttribute}]";

                sb.AppendLine(variableLine);
            }

            return sb.ToString();
        }
    }
}
