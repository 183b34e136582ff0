/*
 * Turns a project model into PLC code artifacts: POUs, global variable lists, data types and the
 * folders that hold them. Both public entry points run the same gate first: validate the source
 * project, compile it, then validate the compiled result. Each then maps only the first plant and
 * derives settings from that compiled project. Generate stores each helper's output in a
 * CodeGenerationObjectsGlobal, keyed by plant, zone or sequence. GenerateXml registers the same
 * kinds of items with a ProjectBuilder and nests their folders under a single "POUs" root.
 */
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Calsavex.Logging;
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.Project.Build;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Validation;
using System.Text;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
// ReSharper disable PossibleMultipleEnumeration

namespace Bridelor.CodeGeneration.CodeGeneration;


public static class PlcCodeGenerator
{
    /// <summary>
    /// Used only by the public Generate, to record the exception behind an unknown generation
    /// error.
    /// </summary>
    private static readonly ILog _log = Log.Create(typeof(PlcCodeGenerator));


    #region Interface

    internal static CodeGenerationResult<string> Generate(CodeGenInfoSequence genInfo, CodeGenSettings codeGenSettings)
    {
        var message = new StringBuilder();

        return PlcCodeGenerationResult<string>.Valid("", message.ToString());
    }

    /// <summary>
    /// Three gates run in order: source validation, compilation, then validation of the compiled
    /// project. The first gate that fails returns an Error with an empty payload and only that
    /// stage's issues, so later stages never see invalid input.
    /// </summary>
    public static CodeGenerationResult<CodeGenerationObjectsGlobal> Generate(Project.Model.ProjectItems.BridelorProject bridelorProject, Version versionGarreZa)
    {
        var validationResult = ProjectValidator.Validate(bridelorProject);

        if (validationResult.HasErrors)
        {
            return PlcCodeGenerationResult<CodeGenerationObjectsGlobal>.Error(new(), validationResult.ValidationIssues);
        }

        // From here on only the compiled project in Data is used; the original model is not read
        // again.
        var compilationResult = BridelorProjectCompiler.Build(bridelorProject);

        if (compilationResult.HasErrors)
        {
            return PlcCodeGenerationResult<CodeGenerationObjectsGlobal>.Error(new(), compilationResult.ValidationIssues);
        }

        var dissolvedProject = compilationResult.Data;

        // Validated a second time because every later step reads the compiled project; its issues
        // are reported apart from those of the first pass.
        var instancesResult = ProjectValidator.Validate(dissolvedProject);

        if (instancesResult.HasErrors)
        {
            return PlcCodeGenerationResult<CodeGenerationObjectsGlobal>.Error(new(), instancesResult.ValidationIssues);
        }

        // Only settings creation, mapping and generation sit inside the try; validation and
        // compilation are outside it. Any exception here is logged and reduced to one unknown
        // issue, so its details reach only the log.
        try
        { 
            var codeGenSettings = CreateCodeGenerationSettings(dissolvedProject, versionGarreZa);

            // Only the first plant is mapped. An empty Plants list makes First throw, and the
            // catch below turns that into the unknown issue.
            var codeGenPlant      = ProjectDataMapper.Map(dissolvedProject.Plants.First());

            var result            = Generate(codeGenSettings, codeGenPlant);

            // Attaches the compiled project to the payload, so callers can see which model the
            // artifacts came from.
            result.Result.DissolvedProject = dissolvedProject;

            return result;
        }
        catch (Exception ex)
        {
            _log.Error("Unknown Error during code generation.", ex);

            return PlcCodeGenerationResult<CodeGenerationObjectsGlobal>.Error(new(), ProjectValidator.CreateUnknownIssue());
        }
    }

