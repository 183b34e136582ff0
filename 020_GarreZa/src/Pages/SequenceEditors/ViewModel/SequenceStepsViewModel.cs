/*
 * View model with no behavior: disposal and both initialization paths do nothing.
 */
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.SequenceEditors.ViewModel;

public class SequenceStepsViewModel : ViewModelBase
{
    public override void Dispose() {
    }

    public override void Initialize() {
    }

    public override Task InitializeAsync() {
        return Task.CompletedTask;
    }
}
