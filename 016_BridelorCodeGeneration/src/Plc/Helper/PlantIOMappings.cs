using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// One zone IO variable of a sequence ("GVL_&lt;Seq&gt;_IOs") and the variable of the global IO list
/// it is copied from or to.
/// </summary>
internal record ZoneIoMapping(VarInfo VariableOriginal, VarInfo VariableMapping);

/// <summary>
/// The IO mappings of every sequence of the plant: zone inputs and outputs, and the external IOs
/// of its functions, each linked to one variable of the global IO list. Every sequence has an
/// entry, empty when it maps nothing.
/// </summary>
internal class PlantIOMappings
{
    public PlantIOMappings(CodeGenInfoPlant plant, PlcAccessAttribute accessAttribute)
    {
        foreach (CodeGenInfoSequence sequence in plant.HwZones.SelectMany(hw => hw.Sequences))
        {
            var zoneCombis = sequence.ZoneCombis.Values.ToList();
            InputMappings[sequence.Id] = ToMappings(sequence, HelperZone.CreateVarInfosForInput(plant.Overview, sequence, zoneCombis, accessAttribute));
            OutputMappings[sequence.Id] = ToMappings(sequence, HelperZone.CreateVarInfosForOutput(plant.Overview, sequence, zoneCombis, accessAttribute));

            (FunctionExternalIOMappingsIn[sequence.Id], FunctionExternalIOMappingsOut[sequence.Id]) = CreateFunctionMappings(sequence);
        }
    }

    internal Dictionary<SequenceId, List<ZoneIoMapping>> InputMappings { get; } = [];

    internal Dictionary<SequenceId, List<ZoneIoMapping>> OutputMappings { get; } = [];

    internal Dictionary<SequenceId, List<FunctionIOMappingInfo>> FunctionExternalIOMappingsIn { get; } = [];

    internal Dictionary<SequenceId, List<FunctionIOMappingInfo>> FunctionExternalIOMappingsOut { get; } = [];

    /// <summary>
    /// Lines such as "GVL_Seq1_IOs.i_xDoor := GVL_IO_REAL_PLC.Seq1_i_xDoor;".
    /// </summary>
    internal List<string> GetInputMappingAssignments(SequenceId sequenceId, string sequenceGvlName, string globalMappingGvlName) =>
        InputMappings[sequenceId].Select(m => $"{sequenceGvlName}.{m.VariableOriginal.Name} := {globalMappingGvlName}.{m.VariableMapping.Name};").ToList();

    /// <summary>
    /// Lines such as "GVL_IO_REAL_PLC.Seq1_o_xLamp := GVL_Seq1_IOs.o_xLamp;".
    /// </summary>
    internal List<string> GetOutputMappingAssignments(SequenceId sequenceId, string globalMappingGvlName, string sequenceGvlName) =>
        OutputMappings[sequenceId].Select(m => $"{globalMappingGvlName}.{m.VariableMapping.Name} := {sequenceGvlName}.{m.VariableOriginal.Name};").ToList();

    /// <summary>
    /// The global variable takes the sequence name in front, so equal zone names of two sequences
    /// stay apart.
    /// </summary>
    private static List<ZoneIoMapping> ToMappings(CodeGenInfoSequence sequence, Dictionary<ZoneId, VarInfo> variables) =>
        variables.Values.Select(v => new ZoneIoMapping(v, v.Copy($"{sequence.PlcName}_{v.Name}"))).ToList();

    /// <summary>
    /// The external IOs of the sequence's functions, split by hardware direction. Composition
    /// receivers are bound by reference; their functions' own copies of those names are skipped.
    /// </summary>
    private static (List<FunctionIOMappingInfo> inputs, List<FunctionIOMappingInfo> outputs) CreateFunctionMappings(CodeGenInfoSequence sequence)
    {
        string gvlName = sequence.GvlPlcName + "_Functions";
        var inputs = new List<FunctionIOMappingInfo>();
        var outputs = new List<FunctionIOMappingInfo>();

        void Add(FunctionConnectionPointDefinitionDto connection, string variableName, ItemChoiceType1 type, bool byReference)
        {
            var variable = VarInfo.New(type).SetName(variableName);
            if (type == ItemChoiceType1.derived)
            {
                variable.SetNameDerivedType(connection.DataTypeNameDerived);
            }

            var mapping = new FunctionIOMappingInfo { GvlName = gvlName, Variable = variable, IsUsedByComposition = byReference };
            if (connection.HardwareDirection == FunctionHardwareDirection.In)
            {
                inputs.Add(mapping);
            }
            else if (connection.HardwareDirection == FunctionHardwareDirection.Out)
            {
                outputs.Add(mapping);
            }
        }

        foreach (CodeGenInfoFunctionCompositionInstance composition in sequence.FunctionCompositionInstances.Values)
        {
            foreach (var receiver in composition.Receivers.Where(r => sequence.FunctionInterfaces.ContainsKey(r.FunctionInterface)))
            {
                var connections = FunctionVariableHelper.AddPrefixToConnectionPoints(receiver.Name + "_",
                    sequence.FunctionInterfaces[receiver.FunctionInterface].ConnectionPoints.ToList());
                foreach (var connection in connections)
                {
                    var type = FunctionTypeMapper.MapToPlcOpen(connection.DataType);
                    Add(connection, FunctionVariableHelper.GetGvlVariableName(type, composition.PlcName, connection), type, true);
                }
            }
        }

        foreach (CodeGenInfoFunctionInstance instance in sequence.FunctionInstances.Concat(sequence.FunctionLiteInstances))
        {
            var compositionNames = sequence.FunctionsInCompositions.ContainsKey(instance.Id)
                ? FunctionVariableHelper.GetInterfaceVarNames(sequence, instance.InterfaceIds)
                : [];

            foreach (var connection in instance.Connections.Where(c => c.Type == WellKnownFunctionConnectionPointTypeId.ExternalIo && !compositionNames.Contains(c.Name)))
            {
                var type = FunctionTypeMapper.MapToPlcOpen(connection.DataType);
                Add(connection, FunctionVariableHelper.GetGvlVariableName(type, instance, connection), type, false);
            }
        }

        return (inputs, outputs);
    }
}
