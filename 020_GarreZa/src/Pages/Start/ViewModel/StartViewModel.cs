/*
 * Start-page view model whose Dispose and Initialize do nothing and whose InitializeAsync returns
 * an already completed task.
 */
using Calsavex.Aspects;
using Calsavex.AppFactory;
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Start.ViewModel
{
    public class StartViewModel : ViewModelBase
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
