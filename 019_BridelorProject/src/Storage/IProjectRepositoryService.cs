/*
 * Declares the shared service that exposes one repository per project DTO type, from function
 * instances to function library info. It loads and unloads these repositories as a set, and
 * RepositoriesLoaded reports which state they are in.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Storage;
public interface IProjectRepositoryService : ISharedService
{
    bool RepositoriesLoaded { get; }
    void UnloadRepositories();
    /// <summary>
    /// Returns the IStorageChangedInformationReceiver objects set up with the repositories. Each
    /// has an Id and accepts OnFileChanged and ReInit calls, so callers can route storage changes
    /// to them.
    /// </summary>
    List<IStorageChangedInformationReceiver> InitializeRepositories();

    /// <summary>
    /// Each property is typed by the DTO it serves, for example
    /// IRepository&lt;StepCollectionDto&gt; for step collections and
    /// IRepository&lt;ZoneCollectionDto&gt; for zone collections, so a caller picks the repository
    /// by the DTO type it needs.
    /// </summary>
    IRepository<FunctionInstanceCollectionDto> FunctionInstanceRepository { get; }
    IRepository<CmzCollectionDto> CmzRepository { get; }
    IRepository<ParameterCollectionDto> ParameterRepository { get; }
    IRepository<ParameterListCollectionDto> ParameterListRepository { get; }
    IRepository<LogicDiagramDto> LogicDiagramRepository { get; }
    IRepository<ZoneInterlockCollectionDto> InterlockRepository { get; }
    IRepository<StepCollectionDto> StepRepository { get; }
    IRepository<ZoneCollectionDto> ZoneRepository { get; }
    IRepository<ZoneOperandCollectionDto> ZoneOperandsRepository { get; }
    IRepository<TargetSystemInfoDto> TargetSystemInfoRepository { get; }
    IRepository<SequenceInfoDto> SequenceInfoRepository { get; }
    IRepository<PlantInfoDto> PlantInfoRepository { get; }
    IRepository<HardwareZoneInfoDto> HardwareZoneInfoRepository { get; }
    IRepository<LocalizationCollectionDto> LocalizationRepository { get; }
    IRepository<HmiInfoDto> HmiInfoRepository { get; }
    IRepository<NotesDto> NotesRepository { get; }
    IRepository<GenerationSettingsDto> GenerationSettingsRepository { get; }
    IRepository<ImageDescriptionCollectionDto> ImageDescriptionRepository { get; }
    IRepository<ReferenceDescriptionCollectionDto> ReferenceDescriptionRepository { get; }
    IRepository<GroupInfoCollectionDto> GroupInfoRepository { get; }
    IRepository<ProcessValueConnectionCollectionDto> ProcessValueConnectionRepository { get; }
    IRepository<FunctionTemplateCollectionDto> FunctionTemplateRepository { get; }
    IRepository<FunctionInterfaceCollectionDto> FunctionInterfaceRepository { get; }
    IRepository<FunctionStructCollectionDto> FunctionStructRepository { get; }
    IRepository<FunctionCompositionCollectionDto> FunctionCompositionRepository { get; }
    IRepository<FunctionCompositionInstanceCollectionDto> FunctionCompositionInstanceRepository { get; }
    IRepository<FunctionLibraryInfoDto> FunctionLibraryInfoRepository { get; }
}
