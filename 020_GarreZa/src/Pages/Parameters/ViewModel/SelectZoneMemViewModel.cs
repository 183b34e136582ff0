/*
 * A view model whose only state is an integer, MyProperty; Dispose and both initialize methods do
 * nothing.
 */
namespace GarreZa.Pages.Parameters.ViewModel;

public class SelectZoneMemViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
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

    public int MyProperty { get; set; }  
}
