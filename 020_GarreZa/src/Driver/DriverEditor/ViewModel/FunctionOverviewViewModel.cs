/*
 * A WPF view model that holds a set of function libraries, sorted by name, and exposes them as
 * id/name pairs for a library picker. It also builds a template list view and a detail view for
 * the chosen library. LoadData rebuilds Libraries, LibraryPairs and the selection from DTOs, and
 * adding, editing or deleting a library maps the entries back to DTOs and runs LoadData again.
 * UpdateLibrary copies template changes from the management view back into the matching library
 * entry, and GetData does this before it returns DTOs. After the selection changes,
 * InitFunctionManagementView must run to swap in a new list view and move the event subscriptions
 * onto it.
 */
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.DriverEditor.View;
using GarreZa.Pages.Drivers.Service;
using GarreZa.Shell.View;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GarreZa.Driver.DriverEditor.ViewModel;

/// <summary>
/// InitData is the DTO collection that Initialize hands to LoadData.
/// </summary>
internal class FunctionOverviewViewModel : ViewModelInitDataBase<ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>>
{
    private readonly IFunctionUIInformationService _driverUiService;
    private readonly IFunctionLibraryTemplateService _functionTemplateService;
    private readonly IShellUiService _shellUiService;

    private FunctionManagementView function;
    public FunctionManagementView FunctionManagementView
    {
        get => function;
        set
        {
            if (Equals(function, value))
            {
                return;
            }

            function = value;
            OnPropertyChanged();
        }
    }

    private FunctionDetailView functionDetails;
    public FunctionDetailView FunctionDetailView
    {
        get => functionDetails;
        set
        {
            if (Equals(functionDetails, value))
            {
                return;
            }

            functionDetails = value;
            OnPropertyChanged();
        }
    }

    private ObservableCollection<DriverLibraryTableEntry> libraries;
    public ObservableCollection<DriverLibraryTableEntry> Libraries
    {
        get => libraries;
        set
        {
            if (Equals(libraries, value))
            {
                return;
            }

            libraries = value;
            OnPropertyChanged();
        }
    }

    private KeyValuePair<FunctionLibraryId, string>? selectedLibrary;
    public KeyValuePair<FunctionLibraryId, string>? SelectedLibrary
    {
        get => selectedLibrary;
        set
        {
            if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>?>.Default.Equals(selectedLibrary, value))
            {
                return;
            }

            selectedLibrary = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// LoadData reads this to restore the selection after a reload. When it is null, or its id is
    /// no longer among the libraries, the first library by name is chosen instead.
    /// </summary>
    private KeyValuePair<FunctionLibraryId, string>? lastSelectedLibrary;
    public KeyValuePair<FunctionLibraryId, string>? LastSelectedLibrary
    {
        get => lastSelectedLibrary;
        set
        {
            if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>?>.Default.Equals(lastSelectedLibrary, value))
            {
                return;
            }

            lastSelectedLibrary = value;
            OnPropertyChanged();
        }
    }

