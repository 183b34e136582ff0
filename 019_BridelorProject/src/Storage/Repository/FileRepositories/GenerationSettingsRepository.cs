using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;

using Bridelor.Project.Model;
using WellKnownIds = Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Storage.FileCodeGenerationSettings;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

[Synchronize]
internal class GenerationSettingsRepository
    : BridelorProjectFileRepository<GenerationSettingsEntity, GenerationSettingsDto>
{
    /// <summary>
    /// Shared by both Map directions. It stays null until InitializeFirst runs, and after that the
    /// same controller is kept.
    /// </summary>
    private SynchronizeAsyncController _controller;

    private readonly ILog _log = Log.Create<GenerationSettingsRepository>();

    public override string FileExtension { get; } = "seogenset";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.GenerationSettings;

    internal GenerationSettingsRepository()
    {
        _log.Info("Inititliazed Repo GenerationSettingsRepository");
    }

    protected override GenerationSettingsEntity Map(GenerationSettingsDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();

        // ExitLock runs even if the mapper throws.
        try
        {
            return GenerationSettingsMapper.Map(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override GenerationSettingsDto Map(GenerationSettingsEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();

        try
        {
            // Returning from inside the try still runs the finally block, so ExitLock happens
            // before the caller receives the DTO.
            return GenerationSettingsMapper.Map(entity);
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
        // Creates the controller only on the first call, when the field is still null.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
