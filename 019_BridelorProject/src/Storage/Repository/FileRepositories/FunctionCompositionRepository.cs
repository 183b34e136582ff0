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
internal class FunctionCompositionRepository
    : BridelorProjectFileRepository<FunctionCompositionCollectionEntity, FunctionCompositionCollectionDto>
{
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<FunctionCompositionRepository>();

    public override string FileExtension { get; } = "seofunctcomp";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionComposition;

    internal FunctionCompositionRepository()
    {
        _log.Info("Initialized Repo FunctionCompositionRepository");
    }

    protected override FunctionCompositionCollectionEntity Map(FunctionCompositionCollectionDto dto)
    {
        // Keep this ahead of EnterLock, because the controller does not exist until this call has
        // run once.
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            // ExitLock runs in the finally block, so the lock is released even if the mapper throws.
            var dtoEntity = FunctionCompositionMapper.Map(dto);

            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override FunctionCompositionCollectionDto Map(FunctionCompositionCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            var dto = FunctionCompositionMapper.Map(entity);

            return dto;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Initializes if required.
    /// </summary>
    private void InitializeFirst()
    {
        // ??= builds the controller only while the field is null, so every later call reuses the
        // first instance.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
