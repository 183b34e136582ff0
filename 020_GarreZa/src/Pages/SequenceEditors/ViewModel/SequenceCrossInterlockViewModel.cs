/*
 * View model adding no behaviour of its own: both synchronous hooks are empty and the async hook
 * completes at once.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.SequenceEditors.ViewModel;

public class SequenceCrossInterlockViewModel : ViewModelBase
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
