/*
 * Marker class with no data; Instance returns a new object on each call.
 */
namespace Calsavex.Shared.Types.Nothing;
public class Nothing 
{
    private Nothing() { }

    public static Nothing Instance() { 
        return new Nothing();
    }

}
