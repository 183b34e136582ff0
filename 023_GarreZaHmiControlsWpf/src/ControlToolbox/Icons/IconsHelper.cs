/*
 * Loads the toolbox icon dictionary from this assembly's pack URI on each call. It returns the
 * keyed entry, or null if the entry is missing or is not a FrameworkElement.
 */
using System;
using System.Windows;

namespace GarreZa.Hmi.Controls.Wpf.ControlToolbox.Icons;

internal static class IconsHelper
{
    public static FrameworkElement GetIcon(string iconResourceKey)
        => new ResourceDictionary { Source = new Uri("pack://application:,,,/GarreZa.Hmi.Controls.Wpf;component/src/ControlToolbox/Icons/ControlToolboxIcons.xaml",UriKind.RelativeOrAbsolute) }[iconResourceKey] as FrameworkElement;
}
