/*
 * Code-behind that hosts the theme manager in an editor. The constructor creates an
 * HmiThemeManagerViewModel, sets it as DataContext and gives it the view model already attached to
 * the embedded ThemeManagerUserControl, so editor save requests reach that inner view model.
 * Close, reload and editor commands do nothing.
 */
using System.Threading.Tasks;
using System.Windows;
using GarreZa.Features.Hmi.Theme.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Hmi.Controls.Wpf.Theme.UserControls;
using GarreZa.Hmi.Controls.Wpf.Theme.ViewModels;

namespace GarreZa.Features.Hmi.Theme
{
    /// <summary>
    /// Interaction logic for ThemeManagerView.xaml
    /// </summary>
    public partial class ThemeManagerView : EditorElementUserControl
    {
        public ThemeManagerView()
        {
            InitializeComponent();

            var viewModel = Initialize<HmiThemeManagerViewModel>();
            DataContext = viewModel;

            // The link is made only if the user control's DataContext is a ThemeManagerViewModel
            // at construction time; otherwise OnSaveAsync later finds a null inner view model and
            // saves nothing.
            if (ThemeManagerUserControl.DataContext is ThemeManagerViewModel themeManagerViewModelDefaultContext)
            {
                viewModel.ThemeManagerViewModel = themeManagerViewModelDefaultContext;
            }
        }

        public override async Task OnSaveAsync()
        {
            if (DataContext is HmiThemeManagerViewModel vm) await vm.OnSaveAsync();
        }

        public override Task OnClosedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            return Task.FromResult(EditorCommandResponse.Empty());
        }
    }
}
