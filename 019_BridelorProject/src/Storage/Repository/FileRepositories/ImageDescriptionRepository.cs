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
internal class ImageDescriptionRepository
    : BridelorProjectFileRepository<ImageDescriptionCollectionEntity, ImageDescriptionCollectionDto>
{
    private readonly ILog _log = Log.Create<ImageDescriptionRepository>();
    private SynchronizeAsyncController _controller;
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; }
        = WellKnownIds.WellKnownProjectItemStorageSubTypes.ImageDescriptions;

    /// <summary>
    /// Public, so code outside this assembly's internal scope can create the repository. It logs
    /// one info line per instance.
    /// </summary>
    public ImageDescriptionRepository()
    {
        _log.Info("Initialized Repo ImageDescriptionRepository");
    }

    /// <summary>
    /// Expression-bodied, so the literal is returned on every read instead of being stored in a
    /// backing field.
    /// </summary>
    public override string FileExtension => "seoimg";

    protected override ImageDescriptionCollectionEntity Map(ImageDescriptionCollectionDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // The lock is released even if the mapper throws.
            var dtoEntity = ImageDescriptionMapper.Map(dto);
            return dtoEntity;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override ImageDescriptionCollectionDto Map(ImageDescriptionCollectionEntity entity)
    {
        InitializeFirst();
        // Lock only after InitializeFirst. On the first call the controller is created just before
        // this line.
        _controller?.EnterLock();
        try
        {
            var dto = ImageDescriptionMapper.Map(entity);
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
        // Sets the controller once. Later Map calls in either direction reuse it.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
