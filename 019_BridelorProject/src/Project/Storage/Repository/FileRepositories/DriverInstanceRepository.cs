/*
 * Turns function instance collection DTOs into storable entities and back again, each direction
 * passed straight to FunctionInstanceMapper, for project files with their own extension and
 * storage subtype.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.Repository.RepositoryCommon;
using Calsavex.Shared.Storage;

namespace Bridelor.Project.Project.Storage.Repository.FileRepositories;

[Synchronize]
internal class DriverInstanceRepository : BridelorProjectFileRepository<FunctionInstanceCollectionEntity, FunctionInstanceCollectionDto>
{
    /// <summary>
    /// The extension is written without a leading dot.
    /// </summary>
    public override string FileExtension { get; } = "seodriverinst";
    /// <summary>
    /// Ties this repository to the function instance collection storage subtype.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.FunctionInstanceCollection;

    private readonly ILog _log = Log.Create<DriverInstanceRepository>();

    internal DriverInstanceRepository()
    {
        _log.Info($"Initialized Repo {nameof(DriverInstanceRepository)}");
    }

    /// <summary>
    /// Both Map overloads differ only in parameter type, so the argument's type picks the
    /// conversion direction.
    /// </summary>
    protected override FunctionInstanceCollectionEntity Map(FunctionInstanceCollectionDto dto)
    {
        return FunctionInstanceMapper.Map(dto);
    }

    protected override FunctionInstanceCollectionDto Map(FunctionInstanceCollectionEntity entity)
    {
        return FunctionInstanceMapper.Map(entity);
    }
}
