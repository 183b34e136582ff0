/*
 * Three file repositories, for HMI info, license information and notes, each fill in the same base
 * repository with a fixed file extension, a storage subtype and a pair of mapper calls. The base
 * class decides when entities are converted. Each subclass only converts between its file-storage
 * entity and its DTO, by delegating both directions to a static mapper. Every subtype used here
 * also has a row in ProjectItemStorageTypeMapper, which links it back to a project item type.
 */
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.FileHmi;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Project.Storage.Repository.FileRepositories;

[Calsavex.Aspects.Metalama.Synchronize.Synchronize]
internal class HmiInfoRepository : BridelorProjectFileRepository<HmiInfoEntity, HmiInfoDto>
{
    private readonly ILog _log = Log.Create<HmiInfoRepository>();

    /// <summary>
    /// The extension is written without a leading dot.
    /// </summary>
    public override string FileExtension { get; } = "hmiinfo";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.HmiInfo;

    /// <summary>
    /// The constructor is internal, so only code in the same assembly creates these repositories.
    /// Each instance writes one info line to the log when it is built.
    /// </summary>
    internal HmiInfoRepository()
    {
        _log.Info("Initialized Repo HmiInfoRepository");
    }

    /// <summary>
    /// The two Map overloads differ only by parameter type. This one turns the model DTO into the
    /// file-storage entity, and the overload below goes the other way.
    /// </summary>
    protected override HmiInfoEntity Map(HmiInfoDto dto)
    {
        return HmiInfoMapper.Map(dto);
    }

    protected override HmiInfoDto Map(HmiInfoEntity entity)
    {
        return HmiInfoMapper.Map(entity);
    }
}

[Calsavex.Aspects.Metalama.Synchronize.Synchronize]
internal class LicenseInformationFileRepository : BridelorProjectFileRepository<LicenseInformationEntity, LicenseInformationDto>
{
    private readonly ILog _log = Log.Create<LicenseInformationFileRepository>();

    public override string FileExtension { get; } = "seolic";

    /// <summary>
    /// LicenseInformation and Notes each map back to a project item type of the same name in
    /// ProjectItemStorageTypeMapper.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.LicenseInformation;

    internal LicenseInformationFileRepository()
    {
        _log.Info("Initialized Repo LicenseInformationFileRepository");
    }

    protected override LicenseInformationEntity Map(LicenseInformationDto dto)
    {
        return LicenseInformationMapper.Map(dto);
    }

    protected override LicenseInformationDto Map(LicenseInformationEntity entity)
    {
        return LicenseInformationMapper.Map(entity);
    }
}

[Calsavex.Aspects.Metalama.Synchronize.Synchronize]
internal class NotesRepository : BridelorProjectFileRepository<NotesEntity, NotesDto>
{
    private readonly ILog _log = Log.Create<NotesRepository>();

    public override string FileExtension { get; } = "seonotes";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.Notes;

    internal NotesRepository()
    {
        _log.Info("Initialized Repo NotesRepository");
    }

    protected override NotesEntity Map(NotesDto dto)
    {
        return NotesMapper.Map(dto);
    }

    protected override NotesDto Map(NotesEntity entity)
    {
        return NotesMapper.Map(entity);
    }
}
