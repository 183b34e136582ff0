/*
 * Turns a theme into style text.
 */
using GarreZa.Hmi.Controls.Wpf.Theme;

namespace GarreZa.Hmi.HmiStyleBuilder;

internal interface IStyleBuilder
{
    string Build(ITheme hmiTheme);
}
