/*
 * Main window view model whose lifecycle overrides are all empty, with InitializeAsync completing
 * at once. MyProperty is a plain auto-property that raises no change notification from this class.
 */
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.Main.ViewModel
{
    /// <summary>
    /// Inner view model for the main window.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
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

        public int MyProperty { get; set; }
    }
}
