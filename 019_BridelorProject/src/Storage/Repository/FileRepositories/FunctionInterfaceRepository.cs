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
internal class FunctionInterfaceRepository
    : BridelorProjectFileRepository<FunctionInterfaceCollectionEntity, FunctionInterfaceCollectionDto>
{
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<FunctionInterfaceRepository>();

    public override string FileExtension { get; } = "seofunctif";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionInterface;

    internal FunctionInterfaceRepository()
    {
        _log.Info("Initialized Repo FunctionInterfaceRepository");
    }

    protected override FunctionInterfaceCollectionEntity Map(FunctionInterfaceCollectionDto dto)
    {
        InitializeFirst();
        // EnterLock is outside the try, so ExitLock runs only once EnterLock has returned
        // normally.
        _controller?.EnterLock();

        // An exception from the mapper releases the lock, because ExitLock is in a finally
        // block.
        try
        {
            var dtoEntity = FunctionInterfaceMapper.Map(dto);
            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override FunctionInterfaceCollectionDto Map(FunctionInterfaceCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            var dto = FunctionInterfaceMapper.Map(entity);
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
        // Creates the controller once per repository instance, passing this repository to it. If
        // the field is already set, this does nothing.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
