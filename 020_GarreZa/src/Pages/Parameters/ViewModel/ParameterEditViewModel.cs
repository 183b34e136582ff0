/*
 * An empty view model: Dispose and Initialize do nothing, and InitializeAsync returns an already
 * completed task.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Parameters.ViewModel
{
    public class ParameterEditViewModel : ViewModelBase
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
