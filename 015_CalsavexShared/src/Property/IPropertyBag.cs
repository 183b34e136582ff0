/*
 * Object with a property collection that can be reached only inside this assembly.
 */
namespace Calsavex.Shared.Property;

public interface IPropertyBag
{
    internal PropertyCollection Properties { get; }
}
