namespace Calsavex.Shared.Storage;

/// <summary>
/// Contains information about changes in a repository.
/// </summary>
public class StorageChangedInformation
{
	/// <summary>
	/// Gets the date and time when the change occurred.
	/// </summary>
	public DateTimeOffset LastStorageChange { get; }
    /// <summary>
    /// Gets the type of event that triggered the change.
    /// </summary>
    public StorageChangedEventType ChangedEvent { get; }
    /// <summary>
    /// Gets storage item information.
    /// </summary>
    public IItemStorageInformation Item { get; }

    /// <summary>
    /// Gets the reason why the change occurred.
    /// </summary>
    public ItemStorageChangedSource ChangedSource { get; }

    /// <summary>
    /// Private, so instances come from Create or ApplicationInternal. All properties are get-only,
    /// so a notice cannot be altered once built.
    /// </summary>
    private StorageChangedInformation(StorageChangedEventType changedEvent,
        IItemStorageInformation item, ItemStorageChangedSource changedSource)
    {
        // Stamped with the current local-offset time when the notice is built, which is not
        // necessarily when the storage changed.
        LastStorageChange = DateTimeOffset.Now;
        ChangedEvent = changedEvent;
        Item = item;
        ChangedSource = changedSource;
    }

    /// <summary>
    /// Creates a new instance of StorageChangedInformation.
    /// </summary>
    /// <param name="changedEvent">Type of event that triggered the change. (Created, Updated or Deleted)</param>
    /// <param name="item">Information about the item storage.</param>
    /// <param name="changedSource">Reason the change occurred.</param>
    /// <returns>Storage Changed Information</returns>
    public static StorageChangedInformation Create(StorageChangedEventType changedEvent,
        IItemStorageInformation item, ItemStorageChangedSource changedSource)
    {
        // The item and change source are stored as given, without a null check.
        return new StorageChangedInformation(changedEvent, item, changedSource);
    }

    /// <summary>
    /// Creates a new StorageChangedInformation instance for internal changes in an application context.
    /// </summary>
    /// <param name="changedEvent">Type of event that triggered the change. (Created, Updated or Deleted)</param>
    /// <param name="item">Information about the item storage.</param>
    /// <returns>Storage Changed Information</returns>
    public static StorageChangedInformation ApplicationInternal(StorageChangedEventType changedEvent,
        IItemStorageInformation item)
    {
        // Same as Create, with the change source fixed to ApplicationIntern.
        return new StorageChangedInformation(changedEvent, item, ItemStorageChangedSource.ApplicationIntern);
    }
}
