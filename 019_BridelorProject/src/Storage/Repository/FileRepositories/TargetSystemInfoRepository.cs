using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

/// <summary>
/// Repository for handling <see cref="TargetSystemInfo"/> instances.
/// </summary>
[Synchronize]
internal class TargetSystemInfoRepository : BridelorProjectFileRepository<TargetSystemInfoEntity, TargetSystemInfoDto>
{
    private readonly ILog _log = Log.Create<TargetSystemInfoRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="TargetSystemInfo"/>.
    /// </summary>
    public override string FileExtension { get; } = "seotgt";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="TargetSystemInfo"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.TargetSystemInfo;

    /// <summary>
    /// Internal. Logs on each construction.
    /// </summary>
    internal TargetSystemInfoRepository()
    {
        _log.Info("Initialized Repo TargetSystemInfoRepository");
    }

    /// <summary>
    /// Maps a <see cref="TargetSystemInfoDto"/> to a <see cref="TargetSystemInfoEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override TargetSystemInfoEntity Map(TargetSystemInfoDto dto)
    {
        // Both directions live in TargetSystemInfoMapper. A field skipped when mapping to the
        // entity is never written, and one skipped in reverse is never read back.
        return TargetSystemInfoMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="TargetSystemInfoEntity"/> back to a <see cref="TargetSystemInfoDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override TargetSystemInfoDto Map(TargetSystemInfoEntity entity)
    {
        // Runs under the lock of the class's Synchronize aspect, so a slow mapping here delays
        // other calls on the same repository.
        return TargetSystemInfoMapper.Map(entity);
    }
}
