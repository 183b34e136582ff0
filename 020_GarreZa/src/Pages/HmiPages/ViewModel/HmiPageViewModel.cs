/*
 * The page view model does no work. Dispose and Initialize are empty, and InitializeAsync finishes
 * immediately with a completed task.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.HmiPages.ViewModel
{
    public class HmiPageViewModel : ViewModelBase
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
