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
/// Repository for handling <see cref="ReferenceDescription"/> instances.
/// </summary>
[Synchronize]
internal class ReferenceDescriptionRepository : BridelorProjectFileRepository<ReferenceDescriptionCollectionEntity,
    ReferenceDescriptionCollectionDto>
{
    private readonly ILog _log = Log.Create<ReferenceDescriptionRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="ReferenceDescription"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoref";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="ReferenceDescription"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ReferenceDescriptionCollection;

    /// <summary>
    /// Internal constructor, so only this assembly or its friends create instances. Each instance
    /// writes an info line on creation.
    /// </summary>
    internal ReferenceDescriptionRepository()
    {
        _log.Info("Initialized Repo ReferenceDescriptionRepository");
    }

    /// <summary>
    /// Maps a <see cref="ReferenceDescriptionCollectionDto"/> to a <see cref="ReferenceDescriptionCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ReferenceDescriptionCollectionEntity Map(ReferenceDescriptionCollectionDto dto)
    {
        // Maps the entire reference collection in one call. The repository never handles a single
        // ReferenceDescription on its own.
        return ReferenceDescriptionMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ReferenceDescriptionCollectionEntity"/> back to a <see cref="ReferenceDescriptionCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ReferenceDescriptionCollectionDto Map(ReferenceDescriptionCollectionEntity entity)
    {
        // Keep this and the overload above in step inside ReferenceDescriptionMapper. A field that
        // only one direction maps is lost after a save and reload.
        return ReferenceDescriptionMapper.Map(entity);
    }
}
