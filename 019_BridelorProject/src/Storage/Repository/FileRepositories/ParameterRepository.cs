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
/// Repository for handling <see cref="ParameterCollection"/> instances.
/// </summary>
[Synchronize]
internal class ParameterRepository : BridelorProjectFileRepository<ParameterCollectionEntity, ParameterCollectionDto>
{
    /// <summary>
    /// Per-instance logger named after this type, so log lines show which repository wrote them.
    /// </summary>
    private readonly ILog _log = Log.Create<ParameterRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="ParameterCollection"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoparam";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="ParameterCollection"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ParameterCollection;

    /// <summary>
    /// Internal, so only this assembly or its friend assemblies can create it. Each construction
    /// writes one info line.
    /// </summary>
    internal ParameterRepository()
    {
        _log.Info("Initialized Repo ParameterRepository");
    }

    /// <summary>
    /// Maps a <see cref="ParameterCollectionDto"/> to a <see cref="ParameterCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ParameterCollectionEntity Map(ParameterCollectionDto dto)
    {
        // Both directions live in ParameterMapper. A field added to the DTO or the entity must be
        // handled in both overloads, or it is dropped on a save and reload.
        return ParameterMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ParameterCollectionEntity"/> back to a <see cref="ParameterCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ParameterCollectionDto Map(ParameterCollectionEntity entity)
    {
        return ParameterMapper.Map(entity);
    }
}
