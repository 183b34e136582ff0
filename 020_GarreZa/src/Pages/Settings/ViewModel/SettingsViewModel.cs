/*
 * A view model with no state or behaviour of its own: Dispose and Initialize are empty and
 * InitializeAsync returns an already completed task at once.
 */
using System.Threading.Tasks;

namespace GarreZa.Pages.Settings.ViewModel
{
    /// <summary>
    /// Represents the SETTINGS page
    /// </summary>
    public class SettingsViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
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
