/*
 * ViewModelBase subclass with an int auto-property MyProperty; Dispose and Initialize are empty,
 * and InitializeAsync returns a completed task.
 */
namespace GarreZa.Pages.Drivers.ViewModel
{
    using Calsavex.Wpf.ViewModel;

    using System.Threading.Tasks;

    internal class DriverEditViewModel : ViewModelBase
    {
        public int MyProperty { get; set; }

        public override void Dispose() { }

        public override void Initialize() { }

        public override Task InitializeAsync() => Task.CompletedTask;
    }
}
