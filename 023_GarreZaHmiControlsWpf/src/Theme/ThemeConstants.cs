/*
 * Holds the name that identifies the default theme during theme management.
 */
namespace GarreZa.Hmi.Controls.Wpf.Theme
{
    public abstract class ThemeConstants
    {
        public static readonly string DefaultThemeName = "Default";
    }
}