    private ObservableCollection<KeyValuePair<FunctionLibraryId, string>> libraryPairs = new();
    public ObservableCollection<KeyValuePair<FunctionLibraryId, string>> LibraryPairs
    {
        get => libraryPairs;
        set
        {
            if (Equals(libraryPairs, value))
            {
                return;
            }

            libraryPairs = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Holds the subscriptions to the current FunctionManagementView's events. Subscribe replaces
    /// the list, and Unsubscribe disposes every entry in it.
    /// </summary>
    private List<IDisposable> _subscriptions = new();

    /// <summary>
    /// Set only while LoadData rebuilds the collections. While it is set, UpdateLibrary does
    /// nothing, so the view's templates cannot be written into entries that are being rebuilt.
    /// </summary>
    private bool _isLoading;

    public FunctionOverviewViewModel(IFunctionUIInformationService driverUiService, IFunctionLibraryTemplateService driverService, IShellUiService shellUiService)
    {
        _driverUiService = driverUiService;
        _functionTemplateService = driverService;
        _shellUiService = shellUiService;
    }

    /// <summary>
    /// Disposing only releases the view event subscriptions.
    /// </summary>
    public override void Dispose()
    {
        Unsubscribe();
    }

    public override void Initialize()
    {
        LoadData(InitData);
    }

    internal void LoadData(ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto> libraries)
    {
        // The finally block clears the flag even if mapping throws, so UpdateLibrary is not left
        // disabled.
        _isLoading = true;
        try
        {
            var pairs = new List<KeyValuePair<FunctionLibraryId, string>>();

            // Sorting before mapping puts both Libraries and the pairs in name order. For example,
            // libraries named "B" and "A" become A, B, and A is selected when there is no earlier
            // selection to restore.
            Libraries = new ObservableCollection<DriverLibraryTableEntry>(FunctionMapper.Map(libraries.OrderBy(x => x.Name).ToList()));

            if (Libraries.Count > 0)
            {
                foreach (var library in Libraries)
                {
                    pairs.Add(new KeyValuePair<FunctionLibraryId, string>(library.Id, library.Name));
                }

                LibraryPairs = new ObservableCollection<KeyValuePair<FunctionLibraryId, string>>(pairs);

                // The setter ignores a value equal to the current one. Clearing the selection
                // first means that restoring the same pair still raises a change notification.
                SelectedLibrary = null;

                // The previous selection is restored if its id survived the reload; otherwise the
                // first library by name is selected. An empty input clears the pairs and the
                // selection.
                if (pairs.Any(x => x.Key.Equals(LastSelectedLibrary?.Key)))
                {
                    SelectedLibrary = new KeyValuePair<FunctionLibraryId, string>?(pairs.FirstOrDefault(x => x.Key.Equals(LastSelectedLibrary?.Key)));
                }
                else
                {
                    SelectedLibrary = new KeyValuePair<FunctionLibraryId, string>?(pairs.FirstOrDefault());
                }
            }
            else
            {
                LibraryPairs = new ObservableCollection<KeyValuePair<FunctionLibraryId, string>>(pairs);
                SelectedLibrary = null;
            }
        }
        finally
        {
            _isLoading = false;
        }
    }

    /// <summary>
    /// Nothing loads asynchronously, because Initialize already loads InitData synchronously.
    /// </summary>
    public override System.Threading.Tasks.Task InitializeAsync()
    {
        return System.Threading.Tasks.Task.CompletedTask;
    }

    private void Unsubscribe()
    {
        foreach (var subscription in _subscriptions)
        {
            // Null entries are skipped.
            subscription?.Dispose();
        }
    }

    /// <summary>
    /// This needs a non-null FunctionManagementView, because both event streams are read from it.
    /// </summary>
    private void Subscribe()
    {
        _subscriptions = new List<IDisposable>
            {
                FunctionManagementView.SelectionChanged.Subscribe(FunctionSelectionChanged),
                FunctionManagementView.ItemEditClicked.Subscribe(FunctionEditClicked)
            };
    }

    private void FunctionEditClicked(DriverTemplateTableEntry entry)
    {
        EditTemplate(entry);
    }

    private void FunctionSelectionChanged(DriverTemplateTableEntry information)
    {
        SetDriverDetail(information);
    }

    /// <summary>
    /// Writes the view's current template list into the library entry whose id matches the given
    /// pair. It does nothing when the pair is null, when no entry has that id, or while LoadData is
    /// running.
    /// </summary>
    internal void UpdateLibrary(KeyValuePair<FunctionLibraryId, string>? unselectedLibrary)
    {
        if (_isLoading) return;

        if (unselectedLibrary != null && Libraries.FirstOrDefault(x => x.Id.Equals(unselectedLibrary?.Key)) != null)
        {
            Libraries.FirstOrDefault(x => x.Id.Equals(unselectedLibrary?.Key)).Templates = this.FunctionManagementView.GetData();
        }
    }

    public void InitFunctionManagementView()
    {
        // no objects in collection, i.e. no data -> library list empty
        if (LibraryPairs.Count > 0)
        {
            // Subscriptions move from the old view to the new one. If SelectedLibrary is null, no
            // new view is built and the current view is subscribed again.
            Unsubscribe();

            if (SelectedLibrary != null)
                FunctionManagementView = new FunctionManagementView(Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key)).Templates);

            Subscribe();
        }
        else
        {
            // With no libraries, the list view is removed and no subscriptions are made.
            FunctionManagementView = null;
        }
    }

