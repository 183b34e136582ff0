/*
 * Base property bag whose Get, Set and Merge calls all forward to a single PropertyCollection: a
 * new empty one, or the same instance held by another bag.
 */
namespace Calsavex.Shared.Property;

public abstract class PropertyBagBase : IPropertyBag
{
    /// <summary>
    /// Takes the other bag's collection reference instead of copying it, so a Set through either
    /// bag is visible through both.
    /// </summary>
    protected PropertyBagBase(IPropertyBag otherBag)
    {
        Properties = otherBag.Properties;
    }

    protected PropertyBagBase()
    {
        Properties = new PropertyCollection(new Dictionary<Guid, string>());
    }

    internal PropertyCollection Properties {get; private set;}

    PropertyCollection IPropertyBag.Properties => Properties;

    public T Get<T>(PropertyKey key)
    {
        return Properties.Get<T>(key);
    }

    public object Get(Type targetType, PropertyKey key)
    {
        return Properties.Get(targetType, key);
    }
        
    public void Set<T>(PropertyKey key, T value)
    {
        Properties.Set(key, value);
    }

    public void Merge(IPropertyBag other)
    {
        Properties.Merge(other);
    }    
}
