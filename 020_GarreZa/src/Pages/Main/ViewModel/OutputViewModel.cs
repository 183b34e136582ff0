/*
 * The output view model holds no state. Disposal and initialization are empty, and the async
 * variant completes immediately.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.Main.ViewModel
{
    internal class OutputViewModel : ViewModelBase
    {
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override async Task InitializeAsync()
        {
            await Task.CompletedTask;
        }
    }
}
