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
/// Repository for handling <see cref="Step"/> instances.
/// </summary>
[Synchronize]
internal class StepRepository : BridelorProjectFileRepository<StepCollectionEntity, StepCollectionDto>
{
    private readonly ILog _log = Log.Create<StepRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="Step"/>.
    /// </summary>
    public override string FileExtension { get; } = "seostep";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="Step"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.StepCollection;

    /// <summary>
    /// Internal, so it is created only from this assembly or its friends. Each construction logs
    /// one info line.
    /// </summary>
    internal StepRepository()
    {
        _log.Info("Initialized Repo StepRepository");
    }

    /// <summary>
    /// Maps a <see cref="StepCollectionDto"/> to a <see cref="StepCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override StepCollectionEntity Map(StepCollectionDto dto)
    {
        // Works on the step collection as a whole. Every step in the DTO is converted in one call,
        // not one Step at a time.
        return StepMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="StepCollectionEntity"/> back to a <see cref="StepCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override StepCollectionDto Map(StepCollectionEntity entity)
    {
        // Must mirror the overload above inside StepMapper. Any field that only one direction
        // carries is lost on a save and reload.
        return StepMapper.Map(entity);
    }
}
