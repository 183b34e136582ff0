/*
 * View model whose Dispose and Initialize do nothing; InitializeAsync returns an already completed
 * task.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Features.SystemLayer.ViewModel;

public class SystemLayerMainViewModel : ViewModelBase
{
    public override void Dispose() { }

    public override void Initialize() { }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }
}
