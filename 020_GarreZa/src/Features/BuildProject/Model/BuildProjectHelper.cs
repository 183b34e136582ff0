/*
 * Builds a project's output folder. It loads the stored project, writes the PLC code and the
 * recorder as XML files, and runs the PLC code generator. From the generator's result it writes
 * the history configuration JSON, the variable list, the Markdown documentation and a diagnostics
 * file. It also writes a fixed publishing readme and test data, runs the HMI build, and gathers
 * every validation issue into one list for the caller. A load error stops the build before any
 * file is written, and a generator error stops it right after the two XML files. Everything that
 * reads the generator result has to come after that check.
 */
using Calsavex.PlcOpen.Definition;
using Calsavex.Shared.Types.Result;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Plc;
using Bridelor.DataRecord.Data.BridelorData;
using Bridelor.Documentation;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Validation;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.ApplicationData;
using GarreZa.Generation;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Models = Bridelor.DataRecord.Data.Common;

namespace GarreZa.Features.BuildProject.Model;

/// <summary>
/// holds files "programmatically", but is simplistic enough that we don't want to add OperationResult and the appropriate overhead
/// </summary>
internal static class BuildProjectHelper
{
    /// <summary>
    /// Runs the whole build against the project's bin folder and returns the collected issues; an
    /// empty list means no step reported anything. Only the load and the code generator can end it
    /// early. The XML helpers report their failures as issues rather than throwing. Exceptions from
    /// the later writes, the documentation step or the HMI build are not caught here and reach the
    /// caller.
    /// </summary>
    internal static async Task<List<ProjectValidationIssue>> Build(LoadedProjectInfo projectInfo,
        IProjectDataProvider projectDataProvider,
        IApplicationService applicationService,
        IHmiBuildService hmiBuildService,
        HmiTheme theme
    )
    {
        // Every later step writes straight into this folder, so it must exist before the first
        // write. Creating it when it is already present is skipped.
        if (!Directory.Exists(projectInfo.FilePathBinFolder))
        {
            Directory.CreateDirectory(projectInfo.FilePathBinFolder);
        }

        List<ProjectValidationIssue> projectValidationIssues = [];
        // The stored project comes back with its load issues attached. Its Value is only read
        // after those issues have been checked for errors.
        OperationResult<BridelorProject> bridelorProject = await projectDataProvider.GetProjectFromStorage(projectInfo);

        // Only Error severity stops the build; warnings from the load are neither reported nor
        // blocking. The build then goes on with the loaded value.
        if (bridelorProject.Issues.Any(issue => issue.Severity == Calsavex.Shared.Types.IssueHandling.Severity.Error))
        {
            // Only the first error is converted and returned, so with three load errors the caller
            // sees just one of them.
            Calsavex.Shared.Types.IssueHandling.Issue issue = bridelorProject.Issues.First(issue => issue.Severity == Calsavex.Shared.Types.IssueHandling.Severity.Error);
            ProjectValidationIssue projectValidationIssue = IssueConverter.Unknown(issue);
            projectValidationIssues.Add(projectValidationIssue);
            return projectValidationIssues;
        }

        // The PLC code XML goes first and the recorder XML second. Their issues are kept,
        // including warnings from a run that still wrote its file.
        List<ProjectValidationIssue> codeValidationIssues = CreateCodeInPlcXmlFile(bridelorProject.Value, applicationService.StudioVersion, projectInfo.FilePathBinFolder);
        projectValidationIssues.AddRange(codeValidationIssues);
        List<ProjectValidationIssue> recorderValidationIssues = CreateRecorderInPlcXmlFile(bridelorProject.Value, applicationService.StudioVersion, projectInfo.FilePathBinFolder);
        projectValidationIssues.AddRange(recorderValidationIssues);
        // This generation is a separate run from the XML one inside CreateCodeInPlcXmlFile. Its
        // result feeds the history config, the variable list, the documentation and the
        // diagnostics below.
        CodeGenerationResult<Bridelor.CodeGeneration.CodeGeneration.GenerationResult.CodeGenerationObjectsGlobal> resultCode = PlcCodeGenerator.Generate(bridelorProject.Value, applicationService.StudioVersion);

        // When the generator reports errors, the method returns a new list built only from the
        // generator's issues. Issues from the two XML files are not included, and no readme, JSON,
        // documentation, HMI build or diagnostics are produced. Any XML files already written stay
        // in the folder.
        if (resultCode.HasErrors)
        {
            // The list is copied from the generator's issues, so the caller gets a list it can
            // change without touching the generator result.
            List<ProjectValidationIssue> generationIssues = new List<ProjectValidationIssue>(resultCode.ValidationIssues);
            return generationIssues;
        }

        // The readme has the same text for every project and does not depend on the generation
        // result.
        WriteReadmeFileService(projectInfo.FilePathBinFolder);

        // The history configuration is derived from the generated objects and the project's target
        // system info.
        HistoryConfigPlant historyConfigPlant = AlarmHistoryDataMapper.Map(resultCode.Result, bridelorProject.Value.TargetSystemInfo);

        // Serialized with the default JSON options. The file name below is fixed, so each build
        // overwrites the previous configuration.
        string historyConfigJson = JsonSerializer.Serialize(historyConfigPlant);
        string dataRecordConfigJsonTarget = Path.Combine(projectInfo.FilePathBinFolder, "DataRecordConfig.json");
        WriteToFile(dataRecordConfigJsonTarget, historyConfigJson);

        // The test data generator is given only the bin folder; no project data is passed to it.
        TestDataGenerator.CreateTestDataCsv(projectInfo.FilePathBinFolder);

        // The variable list is created by the generation result itself as Markdown; it is written
        // beside the code, and its path is keyed by project name.
        string pathFunctionBlockListCSV = Path.Combine(projectInfo.FilePathBinFolder, $"{bridelorProject.Value.Name}_VariableList.md");
        WriteToFile(pathFunctionBlockListCSV, resultCode.Result.CreateVariableList());

        // Keys the variable list path by the project name, the same name that was used to build
        // the path.
        Dictionary<string, string> plcFunctionblockNameToPlcFunctionBlockListCSV = new Dictionary<string, string>
        {
            { bridelorProject.Value.Name, pathFunctionBlockListCSV },
        };

        // Both flags are switched on for the documentation written below.
        DocumentationPdfConfig documentationPdfConfig = new DocumentationPdfConfig
        {
            GenerateDynamicPlcCode = true,
            GenerateBridelorStandard = true
        };

        // The project and the generation result must both be set on the factory before ToMarkdown
        // is called, because the documentation is built from both.
        var docFactory = new DocumentFactory();
        docFactory.SetProject(bridelorProject.Value);
        docFactory.SetCode(resultCode);

        await docFactory.ToMarkdown(projectInfo.FilePathBinFolder, documentationPdfConfig);

        // The HMI build runs after all PLC-side files are written. Its issues are appended but
        // never stop the build, so the diagnostics file is still written afterwards.
        ProjectBuildInfo hmiCompilationResult = await hmiBuildService.Build(projectInfo, theme);

        projectValidationIssues.AddRange(hmiCompilationResult.Issues);

        // The diagnostics file name is keyed by project name, like the XML files and the variable
        // list, so two projects sharing a bin folder keep separate files.
        string diagnosticsFileName = $"{bridelorProject.Value.Name}_Diagnostic.md";
        string diagnosticsFile = Path.Combine(projectInfo.FilePathBinFolder, diagnosticsFileName);
        File.WriteAllText(diagnosticsFile, resultCode.Result.GetDiagnosticInfo(bridelorProject.Value.TargetSystemInfo));

        return projectValidationIssues;
    }

