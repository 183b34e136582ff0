/*
 * Shows and edits per-language text rows in a grid, either for one sequence, hardware zone or
 * plant given in OriginTag, or for the project's system-wide items when OriginTag is null. On load
 * the combo box is filled with every LanguageId, then LoadLanguage runs once per project language,
 * in project order. With an origin, LoadLanguage gathers that element's entries into
 * LanguageItems, and UnwrappLanguageItems flattens, dedupes and sorts them into
 * UnwrappedLanguageItems, which the grid binds to. The add and delete buttons change the project's
 * language list and system rows, then walk every plant, hardware zone and sequence before
 * refreshing the grid. Edits to English rows are copied back onto the tagged element's display
 * text.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Project.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class LanguageGridView : UserControlBase
{
    /// <summary>
    /// Entries collected for the origin element by LoadLanguage. Each entry carries its own
    /// LanguageItems list, which UnwrappLanguageItems flattens. It stays null until an origin
    /// branch of LoadLanguage runs.
    /// </summary>
    public List<ILanguageItems> LanguageItems { get; set; }
    /// <summary>
    /// The collection the grid shows. It is reassigned, not just refilled: either to a sorted copy
    /// in UnwrappLanguageItems or to the project's ListOfSystemItems itself. In the second case,
    /// rows added to it here go straight into the project settings.
    /// </summary>
    public ObservableCollection<LanguageItem> UnwrappedLanguageItems { get; set; } = [];
    /// <summary>
    /// Chooses the scope: a BridelorCreatorSequence, BridelorCreatorHwZone or BridelorCreatorPlant
    /// shows that element's items, and null shows the system rows. Grid_Loaded reads it once to
    /// pick the path, so it must be set before the control loads.
    /// </summary>
    public object OriginTag { get; set; }

    private readonly ICurrentProjectService _projectService;

    public LanguageGridView()
    {
        // InitializeComponent comes first so that the named grid and combo box exist before any
        // handler touches them.
        InitializeComponent();
        Initialize<ViewModel.LanguageGridViewModel>();
        // The service is resolved once here. Every method reads CurrentProjectSettings through it
        // at call time rather than caching the settings.
        _projectService = Calsavex.AppFactory.AppServices.GetService<ICurrentProjectService>();
    }

    /// <summary>
    /// Example: with project languages [English, German] and no origin, the English call binds the
    /// grid to the system rows. The German call then adds German copies of the English rows if no
    /// German row exists yet.
    /// </summary>
    private void Grid_Loaded(object sender, RoutedEventArgs e)
    {
        // load list of langueages defined in dropdown
        RadComboBoxLanguageId.ItemsSource = new List<LanguageId>(System.Enum.GetValues(typeof(LanguageId)).Cast<LanguageId>());

        // With an origin, LanguageItems is still null here unless it was set from outside, so this
        // call only clears the collection and LoadLanguage fills it below. Without an origin, the
        // grid is bound to the empty collection until the English load replaces it.
        if (OriginTag is not null)
        {
            UnwrappLanguageItems();
        }
        else
        {
            RadGridViewLanguages.ItemsSource = UnwrappedLanguageItems;
        }

        // load the languages defined in the project
        foreach (var languageItem in _projectService.CurrentProjectSettings.Languages)
        {
            // Order matters: the first project language is the one that later languages copy their
            // rows from in the default branch of LoadLanguage.
            LoadLanguage(languageItem);
        }

    }

    /// <summary>
    /// The three origin branches never read id; every call runs the same LanguageServer calls for
    /// the same origin, whichever language triggered it. Only the default branch uses id.
    /// </summary>
    private void LoadLanguage(LanguageId id)
    {
        // get all language items for the language selected from drop down list
        // new HW Zone does not have sequence yet
        BridelorCreatorHwZone tempHwZone = new();
        switch (OriginTag)
        {
            case BridelorCreatorSequence originSequence:
                tempHwZone = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]
                    .HwZones.FirstOrDefault(x => x.Sequences.Contains(originSequence));

                // Each step, zone, CMZ and parameter goes to LanguageServer with the sequence as
                // owner before AllLanguageItems is read, so the read sees whatever those calls
                // added.
                foreach (var step in originSequence.Steps)
                {
                    LanguageServer.AddStepLanguageItems(originSequence, step);
                }
                foreach (var zone in originSequence.Zones)
                {
                    LanguageServer.AddZoneLanguageItems(originSequence, zone);
                }
                foreach (var cmz in originSequence.CMZ)
                {
                    LanguageServer.AddCMZLanguageItems(originSequence, cmz);
                }
                foreach (var param in originSequence.Parameters)
                {
                    LanguageServer.AddParamLanguageItems(originSequence, param);
                }
                LanguageItems = originSequence.AllLanguageItems;
                break;

            case BridelorCreatorHwZone originHwZone:
                tempHwZone = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]
                    .HwZones.FirstOrDefault(x => x == originHwZone);

                // Same pattern for a hardware zone: its fatal, gate-fortress and warning fault
                // lists, then its parameters.
                foreach (var cmz in originHwZone.TcmzFatalFaults)
                {
                    LanguageServer.AddTCMZFatalLanguageItems(originHwZone, cmz);
                }
                foreach (var cmz in originHwZone.TcmzGateFortressFaults)
                {
                    LanguageServer.AddTCMZGateFortressLanguageItems(originHwZone, cmz);
                }
                foreach (var cmz in originHwZone.TcmzWarningFaults)
                {
                    LanguageServer.AddTCMZWarningLanguageItems(originHwZone, cmz);
                }
                foreach (var param in originHwZone.Parameters)
                {
                    LanguageServer.AddParamLanguageItems(originHwZone, param);
                }
                LanguageItems = originHwZone.AllLanguageItems;
                break;

            case BridelorCreatorPlant originPlant:
                // The plant is looked up in the project's plant list by equality with the origin,
                // and that result, not the origin, is used below.
                BridelorCreatorPlant plant = _projectService.CurrentProjectSettings.BridelorCreatorPlants
                    .FirstOrDefault(x => x == originPlant);
                foreach (var cmz in plant.TcmzFatalFaults)
                {
                    LanguageServer.AddTCMZFatalLanguageItems(plant, cmz);
                }
                foreach (var cmz in plant.TcmzGateFortressFaults)
                {
                    LanguageServer.AddTCMZGateFortressLanguageItems(plant, cmz);
                }
                foreach (var cmz in plant.TcmzWarningFaults)
                {
                    LanguageServer.AddTCMZWarningLanguageItems(plant, cmz);
                }
                foreach (var param in plant.Parameters)
                {
                    LanguageServer.AddParamLanguageItems(plant, param);
                }
                LanguageItems = plant.AllLanguageItems;
                break;

            default:
                // if grid is empty - copy the content of the first project language
                // initial grid load will not have any data in UnwrappedLanguageItems, so this should work on loading the control only
                if (OriginTag is null &&
                    UnwrappedLanguageItems.FirstOrDefault(x => x.ID == id) is null)
                {
                    // English is the base case. InitDefaultLanguage prepares the system rows, then
                    // the grid is bound to ListOfSystemItems itself, so copies added to
                    // UnwrappedLanguageItems for later languages land in the project's list.
                    if (id == LanguageId.English)
                    {
                        _projectService.CurrentProjectSettings.SystemLanguageItems.InitDefaultLanguage();
                        UnwrappedLanguageItems = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems;
                        RadGridViewLanguages.ItemsSource = UnwrappedLanguageItems;
                    }
                    else
                    {
                        // ToList snapshots the rows of the first project language before any Add,
                        // because adding to a collection while enumerating it would throw. Each
                        // copy keeps InternalSystemName and PrettyName and starts with empty Text.
                        var languageItems = UnwrappedLanguageItems.Where(x => x.ID == _projectService.CurrentProjectSettings.Languages.FirstOrDefault()).ToList();
                        foreach (var languageItem in languageItems)
                        {
                            UnwrappedLanguageItems.Add(new LanguageItem()
                            {
                                ID = id,
                                InternalSystemName = languageItem.InternalSystemName,
                                PrettyName = languageItem.PrettyName,
                                Text = ""
                            });
                        }
                    }
                }
                break;
        }
        // This runs after every call, so with two project languages the origin's items are
        // flattened and rebound twice.
        if (OriginTag is not null)
        {
            UnwrappLanguageItems();
        }
    }

    /// <summary>
    /// Registers a language and creates its system rows, then hands every element in the project to
    /// LanguageServer and refreshes the grid. There are three cases: rows exist and id is not
    /// English; no rows exist and id is not English; no rows exist and id is English. When rows
    /// exist and id is English, only the walk and the refresh run.
    /// </summary>
    private void AddLanguage(LanguageId id)
    {
        // check if system has a language to copy from
        var idToCopyFrom = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems
            .GroupBy(x => x.ID).FirstOrDefault();

        if (idToCopyFrom is not null && id != LanguageId.English)
        {
            // we have a language to copy from
            var itemsToCopyFrom = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.Where(x => x.ID == idToCopyFrom.Key).ToList();

            // add a language to the langauges in the project
            if (!_projectService.CurrentProjectSettings.Languages.Contains(id))
            {
                _projectService.CurrentProjectSettings.Languages.Add(id);
            }
            // copy the items from selected language to the new language itens
            foreach (var item in itemsToCopyFrom)
            {
                // Copies go into the same list they were read from. This is safe only because
                // itemsToCopyFrom was materialised with ToList before the loop.
                _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.Add(new LanguageItem()
                {
                    ID = id,
                    InternalSystemName = item.InternalSystemName,
                    PrettyName = item.PrettyName,
                    Text = ""
                });
            }
        }
        // no language to copy from, and shell copy from english
        else if (idToCopyFrom is null && id != LanguageId.English)
        {
            // always need an english language defined, so check if there is an english language in the list and add a new one if it is missing
            if (!_projectService.CurrentProjectSettings.Languages.Contains(LanguageId.English))
            {
                // An empty system list means English must exist first. This call registers English
                // and gives every system key an English entry.
                AddLanguage(LanguageId.English);
            }
            // now add the requested language, which copies from English
            if (!_projectService.CurrentProjectSettings.Languages.Contains(id))
            {
                // The recursive call now takes the first branch and performs the project-wide walk
                // itself. Returning here stops the walk from running twice. With no system entries
                // to copy from, the language is only registered and the walk below runs.
                if (_projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.Any())
                {
                    AddLanguage(id);
                    return;
                }
                // Reached only when the English setup left the system list empty. The language is
                // registered without rows, and the walk below still runs.
                _projectService.CurrentProjectSettings.Languages.Add(id);
            }
        }
        // no language present, and english selected
        else if (idToCopyFrom is null && id == LanguageId.English)
        {
            if (!_projectService.CurrentProjectSettings.Languages.Contains(id))
            {
                _projectService.CurrentProjectSettings.Languages.Add(id);
            }
            // InitDefaultLanguage runs even when English was already registered; only the Add is
            // guarded.
            _projectService.CurrentProjectSettings.SystemLanguageItems.InitDefaultLanguage();
        }
        // The walk covers every plant, its hardware zones and each zone's sequences, using the
        // same LanguageServer calls that LoadLanguage uses for a single origin. It runs once per
        // AddLanguage call that does not return early, including the nested English call.
        foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
        {
            foreach (var cmz in plant.TcmzFatalFaults)
            {
                LanguageServer.AddTCMZFatalLanguageItems(plant, cmz);
            }
            foreach (var cmz in plant.TcmzGateFortressFaults)
            {
                LanguageServer.AddTCMZGateFortressLanguageItems(plant, cmz);
            }
            foreach (var cmz in plant.TcmzWarningFaults)
            {
                LanguageServer.AddTCMZWarningLanguageItems(plant, cmz);
            }
            foreach (var param in plant.Parameters)
            {
                LanguageServer.AddParamLanguageItems(plant, param);
            }

            foreach (var hwZone in plant.HwZones)
            {
                foreach (var cmz in hwZone.TcmzFatalFaults)
                {
                    LanguageServer.AddTCMZFatalLanguageItems(hwZone, cmz);
                }
                foreach (var cmz in hwZone.TcmzGateFortressFaults)
                {
                    LanguageServer.AddTCMZGateFortressLanguageItems(hwZone, cmz);
                }
                foreach (var cmz in hwZone.TcmzWarningFaults)
                {
                    LanguageServer.AddTCMZWarningLanguageItems(hwZone, cmz);
                }
                foreach (var param in hwZone.Parameters)
                {
                    LanguageServer.AddParamLanguageItems(hwZone, param);
                }

                foreach (var sequence in hwZone.Sequences)
                {
                    foreach (var step in sequence.Steps)
                    {
                        LanguageServer.AddStepLanguageItems(sequence, step);
                    }
                    foreach (var zone in sequence.Zones)
                    {
                        LanguageServer.AddZoneLanguageItems(sequence, zone);
                    }
                    foreach (var cmz in sequence.CMZ)
                    {
                        LanguageServer.AddCMZLanguageItems(sequence, cmz);
                    }
                    foreach (var param in sequence.Parameters)
                    {
                        LanguageServer.AddParamLanguageItems(sequence, param);
                    }
                }
            }
        }

        // With an origin, the grid shows the re-flattened origin items. Without one, it is rebound
        // to the project's system list so that the new rows appear.
        if (OriginTag is not null)
        {
            UnwrappLanguageItems();
        }
        else
        {
            UnwrappedLanguageItems = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems;
            RadGridViewLanguages.ItemsSource = UnwrappedLanguageItems;
        }
    }

    /// <summary>
    /// Rebuilds UnwrappedLanguageItems from LanguageItems: it clears the collection, adds each
    /// inner item not already present, sorts by PrettyName and rebinds. When LanguageItems is null,
    /// only the clear happens and the grid keeps its current source.
    /// </summary>
    private void UnwrappLanguageItems()
    {
        UnwrappedLanguageItems.Clear();
        if (LanguageItems is not null)
        {
            foreach (var languageItem in LanguageItems)
            {
                if (languageItem.LanguageItems is not null)
                {
                    foreach (var item in languageItem.LanguageItems)
                    {
                        // An item reached through more than one entry is added once, so it gives a
                        // single row.
                        if (!UnwrappedLanguageItems.Contains(item))
                        {
                            UnwrappedLanguageItems.Add(item);
                        }
                    }
                }
            }
            // The sorted copy is a new object, so ItemsSource is reassigned. Without that, the
            // grid would keep showing the unsorted instance.
            UnwrappedLanguageItems = new ObservableCollection<LanguageItem>(UnwrappedLanguageItems.OrderBy(x => x.PrettyName));
            RadGridViewLanguages.ItemsSource = UnwrappedLanguageItems;
        }
    }

    /// <summary>
    /// The combo lists every LanguageId, so two checks run first: that something is selected, and
    /// that the project does not already have that language. AddLanguage is therefore never called
    /// from here for a registered id.
    /// </summary>
    private void ButtonAddLanguage_Click(object sender, RoutedEventArgs e)
    {
        if (RadComboBoxLanguageId.SelectedValue is null)
        {
            BridelorMessageBox.ShowAlertMessage("Please select a language!");
            return;
        }

        if (_projectService.CurrentProjectSettings.Languages.Contains((LanguageId)RadComboBoxLanguageId.SelectedValue))
        {
            BridelorMessageBox.ShowAlertMessage("Language already exists!");
            return;
        }

        AddLanguage((LanguageId)RadComboBoxLanguageId.SelectedValue);

    }

    private void ButtonDeleteLanguage_Click(object sender, RoutedEventArgs e)
    {
        if (RadComboBoxLanguageId.SelectedValue is null)
        {
            BridelorMessageBox.ShowAlertMessage("Please select a language!");
            return;
        }

        // English is the default language and cannot be deleted. It is also the only language
        // whose edits CellEditEnded copies back to the elements.
        if ((LanguageId)RadComboBoxLanguageId.SelectedValue == LanguageId.English)
        {
            BridelorMessageBox.ShowAlertMessage("Cannot delete default language!");
            return;
        }

        DeleteLanguage((LanguageId)RadComboBoxLanguageId.SelectedValue);
    }

    /// <summary>
    /// Undoes AddLanguage. It drops the id from the project list and removes its system rows, then
    /// removes the entry with that ID from each element across plants, hardware zones and
    /// sequences, and finally refreshes.
    /// </summary>
    private void DeleteLanguage(LanguageId id)
    {
        _projectService.CurrentProjectSettings.Languages.Remove(id);
        // ToList snapshots the matches first, because removing from ListOfSystemItems while
        // enumerating a Where query over it would throw.
        var itemsToRemove = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.Where(x => x.ID == id).ToList();
        foreach (var item in itemsToRemove)
        {
            _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.Remove(item);
        }

        // delete from selemo creators 
        foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
        {
            foreach (var cmz in plant.TcmzFatalFaults)
            {
                // Only the first entry with this ID is removed from each element's list; the same
                // applies in every loop below.
                cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
            }
            foreach (var cmz in plant.TcmzGateFortressFaults)
            {
                cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
            }
            foreach (var cmz in plant.TcmzWarningFaults)
            {
                cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
            }
            foreach (var param in plant.Parameters)
            {
                param.LanguageItems.Remove(param.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
            }

            foreach (var hwZone in plant.HwZones)
            {
                foreach (var cmz in hwZone.TcmzFatalFaults)
                {
                    cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                }
                foreach (var cmz in hwZone.TcmzGateFortressFaults)
                {
                    cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                }
                foreach (var cmz in hwZone.TcmzWarningFaults)
                {
                    cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                }
                foreach (var param in hwZone.Parameters)
                {
                    param.LanguageItems.Remove(param.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                }

                foreach (var sequence in hwZone.Sequences)
                {
                    foreach (var step in sequence.Steps)
                    {
                        step.LanguageItems.Remove(step.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                    }
                    foreach (var zone in sequence.Zones)
                    {
                        zone.LanguageItems.Remove(zone.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                    }
                    foreach (var cmz in sequence.CMZ)
                    {
                        cmz.LanguageItems.Remove(cmz.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                    }
                    foreach (var param in sequence.Parameters)
                    {
                        param.LanguageItems.Remove(param.LanguageItems
                    .FirstOrDefault(x => x.ID == id));
                    }
                }
            }
        }

        if (OriginTag is not null)
        {
            UnwrappLanguageItems();
        }
        else
        {
            // ItemsSource is not reassigned here. The grid reflects the removals when it is
            // already bound to this same list, as it is after the English load or after
            // AddLanguage.
            UnwrappedLanguageItems = _projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems;
        }
    }

    /// <summary>
    /// Only English edits flow back to the project elements. The row's Tag names the element, and
    /// the new cell value becomes its HMI text: steps and zones get HmiDisplayText, CMZ and
    /// parameters get HmiText. Other tags and other languages leave the elements untouched.
    /// </summary>
    private void RadGridViewLanguages_CellEditEnded(object sender, Telerik.Windows.Controls.GridViewCellEditEndedEventArgs e)
    {
        if (e.Cell.DataContext is LanguageItem languageItem &&
            languageItem.ID == LanguageId.English)
        {
            // if we fount item that matches data context and we are in english language - find the selmocreator object and update it
            switch (languageItem.Tag)
            {
                case BridelorCreatorStepBase step:
                    step.HmiDisplayText = e.NewData.ToString();
                    break;

                case BridelorCreatorZoneBase zone:
                    zone.HmiDisplayText = e.NewData.ToString();
                    break;

                case BridelorCreatorCMZ cmz:
                    cmz.HmiText = e.NewData.ToString();
                    break;

                case BridelorCreatorParameter param:
                    param.HmiText = e.NewData.ToString();
                    break;
            }
        }
    }
}
