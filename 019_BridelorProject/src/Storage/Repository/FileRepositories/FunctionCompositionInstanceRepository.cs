/*
 * Converts function composition instance collections between their DTO form and their stored
 * entity form, and reports to the base file repository which file extension and storage subtype it
 * handles. Both Map overrides run the same steps in the same order: InitializeFirst creates the
 * controller on first use, EnterLock is taken, the static FunctionCompositionInstanceMapper does
 * the conversion, and ExitLock releases the lock. The one _controller field is shared by both
 * directions, so DTO-to-entity and entity-to-DTO calls on one instance go through the same lock.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;

using Bridelor.Project.Model;
using WellKnownIds = Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

[Synchronize]
internal class FunctionCompositionInstanceRepository
    : BridelorProjectFileRepository<FunctionCompositionInstanceCollectionEntity, FunctionCompositionInstanceCollectionDto>
{
    /// <summary>
    /// Null until the first Map call, when InitializeFirst sets it. After that it keeps the same
    /// controller, which was built with this repository instance.
    /// </summary>
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<FunctionCompositionInstanceRepository>();

    public override string FileExtension { get; } = "seofunctcompinst";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionCompositionInstanceCollection;

    internal FunctionCompositionInstanceRepository()
    {
        _log.Info("Initialized Repo FunctionInstanceRepository");
    }

    protected override FunctionCompositionInstanceCollectionEntity Map(FunctionCompositionInstanceCollectionDto dto)
    {
        // InitializeFirst must run before EnterLock. On the very first call _controller is still
        // null, so without it the null-conditional call would skip locking for that conversion.
        InitializeFirst();
        _controller?.EnterLock();

        // The lock is released in a finally block, so ExitLock is called even if the mapper throws.
        FunctionCompositionInstanceCollectionEntity dtoEntity;
        try
        {
            dtoEntity = FunctionCompositionInstanceMapper.Map(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
        
        return dtoEntity;
    }

    protected override FunctionCompositionInstanceCollectionDto Map(FunctionCompositionInstanceCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();
        
        FunctionCompositionInstanceCollectionDto dto;
        try
        {
            dto = FunctionCompositionInstanceMapper.Map(entity);
        }
        finally
        {
            _controller?.ExitLock();
        }
        
        return dto;
    }

    /// <summary>
    /// Initializes if required.
    /// </summary>
    private void InitializeFirst()
    {
        _controller ??= new SynchronizeAsyncController(this);
    }
}
