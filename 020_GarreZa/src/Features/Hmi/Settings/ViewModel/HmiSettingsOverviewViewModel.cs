/*
 * View model for the list of HMI settings sections: InitializeAsync fills Items with four labels
 * from the HMI resources, and SelectedItem tracks the label the user picked. Both properties
 * notify only when the value changes.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Features.Hmi.Settings.ViewModel;

internal class HmiSettingsOverviewViewModel : ViewModelBase
{
    /// <summary>
    /// Starts empty and is added to in place, so a list bound to it sees the labels arrive.
    /// </summary>
    private ObservableCollection<string> _items = [];
    private string? _selectedItem;

    public ObservableCollection<string> Items
    {
        get => _items;
        set
        {
            if (Equals(_items, value))
            {
                return;
            }

            _items = value;
            OnPropertyChanged();
        }
    }

    public string? SelectedItem
    {
        get => _selectedItem;
        set
        {
            // Ordinal comparison, so the selection changes only when the label text differs
            // exactly.
            if (string.Equals(_selectedItem, value, StringComparison.Ordinal))
            {
                return;
            }

            _selectedItem = value;
            OnPropertyChanged();
        }
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
        // noop
    }

    public override Task InitializeAsync()
    {
        // Items are added without clearing first, so calling InitializeAsync twice leaves eight
        // entries, each label twice.
        Items.Add(HmiResource.HmiSettingsView_Settings);
        Items.Add(HmiResource.HmiSettingsView_Theme);
        Items.Add(HmiResource.HmiSettingsView_UserManagement);
        Items.Add(HmiResource.HmiSettingsView_Language);

        return Task.CompletedTask;
    }
}
