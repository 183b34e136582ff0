/*
 * Holds the driver table entry shown by the function detail view: InitializeAsync copies InitData
 * into SelectedDriver, while Dispose and Initialize do nothing.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model;
using GarreZa.Driver.DriverEditor.Model;

namespace GarreZa.Driver.DriverEditor.ViewModel;

/// <summary>
/// ViewModel for the FunctionDetailView.
/// </summary>
internal class FunctionDetailViewModel : ViewModelInitDataBase<DriverTemplateTableEntry>
{
    private DriverTemplateTableEntry _selectedDriver;

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        SelectedDriver = InitData;
        return Task.CompletedTask;
    }

    [Notify]
    public DriverTemplateTableEntry SelectedDriver
    {
        get => _selectedDriver;
        set
        {
            // The comparison is by reference, so assigning a different entry object with equal
            // contents still raises a notification.
            if (!ReferenceEquals(value, _selectedDriver))
            {
                _selectedDriver = value;
                OnPropertyChanged(nameof(SelectedDriver));
            }
        }
    }
}
