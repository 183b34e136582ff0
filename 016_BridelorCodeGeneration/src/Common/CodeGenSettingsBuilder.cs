/*
 * Collects code generation settings through fluent setters and turns them into a CodeGenSettings
 * object in Build. Project generation options that were never set map to false, and the target
 * system model defaults to TargetSystemModel.Empty. Build also passes the plant set through
 * SetPlant to the checksum calculation, so the plant has to be set before Build for the checksum
 * to reflect it.
 */
using System.Security.Cryptography;
using Nito.HashAlgorithms;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Common;

internal class CodeGenSettingsBuilder
{
    private Version? _versionGarreZa;
    /// <summary>
    /// Passed to the CodeGenSettings constructor when no target system model is set.
    /// </summary>
    private TargetSystemModel _targetSystemModel = TargetSystemModel.Empty;
    private bool _generateMappingSimulation = false;
    private string? _targetLicenseKey;
    private GenerationSettingsDto? _generationOptions;
    private ProjectItemCollectionPlant? _plant;

    private CodeGenSettingsBuilder()
    {

    }

    public static CodeGenSettingsBuilder New()
    {
        return new CodeGenSettingsBuilder();
    }

    public CodeGenSettingsBuilder SetGenerateMappingSimulation(bool assignValue)
    {
        _generateMappingSimulation = assignValue;
        return this;
    }

    internal CodeGenSettingsBuilder SetTargetSystemModel(TargetSystemModel targetSystemModel)
    {
        _targetSystemModel = targetSystemModel;
        return this;
    }

    /// <summary>
    /// Takes the generation options of the project that the generated code depends on.
    /// </summary>
    internal CodeGenSettingsBuilder SetGenerationOptions(GenerationSettingsDto generationSettings)
    {
        // Only the reference is stored and read in Build, so changes to the object made before
        // Build are picked up.
        _generationOptions = generationSettings;
        return this;
    }

    internal CodeGenSettingsBuilder SetTargetLicenseKey(string targetLicenseKey)
    {
        _targetLicenseKey = targetLicenseKey;
        return this;
    }

    internal void SetPlant(ProjectItemCollectionPlant projectItemCollectionPlant)
    {
        _plant = projectItemCollectionPlant;
    }

    public CodeGenSettingsBuilder SetValuesFrom(List<CodeGenInfoHwZone> allHwZones)
    {
        return this;
    }

    public CodeGenSettingsBuilder SetVersionGarreZa(string versionGarreZa)
    {
        Version version = Version.Parse(versionGarreZa);
        return SetVersionGarreZa(version);
    }

    public CodeGenSettingsBuilder SetVersionGarreZa(Version versionGarreZa)
    {
        _versionGarreZa = versionGarreZa;
        return this;
    }

    public CodeGenSettings Build()
    {
        Validate();

        // Summe aus read only Werten und CheckSum
        // Für Versionierung wird hierarchyID bzw. seine Traversale mit einbezogen
        string allReadOnly = CheckSumCalculator.CalculateCheckSum(_plant);
        // Each project option falls back to false when SetGenerationOptions was never called.
        return new CodeGenSettings(_targetSystemModel)
        {
            CheckSumPlant = allReadOnly,
            VersionGarreZa = _versionGarreZa,
            TargetLicenseKey = _targetLicenseKey,
            GenerateSimulationMapping = _generateMappingSimulation,
            AddAutomaticReleaseJumps = _generationOptions?.AddAutomaticReleaseJumps ?? false,
            OperandsInitializationOnce = _generationOptions?.OperandsInitializationOnce ?? false,
            RemoveHardwareAddressDeclarations = _generationOptions?.RemoveHardwareAddressDeclarations ?? false,
            GenerateCodeForThirdPartyHmi = _generationOptions?.GenerateCodeForThirdPartyHMI ?? false,
        };
    }

    private void Validate()
    {
    }
}
