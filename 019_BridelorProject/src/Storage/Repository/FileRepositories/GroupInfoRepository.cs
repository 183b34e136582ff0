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
internal class GroupInfoRepository
    : BridelorProjectFileRepository<GroupInfoCollectionEntity, GroupInfoCollectionDto>
{
    private readonly ILog _log = Log.Create<GroupInfoRepository>();
    /// <summary>
    /// Lazily assigned by InitializeFirst, and then reused for every later conversion on this
    /// instance.
    /// </summary>
    private SynchronizeAsyncController _controller;

    public override string FileExtension { get; } = "seogrp";


    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.GroupInfoCollection;

    internal GroupInfoRepository()
    {
        _log.Info("Initialized Repo GroupInfoRepository");
    }

    protected override GroupInfoCollectionEntity Map(GroupInfoCollectionDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            // An exception here still releases the lock.
            GroupInfoCollectionEntity dtoEntity = GroupInfoMapper.Map(dto);
            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override GroupInfoCollectionDto Map(GroupInfoCollectionEntity entity)
    {
        // Must come before EnterLock. Otherwise the first conversion on a fresh instance would
        // find a null controller and run unlocked.
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            GroupInfoCollectionDto dto = GroupInfoMapper.Map(entity);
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
        // The ??= leaves an existing controller untouched, so calling this on every Map is cheap
        // after the first time.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
