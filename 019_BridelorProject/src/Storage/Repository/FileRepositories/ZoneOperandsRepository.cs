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
/// Repository for handling <see cref="ZoneOperandCollectionEntity"/> instances.
/// </summary>
[Synchronize]
internal class ZoneOperandsRepository : BridelorProjectFileRepository<ZoneOperandCollectionEntity,
    ZoneOperandCollectionDto>
{
    private readonly ILog _log = Log.Create<ZoneOperandsRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="ZoneOperandCollection"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoopd";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="ZoneOperandCollection"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ZoneOperandCollection;

    /// <summary>
    /// Internal constructor, so instances come from this assembly or its friends. Each one logs an
    /// info line on creation.
    /// </summary>
    internal ZoneOperandsRepository()
    {
        _log.Info("Initialized Repo ZoneOperandsRepository");
    }

    /// <summary>
    /// Maps a <see cref="ZoneOperandCollectionDto"/> to a <see cref="ZoneOperandCollectionEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ZoneOperandCollectionEntity Map(ZoneOperandCollectionDto dto)
    {
        // Converts the whole zone operand collection at once through ZoneOperandMapper. The
        // repository has no per-operand mapping.
        return ZoneOperandMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ZoneOperandCollectionEntity"/> back to a <see cref="ZoneOperandCollectionDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ZoneOperandCollectionDto Map(ZoneOperandCollectionEntity entity)
    {
        // Keep both ZoneOperandMapper overloads in step. An operand field mapped one way only is
        // lost after a save and reload.
        return ZoneOperandMapper.Map(entity);
    }
}
