/*
 * The view model type that SelectDriverView passes to Initialize; its lifecycle methods do
 * nothing, and InitializeAsync is already complete.
 */
namespace GarreZa.Pages.Drivers.ViewModel
{
    using Calsavex.Wpf.ViewModel;

    using System.Threading.Tasks;

    internal class SelectDriverViewModel : ViewModelBase
    {
        public override void Dispose() { }

        public override void Initialize() { }

        public override Task InitializeAsync() => Task.CompletedTask;
    }
}
