/*
 * Holds the list of driver template entries offered for selection and preselects the first one.
 * Initialize builds the list from the init data, while Init uses a list passed in. Both copy the
 * entries into a fresh observable collection, replacing any earlier one, and select the first
 * entry only when the list has any.
 */
using System.Collections.ObjectModel;
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.Model;

namespace GarreZa.Driver.DriverEditor.ViewModel;

internal class FunctionSelectionViewModel : ViewModelInitDataBase<List<DriverTemplateTableEntry>>
{
    private readonly IFunctionLibraryTemplateService _driverService;

    /// <summary>
    /// Not set until Initialize or Init runs, so it is null before then.
    /// </summary>
    private ObservableCollection<DriverTemplateTableEntry> _driverTemplates;
    private DriverTemplateTableEntry _selectedDriverTemplate;

    public ObservableCollection<DriverTemplateTableEntry> DriverTemplates
    {
        get => _driverTemplates;
        set
        {
            if (value == _driverTemplates)
            {
                return;
            }

            _driverTemplates = value;
            OnPropertyChanged(nameof(DriverTemplates));
        }
    }

    public DriverTemplateTableEntry SelectedDriverTemplate
    {
        get => _selectedDriverTemplate;
        set
        {
            if (value == _selectedDriverTemplate)
            {
                return;
            }

            _selectedDriverTemplate = value;
            OnPropertyChanged(nameof(SelectedDriverTemplate));
        }
    }

    public FunctionSelectionViewModel(IFunctionLibraryTemplateService driverService)
    {
        _driverService = driverService;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
        DriverTemplates = new ObservableCollection<DriverTemplateTableEntry>(InitData);

        // With an empty list the selection is not reset and keeps whatever entry it held before.
        if (DriverTemplates.Count > 0)
        {
            SelectedDriverTemplate = DriverTemplates[0];
        }
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }

    internal void Init(List<DriverTemplateTableEntry> driverOverviewInformationList)
    {
        // Same steps as Initialize, for callers that pass the list directly instead of through the
        // init data.
        DriverTemplates = new ObservableCollection<DriverTemplateTableEntry>(driverOverviewInformationList);

        if (DriverTemplates.Count > 0)
        {
            SelectedDriverTemplate = DriverTemplates[0];
        }
    }
}
