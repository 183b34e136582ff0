/*
 * View model with empty lifecycle hooks; awaiting InitializeAsync finishes immediately because it
 * returns Task.CompletedTask.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.SequenceEditors.ViewModel;

public class SequenceLogicLayerViewModel : ViewModelBase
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
