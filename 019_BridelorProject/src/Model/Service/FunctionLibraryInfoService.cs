/*
 * Supplies the generic DTO service base with the project's FunctionLibraryInfoRepository; the
 * class adds no operations or events of its own.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

[Synchronize]
internal sealed class FunctionLibraryInfoService : DtoServiceBase<FunctionLibraryInfoDto, FunctionLibraryId>, IFunctionLibraryInfoService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    public FunctionLibraryInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    /// Read on each call, so the base always reaches the repository currently exposed by the
    /// project service.
    /// </summary>
    protected override IRepository<FunctionLibraryInfoDto>
        GetRepository() => _projectRepositoryService.FunctionLibraryInfoRepository;
}
