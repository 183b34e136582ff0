using Calsavex.Entities;
using GarreZa.Commands;
using GarreZa.Models;
using GarreZa.Pages.Main.View;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.TextSearch;
using Telerik.Windows.Shapes;

namespace GarreZa.Pages.Shell.ViewModel;

/// <summary>
/// Has no members beyond an empty constructor and holds no state.
/// </summary>
internal class MainViewModel
{
    public MainViewModel()
    {
    }
}
