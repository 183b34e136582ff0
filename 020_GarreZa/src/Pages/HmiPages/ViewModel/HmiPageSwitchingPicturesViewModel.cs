/*
 * The view model for the image selection view holds nothing. Every override is empty, and
 * InitializeAsync awaits an already completed task.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.HmiPages.ViewModel
{
    internal class HmiPageSwitchingPicturesViewModel : ViewModelBase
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
