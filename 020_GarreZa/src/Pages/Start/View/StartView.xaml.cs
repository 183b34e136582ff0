/*
 * Both buttons go through Run, which closes the hosting window first and only then resolves the
 * shell UI service and passes it the chosen solution action.
 */
using System.Windows;
using GarreZa.Pages.Start.ViewModel;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;

namespace GarreZa.Pages.Start.View;

/// <summary>
/// The start page: creates or opens a solution in the shell and closes.
/// </summary>
public partial class StartView : ContainerWindowUserControl
{
    public StartView()
    {
        InitializeComponent();
        Initialize<StartViewModel>();
    }

    private void ButtonNewSolution_Click(object sender, RoutedEventArgs e) =>
        Run(shell => shell.CreateNewSolution());

    private void ButtonOpenSolution_Click(object sender, RoutedEventArgs e) =>
        Run(shell => shell.OpenSolution());

    private void Run(Action<IShellUiService> action)
    {
        // The window is closed before the action runs, so creating or opening the solution starts
        // only after it is gone.
        WindowBehavior.Close();
        action(ServiceAdapter.GetUiController<IShellUiService>());
    }
}
