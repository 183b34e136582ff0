/*
 * Loads the first localization collection on Loaded and on reload, lists its languages in a combo
 * box with the current default selected, and on save writes the collection back with the chosen
 * default. The loaded collection is kept in a field from reload to save.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Hmi.Language.View;

/// <summary>
/// Chooses the default language of the HMI: the default language of the project's localization
/// collection, from the languages its entries are translated into.
/// </summary>
public partial class LanguageSettingsView : EditorElementUserControl
{
    private readonly ILocalizationService _localizationService;
    private LocalizationCollectionDto? _collection;

    public LanguageSettingsView()
    {
        InitializeComponent();
        LabelDefaultLanguage.Content = HmiResource.LanguageSettingsView_DefaultLanguage;
        _localizationService = ServiceAdapter.GetSharedService<ILocalizationService>();
    }

    private async void EditorElementUserControl_Loaded(object sender, RoutedEventArgs e)
    {
        await ReloadAsync();
    }

    public override async Task ReloadAsync()
    {
        // Only the first collection is used. When there is none, the combo box keeps its previous
        // items and save does nothing.
        _collection = (await _localizationService.GetAll()).FirstOrDefault();
        if (_collection == null)
        {
            return;
        }

        // The list always offers Default and the stored default, even when no entry is translated
        // into them. It drops None and removes duplicates, so any stored default other than None
        // can be selected.
        ComboBoxDefaultLanguage.ItemsSource = _collection.Localizations.SelectMany(l => l.LcidLocalizationPair.Keys)
            .Prepend(LanguageCodeIdentifier.Default).Append(_collection.DefaultLanguage)
            .Where(language => language != LanguageCodeIdentifier.None).Distinct().ToList();
        ComboBoxDefaultLanguage.SelectedItem = _collection.DefaultLanguage;
    }

    public override async Task OnSaveAsync()
    {
        if (_collection != null && ComboBoxDefaultLanguage.SelectedItem is LanguageCodeIdentifier language)
        {
            // The with expression builds a changed copy; storing it in _collection makes the next
            // save start from what was written.
            _collection = _collection with { DefaultLanguage = language };
            await _localizationService.Update(_collection);
        }
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
