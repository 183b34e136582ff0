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
internal class HardwareZoneInfoRepository
    : BridelorProjectFileRepository<HardwareZoneInfoEntity, HardwareZoneInfoDto>
{
    private SynchronizeAsyncController _controller;
    private readonly ILog _log = Log.Create<HardwareZoneInfoRepository>();

    public override string FileExtension { get; } = "seohwzone";

    /// <summary>
    /// The base repository receives this subtype id as the one this repository supports.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.HwZoneInfo;

    internal HardwareZoneInfoRepository()
    {
        _log.Info("Initialized Repo HardwareZoneInfoRepository");
    }

    protected override HardwareZoneInfoEntity Map(HardwareZoneInfoDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // The lock is released even if this call throws.
            var dtoEntity = HardwareZoneInfoMapper.Map(dto);
            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override HardwareZoneInfoDto Map(HardwareZoneInfoEntity entity)
    {
        InitializeFirst();
        // EnterLock is deliberately before the try, so ExitLock in the finally block pairs only
        // with a lock that was entered.
        _controller?.EnterLock();
        try
        {
            var dto = HardwareZoneInfoMapper.Map(entity);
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
        // Creates the controller at most once per instance while the field is null. It is created
        // with this repository.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
