/*
 * Placeholder view model for the logic layer, where disposal and both initializers do nothing.
 */
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.LogicDiagram.View;

namespace GarreZa.Features.LogicDiagram.ViewModel;

internal class LogicLayerViewModel : ViewModelBase
{
    public override void Dispose() { }

    public override void Initialize() { }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }
}