    /// <summary>
    /// Plant-wide items are added first under the plant id. After them come per-zone items under
    /// the plant and zone ids, then per-sequence items under the plant id, zone id and sequence.
    /// </summary>
    internal static CodeGenerationResult<CodeGenerationObjectsGlobal> Generate(CodeGenSettings generationSettings, CodeGenInfoPlant plant)
    {
        var result = new CodeGenerationObjectsGlobal();
        var info   = new CodeGenGeneralInfo(plant, generationSettings);

        // The plant-level CMZ call passes true; the per-zone calls below pass false for their own
        // CMZ lists.
        var globalTuple = HelperCmz.CreateTcmzProjectItems(info.Plant.Cmzs, generationSettings, true);

        result.Add(info.Plant.Id, info.Plant, globalTuple);


        var ioMappingTuple = HelperGlobalIoMapping.CreateProjectItems(info);

        // IO mapping produces a folder and variable lists but no POUs, so an empty POU list fills
        // the tuple shape that Add expects.
        result.Add(info.Plant.Id, info.Plant, (ioMappingTuple.FolderGenStatus, new List<PouBuilder>(), ioMappingTuple.VarListsTcib));


        var plantGlobalTuple = CreateGlobalProjectItems(info.Plant, generationSettings);

        result.Add(info.Plant.Id, info.Plant, plantGlobalTuple);


        // The licensing POU is produced only in this path; GenerateXml does not call
        // HelperLicense.
        var pouTuple = HelperLicense.GenerateBridelorLicensingPou(generationSettings);

        result.Add(info.Plant.Id, info.Plant, pouTuple);


        // Templates and data types take the version from the settings, which
        // CreateCodeGenerationSettings copied from the caller's argument.
        var overviewTemplateTuple = GenerateFunctionTemplatePous(plant.Overview, generationSettings.VersionGarreZa);

        result.Add(info.Plant.Id, info.Plant, overviewTemplateTuple);


        var overviewStructTuple = GenerateFunctionDatatypes(plant.Overview, generationSettings.VersionGarreZa);

        result.Add(info.Plant.Id, info.Plant, overviewStructTuple);


        foreach (var hw in info.Plant.HwZones)
        {
            var zoneTuple = HelperCmz.CreateTcmzProjectItems(hw.Cmzs, generationSettings, false);

            result.Add(info.Plant.Id, hw.Id, hw, zoneTuple);


            var hwZoneTuple = HelperHwZone.GenerateHwZonePous(hw, generationSettings);

            result.Add(info.Plant.Id, hw.Id, hw, hwZoneTuple);


            foreach (var seq in hw.Sequences)
            { 
                // Sequence generation needs the plant overview and general info as well as its
                // zone. Unlike GenerateXml, this path adds no sequence function POU.
                var sequenceTuple = HelperSequence.GenerateSequenceProjectItems(plant.Overview, info, hw, seq);

                result.Add(info.Plant.Id, hw.Id, seq, sequenceTuple);
            }
        }
    
        return PlcCodeGenerationResult<CodeGenerationObjectsGlobal>.Valid(result, "");
    }

