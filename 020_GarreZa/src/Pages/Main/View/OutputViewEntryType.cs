/*
 * Severity and kind codes for output view entries, spaced apart numerically.
 */
namespace GarreZa.Pages.Main.View
{
    public enum OutputViewEntryType
    {
        None = 0,
        Info = 10,
        Warning = 20,
        Error = 30,
        FatalError = 40,
        Debug = 50,
        Link = 100
    }
}
