/*
 * A view model without state. Dispose and Initialize do nothing, and InitializeAsync returns an
 * already completed task.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.HmiPages.ViewModel
{
    internal class HmiPageBindViewModel : ViewModelBase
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
