using System.IO.Compression;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>PLC code of a sequence as the legacy generator leaves it on the (dissolved) sequence.</summary>
    public class BridelorCreatorSequencePlcCode
    {
        /// <summary>Declarations of the sequence's variables.</summary>
        public List<string> Definitions { get; } = new();

        /// <summary>Structured Text of the sequence.</summary>
        public string CodeBlock { get; set; } = string.Empty;
    }

    // The legacy PLC code generator (basic library 3.0.2) of the single-file projects is not part of this build:
    // PLC code is generated from the upgraded project by the studio's code generation (part 016). Every call
    // refuses: the methods with a result flag return false (with the reason where they have an out message), the
    // one returning an error text returns the reason, the others throw NotSupportedException.

    public static class BridelorPlcCodeGeneratorCommon
    {
        internal const string NotAvailable = "The legacy PLC code generator is not available; open the project in the current studio (it is upgraded) and generate the PLC code there.";

        /// <summary>Studio version written into generated code.</summary>
        public static string GarreZaVersion { get; set; }

        public static void GeneratePlcCode(BridelorCreatorGenerationSettings settings, BridelorCreatorSequence sequence) => throw new NotSupportedException(NotAvailable);
    }

    public static class BridelorPlcCodeGenerator302
    {
        public static bool GeneratePlcModule(BridelorCreatorProjectSettings project, Version studioVersion, string filePath, out string message, BridelorCreatorHwZone singleHwZone = null, BridelorCreatorSequence singleSequence = null) =>
            Refuse(out message);

        public static bool GeneratePlcModule(BridelorCreatorProjectSettings project, BridelorCreatorGenerationSettings settings, BridelorCreatorSequence sequence, Version studioVersion, string filePath, out string message) =>
            Refuse(out message);

        public static bool GeneratePlcModuleLicensing(BridelorCreatorProjectSettings project, BridelorCreatorGenerationSettings settings, Version studioVersion, string filePath, out string message) =>
            Refuse(out message);

        public static string GenerateSeqInputMappingPlcCode(BridelorCreatorSequence sequence, bool withHeader) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        public static string GenerateSeqOutputMappingPlcCode(BridelorCreatorSequence sequence, bool withHeader) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        public static string GenerateSeqCmzMappingPlcCode(BridelorCreatorSequence sequence, bool withHeader) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        public static string GenerateHwZoneTcmzMappingPlcCode(BridelorCreatorHwZone hwZone, bool withHeader) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        public static string GeneratePlantTcmzMappingPlcCode(BridelorCreatorPlant plant, bool withHeader) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        /// <summary>Generates the PLC code of all sequences into the temp directory; returns the error text.</summary>
        public static string GeneratePlcCodeAll(BridelorCreatorProjectSettings project) => BridelorPlcCodeGeneratorCommon.NotAvailable;

        /// <summary>Copies the fallback sources into the temp directory; returns the number of files copied.</summary>
        public static int CopyFallbackSourcesToTempOut(BridelorCreatorProjectSettings project) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        public static void DeletePlcCodeAll(BridelorCreatorProjectSettings project) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        /// <summary>Backs up the generated code in the temp directory (with the code written by hand) before it is replaced.</summary>
        public static void CopyPlcCodeBackUpTemp(BridelorCreatorProjectSettings project) => throw new NotSupportedException(BridelorPlcCodeGeneratorCommon.NotAvailable);

        /// <summary>Writes the sequences' addresses into the main program of the PLC project; false when nothing was written.</summary>
        public static bool WriteSequenceAddressesToMxBuilderMain(BridelorCreatorProjectSettings project) => false;

        private static bool Refuse(out string message)
        {
            message = BridelorPlcCodeGeneratorCommon.NotAvailable;
            return false;
        }
    }

    /// <summary>
    /// The legacy HMI: the HMI template (a zip of the HMI application) is unpacked into the output folder together
    /// with the project file it shows, and the folder is copied to the target machine's network share.
    /// </summary>
    public static class VelreNiaGeneration
    {
        /// <summary>Unpacks the template to outputPath and, unless dontCopyProject, writes the project file next to it.</summary>
        public static void GenerateHMIFromBridelorCreatorPlant(string studioPath, BridelorCreatorProjectSettings project, Stream templateZip, string outputPath, bool dontCopyProject)
        {
            if (templateZip == null)
            {
                throw new FileNotFoundException("The HMI template is missing.");
            }

            Directory.CreateDirectory(outputPath);
            using (var archive = new ZipArchive(templateZip, ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(outputPath, overwriteFiles: true);
            }

            if (!dontCopyProject)
            {
                var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects, ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
                File.WriteAllText(ProjectFileIn(outputPath, project), JsonConvert.SerializeObject(project, Formatting.Indented, settings));
            }
        }

        /// <summary>Copies the generated HMI folder to the network share of the target machine.</summary>
        public static void FileTransfer(BridelorCreatorProjectSettings project, string sourcePath)
        {
            var target = Path.Combine(project.GenerationSettings.NetworkShare, Path.GetFileName(sourcePath.TrimEnd(Path.DirectorySeparatorChar)));
            foreach (var file in Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories))
            {
                var destination = Path.Combine(target, Path.GetRelativePath(sourcePath, file));
                Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                File.Copy(file, destination, true);
            }
        }

        /// <summary>Copies only the project file of the generated HMI folder to the network share.</summary>
        public static void FileProjectTransferToTargetMachine(BridelorCreatorProjectSettings project, string sourcePath)
        {
            var projectFile = ProjectFileIn(sourcePath, project);
            var target = Path.Combine(project.GenerationSettings.NetworkShare, Path.GetFileName(sourcePath.TrimEnd(Path.DirectorySeparatorChar)));
            Directory.CreateDirectory(target);
            File.Copy(projectFile, Path.Combine(target, Path.GetFileName(projectFile)), true);
        }

        private static string ProjectFileIn(string folder, BridelorCreatorProjectSettings project) => Path.Combine(folder, project.ProjectName + ".seo");
    }
}
