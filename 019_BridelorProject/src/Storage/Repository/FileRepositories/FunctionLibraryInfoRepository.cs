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
internal class FunctionLibraryInfoRepository
    : BridelorProjectFileRepository<FunctionLibraryInfoEntity, FunctionLibraryInfoDto>
{
    /// <summary>
    /// Set lazily by InitializeFirst rather than in the constructor, so a repository that never
    /// maps never creates one.
    /// </summary>
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<FunctionLibraryInfoRepository>();

    public override string FileExtension { get; } = "seolibinf";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionLibraryInfo;

    internal FunctionLibraryInfoRepository()
    {
        _log.Info("Initialized Repo FunctionLibraryInfoRepository");
    }

    protected override FunctionLibraryInfoEntity Map(FunctionLibraryInfoDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();

        // The lock is released even if this throws.
        FunctionLibraryInfoEntity dtoEntity;
        try
        {
            dtoEntity = FunctionLibraryInfoMapper.Map(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
        // Reached only when the mapper returned. If it threw, the exception leaves the method
        // after the finally block has run.
        return dtoEntity;
    }

    protected override FunctionLibraryInfoDto Map(FunctionLibraryInfoEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        FunctionLibraryInfoDto dto;
        try
        {
            dto = FunctionLibraryInfoMapper.Map(entity);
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
