/*
 * ViewModelBase subclass with empty Dispose and Initialize; InitializeAsync returns
 * Task.CompletedTask, so awaiting it finishes immediately.
 */
namespace GarreZa.Pages.Drivers.ViewModel
{
    using Calsavex.Wpf.ViewModel;
    using System.Threading.Tasks;

    internal class DriverRepositoryViewModel : ViewModelBase
    {
        public override void Dispose() { }

        public override void Initialize() { }

        public override Task InitializeAsync() => Task.CompletedTask;
    }
}