    /// <summary>
    /// Same three gates as Generate, but with no try/catch, so exceptions thrown during generation
    /// reach the caller. The message builder is never appended to, so a valid result carries an
    /// empty message.
    /// </summary>
    public static CodeGenerationResult<project> GenerateXml(Project.Model.ProjectItems.BridelorProject bridelorProject, Version versionGarreZa)
    {
        var message = new StringBuilder();
        var projektBuilder = ProjectBuilder.New(versionGarreZa);

        var validationResult = ProjectValidator.Validate(bridelorProject);

        if (validationResult.HasErrors)
        {
            return PlcCodeGenerationResult<project>.Error(new(), validationResult.ValidationIssues);
        }

        var compilationResult = BridelorProjectCompiler.Build(bridelorProject);

        if (compilationResult.HasErrors)
        {
            return PlcCodeGenerationResult<project>.Error(new(), compilationResult.ValidationIssues);
        }

        var dissolvedProject = compilationResult.Data;

        var instancesResult = ProjectValidator.Validate(dissolvedProject);

        if (instancesResult.HasErrors)
        {
            return PlcCodeGenerationResult<project>.Error(new(), instancesResult.ValidationIssues);
        }

        // Resulting tree: POUs > Plant > one folder per zone, each holding its CMZ folder and
        // sequence folders. Plant also holds Global, which contains the IO mapping, global CMZ,
        // Functions and CustomTypes folders.
        var folderPous = FolderBuilder.New("POUs");
        var codeGenSettings = CreateCodeGenerationSettings(dissolvedProject, versionGarreZa);
        // First throws if the compiled project has no plants.
        var codeGenPlant = ProjectDataMapper.Map(dissolvedProject.Plants.First());

        var folderPlant    = FolderBuilder.New("Plant");

        // Shared by the sequence helper and the IO mapping helper further down.
        var info = new CodeGenGeneralInfo(codeGenPlant, codeGenSettings);

        foreach (var hw in codeGenPlant.HwZones)
        {
            var zoneTuple = HelperCmz.CreateTcmzProjectItems(hw.Cmzs, codeGenSettings, false);

            // Registration and placement are separate steps: POUs and lists are handed to
            // projektBuilder here, while the folder calls only arrange the tree.
            projektBuilder.AddProjectPou(zoneTuple.pou);

            projektBuilder.AddGlobalVariableLists(zoneTuple.plcVarLists, codeGenSettings);


            var hwZoneTuple = HelperHwZone.GenerateHwZonePous(hw, codeGenSettings);

            projektBuilder.AddProjectPous(hwZoneTuple.pous);

            projektBuilder.AddGlobalVariableLists(hwZoneTuple.plcVariableLists, codeGenSettings);

            // The zone's CMZ folder is nested inside the folder returned by the hardware-zone
            // helper.
            hwZoneTuple.folder.AddSubfolder(zoneTuple.folder);

            foreach (var seq in hw.Sequences)
            {
                var sequenceTuple = HelperSequence.GenerateSequenceProjectItems(codeGenPlant.Overview, info, hw, seq);

                projektBuilder.AddProjectPous(sequenceTuple.pous);

                projektBuilder.AddGlobalVariableLists(sequenceTuple.vars, codeGenSettings);

                // Each sequence also gets a function POU; that POU and its variables go into the
                // sequence's own folder before the folder joins its zone.
                var seqFunctionTuple = HelperFunction.GenerateSeqFunctionPouBuilder(codeGenPlant.Overview, seq, codeGenSettings);

                projektBuilder.AddProjectPou(seqFunctionTuple.pou);

                projektBuilder.AddGlobalVariableLists(seqFunctionTuple.pouVars, codeGenSettings);

                sequenceTuple.folder.AddObject(seqFunctionTuple.pou);
                sequenceTuple.folder.AddObjects(seqFunctionTuple.pouVars);

                hwZoneTuple.folder.AddSubfolder(sequenceTuple.folder);
            }

            folderPlant.AddSubfolder(hwZoneTuple.folder);
        }

        // folderPlant is attached to the root now; the Global folder is added to it further down,
        // after all zone folders.
        folderPous.AddSubfolder(folderPlant);

        var plantGlobalTuple = CreateGlobalProjectItems(codeGenPlant, codeGenSettings);

        projektBuilder.AddProjectPous(plantGlobalTuple.pous);

        projektBuilder.AddGlobalVariableLists(plantGlobalTuple.vars, codeGenSettings);


        var ioMappingTuple = HelperGlobalIoMapping.CreateProjectItems(info);

        // IO mapping contributes a folder and variable lists only; it has no POUs to register.
        plantGlobalTuple.folder.AddSubfolder(ioMappingTuple.FolderGenStatus);

        projektBuilder.AddGlobalVariableLists(ioMappingTuple.VarListsTcib, codeGenSettings);


        // true marks the plant-wide CMZ list, as in Generate.
        var globalTuple = HelperCmz.CreateTcmzProjectItems(codeGenPlant.Cmzs, codeGenSettings, true);

        projektBuilder.AddProjectPou(globalTuple.pou);

        projektBuilder.AddGlobalVariableLists(globalTuple.plcVarLists, codeGenSettings);

        plantGlobalTuple.folder.AddSubfolder(globalTuple.folder);

        folderPlant.AddSubfolder(plantGlobalTuple.folder);



        var overviewTemplateTuple = GenerateFunctionTemplatePous(codeGenPlant.Overview, versionGarreZa);

        projektBuilder.AddProjectPous(overviewTemplateTuple.pous);

        plantGlobalTuple.folder.AddSubfolder(overviewTemplateTuple.folder);


        var overviewStructTuple = GenerateFunctionDatatypes(codeGenPlant.Overview, versionGarreZa);

        // Struct templates are registered as data types, not POUs; the empty vars lists from both
        // overview helpers are ignored.
        projektBuilder.AddProjectDataTypes(overviewStructTuple.dataTypes);

        plantGlobalTuple.folder.AddSubfolder(overviewStructTuple.folder);


        // folderPous is the only root folder passed to the project.
        projektBuilder.SetProjectFolderStructure([folderPous.ToPlcOpenXml()]);

        return PlcCodeGenerationResult<project>.Valid(projektBuilder.Build(), message.ToString());
    }

