namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Contains all generic Info + CodeGenerationSettings which are shared by ALL templates. 
/// </summary>
internal class CodeGenGeneralInfo
{
    internal CodeGenInfoPlant Plant { get; }

    internal CodeGenSettings GenerationSettings { get; }

    internal PlantIOMappings IOMappings { get; }

    public CodeGenGeneralInfo(CodeGenInfoPlant plant, CodeGenSettings generationSettings)
    {
        // The IO mappings are built once, here, from the plant and the access attribute in the
        // settings, and they are not rebuilt if either changes later.
        Plant = plant;
        GenerationSettings = generationSettings;

        // Inputs
        IOMappings = new PlantIOMappings(plant, generationSettings.PlcAccessAttribute);
    }
}
