/*
 * Memberless property set; Instance builds a new object on every call.
 */
namespace GarreZa.Pages.Properties.Model;

internal class EmptyPropertySetDefinition : PropertySetDefinition
{
    private EmptyPropertySetDefinition()
    {
        
    }

    public static EmptyPropertySetDefinition Instance()
    {
        return new EmptyPropertySetDefinition();
    }
}
