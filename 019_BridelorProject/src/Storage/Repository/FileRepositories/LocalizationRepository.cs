/*
 * Converts localization collections between LocalizationCollectionDto and
 * LocalizationCollectionEntity for a project file repository declaring the seoloc extension and
 * the localization collection storage subtype. Both Map overloads follow one order: create the
 * SynchronizeAsyncController if it is absent, enter its lock, call LocalizationMapper, then exit
 * the lock in finally.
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
internal class LocalizationRepository : BridelorProjectFileRepository<LocalizationCollectionEntity ,LocalizationCollectionDto>
{
#pragma warning disable IDE1006 // Naming Styles
    private SynchronizeAsyncController _controller;
#pragma warning restore IDE1006 // Naming Styles
    private readonly ILog _log = Log.Create<LocalizationRepository>();
    public override string FileExtension { get; } = "seoloc";
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownIds.WellKnownProjectItemStorageSubTypes.LocalizationCollection;

    internal LocalizationRepository()
    {
        _log.Info($"Initialized Repo LocalizationRepository");
    }


    protected override LocalizationCollectionEntity Map(LocalizationCollectionDto dto)
    {
        // After this call _controller is non-null, so the ?. on EnterLock and ExitLock does not
        // skip, and enter and exit stay balanced even on the very first Map.
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // The mapper runs while the lock is held, and the caller gets the result only after
            // finally has released the lock.
            var result = LocalizationMapper.Map(dto);
            return result;
        }
        finally
        {
            // Must follow every EnterLock; the finally runs on every exit path, so the lock is never
            // left held for the other Map overload.
            _controller?.ExitLock();
        }
    }

    protected override LocalizationCollectionDto Map(LocalizationCollectionEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            var result = LocalizationMapper.Map(entity);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private void InitializeFirst()
    {
        _controller ??= new SynchronizeAsyncController(this);
    }
}
