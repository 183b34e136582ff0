/*
 * The header's view model holds no data. Disposal and both initialization paths are empty, and the
 * async path completes at once.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.HmiPages.ViewModel
{
    public class HmiPageHeaderViewModel : ViewModelBase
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
