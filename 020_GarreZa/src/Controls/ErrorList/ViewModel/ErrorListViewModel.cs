/*
 * Keeps the error list's full set of entries and derives from it the visible Items collection, the
 * per-severity counts and the three toggle captions. Adding, removing, clearing and resetting
 * toggles first change _allItems, then call RefreshEntries. RefreshEntries applies the text
 * search, counts each severity, applies the severity toggles in that order, and replaces Items
 * with a new collection. A set of ids remembers entries added so far, so duplicates can be
 * skipped. RefreshSearchText rebuilds only Items and leaves the captions as the last refresh set
 * them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.ErrorList.Model;

namespace GarreZa.Controls.ErrorList.ViewModel;

internal partial class ErrorListViewModel : ViewModelBase
{
    /// <summary>
    /// Master list before search and severity filtering. RefreshEntries(list) replaces this
    /// reference with the caller's list, so later edits here change that same list.
    /// </summary>
    private List<ErrorListEntry> _allItems = [];
    /// <summary>
    /// Ids of entries added through AddItemInCache. Only UpdateCache and ClearEntries empty it, so
    /// ids stay here after RemoveAll drops their entries.
    /// </summary>
    private HashSet<ErrorEntryId> _existingUniqueErrorIds = [];
    private ErrorListEntry selectedItem;
    private ObservableCollection<ErrorListEntry> items = [];
    /// <summary>
    /// Severity toggles, all on at start; true means entries of that severity are shown.
    /// </summary>
    private bool _filterErrors = true;
    private bool _filterWarnings = true;
    private bool _filterInfos = true;
    private string _filterErrorsText;
    private string _filterInfosText;
    private string _filterWarningsText;
    /// <summary>
    /// Starts empty rather than null because FilterEntries calls Trim on it.
    /// </summary>
    private string _searchText = "";

    public ErrorListViewModel()
    {
        // Runs on the empty list so the three captions hold counts of zero from the start.
        RefreshEntries(_allItems);
    }

    public ObservableCollection<ErrorListEntry> Items
    {
        get => items;
        set
        {
            // Reference equality: assigning a new collection always notifies, but reassigning the
            // same instance does not.
            if (Equals(items, value))
            {
                return;
            }
            items = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.Items);
        }
    }

    public ErrorListEntry SelectedItem
    {
        get => selectedItem;
        set
        {
            if (Equals(selectedItem, value))
            {
                return;
            }

            selectedItem = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.SelectedItem);
        }
    }

    public bool FilterErrors
    {
        get => _filterErrors;
        set
        {
            if (_filterErrors == value)
            {
                return;
            }

            _filterErrors = value;
            // Only notifies; Items stays as it is until a refresh method runs.
            // IsEnabledResetFilters is derived from the toggles, so it is announced again here.
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.IsEnabledResetFilters);
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterErrors);
        }
    }

    public bool FilterWarnings
    {
        get => _filterWarnings;
        set
        {
            if (_filterWarnings == value)
            {
                return;
            }

            _filterWarnings = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.IsEnabledResetFilters);
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterWarnings);
        }
    }

    public bool FilterInfos
    {
        get => _filterInfos;
        set
        {
            if (_filterInfos == value)
            {
                return;
            }

            _filterInfos = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.IsEnabledResetFilters);
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterInfos);
        }
    }

    /// <summary>
    /// For example, Warnings off gives true; all three toggles on gives false.
    /// </summary>
    public bool IsEnabledResetFilters => !FilterErrors || !FilterWarnings || !FilterInfos;

    public string FilterErrorsText
    {
        get => _filterErrorsText;
        set
        {
            // Ordinal comparison, so only an exact change in text raises a notification.
            if (string.Equals(_filterErrorsText, value, System.StringComparison.Ordinal))
            {
                return;
            }

            _filterErrorsText = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterErrorsText);
        }
    }

    public string FilterInfosText
    {
        get => _filterInfosText;
        set
        {
            if (string.Equals(_filterInfosText, value, System.StringComparison.Ordinal))
            {
                return;
            }
            _filterInfosText = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterInfosText);
        }
    }

    public string FilterWarningsText
    {
        get => _filterWarningsText;
        set
        {
            if (string.Equals(_filterWarningsText, value, System.StringComparison.Ordinal))
            {
                return;
            }
            _filterWarningsText = value;
            OnPropertyChanged(ErrorList.ViewModel.ErrorListViewModel.PropertyName.FilterWarningsText);
        }
    }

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

    internal void RefreshSearchText(string searchText)
    {
        _searchText = searchText;
        // Only the entry list is used; the captions keep the counts from the last RefreshEntries.
        var (_, errorsToBeDisplayed) = FilterEntries(_allItems, _searchText);
        Items = new ObservableCollection<ErrorListEntry>(errorsToBeDisplayed);
    }

    internal void RefreshEntries()
    {
        // Copies first because UpdateCache clears _allItems, which would otherwise empty the list
        // being iterated.
        var allItems = new List<ErrorListEntry>(_allItems);
        UpdateCache(allItems);
        // The rebuild passes ignoreDuplicated true, so only the first entry per id survives; for
        // example, ids A, B, A become A, B.
        RefreshEntries(_allItems);
    }

    private void UpdateCache(List<ErrorListEntry> allItems)
    {
        _allItems.Clear();
        _existingUniqueErrorIds.Clear();
        foreach (var item in allItems)
        {
            AddItemInCache(item, ignoreDuplicated: true);
        }
    }

    private void AddItemInCache(ErrorListEntry item, bool ignoreDuplicated)
    {
        var exists = _existingUniqueErrorIds.Contains(item.Id);
        // Uses non-short-circuit & on bools, which gives the same result as &&. With
        // ignoreDuplicated false, a repeated id is still appended, so _allItems can hold several
        // entries with one id.
        if (ignoreDuplicated & exists)
        {
            return;
        }

        if (!exists)
        {
            _existingUniqueErrorIds.Add(item.Id);
        }

        _allItems.Add(item);
    }

    internal void RefreshEntries(List<ErrorListEntry> errorListEntries)
    {
        // From here the view model keeps and edits the caller's list itself, not a copy.
        _allItems = errorListEntries;
        var (countPerSeverity, filteredItems) = this.FilterEntries(_allItems, _searchText);

        // Captions are set before Items.
        FilterInfosText = FormatText(FilterInfos, countPerSeverity, ErrorListSeverity.Info, ErrorListResource.ErrorListView_Infos);
        FilterWarningsText = FormatText(FilterWarnings, countPerSeverity, ErrorListSeverity.Warning, ErrorListResource.ErrorListView_Warnings);
        FilterErrorsText = FormatText(FilterErrors, countPerSeverity, ErrorListSeverity.Error, ErrorListResource.ErrorListView_Errors);
        Items = new ObservableCollection<ErrorListEntry>(filteredItems);
    }

    private string FormatText(bool filterOn, Dictionary<ErrorListSeverity, int> countPerSeverity, ErrorListSeverity severity, string buttonText)
    {
        string filterCount = string.Empty;
        if (!filterOn)
        {
            // With the toggle off, the caption reads "0 ", the resource word, a space, then the
            // count; for example, 3 warnings hidden gives "0 {Of} 3 {Warnings}".
            filterCount = $"0 " + ErrorListResource.ErrorListView_Of + " ";
        }
        // countPerSeverity always has keys for all three severities, so this lookup finds its key.
        filterCount = $"{filterCount}{countPerSeverity[severity]} {buttonText}";
        return filterCount;
    }

    private (Dictionary<ErrorListSeverity, int> CountPersSeverity, List<ErrorListEntry> Entries) FilterEntries(List<ErrorListEntry> entries, string searchText)
    {
        var filteredEntries = entries;
        // Trim throws on null, so searchText must be non-null.
        var trimmedSearchText = searchText.Trim();
        if (!string.IsNullOrEmpty(trimmedSearchText))
        {
            filteredEntries = FilterEntriesByText(filteredEntries, trimmedSearchText);
        }
        // Counts are taken after the text filter, so they reflect the search; for example, 5
        // errors of which 2 match give an error count of 2.
        var (countPerSeverity, filteredBySeverity) = FilterEntriesByButtonFilter(filteredEntries, FilterErrors, FilterWarnings, FilterInfos);
        return (countPerSeverity, filteredBySeverity);
    }

    private (Dictionary<ErrorListSeverity, int> CountPersSeverity, List<ErrorListEntry> Entries) FilterEntriesByButtonFilter(List<ErrorListEntry> entries, bool filterErrors, bool filterWarnings, bool filterInfos)
    {
        var countPerSeverity = new Dictionary<ErrorListSeverity, int> { { ErrorListSeverity.Error, 0 }, { ErrorListSeverity.Warning, 0 }, { ErrorListSeverity.Info, 0 } };
        var filteredEntries = new List<ErrorListEntry>();

        foreach (var errorListEntry in entries)
        {
            // Counted before the toggle check, so a hidden severity still reports its total. A
            // Severity value other than the three keys throws KeyNotFoundException.
            countPerSeverity[errorListEntry.Severity]++;
            // && binds tighter than ||, so the unparenthesized first pair groups like the other
            // two.
            if (filterErrors && errorListEntry.Severity == ErrorListSeverity.Error ||
            (filterWarnings && errorListEntry.Severity == ErrorListSeverity.Warning) ||
            (filterInfos && errorListEntry.Severity == ErrorListSeverity.Info))
            {
                filteredEntries.Add(errorListEntry);
            }
        }
        return (countPerSeverity, filteredEntries);
    }

    private List<ErrorListEntry> FilterEntriesByText(List<ErrorListEntry> errorListEntries, string searchText)
    {
        // Case-insensitive because both sides are upper-cased with the current culture.
        // Description and ErrorSource must be non-null, or ToUpper throws.
        var searchTextUpper = searchText.Trim().ToUpper();
        var newErrorEntries = new List<ErrorListEntry>();

        foreach (var entry in errorListEntries)
        {
            if (entry.Description.ToUpper().Contains(searchTextUpper) || entry.ErrorSource.ToUpper().Contains(searchTextUpper))
            {
                newErrorEntries.Add(entry);
            }
        }

        return newErrorEntries;
    }

    /// <summary>
    /// Turns every toggle on and refreshes the visible items and counts.
    /// </summary>
    internal void ResetSeverityFilters()
    {
        FilterErrors = true;
        FilterWarnings = true;
        FilterInfos = true;
        // The setters only notify, so this call rebuilds Items and the captions with every
        // severity shown.
        RefreshEntries(_allItems);
    }

    internal void RemoveAll(params ProjectItemTypeId[] typesToRemove)
    {
        // A set gives fast lookups in the RemoveAll predicate, and repeated types collapse into
        // one.
        var lookupTypesToRemove = new HashSet<ProjectItemTypeId>();
        foreach (var typeToRemove in typesToRemove)
        {
            lookupTypesToRemove.Add(typeToRemove);
        }
        // Removes in place. The removed entries' ids remain in _existingUniqueErrorIds, so adding
        // them again with ignoreDuplicated true is skipped.
        _allItems.RemoveAll(item => lookupTypesToRemove.Contains(item.TypeId));
        RefreshEntries(_allItems);
    }

    /// <summary>
    /// Clears entries and the id set, so entries with earlier ids can be added again.
    /// </summary>
    internal void ClearEntries()
    {
        _allItems.Clear();
        _existingUniqueErrorIds.Clear();
        RefreshEntries(_allItems);
    }

    internal void AddEntry(ErrorListEntry entry, bool ignoreDuplicated)
    {
        // Adds one entry, then refreshes once.
        AddItemInCache(entry, ignoreDuplicated);
        RefreshEntries(_allItems);
    }

    internal void AddEntries(List<ErrorListEntry> entries, bool ignoreDuplicated)
    {
        foreach (var entry in entries)
        {
            // Every entry goes through the same duplicate check, including duplicates within this
            // batch.
            AddItemInCache(entry, ignoreDuplicated);
        }

        // A single refresh after the whole batch rather than one per entry.
        RefreshEntries(_allItems);
    }
}
