/*
 * Backs a view that publishes one function library to a .seolib file. Libraries holds the library
 * instances and LibraryPairs the id/name pairs offered for selection. SelectedLibrary links the
 * two by key and supplies the version shown in LibraryVersion. Through SetIsButtonPublishEnabled
 * it also turns the publish button and the version box on or off. Publish reads the edited version
 * back, checks it, and saves a copy of the selected instance carrying that version to the path
 * chosen in a save dialog.
 */
using System.Collections.ObjectModel;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace GarreZa.Driver.DriverEditor.ViewModel;

internal class FunctionPublishViewModel : ViewModelInitDataBase<ObservableCollection<FunctionLibraryInstanceDto>>
{
    private ObservableCollection<FunctionLibraryInstanceDto> _libraries = new();

    public ObservableCollection<FunctionLibraryInstanceDto> Libraries
    {
        get => _libraries;
        set
        {
            if (Equals(_libraries, value))
                return;
            _libraries = value;
            OnPropertyChanged(nameof(Libraries));
        }
    }

    private ObservableCollection<KeyValuePair<FunctionLibraryId, string>> _libraryPairs = new();

    public ObservableCollection<KeyValuePair<FunctionLibraryId, string>> LibraryPairs
    {
        get => _libraryPairs;
        set
        {
            if (Equals(_libraryPairs, value))
                return;
            _libraryPairs = value;
            OnPropertyChanged(nameof(LibraryPairs));
        }
    }

    /// <summary>
    /// Null means nothing is selected, and SetIsButtonPublishEnabled then disables both the publish
    /// button and the version box.
    /// </summary>
    private KeyValuePair<FunctionLibraryId, string>? _selectedLibrary;

    public KeyValuePair<FunctionLibraryId, string>? SelectedLibrary
    {
        get => _selectedLibrary;
        set
        {
            if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>?>.Default.Equals(_selectedLibrary, value))
                return;
            _selectedLibrary = value;
            OnPropertyChanged(nameof(SelectedLibrary));
        }
    }

    /// <summary>
    /// This is not nullable, so before any assignment it holds the default pair. LoadData compares
    /// pair keys against its key to restore an earlier choice.
    /// </summary>
    private KeyValuePair<FunctionLibraryId, string> _lastSelectedLibrary;

    public KeyValuePair<FunctionLibraryId, string> LastSelectedLibrary
    {
        get => _lastSelectedLibrary;
        set
        {
            if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>>.Default.Equals(_lastSelectedLibrary, value))
                return;
            _lastSelectedLibrary = value;
            OnPropertyChanged(nameof(LastSelectedLibrary));
        }
    }

    /// <summary>
    /// Holds the version as edited text, which is only checked as a version number when Publish
    /// runs. Ordinal comparison means any change in characters, including case, raises a
    /// notification.
    /// </summary>
    private string _libraryVersion = string.Empty;

    public string LibraryVersion
    {
        get => _libraryVersion;
        set
        {
            if (string.Equals(_libraryVersion, value, StringComparison.Ordinal))
                return;
            _libraryVersion = value;
            OnPropertyChanged(nameof(LibraryVersion));
        }
    }

    private bool _isButtonPublishEnabled;

    public bool IsButtonPublishEnabled
    {
        get { return _isButtonPublishEnabled; }

        set
        {
            if (_isButtonPublishEnabled == value)
            {
                return;
            }

            _isButtonPublishEnabled = value;
            OnPropertyChanged(nameof(IsButtonPublishEnabled));
        }
    }

    private bool _isTextBoxDriverVersionEnabled;

    public bool IsTextBoxDriverVersionEnabled
    {
        get { return _isTextBoxDriverVersionEnabled; }

        set
        {
            if (_isTextBoxDriverVersionEnabled == value)
            {
                return;
            }

            _isTextBoxDriverVersionEnabled = value;
            OnPropertyChanged(nameof(IsTextBoxDriverVersionEnabled));
        }
    }

    private readonly IFunctionLibraryTemplateService _functionTemplateService;
    private readonly GarreZa.Shell.View.Service.IShellUiService _shellUiService;

    public FunctionPublishViewModel(IFunctionLibraryTemplateService driverService,
                                    GarreZa.Shell.View.Service.IShellUiService shellUiService)
    {
        _functionTemplateService = driverService;
        _shellUiService = shellUiService;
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

    public void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
    {
        LibraryPairs.Clear();

        // Selection and version are only touched when library instances exist. With none, they
        // keep their previous values and only the enablement flags are refreshed below.
        if (Libraries.Count > 0)
        {
            // The earlier choice is kept when a pair with the same key is present; otherwise the
            // first pair is taken.
            if (LibraryPairs.Any(x => x.Key.Equals(LastSelectedLibrary.Key)))
            {
                SelectedLibrary = LibraryPairs
                                 .FirstOrDefault(x => x.Key.Equals(LastSelectedLibrary.Key));
            }
            else
            {
                SelectedLibrary = LibraryPairs.FirstOrDefault();
            }

            // FirstOrDefault returns null when no library matches the selected key, and the
            // version is then left empty.
            LibraryVersion = Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key))
                                      ?.LibraryVersion ?? string.Empty;
        }

        // Runs on both paths so the button and version box follow the selection as it stands after
        // loading.
        SetIsButtonPublishEnabled();
    }

    internal void Publish()
    {
        var saveFileDialog = new SaveFileDialog
        {
                DefaultExt = "seolib",
                Filter = "Bridelor Library (*.seolib)|*.seolib"
        };

        // Cancelling the dialog leaves every property unchanged and writes nothing.
        var result = saveFileDialog.ShowDialog();

        if (result == DialogResult.OK)
        {
            if (!Version.TryParse(LibraryVersion, out var _))
            {
                var message = FunctionResource.FunctionPublishView_LibraryFormatNotValidPublishMessage;
                _shellUiService.InformUserForWarning(message);
                return;
            }

            var libraryToExport = Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key));
            // No instance matches the selected key, so nothing is saved and no message is shown.
            if (libraryToExport == null)
                return;

            // The with expression produces a copy carrying the edited version, so the instance
            // held in Libraries keeps its stored version.
            var driver = libraryToExport with { LibraryVersion = LibraryVersion };

            _functionTemplateService.SaveLibrary(driver, saveFileDialog.FileName);
        }
    }


    /// <summary>
    /// Resets the version text to the stored version of the selected library; empty if no library
    /// matches the selection.
    /// </summary>
    internal void SetInitialVersion()
    {
        LibraryVersion = Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key))
                                  ?.LibraryVersion ?? string.Empty;
    }

    internal ObservableCollection<FunctionLibraryDto> GetData()
    {
        return new();
    }

    /// <summary>
    /// Both flags move together: a selection enables the publish button and the version text box,
    /// and no selection disables both.
    /// </summary>
    public void SetIsButtonPublishEnabled()
    {
        if (SelectedLibrary != null)
        {
            IsButtonPublishEnabled = true;
            IsTextBoxDriverVersionEnabled = true;
        }
        else
        {
            IsButtonPublishEnabled = false;
            IsTextBoxDriverVersionEnabled = false;
        }
    }
}
