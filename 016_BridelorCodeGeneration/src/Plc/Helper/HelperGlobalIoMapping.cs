/*
 * Builds the global I/O mapping variable lists and places them in a GVL_IOs folder:
 * GVL_IO_REAL_PLC always, and GVL_IO_SIM when simulation mapping is enabled. Both lists come from
 * GenerateGlobalMappingVariableList over the same generalInfo.IOMappings, so they declare the same
 * variables in the same order and differ only in whether I/O addresses are set. The caller
 * receives the folder and the lists.
 */
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static class HelperGlobalIoMapping
{
    internal static (FolderBuilder FolderGenStatus, List<VariableListBuilder> VarListsTcib) CreateProjectItems(CodeGenGeneralInfo generalInfo)
    {
        var varLists = new List<VariableListBuilder>();
        var folderBuilder = FolderBuilder.New("GVL_IOs");
        
        var realMappingName = "GVL_IO_REAL_PLC";
        var isTwinCat = generalInfo.GenerationSettings.IsTwincat;
        // Addresses are requested only for TwinCAT; for other targets the real list is built
        // without addresses.
        var realVarBuilder = GenerateGlobalMappingVariableList(generalInfo, isTwinCat);
        realVarBuilder.SetName(realMappingName);
        varLists.Add(realVarBuilder);
        folderBuilder.AddObject(realMappingName, realVarBuilder);
        
        if (generalInfo.GenerationSettings.GenerateSimulationMapping)
        {
            var simMappingName = "GVL_IO_SIM";
            // No address flag is passed, so the simulation list never carries I/O addresses.
            var simVarBuilder = GenerateGlobalMappingVariableList(generalInfo);
            simVarBuilder.SetName(simMappingName);
            varLists.Add(simVarBuilder);
            folderBuilder.AddObject(simMappingName, simVarBuilder);
        }
        
        return (folderBuilder, varLists);
    }
    /// <summary>
    /// Variables are added in a fixed order: inputs, outputs, then function-level inputs and
    /// outputs, each grouped by the dictionary's entries.
    /// </summary>
    private static VariableListBuilder GenerateGlobalMappingVariableList(CodeGenGeneralInfo generalInfo, bool withAddress = false)
    {
        var builder = VariableListBuilder.New();
        
        // Global Inputs
        foreach (var inputMapping in generalInfo.IOMappings.InputMappings)
        {
            foreach (var mapping in inputMapping.Value)
            {
                // Each mapping variable is copied under its own name before the address is set.
                // The address is taken from the original variable, and only when addresses are requested.
                builder.AddVariable(mapping.VariableMapping.Copy(mapping.VariableMapping.Name).SetInputAddress(withAddress && mapping.VariableOriginal.AddInputAddress));
            }
        }
        
        // Global Outputs
        foreach (var outputMapping in generalInfo.IOMappings.OutputMappings)
        {
            foreach (var mapping in outputMapping.Value)
            {
                // Outputs follow the same copy-then-address rule as inputs, using the original
                // variable's AddOutputAddress.
                builder.AddVariable(mapping.VariableMapping.Copy(mapping.VariableMapping.Name).SetOutputAddress(withAddress && mapping.VariableOriginal.AddOutputAddress));
            }
        }
        
        // Function on the same level as the sequence
        foreach (var functionIn in generalInfo.IOMappings.FunctionExternalIOMappingsIn)
        {
            foreach (var mapping in functionIn.Value)
            {
                // Function-level mappings are added as they are, without Copy or an address call,
                // so withAddress has no effect on them.
                builder.AddVariable(mapping.Variable);
            }
        }
        
        // Function on the same level as the sequence
        foreach (var functionOut in generalInfo.IOMappings.FunctionExternalIOMappingsOut)
        {
            foreach (var mapping in functionOut.Value)
            {
                builder.AddVariable(mapping.Variable);
            }
        }
        return builder;
    }
}
