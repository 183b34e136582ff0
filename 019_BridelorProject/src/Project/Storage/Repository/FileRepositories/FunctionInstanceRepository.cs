/*
 * Converts a Function Instance collection between its stored DTO form and its entity form for
 * files with the extension given here. Either Map direction first makes sure the shared controller
 * exists, then holds its lock only while the static FunctionInstanceMapper does the conversion.
 * The lock is released in finally, so a throwing mapper does not leave it held.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Project.Storage.Repository.FileRepositories;

/// <summary>
/// Repository for <see cref="FunctionInstanceCollectionEntity"/> items.
/// </summary>
[Synchronize]
internal class FunctionInstanceRepository : BridelorProjectFileRepository<FunctionInstanceCollectionEntity, FunctionInstanceCollectionDto>
{
    /// <summary>
    /// Created lazily by InitializeFirst on the first conversion. It is shared by both Map
    /// overloads, so a DTO-to-entity conversion and an entity-to-DTO conversion on one repository
    /// use the same lock.
    /// </summary>
    private SynchronizeAsyncController? _controller;

    private readonly ILog _log = Log.Create<FunctionInstanceRepository>();

    /// <inheritdoc/>
    public override string FileExtension { get; } = "seodriverinst";

    /// <inheritdoc/>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.FunctionInstanceCollection;

    /// <summary>
    /// Constructs and initializes the repository.
    /// </summary>
    internal FunctionInstanceRepository()
    {
        _log.Info("Initialized Repo FunctionInstanceRepository");
    }

    /// <inheritdoc/>
    protected override FunctionInstanceCollectionEntity Map(FunctionInstanceCollectionDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();

        // ExitLock runs in finally, so the lock is released even if the mapper throws.
        try
        {
            return FunctionInstanceMapper.Map(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    protected override FunctionInstanceCollectionDto Map(FunctionInstanceCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        // Same pattern as the overload above: the lock is released whether FunctionInstanceMapper
        // returns or throws.
        try
        {
            return FunctionInstanceMapper.Map(entity);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private void InitializeFirst()
    {
        // Only the first call creates the controller; afterwards the existing one is reused and
        // the Map calls see a non-null value.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
