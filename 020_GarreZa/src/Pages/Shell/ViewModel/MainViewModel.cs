/*
 * Declares an empty internal view model with only a parameterless constructor.
 */
using GarreZa.Pages.Main.View;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Pages.Shell.ViewModel;

internal class MainViewModel
{
    public MainViewModel()
    {
    }
}
