/*
 * A view model with no state: its Dispose and Initialize overrides are empty and InitializeAsync
 * returns an already completed task.
 */
using System.Threading.Tasks;

namespace GarreZa.Pages.Settings.ViewModel
{
    public class TargetSystemViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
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