    /// <summary>
    /// Writes &lt;Name&gt;.xml with the generated PLC project and returns the generator's issues.
    /// When the generator reports errors, no file is written and the issues are still returned. Any
    /// exception is turned into a single error issue, so the caller never sees it thrown.
    /// </summary>
    private static List<ProjectValidationIssue> CreateCodeInPlcXmlFile(
        BridelorProject bridelorProject,
        Version studioVersion,
        string generationPathCodeGeneration)
    {
        List<ProjectValidationIssue> projectValidationIssues = [];

        try
        {
            string projectCodeFileName = bridelorProject.Name + ".xml";
            string projectCodeFile = Path.Combine(generationPathCodeGeneration, projectCodeFileName);

            // Only rejects a null or empty path. Returning here gives back the empty list with no
            // issue, so the caller cannot tell that nothing was written.
            if (!IsDestinationValid(projectCodeFile))
            {
                return projectValidationIssues;
            }

            CodeGenerationResult<project> projectResult = PlcCodeGenerator.GenerateXml(bridelorProject, studioVersion);
            // Issues are added before the error check, so warnings from a run that succeeds still
            // reach the caller.
            projectValidationIssues.AddRange(projectResult.ValidationIssues);

            if (!projectResult.HasErrors)
            {
                // WriteToXmlFile opens the file with FileMode.Create, so an existing file from a
                // previous build is replaced.
                WriteToXmlFile(projectCodeFile, projectResult.Result);
                return projectValidationIssues;
            }
        }
        catch (Exception)
        {
            // Each exception gets a fresh random id. The original exception is not kept in the
            // issue.
            var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(new Calsavex.Shared.Types.IssueHandling.IssueId(Guid.NewGuid()),
                                                                     "Error during CreateCodeInPlcXmlFile. Please send Diagnostic Package to bridelor support.");

            ProjectValidationIssue projectValidationIssue = IssueConverter.Unknown(issue);
            projectValidationIssues.Add(projectValidationIssue);
        }

        return projectValidationIssues;
    }

