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
/// Repository for handling <see cref="SequenceInfo"/> instances.
/// </summary>
[Synchronize]
internal class SequenceInfoRepository : BridelorProjectFileRepository<SequenceInfoEntity, SequenceInfoDto>
{
    private readonly ILog _log = Log.Create<SequenceInfoRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="SequenceInfo"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoseq";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="SequenceInfo"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.SequenceInfo;

    /// <summary>
    /// Internal. Logs one info line on every construction.
    /// </summary>
    internal SequenceInfoRepository()
    {
        _log.Info("Initialized Repo SequenceInfoRepository");
    }

    /// <summary>
    /// Maps a <see cref="SequenceInfoDto"/> to a <see cref="SequenceInfoEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override SequenceInfoEntity Map(SequenceInfoDto dto)
    {
        // The mapper owns both directions. A property added to SequenceInfoDto or
        // SequenceInfoEntity must be mapped both ways, or a save and reload drops it.
        return SequenceInfoMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="SequenceInfoEntity"/> back to a <see cref="SequenceInfoDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override SequenceInfoDto Map(SequenceInfoEntity entity)
    {
        // Runs under the lock added by the class's Synchronize aspect, so callers on the same
        // instance wait for each other here.
        return SequenceInfoMapper.Map(entity);
    }
}
