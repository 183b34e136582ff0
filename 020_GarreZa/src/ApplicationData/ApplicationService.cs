/*
 * Exposes the studio's version and hands application data entries to a single repository instance.
 * Add passes an empty string as the repository's second argument. Update looks the id up first.
 */
using Calsavex.AppFactory;
using GarreZa.ApplicationData.Storage;

namespace GarreZa.ApplicationData;

/// <summary>
/// The studio's version and its application data, kept in one file per entry by
/// <see cref="ApplicationDataRepository"/>.
/// </summary>
internal class ApplicationService : IApplicationService, ISharedService
{
    private readonly ApplicationDataRepository _repository = new();

    public Version StudioVersion => Global.CurrentAppVersion;

    public Task Add(ApplicationDataDto dto) => _repository.Add(dto, string.Empty);

    public Task Delete(ApplicationDataId id) => _repository.Delete(id);

    public Task<bool> Exists(ApplicationDataId id) => _repository.Exists(id);

    public Task<ApplicationDataDto> Get(ApplicationDataId id) => _repository.Get(id);

    public Task<IReadOnlyCollection<ApplicationDataDto>> GetAll() => _repository.GetAll();

    /// <summary>
    /// An unknown id returns false and writes nothing. A known id is written and returns true.
    /// </summary>
    public async Task<bool> Update(ApplicationDataDto dto)
    {
        if (!await Exists(dto.Id)) return false;
        await _repository.Update(dto);
        return true;
    }
}
