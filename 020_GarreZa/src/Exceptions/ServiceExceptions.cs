using Calsavex.Shared.Id;

namespace GarreZa.Exceptions;

/// <summary>
/// Exceptions the studio's services throw, and the messages they carry.
/// </summary>
internal static class ServiceExceptions
{
    /// <summary>
    /// Thrown when a service is asked for data it does not hold.
    /// </summary>
    internal class ObjectNotFoundException(string message) : Exception(message);

    internal static ObjectNotFoundException DataWithGivenIdDoesNotExist(string dataName, IGuidBasedId id) =>
        new($"{dataName} with id {id} does not exist.");

    internal static ObjectNotFoundException DataWithGivenIdDoesNotExistWithin(string ownerName, IGuidBasedId ownerId, string dataName, IGuidBasedId id) =>
        new($"{dataName} with id {id} does not exist in {ownerName} {ownerId}.");

    internal static InvalidOperationException CollectionMustNotBeNull(string ownerName, IGuidBasedId ownerId, string collectionName) =>
        new($"{collectionName} of {ownerName} {ownerId} must not be null.");
}
