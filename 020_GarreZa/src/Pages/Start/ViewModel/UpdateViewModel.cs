/*
 * Update-page view model with empty Dispose and Initialize and an InitializeAsync that returns a
 * completed task.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Start.ViewModel
{
    public class UpdateViewModel : ViewModelBase
    {
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
