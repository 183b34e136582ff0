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
/// Repository for handling <see cref="Zone"/> instances.
/// </summary>
[Synchronize]
internal class ZoneRepository : BridelorProjectFileRepository<ZoneCollectionEntity, ZoneCollectionDto>
{
    /// <summary>
    /// Per-instance logger named after this type.
    /// </summary>
    private readonly ILog _log = Log.Create<ZoneRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="Zone"/>.
    /// </summary>
    public override string FileExtension { get; } = "seozone";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="Zone"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ZoneCollection;

    /// <summary>
    /// Internal. Every construction logs one info line.
    /// </summary>
    internal ZoneRepository()
    {
        _log.Info("Initialized Repo ZoneRepository");
    }

    /// <summary>
    /// Maps a <see cref="ZoneCollectionDto"/> to a <see cref="ZoneCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ZoneCollectionEntity Map(ZoneCollectionDto dto)
    {
        // Handles the full zone collection in one call. Single Zone items are never mapped by this
        // repository.
        return ZoneMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ZoneCollectionEntity"/> back to a <see cref="ZoneCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ZoneCollectionDto Map(ZoneCollectionEntity entity)
    {
        // Mirror of the overload above in ZoneMapper. A field that only one direction maps is lost
        // after saving and reloading the zones.
        return ZoneMapper.Map(entity);
    }
}
