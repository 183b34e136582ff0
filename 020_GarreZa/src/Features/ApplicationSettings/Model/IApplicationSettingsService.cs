using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using GarreZa.Features.ApplicationSettings.Model.Storage;

namespace GarreZa.Features.ApplicationSettings.Model;

/// <summary>
/// Interface to the ApplicationSettingsService defining all applicationSettings related functionality
/// </summary>
internal interface IApplicationSettingsService : ISharedService
{
    /// <summary>
    /// Determines whether this ApplicationSettings entry exists.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns>
    ///   <c>true</c> if the entry exists, otherwise <c>false</c>.
    /// </returns>
    Task<bool> Exists(ApplicationSettingsId id);

    /// <summary>
    /// Gets the specified applicationSettings.
    /// </summary>
    /// <param name="id">The unique id.</param>
    /// <returns>The applicationSettings entry with the specified id</returns>
    Task<ApplicationSettingsDto> Get(ApplicationSettingsId id);

    /// <summary>
    /// Gets all applicationSettings.
    /// </summary>
    /// <returns>The list containing all applicationSettings entries.</returns>
    Task<IReadOnlyCollection<ApplicationSettingsDto>> GetAll();

    /// <summary>
    /// Adds the specified ApplicationSettings entry.
    /// </summary>
    /// <param name="dto">The ApplicationSettings entry.</param>
    Task Add(ApplicationSettingsDto dto);

    /// <summary>
    /// Deletes the specified ApplicationSettings entry.
    /// </summary>
    /// <param name="id">The id of the ApplicationSettings item to delete.</param>
    Task Delete(ApplicationSettingsId id);

    /// <summary>
    /// Update the ApplicationSettings entry with the passed dto
    /// </summary>
    /// <param name="dto"></param>
    Task<bool> Update(ApplicationSettingsDto dto);
}
