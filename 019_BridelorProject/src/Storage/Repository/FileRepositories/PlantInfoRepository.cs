using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

/// <summary>
/// Repository for handling <see cref="PlantInfo"/> instances.
/// </summary>
[Synchronize]
internal class PlantInfoRepository : BridelorProjectFileRepository<PlantInfoEntity, PlantInfoDto>
{
    private readonly ILog _log = Log.Create<PlantInfoRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="PlantInfo"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoplant";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="PlantInfo"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.PlantInfo;

    /// <summary>
    /// Construction is internal to this assembly and logs once per instance, so repeated info lines
    /// mean repeated construction.
    /// </summary>
    internal PlantInfoRepository()
    {
        _log.Info("Initialized Repo PlantInfoRepository");
    }

    /// <summary>
    /// Maps a <see cref="PlantInfoDto"/> to a <see cref="PlantInfoEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override PlantInfoEntity Map(PlantInfoDto dto)
    {
        // Entity and DTO must stay symmetric in PlantInfoMapper. Anything one overload skips is
        // lost after a save and reload.
        return PlantInfoMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="PlantInfoEntity"/> back to a <see cref="PlantInfoDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override PlantInfoDto Map(PlantInfoEntity entity)
    {
        // The class carries [Synchronize], so this runs under that aspect's lock. A slow mapper
        // holds up other callers of the same instance.
        return PlantInfoMapper.Map(entity);
    }
}
