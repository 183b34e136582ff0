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
/// Repository for handling <see cref="ProcessValueConnection"/> instances.
/// </summary>
[Synchronize]
internal class ProcessValueConnectionRepository : BridelorProjectFileRepository<ProcessValueConnectionCollectionEntity,
    ProcessValueConnectionCollectionDto>
{
    private readonly ILog _log = Log.Create<ProcessValueConnectionRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="ProcessValueConnection"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoproccon";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="ProcessValueConnection"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ProcessValueConnectionCollection;

    /// <summary>
    /// The constructor is internal, so instances come only from this assembly or its friends. Each
    /// construction logs one info line.
    /// </summary>
    internal ProcessValueConnectionRepository()
    {
        _log.Info("Initialized Repo ProcessValueConnectionRepository");
    }

    /// <summary>
    /// Maps a <see cref="ProcessValueConnectionCollectionDto"/> to a <see cref="ProcessValueConnectionCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ProcessValueConnectionCollectionEntity Map(ProcessValueConnectionCollectionDto dto)
    {
        // Works on the whole collection, not on single ProcessValueConnection items. Every
        // connection in the DTO is converted in one call.
        return ProcessValueConnectionMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ProcessValueConnectionCollectionEntity"/> back to a <see cref="ProcessValueConnectionCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ProcessValueConnectionCollectionDto Map(ProcessValueConnectionCollectionEntity entity)
    {
        // Reverse of the mapping above, also in ProcessValueConnectionMapper. A field mapped in
        // one direction but not the other disappears after saving and reloading.
        return ProcessValueConnectionMapper.Map(entity);
    }
}
