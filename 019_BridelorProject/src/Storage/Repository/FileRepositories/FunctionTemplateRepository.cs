using Calsavex.Logging;
using Calsavex.Shared.Storage;

using Bridelor.Project.Model;
using WellKnownIds = Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

internal class FunctionTemplateRepository
    : BridelorProjectFileRepository<FunctionTemplateCollectionEntity, FunctionTemplateCollectionDto>
{
    private readonly ILog _log = Log.Create<FunctionTemplateRepository>();

    public override string FileExtension { get; } = "seofunctpl";

    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } =
        WellKnownIds.WellKnownProjectItemStorageSubTypes.FunctionTemplate;

    internal FunctionTemplateRepository()
    {
        _log.Info("Initialized Repo FunctionTemplateRepository");
    }

    /// <summary>
    /// The mapper's result or exception passes straight back to the caller, because nothing here
    /// wraps or catches it.
    /// </summary>
    protected override FunctionTemplateCollectionEntity Map(FunctionTemplateCollectionDto dto)
    {
        return FunctionTemplateMapper.Map(dto);
    }

    protected override FunctionTemplateCollectionDto Map(FunctionTemplateCollectionEntity entity)
    {
        return FunctionTemplateMapper.Map(entity);
    }
}
