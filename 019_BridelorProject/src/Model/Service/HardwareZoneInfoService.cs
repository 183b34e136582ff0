/*
 * Reads hardware zone infos from the repository and combines their parameter collection ids or Cmz
 * collection ids into a single flat list. For example, zones holding 2 and 3 ids give a list of 5,
 * in zone order, with duplicates kept.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Hardware zone infos, kept in the hardware zone info repository.
/// </summary>
[Synchronize]
public sealed class HardwareZoneInfoService : DtoServiceBase<HardwareZoneInfoDto, HardwareZoneId>, IHardwareZoneInfoService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    public HardwareZoneInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    /// The base service runs its reads, such as GetAll, against this repository.
    /// </summary>
    protected override IRepository<HardwareZoneInfoDto> GetRepository() => _projectRepositoryService.HardwareZoneInfoRepository;

    public async Task<IReadOnlyCollection<ParameterCollectionId>> GetAllParameterCollectionIds()
    {
        // SelectMany flattens the id lists of all zones into one list; if there are no zones, the
        // list is empty.
        return (await GetAll()).SelectMany(item => item.ParameterCollectionIds).ToList();
    }

    public async Task<IReadOnlyCollection<CmzCollectionId>> GetAllCmzCollectionIds()
    {
        return (await GetAll()).SelectMany(item => item.CmzCollectionIds).ToList();
    }
}
