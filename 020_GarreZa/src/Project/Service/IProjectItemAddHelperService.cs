/*
 * Declares a shared service that adds items to a loaded project asynchronously. Each call returns
 * the ProjectConfigurationDto or ProjectConfigurationNodeDto describing what was added, and every
 * method takes the LoadedProjectInfo of the target project. The AddNew methods create a project,
 * plant, hardware zone, sequence, folder, file or HMI under a given directory. Their overloads
 * either take an existing item collection or take none. The three AddNewProjectWithChildNotes
 * overloads are picked at compile time by the static type of the project argument, so a value
 * typed as IBridelorProject binds to that overload whatever its runtime type. The Create methods
 * each write one DTO as a node.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using System.Threading.Tasks;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Hilfsservice für das Hinzufügen neuer Projektelemente.
    /// </summary>
    internal interface IProjectItemAddHelperService : ISharedService
    {
        /// <summary>
        /// Fügt ein neues Solution Projekt mit allen Projektelementen hinzu.
        /// </summary>
        Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory,
            IBridelorProject project, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt ein neues Library Projekt mit allen Projektelementen hinzu.
        /// </summary>
        Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory,
            LibraryProject project, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt ein neues ObjectType Projekt mit allen Projektelementen hinzu.
        /// </summary>
        Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory,
            BridelorProject project, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt eine neue Anlage mit allen Projektelementen hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewPlantWithChildNotes(
            string rootDirectory, ProjectItemCollectionPlant plant, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt einen neuen ObjectTyp zu einem ObjectType Projekt hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewHwZoneWithChildNotes(string plantDirectory, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt einen neuen ObjectTyp zu einem Projekt hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewHwZoneWithChildNotes(
            string plantDirectory, LoadedProjectInfo projectInfo, ProjectItemCollectionHwInfo hwZone);

        /// <summary>
        /// Fügt eine neue Prozedur hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewSequenceWithChildNotes(string parentDirectory, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt eine neue Prozedur hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewSequenceWithChildNotes(
            string parentDirectory, LoadedProjectInfo projectInfo, ProjectItemCollectionSequence sequence);

        /// <summary>
        /// Fügt einen neuen Ordner hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewFolderChildNode(string parentDirectory, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Fügt eine bestehende Datei zum Projekt hinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewFileNode(string parentDirectory, LoadedProjectInfo projectInfo, string fullFilePath);

        /// <summary>
        /// Fügt eine HMI dhinzu.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddNewHmiWithChildNodes(string parentDirectory, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Adds a plugin page node to the HMI with the given id; unlike the AddNew methods, no
        /// directory is passed, only the HMI id and the project.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddHmiPluginPageNode(Bridelor.Project.Model.Ids.HmiInfoId hmiInfoId, LoadedProjectInfo projectInfo);

        /// <summary>
        /// Counterpart of AddHmiPluginPageNode for a custom page, with the same two parameters.
        /// </summary>
        Task<ProjectConfigurationNodeDto> AddHmiCustomPageNode(Bridelor.Project.Model.Ids.HmiInfoId hmiInfoId, LoadedProjectInfo projectInfo);
        /// <summary>
        /// Writes an existing hardware zone DTO as a node under parentDirectory, whereas
        /// AddNewHwZoneWithChildNotes takes a plant directory and optionally an item collection.
        /// </summary>
        Task<ProjectConfigurationNodeDto> CreateHwZoneNodeInStorage(string parentDirectory, HardwareZoneInfoDto hwZone, LoadedProjectInfo projectInfo);
        /// <summary>
        /// This and the following Create methods share one shape: a parent directory, a single DTO
        /// holding the node content and the target project, returning the descriptor of the created
        /// node.
        /// </summary>
        Task<ProjectConfigurationNodeDto> CreateCmzCollectionNodeInStorage(string parentDirectory, CmzCollectionDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateGenerationSettingsNodeInStorage(string parentDirectory, GenerationSettingsDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateNotesNodeInStorage(string parentDirectory, NotesDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateReferenceDescriptionNodeInStorage(string parentDirectory, ReferenceDescriptionCollectionDto dto, LoadedProjectInfo projectInfo);
        /// <summary>
        /// The only Create method taking two DTOs: the HMI info and its LocalizationCollectionDto
        /// are passed together in one call.
        /// </summary>
        Task<ProjectConfigurationNodeDto> CreateHmiInfoNodeInStorage(string parentDirectory, HmiInfoDto dto, LocalizationCollectionDto locDto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateTargetSystemNodeInStorage(string parentDirectory, TargetSystemInfoDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreatePlantInfoNodeInStorage(string parentDirectory, PlantInfoDto dto, LoadedProjectInfo projectInfo);
        /// <summary>
        /// Writes a sequence info DTO, while AddNewSequenceWithChildNotes works from a directory
        /// and an optional ProjectItemCollectionSequence.
        /// </summary>
        Task<ProjectConfigurationNodeDto> CreateSequenceInfoNodeInStorage(string parentDirectory, SequenceInfoDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateDiagramNodeInStorage(string parentDirectory, LogicDiagramDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateZoneOperandCollectionNodeInStorage(string parentDirectory, ZoneOperandCollectionDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateStepCollectionNodeInStorage(string parentDirectory, StepCollectionDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateParameterCollectionNodeInStorage(string parentDirectory, ParameterCollectionDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateParameterListCollectionNodeInStorage(string parentDirectory, ParameterListCollectionDto dto, LoadedProjectInfo projectInfo);
        /// <summary>
        /// This and the next method name their directory parameter relativeDirectory instead of
        /// parentDirectory, so check which path form an implementation expects before passing one.
        /// </summary>
        Task<ProjectConfigurationNodeDto> CreateFunctionInstanceCollectionNodeInStorage(string relativeDirectory, FunctionInstanceCollectionDto dto, LoadedProjectInfo projectInfo);
        Task<ProjectConfigurationNodeDto> CreateFunctionCompositionInstanceCollectionNodeInStorage(string relativeDirectory, FunctionCompositionInstanceCollectionDto dto, LoadedProjectInfo projectInfo);
    }
}
