/*
 * Converts interlock collections between ZoneInterlockCollectionDto and
 * ZoneInterlockCollectionEntity for a project file repository that declares the seointlock
 * extension and the interlocks storage subtype. Each Map overload first makes sure a
 * SynchronizeAsyncController exists, then enters its lock, delegates to InterlockMapper and
 * releases the lock in finally, so both directions run under one shared controller.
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
internal class InterlockRepository : BridelorProjectFileRepository<ZoneInterlockCollectionEntity, ZoneInterlockCollectionDto>
{
#pragma warning disable IDE1006 // Naming Styles
    private SynchronizeAsyncController _controller;
#pragma warning restore IDE1006 // Naming Styles
    private readonly ILog _log = Log.Create<InterlockRepository>();
    public override string FileExtension { get; } = "seointlock";
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownIds.WellKnownProjectItemStorageSubTypes.Interlocks;

    internal InterlockRepository()
    {
        _log.Info($"Initialized Repo InterlockRepository");
    }


    protected override ZoneInterlockCollectionEntity Map(ZoneInterlockCollectionDto dto)
    {
        // InitializeFirst has to run before EnterLock: with the order swapped, the first call
        // would see a null _controller and skip entering, and then ExitLock would run on a
        // controller it never entered.
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            return InterlockMapper.Map(dto);
        }
        finally
        {
            // Pairs with EnterLock above, and runs on every exit path.
            _controller?.ExitLock();
        }
    }

    protected override ZoneInterlockCollectionDto Map(ZoneInterlockCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            return InterlockMapper.Map(entity);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private void InitializeFirst()
    {
        // Built on the first Map call, not at construction; later calls reuse the same instance.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
