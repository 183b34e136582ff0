/*
 * An empty view model for the product license string; initialization, async initialization and
 * disposal all do nothing.
 */
namespace GarreZa.Pages.Licenses.ViewModel;
using Calsavex.Wpf.ViewModel;

public class ProductLicenseStringViewModel : ViewModelBase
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
