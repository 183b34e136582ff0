/*
 * Reads and writes process values over the REST API: each call takes the access information and
 * returns a Result wrapper. The three calls cover writing, fetching values by id and fetching a
 * time-ranged set.
 */
using GarreZa.Hmi.Plugin.Model;
using GarreZa.Hmi.Plugin.Model.RestApi;

namespace GarreZa.Hmi.Plugin.Services;

public interface IProcessValueService
{
    Task<Result<bool>> SetProcessValues(ProcessValuesSetRequest request, RestApiAccessInformation accessInformation);

    Task<Result<IEnumerable<IProcessValue>>> GetProcessValues(Guid[] valueIdsAsGuid, RestApiAccessInformation accessInformation);

    Task<Result<ProcessValuesGetResponse>> GetProcessValueSet(ProcessValuesGetRequest request, RestApiAccessInformation accessInformation);
}
