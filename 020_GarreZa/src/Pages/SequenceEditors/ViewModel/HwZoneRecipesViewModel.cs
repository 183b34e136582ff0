/*
 * View model that HwZoneRecipesView initializes. It adds no state, and all three lifecycle methods
 * finish immediately.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.SequenceEditors.ViewModel;

public class HwZoneRecipesViewModel : ViewModelBase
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
