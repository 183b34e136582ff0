/*
 * Converts parameter list collections between ParameterListCollectionDto and
 * ParameterListCollectionEntity for a project file repository declaring the seoparamlst extension
 * and the parameter list collection storage subtype. Each Map overload makes sure a
 * SynchronizeAsyncController exists, enters its lock, delegates to ParameterListMapper and exits
 * the lock in finally, so the mapping never runs outside the lock.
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
internal class ParameterListRepository : BridelorProjectFileRepository<ParameterListCollectionEntity, ParameterListCollectionDto>
{
#pragma warning disable IDE1006 // Naming Styles
    private SynchronizeAsyncController _controller;
#pragma warning restore IDE1006 // Naming Styles
    private readonly ILog _log = Log.Create<ParameterListRepository>();
    public override string FileExtension { get; } = "seoparamlst";
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownIds.WellKnownProjectItemStorageSubTypes.ParameterListCollection;

    internal ParameterListRepository()
    {
        _log.Info($"Initialized Repo ParameterRepository");
    }


    protected override ParameterListCollectionEntity Map(ParameterListCollectionDto dto)
    {
        InitializeFirst();
        // EnterLock stays outside the try: if it fails, finally does not run, so no ExitLock is
        // issued for a lock that was not entered.
        _controller?.EnterLock();

        try
        {
            return ParameterListMapper.Map(dto);
        }
        finally
        {
            // Pairs with EnterLock.
            _controller?.ExitLock();
        }
    }

    protected override ParameterListCollectionDto Map(ParameterListCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            return ParameterListMapper.Map(entity);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private void InitializeFirst()
    {
        // Created lazily on the first Map call; later calls keep the existing controller.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