    /// <summary>
    /// Puts each POU and list both in the returned lists and in the "Global" folder, so callers can
    /// register and place them. POUs come in the order control, utilities, HMI text; lists in the
    /// order global GVL, HMI GVL, plant parameters.
    /// </summary>
    private static (FolderBuilder folder, List<PouBuilder> pous, List<IPlcVariableCollection> vars) CreateGlobalProjectItems(CodeGenInfoPlant plant, CodeGenSettings genInfo)
    {
        var pous         = new List<PouBuilder>();
        var vars         = new List<IPlcVariableCollection>();
        var outputFolder = FolderBuilder.New("Global");

        var hwzones = new List<string>();
        var sequences = new List<CodeGenInfoSequence>();

        // Passed only to the utilities POU.
        var startUpDelayMs = plant.StartUpDelayMs;
        
        // Zone names keep zone order, and sequences from every zone are flattened into one list
        // for HMI text processing.
        foreach(var zone in plant.HwZones)
        {
            hwzones.Add(zone.PlcName);
            sequences.AddRange(zone.Sequences);
        }

        var pouControl = HelperGlobalCalls.GenerateGlobalControlPou(hwzones, genInfo);

        pous.Add(pouControl);
        outputFolder.AddObject(pouControl);

        var pouUtilities = HelperGlobalCalls.GenerateGlobalUtilitiesPou(hwzones, startUpDelayMs , genInfo);

        pous.Add(pouUtilities);
        outputFolder.AddObject(pouUtilities);

        var pouHmiText = HelperGlobalCalls.GenerateGlobalHmiTextProcessingPou(sequences, genInfo);

        pous.Add(pouHmiText);
        outputFolder.AddObject(pouHmiText);

        var gvlGlobal = HelperGlobalCalls.GenerateGlobalGvl(genInfo, plant);

        vars.Add(gvlGlobal);
        outputFolder.AddObject(gvlGlobal);

        var gvlHmi = HelperGlobalCalls.GenerateGlobalHmiGvl(genInfo);

        vars.Add(gvlHmi);
        outputFolder.AddObject(gvlHmi);

        var gvlParameter = HelperParameter.GeneratePlantParametersGvl(plant.Parameters, genInfo);

        vars.Add(gvlParameter);
        outputFolder.AddObject(gvlParameter);

        return (outputFolder, pous, vars);
    }

    /// <summary>
    /// Turns each value of the templates, lite templates and compositions into one POU, in that
    /// order. Compositions also need the plant's function interfaces. The returned vars list stays
    /// empty.
    /// </summary>
    private static (FolderBuilder folder, List<PouBuilder> pous, List<VariableListBuilder> vars) GenerateFunctionTemplatePous(PlantOverviewInfo overview, Version versionGarreZa)
    {
        var pous         = new List<PouBuilder>();
        var outputFolder = FolderBuilder.New("Functions");
        var vars         = new List<VariableListBuilder>();

        foreach (var template in overview.FunctionTemplates)
        {
            var pouBuilder = FunctionTemplateToFbPou.GenerateTemplatePouBuilder(template.Value, versionGarreZa);

			pous.Add(pouBuilder);
        }

        foreach (var template in overview.FunctionLiteTemplates)
        {
            var pouBuilder = FunctionTemplateToFbPou.GenerateTemplatePouBuilder(template.Value, versionGarreZa);

			pous.Add(pouBuilder);
        }

        foreach (var template in overview.FunctionCompositions)
        {
            var pouBuilder = FunctionTemplateToFbPou.GenerateCompositionTemplatePouBuilder(template.Value, overview.FunctionInterfaces, versionGarreZa);

            pous.Add(pouBuilder);
        }

        outputFolder.AddObjects(pous);

        return (outputFolder, pous, vars);
    }

    /// <summary>
    /// Turns each value of FunctionStructs into one data type in a "CustomTypes" folder; the
    /// returned vars list stays empty.
    /// </summary>
    private static (FolderBuilder folder, List<DataTypeBuilder> dataTypes, List<VariableListBuilder> vars) GenerateFunctionDatatypes(PlantOverviewInfo overview, Version versionGarreZa)
    {
        var dataTypes    = new List<DataTypeBuilder>();
        var outputFolder = FolderBuilder.New("CustomTypes");
        var vars         = new List<VariableListBuilder>();

        foreach (var template in overview.FunctionStructs)
        {
            var pouBuilder = FunctionStructConverter.GenerateTemplatePouBuilder(template.Value, versionGarreZa);

			dataTypes.Add(pouBuilder);
        }

        outputFolder.AddObjects(dataTypes);

        return (outputFolder, dataTypes, vars);
    }

    #endregion


    #region Helper

    /// <summary>
    /// Copies generation options from GenerationSettings and target model and license key from
    /// TargetSystemInfo into the settings builder. The plant comes from Plants[0], the same plant
    /// the callers map with First, so settings and mapped plant agree.
    /// </summary>
    private static CodeGenSettings CreateCodeGenerationSettings(Project.Model.ProjectItems.BridelorProject dissolvedProject, Version versionGarreZa)
    {
        var gendto = dissolvedProject.GenerationSettings;
        var tsdto = dissolvedProject.TargetSystemInfo;

        var settingsBuilder = CodeGenSettingsBuilder.New();

        settingsBuilder.SetGenerateMappingSimulation(gendto.GenerateMappingSimulation);
        settingsBuilder.SetGenerationOptions(gendto);
        settingsBuilder.SetVersionGarreZa(versionGarreZa);
        settingsBuilder.SetTargetSystemModel(tsdto.TargetSystemModel);
        settingsBuilder.SetTargetLicenseKey(tsdto.TargetLicenseKey);
        settingsBuilder.SetPlant(dissolvedProject.Plants[0]);

        return settingsBuilder.Build();
    }

    #endregion
}
