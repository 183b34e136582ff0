using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Driver;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.Update;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Shell.View;

namespace GarreZa.Function.Library.ViewModel;

/// <summary>
/// View model of the import dialog, the counterpart of the export dialog: it lists the templates of
/// a PLCopen XML file as table entries and adds the ticked ones to one template collection.
/// </summary>
internal class FunctionTemplateImportViewModel : ViewModelInitDataBase<FunctionTemplateCollectionId>
{
    private readonly IFunctionTemplateService _functionTemplateService;
    private readonly ISolutionExplorerController _solutionExplorerController;
    private List<FunctionTemplateDto> _templates = new();
    private ObservableCollection<FunctionImportTableEntry> _entries = new();
    private bool _isButtonImportEnabled;

    public FunctionTemplateImportViewModel(IFunctionTemplateService functionTemplateService, ISolutionExplorerController solutionExplorerController)
    {
        _functionTemplateService = functionTemplateService;
        _solutionExplorerController = solutionExplorerController;
    }

    public FunctionTransferFormat SelectedFormat { get; set; } = FunctionTransferFormat.PlcOpenXML;

    public string FilePath { get; private set; } = string.Empty;

    public ObservableCollection<FunctionImportTableEntry> Entries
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

    public bool IsButtonImportEnabled
    {
        get => _isButtonImportEnabled;
        set
        {
            if (_isButtonImportEnabled == value)
                return;

            _isButtonImportEnabled = value;
            OnPropertyChanged(nameof(IsButtonImportEnabled));
        }
    }

    internal void OpenFileDialog(FunctionTransferFormat selectedFormat)
    {
        var openFileDialog = WindowHelper.CreateOpenFileDialog(DriversResource.FunctionImportViewModel_SelectFile, "PLC Open XML (*.xml)|*.xml", "xml");
        if (openFileDialog.ShowDialog() != DialogResult.OK)
            return;

        FilePath = openFileDialog.FileName;
        LoadTemplates(FilePath);
    }

    /// <summary>
    /// Reads the POUs of a PLCopen XML file as templates; a file that cannot be read gives an empty
    /// table. Every entry starts unticked.
    /// </summary>
    internal void LoadTemplates(string filePath)
    {
        _templates = new List<FunctionTemplateDto>();
        if (FunctionUpdater.TryDeserializeFromFilePath(filePath, out var project) && FunctionUpdater.HasPous(project))
        {
            _templates = project.types.pous.Select(PlcOpenToBridelorDriverTemplateMapper.Map).ToList();
        }

        Entries = new ObservableCollection<FunctionImportTableEntry>(_templates.Select(template => new FunctionImportTableEntry
        {
            Id = template.Id,
            Name = template.Name,
            Version = template.Version,
            Import = false,
        }));
        RefreshImportEnableState();
    }

    internal void RefreshImportEnableState()
    {
        IsButtonImportEnabled = Entries.Any(e => e.Import);
    }

    /// <summary>
    /// Adds each ticked template to the collection; one with the same id already there is replaced.
    /// </summary>
    internal async Task Import()
    {
        foreach (var entry in Entries.Where(e => e.Import))
        {
            var template = _templates.First(t => t.Id.Equals(entry.Id));
            if (await _functionTemplateService.Exists(InitData, template.Id))
                await _functionTemplateService.Update(InitData, template);
            else
                await _functionTemplateService.Add(InitData, template);
        }

        _solutionExplorerController.Refresh();
    }
}
