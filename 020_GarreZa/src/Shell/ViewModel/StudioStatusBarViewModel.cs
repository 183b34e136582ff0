using Calsavex.Wpf.ViewModel;

namespace GarreZa.Shell.ViewModel;

internal class StudioStatusBarViewModel : ViewModelBase
{
    /// <summary>
    /// Runs the action on the status bar's UI thread and waits for it.
    /// </summary>
    internal void RunOnUi(Action<StudioStatusBarViewModel> action) => UiElement.Dispatcher.Invoke(() => action(this));
}
