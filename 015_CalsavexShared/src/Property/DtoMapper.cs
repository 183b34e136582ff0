/*
 * Converts between a DTO and a property-based entity, one abstract overload per direction.
 */
namespace Calsavex.Shared.Property;

public abstract class DtoMapper<Dto, Entity>
    where Entity : PropertyBasedEntity
{
    public abstract Dto Map(Entity entity);
    public abstract Entity Map(Dto dto);
}
