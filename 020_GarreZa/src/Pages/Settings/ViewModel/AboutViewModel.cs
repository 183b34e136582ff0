/*
 * A view model that holds no state: its Dispose and Initialize overrides do nothing and
 * InitializeAsync returns an already completed task.
 */
using System.Threading.Tasks;

namespace GarreZa.Pages.Settings.ViewModel
{
    public class AboutViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
    {
        #region Public Methods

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

        #endregion Public Methods
    }
}