    /// <summary>
    /// Writes &lt;Name&gt;_Recorder.xml from the sequence overview and the target system model,
    /// with the same issue handling as CreateCodeInPlcXmlFile. Exceptions raised while building the
    /// overview, such as an empty plant list or a null history folder, are caught here and turned
    /// into the single error issue.
    /// </summary>
    private static List<ProjectValidationIssue> CreateRecorderInPlcXmlFile(BridelorProject bridelorProject,
                                                                           Version studioVersion,
                                                                           string generationPathCodeGeneration
    )
    {
        List<ProjectValidationIssue> projectValidationIssues = [];

        try
        {
            string projectCodeFileName = bridelorProject.Name + "_Recorder.xml";
            string projectCodeFile = Path.Combine(generationPathCodeGeneration, projectCodeFileName);

            // The overview has to be complete, with its count and export folder set, before the
            // data record generator reads it through the settings.
            ProjectSequenceOverview projectSequenceOverview = CreateSequenceOverview(bridelorProject, studioVersion);

            PlcSettings settings = new PlcSettings
            {
                SequenceData = projectSequenceOverview,
                TargetSystemModel = bridelorProject.TargetSystemInfo.TargetSystemModel
            };

            CodeGenerationResult<project> projectResult = DataRecordCodeGenerator.Generate(settings);
            projectValidationIssues.AddRange(projectResult.ValidationIssues);

            if (!projectResult.HasErrors)
            {
                WriteToXmlFile(projectCodeFile, projectResult.Result);
                return projectValidationIssues;
            }
        }
        catch (Exception)
        {
            // This handler uses the same error text as the code XML handler, so the message alone
            // does not say which of the two writes failed.
            var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(new Calsavex.Shared.Types.IssueHandling.IssueId(Guid.NewGuid()),
                                                                     "Error during CreateCodeInPlcXmlFile. Please send Diagnostic Package to bridelor support.");

            ProjectValidationIssue projectValidationIssue = IssueConverter.Unknown(issue);
            projectValidationIssues.Add(projectValidationIssue);
        }

        return projectValidationIssues;
    }

    /// <summary>
    /// The recorder's list of the sequences of the project's first plant, with the folder it
    /// stores its records to; Generate PLC Code takes the same list.
    /// </summary>
    internal static ProjectSequenceOverview CreateSequenceOverview(BridelorProject bridelorProject, Version studioVersion)
    {
        // Starts with an empty sequence list. The loops below fill it, and the count is only set
        // once they are done.
        ProjectSequenceOverview projectSequenceOverview = new ProjectSequenceOverview();
        projectSequenceOverview.Version = studioVersion;

        // Only the first plant is read, so hardware zones in any other plant produce no
        // recorder entries; an empty plant list throws here, and the caller's catch turns it
        // into its error.
        foreach (ProjectItemCollectionHwInfo dcsCollectionHwInfo in bridelorProject.Plants[0].HardwareZones)
        {
            // Each sequence in each hardware zone of the first plant adds exactly one entry, in
            // the order the zones and sequences are stored.
            foreach (ProjectItemCollectionSequence sequenceCollection in dcsCollectionHwInfo.Sequences)
            {
                // The number of zones in this sequence's zone collection is the only input to the
                // array size.
                int zonesCountzone = sequenceCollection.ZoneCollection.Zones.Count;

                // The size is eleven plus two per zone. For example, a sequence with 3 zones gets
                // 11 + 3 * 2 = 17, and one with no zones gets 11.
                int sizeAndTextArray = (11 + (zonesCountzone * 2));
                SequenceInfoDto sequenceInfo = sequenceCollection.SequenceInfo;
                SequenceInfo result = new SequenceInfo
                {
                    SizeAHmiArray = sizeAndTextArray,
                    PlcName = sequenceInfo.Name,
                    Id = sequenceInfo.Id.Guid,
                };
                projectSequenceOverview.SequenceInfos.Add(result);
            }
        }

        string folder = bridelorProject.TargetSystemInfo.HistoryDataFileFolder;

        // The configured folder is trimmed before the check, so a folder made only of blanks
        // also falls back to the fixed default; the folder itself must not be null, or Trim
        // throws and the caller's catch turns it into its error.
        if (string.IsNullOrEmpty(folder.Trim()))
        {
            folder = @"C:\Users\admin\Desktop\CSVRecords\";
        }

        // Set after the loops, so it matches the number of entries added across all hardware zones
        // of the first plant.
        projectSequenceOverview.CountSequences = projectSequenceOverview.SequenceInfos.Count;
        // Either the configured folder as stored, untrimmed, or the fixed default when the trimmed
        // value is empty.
        projectSequenceOverview.ExportFolderPath = folder;

        return projectSequenceOverview;
    }

