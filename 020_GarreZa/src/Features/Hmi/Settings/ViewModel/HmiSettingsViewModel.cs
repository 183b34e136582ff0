/*
 * View model for one HMI's settings, of which it exposes only the global sequence step reset flag.
 * InitializeAsync loads the HMI for InitData and reads the flag, and Save loads the HMI again and
 * writes back a copy with only that flag replaced.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Wpf.ViewModel;
using GarreZa.Project.Model.Services;

namespace GarreZa.Features.Hmi.Settings.ViewModel;

internal class HmiSettingsViewModel : ViewModelInitDataBase<HmiInfoId>
{
    private readonly IHmiInfoService _hmiInfoService;

    private bool _showGlobalSequenceStepReset;

    public HmiSettingsViewModel(IHmiInfoService hmiInfoService)
    {
        _hmiInfoService = hmiInfoService;
    }

    public bool ShowGlobalSequenceStepReset
    {
        get => _showGlobalSequenceStepReset;
        set
        {
            if (_showGlobalSequenceStepReset == value)
            {
                return;
            }

            _showGlobalSequenceStepReset = value;
            OnPropertyChanged();
        }
    }

    public override void Dispose()
    {
        // noop
    }

    public override void Initialize()
    {
        // noop
    }

    public override async Task InitializeAsync()
    {
        // If either the HMI or its settings are null, the flag keeps its default of false.
        var hmi = await _hmiInfoService.Get(InitData);
        var settings = hmi?.Settings;
        if (settings != null)
        {
            ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset;
        }
    }

    internal async Task Save()
    {
        // The HMI is fetched again, so the service's current values for every other field are the
        // ones written back.
        var hmi = await _hmiInfoService.Get(InitData);
        // Without settings nothing is saved, and the edited flag is dropped.
        if (hmi?.Settings == null)
        {
            return;
        }

        // Nested `with` copies change only the flag and leave the other settings and HMI fields as
        // fetched.
        var settings = hmi.Settings with {ShowGlobalSequenceStepReset = ShowGlobalSequenceStepReset};
        await _hmiInfoService.Update(hmi with { Settings = settings });
    }
}
