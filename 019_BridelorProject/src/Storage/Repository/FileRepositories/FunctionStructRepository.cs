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
internal class FunctionStructRepository
    : BridelorProjectFileRepository<FunctionStructCollectionEntity, FunctionStructCollectionDto>
{
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<FunctionStructRepository>();

    public override string FileExtension { get; } = "seofunctst";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionStruct;

    internal FunctionStructRepository()
    {
        _log.Info("Initialized Repo FunctionStructRepository");
    }

    protected override FunctionStructCollectionEntity Map(FunctionStructCollectionDto dto)
    {
        InitializeFirst();
        // After InitializeFirst the field is non-null, so the null-conditional call here always
        // reaches EnterLock.
        _controller?.EnterLock();

        // The lock is released in the finally block, so an exception from the mapper does not leave
        // it held.
        try
        {
            var dtoEntity = FunctionStructMapper.Map(dto);
            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override FunctionStructCollectionDto Map(FunctionStructCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            var dto = FunctionStructMapper.Map(entity);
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
        // Lazy creation: the first Map call in either direction builds the controller, and later
        // calls find it already set.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
