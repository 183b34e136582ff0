/*
 * Storable entity that keeps its properties as JSON strings in a PropertyCollection.
 * Newtonsoft.Json saves that collection together with the version and the last-update timestamp,
 * and leaves out the storage ID. Get, Set and Merge forward to the collection.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;

namespace Calsavex.Shared.Property;

public abstract class PropertyBasedEntity : IStorageEntity, IPropertyBag
{
    [JsonIgnore]
    public abstract IGuidBasedId InternalStorageId {get; } //Must be overriden in derived class since it may be abstract.

    /// <summary>
    /// Newtonsoft.Json calls this constructor and then fills the JsonProperty members, which
    /// replaces the empty collection with the stored one.
    /// </summary>
    [JsonConstructor]
    protected PropertyBasedEntity()
    {
        StorageProperties = new PropertyCollection(new Dictionary<Guid, string>());
        LastUpdateTimeStampAsString = string.Empty;
    }

    /// <summary>
    /// Reuses the other bag's collection instance, so both objects see later changes.
    /// </summary>
    protected PropertyBasedEntity(IPropertyBag otherBag)
    {
        StorageProperties = otherBag.Properties;
        LastUpdateTimeStampAsString = string.Empty;
    }

    /// <summary>
    /// The file repositories set this to a round-trip "O" timestamp just before each store, so it
    /// stays empty until the first write.
    /// </summary>
    [JsonProperty]
    public string LastUpdateTimeStampAsString { get; set; }

    [JsonProperty]
    public string Version { get; set; }

    /// <summary>
    /// Internal, but the JsonProperty attribute makes Newtonsoft.Json write it anyway and set it
    /// through the private setter when reading.
    /// </summary>
    [JsonProperty]
    internal PropertyCollection StorageProperties {get; private set;}

    [JsonIgnore]
    PropertyCollection IPropertyBag.Properties => StorageProperties;

    public T Get<T>(PropertyKey key)
    {
        return StorageProperties.Get<T>(key);
    }

    public object Get(Type targetType, PropertyKey key)
    {
        return StorageProperties.Get(targetType, key);
    }
        
    public void Set<T>(PropertyKey key, T value)
    {
        StorageProperties.Set(key, value);
    }

    public void Merge(IPropertyBag other)
    {
        StorageProperties.Merge(other);
    }    
}
