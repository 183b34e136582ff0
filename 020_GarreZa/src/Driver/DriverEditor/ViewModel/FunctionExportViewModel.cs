/*
 * Drives a dialog that exports chosen function templates from one library to a file.
 * InitializeAsync passes the init data to LoadData, which copies the libraries, builds the id/name
 * pairs for the library picker, restores the earlier selection by key and rebuilds the table
 * through SetEntries. Each table row carries an Export flag, and SetExportButtonIsEnabled turns
 * the export button on when any row is flagged. Export asks for a target path, gathers the flagged
 * templates of the selected library into a new library instance, and writes it as PLCopen XML or
 * through the template service.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.ApplicationData;
using GarreZa.Driver.DriverEditor.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace GarreZa.Driver.DriverEditor.ViewModel;

internal class FunctionExportViewModel : ViewModelInitDataBase<ObservableCollection<FunctionLibraryDto>>
{
    #region Constructors

    public FunctionExportViewModel(IFunctionLibraryTemplateService driverService, IApplicationService applicationService)
    {
        _driverService = driverService;
        _applicationService = applicationService;
    }

    #endregion Constructors

    #region Public Properties

    public ObservableCollection<FunctionTransferFormat> Formats
    {
        get => _formats;
        set
        {
            if (Equals(_formats, value))
                return;

            _formats = value;
            OnPropertyChanged(nameof(Formats));
        }
    }

    public FunctionTransferFormat SelectedFormat
    {
        get => _selectedFormat;
        set
        {
            if (_selectedFormat == value)
                return;

            _selectedFormat = value;
            OnPropertyChanged(nameof(SelectedFormat));
        }
    }

    public ObservableCollection<FunctionExportTableEntry> Entries
    {
        get => _entries;
        set
        {
            if (Equals(_entries, value))
                return;
            _entries = value;
            OnPropertyChanged(nameof(Entries));
        }
    }

    public ObservableCollection<FunctionLibraryDto> Libraries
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

    /// <summary>
    /// Setting this does not rebuild Entries, so SetEntries has to be called after a change to show
    /// the new library's templates.
    /// </summary>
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
    /// LoadData uses this key to restore the selection after a reload, but it never writes it.
    /// </summary>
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

    public string FilePath
    {
        get => _filepath;
        set
        {
            if (string.Equals(_filepath, value, StringComparison.Ordinal))
                return;

            _filepath = value;
            OnPropertyChanged("FilePath");
        }
    }

    public bool IsButtonExportEnabled
    {
        get => _isButtonExportEnabled;
        set
        {
            if (_isButtonExportEnabled == value)
                return;

            _isButtonExportEnabled = value;
            OnPropertyChanged(nameof(IsButtonExportEnabled));
        }
    }

    #endregion Public Properties

    #region Private Fields

    private readonly IFunctionLibraryTemplateService _driverService;

    private readonly IApplicationService _applicationService;

    /// <summary>
    /// The two formats offered in the picker; Export treats every format other than PlcOpenXML as
    /// the library format.
    /// </summary>
    private ObservableCollection<FunctionTransferFormat> _formats = new ObservableCollection<FunctionTransferFormat>
    {
        FunctionTransferFormat.PlcOpenXML,
        FunctionTransferFormat.BridelorLibrary
    };

    private FunctionTransferFormat _selectedFormat = FunctionTransferFormat.PlcOpenXML;

    private ObservableCollection<FunctionExportTableEntry> _entries = new ObservableCollection<FunctionExportTableEntry>();

    private ObservableCollection<FunctionLibraryDto> _libraries = new ObservableCollection<FunctionLibraryDto>();

    private ObservableCollection<KeyValuePair<FunctionLibraryId, string>> _libraryPairs = new ObservableCollection<KeyValuePair<FunctionLibraryId, string>>();

    private string _filepath = string.Empty;

    private KeyValuePair<FunctionLibraryId, string>? _selectedLibrary;

    private KeyValuePair<FunctionLibraryId, string> _lastSelectedLibrary;

    private bool _isButtonExportEnabled;

    #endregion Private Fields

    #region Public Methods

    public override void Dispose()
    {

    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        LoadData(InitData);
        return Task.CompletedTask;
    }

    internal void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
    {
        // Wraps the given items in a new collection, so adding to or removing from the caller's
        // collection later does not change Libraries.
        Libraries = new ObservableCollection<FunctionLibraryDto>(libraries);

        // LibraryPairs is cleared and refilled in place rather than replaced, so anything bound to
        // this collection instance sees the new items.
        LibraryPairs.Clear();
        // With no libraries, SelectedLibrary keeps its old value and SetEntries leaves the table
        // empty.
        if (Libraries.Count > 0)
        {
            foreach (FunctionLibraryDto library in Libraries)
            {
                LibraryPairs.Add(new KeyValuePair<FunctionLibraryId, string>(library.Id, library.Name));
            }

            // If the last key is still present its pair is chosen again; for example, when it
            // matches the second of three libraries, that pair is selected; otherwise the first
            // pair is used.
            if (LibraryPairs.Any(x => x.Key.Equals(LastSelectedLibrary.Key)))
            {
                SelectedLibrary = LibraryPairs.FirstOrDefault(x => x.Key.Equals(LastSelectedLibrary.Key));
            }
            else
            {
                SelectedLibrary = LibraryPairs.FirstOrDefault();
            }
        }
        SetEntries();
    }

    public void SetEntries()
    {
        // Rebuilds the table from scratch, so every Export flag starts false again after each
        // call.
        Entries.Clear();
        if (Libraries.Count > 0)
        {
            // Requires SelectedLibrary to hold the key of a library in Libraries; the ! operator
            // only silences the nullable warning and adds no check.
            foreach (FunctionTemplateDto dfu in Libraries.FirstOrDefault(x => x.Id == SelectedLibrary?.Key)!.Templates)
            {
                FunctionExportTableEntry entry = new FunctionExportTableEntry
                {
                    Id = dfu.Id,
                    Name = dfu.Name,
                    Version = dfu.Version,
                    Export = false
                };
                Entries.Add(entry);
            }
        }
    }

    internal void SetExportButtonIsEnabled()
    {
        // The button is on when at least one row is flagged for export, and off otherwise,
        // including when the table is empty.
        if (Entries.Any(i => i.Export))
        {
            IsButtonExportEnabled = true;
        }
        else
        {
            IsButtonExportEnabled = false;
        }
    }

    internal void Export()
    {
        SaveFileDialog sfd = new SaveFileDialog();

        // The dialog's default extension and filter follow the chosen format, so the file name
        // typed by the user gets the matching extension.
        if (SelectedFormat.Equals(FunctionTransferFormat.PlcOpenXML))
        {
            sfd.DefaultExt = "xml";
            sfd.Filter = "PLC Open XML (*.xml)|*.xml";
        }
        else
        {
            sfd.DefaultExt = "seolib";
            sfd.Filter = "Bridelor Library (*.seolib)|*.seolib";
        }

        DialogResult result = sfd.ShowDialog();

        // On any result other than OK nothing is written.
        if (result == DialogResult.OK)
        {
            // The new library takes its name from the chosen file, e.g. a path ending in
            // Motors.seolib gives the name Motors.
            FunctionLibraryInstanceDto libInst = new FunctionLibraryInstanceDto(Path.GetFileNameWithoutExtension(sfd.FileName));
            foreach (FunctionExportTableEntry entry in Entries)
            {
                if (entry.Export)
                {
                    // Each flagged row is matched back to a template of the currently selected
                    // library by Id, so the selection must not change between SetEntries and
                    // Export.
                    libInst.Templates.Add(Libraries.FirstOrDefault(x => x.Id == SelectedLibrary?.Key)!.Templates
                        .FirstOrDefault(i => i.Id == entry.Id));
                }
            }

            if (SelectedFormat.Equals(FunctionTransferFormat.PlcOpenXML))
            {
                // PLCopen output is written by the static updater from the gathered template list,
                // together with the studio version from the application service.
                GarreZa.Driver.Update.FunctionUpdater.SerializeToPlcOpenXmlFile(sfd.FileName, libInst.Templates.ToList(), _applicationService.StudioVersion);
            }
            else
            {
                _driverService.SaveLibrary(libInst, sfd.FileName);
            }
        }
    }

    public ObservableCollection<FunctionLibraryDto> GetData()
    {
        // Returns a new collection, so the caller can add or remove items without changing
        // Libraries.
        return new ObservableCollection<FunctionLibraryDto>(Libraries.ToList());
    }

    #endregion Public Methods
}