    private void EditTemplate(DriverTemplateTableEntry template)
    {
        if (template != null)
        {
            // A template the service cannot find has its library's current templates written back
            // from the view first. In every case, the editor is then opened.
            var t = _functionTemplateService.Find(template.Id);

            if (t == null)
            {
                UpdateLibrary(SelectedLibrary);

                var library = new ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>(FunctionMapper.Map(Libraries.ToList()));
            }
            // The shell is asked to open a function edit document keyed by the template id's Guid.
            var args = ControlInformation.Create(GarreZa.Shell.View.Service.WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenFunctionEditDocument, new ControlDataInstanceId(template.Id.Guid));
            _shellUiService.Execute(args);
        }
    }

    internal void SetDriverDetail(DriverTemplateTableEntry information)
    {
        // A new detail view is built for each selection change.
        FunctionDetailView = new FunctionDetailView(information);
    }

    internal void DeleteLibrary()
    {
        // Removes the selected entry, then remaps the remaining entries to DTOs and reloads. The
        // selection then falls back to LastSelectedLibrary if it still exists, or else to the
        // first library. If nothing matches, Remove receives null and the list is unchanged.
        Libraries.Remove(Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key)));

        LoadData(new ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>(FunctionMapper.Map(Libraries.ToList())));
    }

    internal void AddLibrary()
    {
        // A fresh Guid gives each new library a distinct id. The entry is added to Libraries only
        // if the dialog is confirmed.
        var library = new DriverLibraryTableEntry()
        {
            Id = new FunctionLibraryId(Guid.NewGuid()),
            Name = "New Library",
            DriverVersion = "1.0.0",
            Author = string.Empty,
            Description = string.Empty,
            Templates = new List<DriverTemplateTableEntry>()
        };

        #region ContainerWindow
        var containerConfiguration = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent("Add Library");

        var view = new FunctionLibraryEditView(library);
        var c = new ContainerWindow(containerConfiguration, view);
        c.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // ShowDialog returns a nullable bool. Only true adds the library, so cancelling or closing
        // the window discards the new entry.
        var result = c.ShowDialog();

        if (result.HasValue && result.Value)
        {
            Libraries.Add(library);
            // Reloading re-sorts the new library into name order among the others.
            LoadData(new ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>(FunctionMapper.Map(Libraries.ToList())));
        }
        #endregion
    }

    internal void EditLibrary()
    {
        if (LibraryPairs.Count > 0)
        {
            var containerConfiguration = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent("Edit Library");
            // The entry passed to the edit view is the very instance held in Libraries, not a
            // copy.
            var view = new FunctionLibraryEditView(Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key)));

            var c = new ContainerWindow(containerConfiguration, view);
            c.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var result = c.ShowDialog();
        }

        // The reload runs whether or not the dialog was confirmed, and also when there are no
        // libraries.
        LoadData(new ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>(FunctionMapper.Map(Libraries.ToList())));

    }

    internal ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto> GetData()
    {
        // The selected library's templates are first taken from the view, so unsaved list edits
        // are included in the DTOs that are returned.
        UpdateLibrary(SelectedLibrary);
        return new ObservableCollection<Bridelor.Project.Model.Dto.FunctionLibraryDto>(FunctionMapper.Map(Libraries.ToList()));
    }
}
