/*
 * A stateless view model: Dispose and Initialize do nothing, and InitializeAsync returns an
 * already completed task.
 */
using Bridelor.Core;


namespace GarreZa.Pages.Parameters.ViewModel;

public class ParameterHistoryEditViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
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
