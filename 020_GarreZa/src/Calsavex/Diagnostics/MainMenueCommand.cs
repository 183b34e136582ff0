/*
 * Declares an empty class with no members or behavior.
 */
namespace Calsavex.Diagnostics
{
    public class MainMenueCommand
    {
    }
}
