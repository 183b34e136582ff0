namespace GarreZa.Property.Model;

/// <summary>
/// Identifies the content of the property grid: who shows it, what kind of item and which item. Equal
/// sets name the same content.
/// </summary>
public record PropertyIdSet(PropertyOwnerId OwnerId, PropertyContentTypeId TypeId, PropertyContentId Id)
{
    public static PropertyIdSet Create(PropertyOwnerId ownerId, PropertyContentTypeId typeId, PropertyContentId id) =>
        new(ownerId, typeId, id);
}
