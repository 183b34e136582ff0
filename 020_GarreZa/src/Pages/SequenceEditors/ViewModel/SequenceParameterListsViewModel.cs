using Calsavex.FileManagement;
using Calsavex.FileManagement.Local;
using Calsavex.FileManagement.Local.Dialogs;
using Calsavex.Win32.Enums;
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.SequenceEditors.ViewModel;

/// <summary>
/// Holds no state yet; Initialize and Dispose do nothing, and InitializeAsync returns an already
/// completed task.
/// </summary>
public class SequenceParameterListsViewModel : ViewModelBase
{
    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }
}
