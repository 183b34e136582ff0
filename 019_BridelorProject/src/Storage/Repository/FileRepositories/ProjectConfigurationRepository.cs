using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.FileProject;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

/// <summary>
/// Repository for handling <see cref="ProjectConfiguration"/> instances.
/// </summary>
[Synchronize]
internal class ProjectConfigurationRepository : BridelorProjectFileRepository<ProjectConfigurationEntity,
    ProjectConfigurationDto>
{
    private readonly ILog _log = Log.Create<ProjectConfigurationRepository>();

    /// <summary>
    /// Gets the file extension of the file representing <see cref="ProjectConfiguration"/>.
    /// </summary>
    public override string FileExtension { get; } = "seoproj";

    /// <summary>
    /// Gets the **subtype** identifier of the <see cref="ProjectConfiguration"/> instance within the project tree.
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownProjectItemStorageSubTypes.ProjectConfiguration;

    /// <summary>
    /// Internal constructor. Each call logs one info line.
    /// </summary>
    internal ProjectConfigurationRepository()
    {
        _log.Info("Initialized Repo ProjectConfigurationRepository");
    }

    /// <summary>
    /// Maps a <see cref="ProjectConfigurationDto"/> to a <see cref="ProjectConfigurationEntity"/>.
    /// </summary>
    /// <param name="dto">The DTO to map.</param>
    /// <returns>The mapped entity.</returns>
    protected override ProjectConfigurationEntity Map(ProjectConfigurationDto dto)
    {
        // ProjectConfigurationEntity fills Version, Name, Description and an empty Children map in
        // its constructor. Fields the mapper leaves alone keep those values instead of becoming
        // null.
        return ProjectConfigurationMapper.Map(dto);
    }

    /// <summary>
    /// Maps a <see cref="ProjectConfigurationEntity"/> back to a <see cref="ProjectConfigurationDto"/>.
    /// </summary>
    /// <param name="entity">The entity to map.</param>
    /// <returns>The mapped DTO.</returns>
    protected override ProjectConfigurationDto Map(ProjectConfigurationEntity entity)
    {
        // ProjectType is JsonIgnore on the entity and is read from its property store. If it was
        // never set, it comes back as ProjectType.BridelorStandard, the key's default.
        return ProjectConfigurationMapper.Map(entity);
    }
}
