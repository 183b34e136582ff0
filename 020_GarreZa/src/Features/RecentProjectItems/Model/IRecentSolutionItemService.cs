using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.RecentProjectItems.Model;

internal interface IRecentSolutionItemService : ISharedService
{
    /// <summary>
    /// Determines whether this DTO exists.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns>
    ///   <c>true</c> if the DTO exists, otherwise <c>false</c>.
    /// </returns>
    Task<bool> Exists(RecentSolutionItemsCollectionId id);

    /// <summary>
    /// Gets the specified element
    /// </summary>
    /// <param name="id">The unique id.</param>
    /// <returns>The DTO with the specified id</returns>
    Task<RecentSolutionItemsCollectionDto> Get(RecentSolutionItemsCollectionId id);

    /// <summary>
    /// Returns the default collection of recent solution items.
    /// </summary>
    Task<RecentSolutionItemsCollectionDto> GetDefault();

    /// <summary>
    /// Gets all DTOs.
    /// </summary>
    /// <returns>The list containing all DTOs entries.</returns>
    Task<IReadOnlyCollection<RecentSolutionItemsCollectionDto>> GetAll();

    /// <summary>
    /// Adds the specified DTO to the existing ones.
    /// </summary>
    /// <param name="collection">The DTO entry.</param>
    Task Add(RecentSolutionItemsCollectionDto collection);

    /// <summary>
    /// Adds a single entry into an existing collection, identified by its id.
    /// </summary>
    Task Add(RecentSolutionItemsCollectionId id, RecentSolutionItemDto entry);

    /// <summary>
    /// Searches all collections for the item with this instance id.
    /// </summary>
    Task<RecentSolutionItemDto> Find(RecentSolutionItemInstanceId instanceId);

    /// <summary>
    /// Deletes the specified DTO entry.
    /// </summary>
    /// <param name="id">The identifier of the item to delete.</param>
    Task Delete(RecentSolutionItemsCollectionId id);

    /// <summary>
    /// Update the specified DTO with the passed DTO.
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    Task<bool> Update(RecentSolutionItemsCollectionDto dto);

    /// <summary>
    /// Updates a single entry inside the given collection; it returns false when the update is not
    /// applied.
    /// </summary>
    Task<bool> Update(RecentSolutionItemsCollectionId id, RecentSolutionItemDto itemToUpdate);
}
