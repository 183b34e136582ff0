/*
 * Maps project item types to file extensions and folder names, and builds file names, paths and
 * directories for project files from them. Two lookup tables keyed by ProjectItemTypeId drive the
 * naming. ToProjectFileName appends the type's extension to an identifier, ToProjectFilePath and
 * ToSolutionFilePath place that name under a root, and ToProjectFilePathWithSubFolder puts the
 * type's folder in between. Extension tests are plain suffix checks on the path string, and the
 * archive conversions swap one extension text for the other. Several directory getters append a
 * fresh timestamp, so each call gives a new name.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Validation;

namespace Bridelor.Project;

/// <summary>
/// Helper for project file extensions, file paths and folder names.
/// </summary>
public static class ProjectFileHelper
{
    /// <summary>
    /// Extension for each item type that can be written as a file. ToProjectFileName reads it with
    /// the indexer, so a type missing here throws KeyNotFoundException. The constants it refers to
    /// are declared further down; this works because const values are fixed at compile time and do
    /// not depend on static initialization order.
    /// </summary>
    private static readonly Dictionary<ProjectItemTypeId, string> FileExtensions = new()
    {
        {WellKnownProjectItemTypes.SolutionConfiguration, FileExtensionBridelorSolutionConfig},
        {WellKnownProjectItemTypes.ProjectConfiguration, FileExtensionBridelorProjectConfig},
        {WellKnownProjectItemTypes.LicenseInformation, FileExtensionBridelorLicense},
        {WellKnownProjectItemTypes.HmiInfo, FileExtensionVelreNiaInfo},
        {WellKnownProjectItemTypes.HmiSettings, FileExtensionVelreNiaSettings},
        {WellKnownProjectItemTypes.TargetSystemInfo, FileExtensionBridelorTargetInfo},
        {WellKnownProjectItemTypes.Notes, FileExtensionBridelorNotes},
        {WellKnownProjectItemTypes.PlantInfo, FileExtensionBridelorPlant},
        {WellKnownProjectItemTypes.CmzCollection, FileExtensionBridelorCmz},
        {WellKnownProjectItemTypes.ParameterCollection, FileExtensionBridelorParameter},
        {WellKnownProjectItemTypes.ParameterListCollection, FileExtensionBridelorParameterList},
        {WellKnownProjectItemTypes.HwZoneInfo, FileExtensionHwZone},
        {WellKnownProjectItemTypes.SequenceInfo, FileExtensionSequence},
        {WellKnownProjectItemTypes.LogicDiagram, FileExtensionBridelorLogicDiagram},
        {WellKnownProjectItemTypes.FunctionInstanceCollection, FileExtensionBridelorDriverInstance},
        {WellKnownProjectItemTypes.FunctionInterfaceCollection, FileExtensionBridelorFunctionInterface},
        {WellKnownProjectItemTypes.FunctionStructCollection, FileExtensionBridelorFunctionStruct},
        {WellKnownProjectItemTypes.FunctionCompositionCollection, FileExtensionBridelorFunctionComposition},
        {WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, FileExtensionBridelorFunctionCompositionInstance},
        {WellKnownProjectItemTypes.FunctionTemplateCollection, FileExtensionBridelorFunctionTemplate},
        {WellKnownProjectItemTypes.FunctionLibrary, FileExtensionBridelorFunctionLibrary},
        {WellKnownProjectItemTypes.FunctionLibraryInfo, FileExtensionFunctionLibraryInfo},
        {WellKnownProjectItemTypes.ZoneOperandCollection, FileExtensionBridelorOperands},
        {WellKnownProjectItemTypes.Interlocks, FileExtensionBridelorInterlocks},
        {WellKnownProjectItemTypes.ZoneCollection, FileExtensionBridelorZones},
        {WellKnownProjectItemTypes.StepCollection, FileExtensionBridelorStep},
        {WellKnownProjectItemTypes.LocalizationCollection, FileExtensionBridelorLocalizations},
        {WellKnownProjectItemTypes.GenerationSettings, FileExtensionBridelorGenerationSettings},
        {WellKnownProjectItemTypes.ImageDescriptions, FileExtensionImageDescription},
        {WellKnownProjectItemTypes.ReferenceDescriptionCollection, FileExtensionReferenceDescription},
        {WellKnownProjectItemTypes.GroupCollection, FileExtensionBridelorGroupInfo},
        {WellKnownProjectItemTypes.ProcessValueConnectionCollection, FileExtensionProcessValueConnection},
    };
    
    /// <summary>
    /// Subfolder per item type, read only by ToProjectFilePathWithSubFolder. It covers fewer types
    /// than FileExtensions: SolutionConfiguration, ProjectConfiguration, LicenseInformation,
    /// HmiSettings, TargetSystemInfo, Notes, GenerationSettings and most function types have an
    /// extension but no folder, so a subfolder path for them throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<ProjectItemTypeId, string> FolderNames = new()
    {
        {WellKnownProjectItemTypes.HmiInfo, FolderNameVelreNia},
        {WellKnownProjectItemTypes.PlantInfo, FolderNameBridelorPlant},
        {WellKnownProjectItemTypes.CmzCollection, FolderNameBridelorCmz},
        {WellKnownProjectItemTypes.ParameterCollection, FolderNameBridelorParameter},
        {WellKnownProjectItemTypes.ParameterListCollection, FolderNameBridelorParameterList},
        {WellKnownProjectItemTypes.HwZoneInfo, FolderNameBridelorHardwareZone},
        {WellKnownProjectItemTypes.SequenceInfo, FolderNameBridelorSequence},
        {WellKnownProjectItemTypes.LogicDiagram, FolderNameBridelorLogicDiagram},
        {WellKnownProjectItemTypes.FunctionInstanceCollection, FolderNameBridelorDriverInstance},
        {WellKnownProjectItemTypes.ZoneOperandCollection, FolderNameBridelorOperands},
        {WellKnownProjectItemTypes.Interlocks, FolderNameBridelorInterlocks},
        {WellKnownProjectItemTypes.ZoneCollection, FolderNameBridelorZones},
        {WellKnownProjectItemTypes.StepCollection, FolderNameBridelorSteps},
        {WellKnownProjectItemTypes.LocalizationCollection, FolderNameBridelorLocalization},
        {WellKnownProjectItemTypes.ImageDescriptions, FolderNameBridelorProjectImages},
        {WellKnownProjectItemTypes.GroupCollection, FolderNameBridelorGroup},
    };

    /// <summary>
    /// Extension texts carry no leading dot; ToProjectFileName and the archive conversions add the
    /// dot themselves where they need it.
    /// </summary>
    public const string FileExtensionBridelorProjectOld = "seo";
    public const string FileExtensionBridelorProjectArchive = "seoarchive";
    public const string FileExtensionBridelorSolutionConfig = "seosol";
    public const string FileExtensionBridelorProjectConfig = "seoproj";
    public const string FileExtensionBridelorPlant = "seoplant";
    public const string FileExtensionBridelorCmz = "seocmz";
    public const string FileExtensionBridelorParameter = "seoparam";
    public const string FileExtensionBridelorParameterList = "seoparamlst";
    public const string FileExtensionBridelorTargetInfo = "seotgt";
    public const string FileExtensionBridelorNotes = "seonotes";
    public const string FileExtensionBridelorGenerationSettings = "seogenset";
    public const string FileExtensionVelreNiaInfo = "hmiinfo";
    public const string FileExtensionVelreNiaSettings = "hmiset";
    public const string FileExtensionBridelorFunctionLibrary = "seolib";
    public const string FileExtensionBridelorFunctionTemplate = "seofunctpl";
    public const string FileExtensionBridelorFunctionInterface = "seofunctif";
    public const string FileExtensionBridelorFunctionStruct = "seofunctst";
    public const string FileExtensionBridelorFunctionComposition = "seofunctcomp";
    public const string FileExtensionBridelorFunctionCompositionInstance = "seofunctcompinst";
    public const string FileExtensionBridelorDriverInstance = "seodriverinst";
    public const string FileExtensionBridelorStep = "seostep";
    public const string FileExtensionBridelorLicense = "seolic";
    public const string FileExtensionBridelorOperands = "seoopd";
    public const string FileExtensionBridelorInterlocks = "seointlock";
    public const string FileExtensionBridelorLogicDiagram = "seoldiag";
    public const string FileExtensionBridelorLocalizations = "seoloc";
    public const string FileExtensionBridelorZones = "seozone";
    public const string FileExtensionHwZone = "seohwzone";
    public const string FileExtensionSequence = "seoseq";
    public const string FileExtensionFunctionLibraryInfo = "seolibinf";
    public const string FileExtensionImageDescription = "seoimg";
    public const string FileExtensionReferenceDescription = "seoref";
    public const string FileExtensionBridelorGroupInfo = "seogrp";
    public const string FileExtensionProcessValueConnection = "seoproccon";
    

    public const string FileNameBridelorTargetInfo = "targetinfo";

    /// <summary>
    /// FolderNameVelreNia and FolderNameBridelorProjectHmi have the same value, so both resolve to
    /// the same "Hmi" folder under a given root.
    /// </summary>
    public const string FolderNameBridelorProjectSource = "Seo";
    public const string FolderNameBridelorPlant = "Plant";
    public const string FolderNameBridelorLibs = "Libs";
    public const string FolderNameBridelorCmz = "Cmz";
    public const string FolderNameVelreNia = "Hmi";
    public const string FolderNameBridelorParameter = "Parameter";
    public const string FolderNameBridelorParameterList = "ParameterList";
    public const string FolderNameBridelorSequence = "Sequence";
    public const string FolderNameBridelorHardwareZone = "HwZone";
    public const string FolderNameBridelorDriverInstance = "Driver";
    public const string FolderNameBridelorSteps = "Steps";
    public const string FolderNameBridelorOperands = "Operands";
    public const string FolderNameBridelorInterlocks = "Interlocks";
    public const string FolderNameBridelorLogicDiagram = "LogicDiagram";
    public const string FolderNameBridelorLocalization = "Localization";
    public const string FolderNameBridelorZones = "Zones";
    /// <summary>
    /// Serves both as the FolderNames entry for ImageDescriptions and as the parent of the Files
    /// folder in GetImageFileDirectory, so image descriptions and image files share one Images
    /// folder.
    /// </summary>
    public const string FolderNameBridelorProjectImages = "Images";
    public const string FolderNameBridelorProjectHmi = "Hmi";
    public const string FolderNameBridelorProjectImageFiles = "Files";
    public const string FolderNameBridelorProjectReferenceDescription = "ReferenceDescription";
    public const string FolderNameBridelorProjectReferences = "References";
    public const string FolderNameBridelorGroup = "Group";

    /// <summary>
    /// Each of these tests only whether the path string ends with the extension text, using
    /// string.EndsWith(string), which is case-sensitive and culture-sensitive. The dot and the
    /// directory part are not examined, and a null path throws NullReferenceException.
    /// </summary>
    public static bool IsValidFileExtensionBridelorSolutionConfig(string filePath) => filePath.EndsWith(FileExtensionBridelorSolutionConfig);
    public static bool IsValidFileExtensionBridelorProjectConfig(string filePath) => filePath.EndsWith(FileExtensionBridelorProjectConfig);
    public static bool IsValidFileExtensionBridelorPlant(string filePath) => filePath.EndsWith(FileExtensionBridelorPlant);
    public static bool IsValidFileExtensionBridelorImageDescription(string filePath) => filePath.EndsWith(FileExtensionImageDescription);
    public static bool IsValidFileExtensionBridelorCmz(string filePath) => filePath.EndsWith(FileExtensionBridelorCmz);
    public static bool IsValidFileExtensionBridelorParameter(string filePath) => filePath.EndsWith(FileExtensionBridelorParameter);
    public static bool IsValidFileExtensionBridelorTargetInfo(string filePath) => filePath.EndsWith(FileExtensionBridelorTargetInfo);
    public static bool IsValidFileExtensionBridelorNotes(string filePath) => filePath.EndsWith(FileExtensionBridelorNotes);
    public static bool IsValidFileExtensionBridelorFunctionLibrary(string filePath) => filePath.EndsWith(FileExtensionBridelorFunctionLibrary);
    public static bool IsValidFileExtensionBridelorDriverTemplate(string filePath) => filePath.EndsWith(FileExtensionBridelorFunctionTemplate);
    public static bool IsValidFileExtensionBridelorDriverInstance(string filePath) => filePath.EndsWith(FileExtensionBridelorDriverInstance);
    public static bool IsValidFileExtensionBridelorStep(string filePath) => filePath.EndsWith(FileExtensionBridelorStep);
    public static bool IsValidFileExtensionBridelorLicense(string filePath) => filePath.EndsWith(FileExtensionBridelorLicense);
    public static bool IsValidFileExtensionBridelorOperands(string filePath) => filePath.EndsWith(FileExtensionBridelorOperands);
    public static bool IsValidFileExtensionBridelorInterlocks(string filePath) => filePath.EndsWith(FileExtensionBridelorInterlocks);
    public static bool IsValidFileExtensionBridelorLogicDiagram(string filePath) => filePath.EndsWith(FileExtensionBridelorLogicDiagram);
    /// <summary>
    /// Uses the same extension text as the obsolete IsValidProjectFile below, which
    /// ConvertToArchivePath still calls for its check.
    /// </summary>
    public static bool IsLoadableProjectFileOld(string filePath) => filePath.EndsWith(FileExtensionBridelorProjectOld);
    public static bool IsValidProjectFileArchive(string filePath) => filePath.EndsWith(FileExtensionBridelorProjectArchive);
    public static bool IsValidReferenceDescription(string filePath) => filePath.EndsWith(FileExtensionReferenceDescription);
    [Obsolete]
    public static bool IsValidProjectFile(string filePath) => filePath.EndsWith(FileExtensionBridelorProjectOld);

    /// <summary>
    /// Turns a project file path into its archive path, e.g. "C:\p\plant.seo" becomes
    /// "C:\p\plant.seoarchive". A path that fails the project extension check throws
    /// ArgumentException before any replacement is done.
    /// </summary>
    public static string ConvertToArchivePath(string projectFilePath)
    {
        if (!IsValidProjectFile(projectFilePath))
        {
            throw new ArgumentException($"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProjectOld}) file.");
        }

        // Replace works on the whole string, not just its end, so every occurrence of the dotted
        // project extension in the path is swapped.
        return projectFilePath.Replace($".{FileExtensionBridelorProjectOld}", $".{FileExtensionBridelorProjectArchive}");
    }

    /// <summary>
    /// Reverses ConvertToArchivePath: "C:\p\plant.seoarchive" becomes "C:\p\plant.seo". A path not
    /// ending in the archive extension throws ArgumentException.
    /// </summary>
    public static string ConvertToProjectPath(string projectFilePath)
    {
        if (!IsValidProjectFileArchive(projectFilePath))
        {
            throw new ArgumentException($"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProjectArchive}) file.");
        }

        return projectFilePath.Replace($".{FileExtensionBridelorProjectArchive}", $".{FileExtensionBridelorProjectOld}");
    }
    
    /// <summary>
    /// Returns a plant folder under the source folder whose name is "Plant" directly followed by
    /// the current timestamp text. Each call builds a new timestamp, so a caller must keep the
    /// returned path and reuse it; calling again later can give a different directory.
    /// </summary>
    public static string GetPlantDirectory(string projectSourceFolder)
    {
        var timestamp = CreateFilenameTimeStamp();
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorPlant}{timestamp}");
    }
    
    /// <summary>
    /// Same timestamped scheme as GetPlantDirectory, with the Libs prefix.
    /// </summary>
    public static string GetLibsDirectory(string projectSourceFolder)
    {
        var timestamp = CreateFilenameTimeStamp();
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorLibs}{timestamp}");
    }

    /// <summary>
    /// No timestamp: the fixed Images folder under the source folder, the same parent that
    /// GetImageFileDirectory uses.
    /// </summary>
    public static string GetImageDescriptionDirectory(string projectSourceFolder)
    {
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorProjectImages}");
    }

    /// <summary>
    /// Fixed Hmi folder under the source folder, the same name that FolderNames gives HmiInfo.
    /// </summary>
    public static string GetHmiDescriptionDirectory(string projectSourceFolder)
    {
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorProjectHmi}");
    }

    /// <summary>
    /// Two levels deep: for source folder "src" the result is src/Images/Files, joined with the
    /// platform separator.
    /// </summary>
    public static string GetImageFileDirectory(string projectSourceFolder)
    {
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorProjectImages}", $"{FolderNameBridelorProjectImageFiles}");
    }

    /// <summary>
    /// Returns only root/References; GetReferenceFileDirectory goes one level deeper, into
    /// References/ReferenceDescription.
    /// </summary>
    public static string GetReferenceDescriptionFileDirectory(string rootDirectory)
    {
        return System.IO.Path.Combine(rootDirectory, $"{FolderNameBridelorProjectReferences}");
    }

    public static string GetReferenceFileDirectory(string projectSourceFolder)
    {
        return System.IO.Path.Combine(projectSourceFolder, $"{FolderNameBridelorProjectReferences}", $"{FolderNameBridelorProjectReferenceDescription}");
    }

    /// <summary>
    /// Timestamped like GetPlantDirectory, so repeated calls give distinct HwZone folders.
    /// </summary>
    public static string GetHardwareZoneDirectory(string rootDirectory)
    {
        var timestamp = CreateFilenameTimeStamp();
        return System.IO.Path.Combine(rootDirectory, $"{FolderNameBridelorHardwareZone}{timestamp}");
    }

    /// <summary>
    /// Timestamped like GetPlantDirectory, with the Sequence prefix.
    /// </summary>
    public static string GetSequenceDirectory(string rootDirectory)
    {
        var timestamp = CreateFilenameTimeStamp();
        return System.IO.Path.Combine(rootDirectory, $"{FolderNameBridelorSequence}{timestamp}");
    }

    /// <summary>
    /// Fixed Group folder without a timestamp, matching the FolderNames entry for GroupCollection.
    /// </summary>
    public static string GetGroupDirectory(string rootDirectory)
    {
        return System.IO.Path.Combine(rootDirectory, FolderNameBridelorGroup);
    }

    /// <summary>
    /// Appends the stamp with no separator, so "Plant" becomes "Plant" followed directly by the
    /// timestamp text.
    /// </summary>
    public static string AddFilenameTimeStamp(string name)
    {
        return name + CreateFilenameTimeStamp();
    }

    /// <summary>
    /// Every timestamped name in this class comes from here: the current local time with offset,
    /// formatted by the shared DateTimeFormatter.
    /// </summary>
    public static string CreateFilenameTimeStamp()
    {
        return Calsavex.Shared.Format.DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now);
    }
    
    /// <summary>
    /// Joins the identifier and the type's extension with a dot, e.g. "abc" with CmzCollection
    /// gives "abc.seocmz".
    /// </summary>
    public static string ToProjectFileName(string uniqueIdentifier, ProjectItemTypeId projectType)
    {
        return $"{uniqueIdentifier}.{FileExtensions[projectType]}";
    }
    
    /// <summary>
    /// Gives the same result as ToProjectFilePath; the file name is used as passed in and is not
    /// derived from an id.
    /// </summary>
    public static string ToSolutionFilePath(string rootPath, string fileName, ProjectItemTypeId projectType)
    {
        return ToProjectFilePath(rootPath, fileName, projectType);
    }
    
    /// <summary>
    /// Uses the id's Guid text as the file name stem and places the file directly under rootPath,
    /// without a type folder.
    /// </summary>
    public static string ToProjectItemFilePath(string rootPath, Calsavex.Shared.Id.IGuidBasedId id, ProjectItemTypeId projectType)
    {
        return ToProjectFilePath(rootPath, id.Guid.ToString(), projectType);
    }
    
    /// <summary>
    /// Example: root "R", name "main" and ProjectConfiguration give R/main.seoproj.
    /// </summary>
    public static string ToProjectFilePath(string rootPath, string filename, ProjectItemTypeId projectType)
    {
        string fileName = ToProjectFileName(filename, projectType);
        return System.IO.Path.Combine(rootPath, fileName);
    }
    
    /// <summary>
    /// Guid-based overload of the method below; it builds the same layout with the Guid text as the
    /// stem.
    /// </summary>
    public static string ToProjectFilePathWithSubFolder(string rootPath, Calsavex.Shared.Id.IGuidBasedId id, ProjectItemTypeId projectType)
    {
        return ToProjectFilePathWithSubFolder(rootPath, id.Guid.ToString(), projectType);
    }
    
    /// <summary>
    /// Inserts the type's folder between the root and the file, e.g. root "R", stem "abc" and
    /// PlantInfo give R/Plant/abc.seoplant. The type must be present in both FileExtensions and
    /// FolderNames, or one of the lookups throws KeyNotFoundException.
    /// </summary>
    public static string ToProjectFilePathWithSubFolder(string rootPath, string filePath, ProjectItemTypeId projectType)
    {
        string fileName = ToProjectFileName(filePath, projectType);
        return System.IO.Path.Combine(rootPath, FolderNames[projectType], fileName);
    }
}