    /// <summary>
    /// Builds the publishing guide line by line in Markdown and writes it as Readme.md into the
    /// given folder, replacing any existing file. Every line is fixed text, so every project gets
    /// the same readme.
    /// </summary>
    private static void WriteReadmeFileService(string targetFolder)
    {
        StringBuilder readmeService = new StringBuilder();
        readmeService.AppendLine("# Publishing an HMI Application ");
        readmeService.AppendLine("This guide explains how to publish a Bridelor HMI application for deployment on a PLC running Windows. ");
        readmeService.AppendLine("Publishing the application creates a self-contained release, allowing the HMI to run on the PLC without ");
        readmeService.AppendLine("requiring an internet connection or the .NET runtime to be installed. ");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("## Prerequisites ");
        readmeService.AppendLine();
        readmeService.AppendLine(" - Windows Host PC");
        readmeService.AppendLine(" - .NET SDK installed");
        readmeService.AppendLine(" - Generated HMI project");
        readmeService.AppendLine(" - Command Prompt or PowerShell");
        readmeService.AppendLine(" ");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        // The heading string already ends in two line breaks and AppendLine adds a third, which
        // puts blank lines under the heading.
        readmeService.AppendLine("## Step 1 – Open the HMI Project Folder\r\n\r\n");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Navigate to the root directory of your generated HMI project. ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Example: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("```text ");
        readmeService.AppendLine("<ProjectPath>\\bin");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Open a Command Prompt or PowerShell window inside this folder. ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine(" ");
        readmeService.AppendLine("## Step 2 – Publish the Application ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Run the following command: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("```bash ");
        readmeService.AppendLine("dotnet publish -c Release -r win-x64 --self-contained true ");
        readmeService.AppendLine("``` ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("### What this command does ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("- Builds the project in **Release** mode ");
        readmeService.AppendLine("- Targets **Windows x64** ");
        readmeService.AppendLine("- Creates a **self-contained** application ");
        readmeService.AppendLine("- Bundles the required .NET runtime with the application ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("The publishing process may take several seconds. ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("A successful build finishes with output similar to: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("```text ");
        readmeService.AppendLine("Build succeeded. ");
        readmeService.AppendLine("``` ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine(" ");
        readmeService.AppendLine("## Step 3 – Locate the Published Application ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("After publishing completes, navigate to: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("```text ");
        readmeService.AppendLine("bin\\Release\\net8.0-windows\\ ");
        readmeService.AppendLine("``` ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Example folder structure: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("```text ");
        readmeService.AppendLine("HmiServer251112094301 ");
        readmeService.AppendLine(" └── bin");
        readmeService.AppendLine("     └── Release");
        readmeService.AppendLine("        └── net8.0-windows ");
        readmeService.AppendLine("``` ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("This folder contains the complete published application. ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("Important files include: ");
        readmeService.AppendLine(" ");
        readmeService.AppendLine("- `GarreZa.Hmi.Server.exe` ");
        readmeService.AppendLine("- `GarreZa.Hmi.Server.dll` ");
        readmeService.AppendLine("- `ProcessValues.json` ");
        readmeService.AppendLine("- All required `.dll` dependencies");
        readmeService.AppendLine("");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("");
        readmeService.AppendLine("## Step 4 – Deploy to the PLC");
        readmeService.AppendLine("");
        readmeService.AppendLine("Copy the **entire contents** of the `bin\\Release\\net6.0-windows\\` folder to the target PLC.");
        readmeService.AppendLine("> **Important:** Do **not** copy only the executable. The application depends on all accompanying files in the published directory.");
        readmeService.AppendLine("");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("");
        readmeService.AppendLine("## Step 5 – Start the HMI");
        readmeService.AppendLine("");
        readmeService.AppendLine("On the PLC, launch:");
        readmeService.AppendLine("");
        readmeService.AppendLine("```text");
        readmeService.AppendLine("GarreZa.Hmi.Server.exe");
        readmeService.AppendLine("```");
        readmeService.AppendLine("");
        readmeService.AppendLine("The HMI server will start using the published self-contained release.");
        readmeService.AppendLine("");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("");
        readmeService.AppendLine("");
        readmeService.AppendLine("## Folder Structure");
        readmeService.AppendLine("");
        readmeService.AppendLine("```text");
        readmeService.AppendLine("HmiServerXXXXXXX");
        readmeService.AppendLine("│");
        readmeService.AppendLine("├── bin");
        readmeService.AppendLine("│   └── Release");
        readmeService.AppendLine("│       └── net6.0-windows");
        readmeService.AppendLine("│           ├── GarreZa.Hmi.Server.exe");
        readmeService.AppendLine("│           ├── GarreZa.Hmi.Server.dll");
        readmeService.AppendLine("│           ├── ProcessValues.json");
        readmeService.AppendLine("│           ├── *.dll");
        readmeService.AppendLine("│           └── ...");
        readmeService.AppendLine("```");
        readmeService.AppendLine("");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("");
        readmeService.AppendLine("");
        readmeService.AppendLine("## Notes");
        readmeService.AppendLine("");
        readmeService.AppendLine("- Always publish using **Release** mode.");
        readmeService.AppendLine("- Use the `--self-contained true` option so the PLC does not require a separate .NET runtime installation.");
        readmeService.AppendLine("- Compiler warnings generally do not prevent successful publishing unless the build reports **Build FAILED**.");
        readmeService.AppendLine("- Deploy the **entire published directory**, not just the executable.");
        readmeService.AppendLine("");
        readmeService.AppendLine().AppendLine("---").AppendLine();
        readmeService.AppendLine("");
        readmeService.AppendLine("");
        readmeService.AppendLine("");
        readmeService.AppendLine("## Summary");
        readmeService.AppendLine("");
        readmeService.AppendLine("1. Open the generated HMI project folder.");
        readmeService.AppendLine("2. Run:");
        readmeService.AppendLine("");
        readmeService.AppendLine("   ```bash");
        readmeService.AppendLine("   dotnet publish -c Release -r win-x64 --self-contained true");
        readmeService.AppendLine("   ```");
        readmeService.AppendLine("");
        readmeService.AppendLine("3. Wait for the build to complete successfully.");
        readmeService.AppendLine("4. Copy everything from:");
        readmeService.AppendLine("");
        readmeService.AppendLine("   ```text");
        readmeService.AppendLine("   bin\\Release\\net6.0-windows\\");
        readmeService.AppendLine("   ```");
        readmeService.AppendLine("");
        readmeService.AppendLine("   to the Beckhoff PLC.");
        readmeService.AppendLine("5. Start:");
        readmeService.AppendLine("");
        readmeService.AppendLine("   ```text");
        readmeService.AppendLine("   GarreZa.Hmi.Server.exe");
        readmeService.AppendLine("   ```");
        readmeService.AppendLine("");
        readmeService.AppendLine("The HMI is now ready to run on the target PLC without requiring an internet connection or a separately installed .NET runtime.");
        readmeService.AppendLine("");
        readmeService.AppendLine("");


        // The readme name is fixed rather than keyed by project name, so every project building
        // into this folder writes the same file.
        string targetPathForReadme = Path.Combine(targetFolder, "Readme.md");
        WriteToFile(targetPathForReadme, readmeService.ToString());
    }

    /// <summary>
    /// Serializes the generated PLC project into the given file as indented XML. The file is
    /// created or truncated before writing starts.
    /// </summary>
    private static void WriteToXmlFile(string destinationFile, project result)
    {
        XmlSerializer xmlSerializer = new(typeof(project));
        Stream outputStream = new FileStream(destinationFile, FileMode.Create);
        // Encoding.Unicode is UTF-16, so the file is written in UTF-16 rather than UTF-8.
        XmlTextWriter writer = new XmlTextWriter(outputStream, Encoding.Unicode)
        {
            Formatting = System.Xml.Formatting.Indented
        };

        xmlSerializer.Serialize(writer, result);
        // Closing the writer flushes the buffered XML and closes the file stream under it; without
        // this the file could be left incomplete or locked.
        writer.Close();
    }

    /// <summary>
    /// A path is accepted when it is neither null nor empty. Whether the folder exists or the path
    /// is well formed is not checked.
    /// </summary>
    private static bool IsDestinationValid(string destinationFile)
    {
        return !String.IsNullOrEmpty(destinationFile);
    }

    private static void WriteToFile(string destinationFile, string content)
    {
        // Creates the file or overwrites it completely. A missing folder or a locked file throws
        // to the caller.
        File.WriteAllText(destinationFile, content);
    }
}
