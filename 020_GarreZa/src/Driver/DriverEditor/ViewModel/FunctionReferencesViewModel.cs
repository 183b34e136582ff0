/*
 * Shows the contents of one referenced function library. InitializeAsync takes the project,
 * reference collection and reference ids from the init data, loads that reference and reads the
 * library file it points to inside the project. It then fills three id-to-name maps for templates,
 * lite templates and compositions. The view reads those maps as lists through the Get methods and
 * reports picks through the SelectionChanged methods. These look the id up in the library held in
 * _library and set FunctionDetailView, so they rely on InitializeAsync having loaded a library
 * first.
 */
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.DriverEditor.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Project;
using GarreZa.Project.Service;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage.Repository;
using GarreZa.Project.Upgrade.UpgradeFromOld;

namespace GarreZa.Driver.DriverEditor.ViewModel;

internal class FunctionReferencesViewModel : ViewModelInitDataBase<(ProjectConfigurationId, ReferenceDescriptionCollectionId, ReferenceDescriptionId)>
{
    private ReferenceDescriptionCollectionId _referenceDescCollectionId;
    private ProjectConfigurationId _projectId;
    private ReferenceDescriptionId _referenceDescId;

    private Dictionary<FunctionTemplateId, string> _functionTemplateItems = new Dictionary<FunctionTemplateId, string>();
    private Dictionary<FunctionTemplateId, string> _functionLiteTemplateItems = new Dictionary<FunctionTemplateId, string>();
    private Dictionary<FunctionCompositionId, string> _functionCompositionTemplateItems = new Dictionary<FunctionCompositionId, string>();
    /// <summary>
    /// Set by InitializeAsync and read by every SelectionChanged method. It is null before
    /// initialization or when no library is read.
    /// </summary>
    private FunctionLibraryInstanceDto _library;
    private readonly IReferenceService _referenceService;
    private readonly ISolutionService _solutionService;

    /// <summary>
    /// Detail view for the function currently picked. It is replaced on each matching template pick
    /// and cleared when a matching composition is picked.
    /// </summary>
    private FunctionDetailView? _functionDetailView;

    public FunctionDetailView? FunctionDetailView
    {
        get => _functionDetailView;
        set
        {
            if (Equals(_functionDetailView, value))
                return;
            _functionDetailView = value;
            OnPropertyChanged(nameof(FunctionDetailView));
        }
    }

    public Dictionary<FunctionTemplateId, string> FunctionTemplateItems
    {
        get => _functionTemplateItems;
        set
        {
            if (Equals(_functionTemplateItems, value))
                return;
            _functionTemplateItems = value;
            OnPropertyChanged(nameof(FunctionTemplateItems));
        }
    }

    public Dictionary<FunctionTemplateId, string> FunctionLiteTemplateItems
    {
        get => _functionLiteTemplateItems;
        set
        {
            if (Equals(_functionLiteTemplateItems, value))
                return;
            _functionLiteTemplateItems = value;
            OnPropertyChanged(nameof(FunctionLiteTemplateItems));
        }
    }

    public Dictionary<FunctionCompositionId, string> FunctionCompositionTemplateItems
    {
        get => _functionCompositionTemplateItems;
        set
        {
            if (Equals(_functionCompositionTemplateItems, value))
                return;
            _functionCompositionTemplateItems = value;
            OnPropertyChanged(nameof(FunctionCompositionTemplateItems));
        }
    }

    public FunctionReferencesViewModel(IReferenceService referenceService,
                                       ISolutionService solutionService)
    {
        _referenceService = referenceService;
        _solutionService = solutionService;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        // All three maps are cleared, so initialization that runs again starts from empty maps.
        FunctionTemplateItems.Clear();
        FunctionLiteTemplateItems.Clear();
        FunctionCompositionTemplateItems.Clear();

        // The tuple order differs from the field order: Item1 is the project id, Item2 the
        // reference collection id and Item3 the reference id.
        _referenceDescCollectionId = InitData.Item2;
        _projectId = InitData.Item1;
        _referenceDescId = InitData.Item3;

        var refDescDto = await _referenceService.Get(_referenceDescCollectionId, _referenceDescId);

        // The library is read from its file on each initialization rather than kept from an
        // earlier run.
        _library = GetInstalledLibrary(_solutionService.GetProject(_projectId), refDescDto);

        // With no library read, the three maps stay empty and the view has nothing to list.
        if (_library is not null)
        {
            foreach (var template in _library.Templates)
            {
                // Dictionary.Add throws on a repeated id. Two templates sharing an id therefore
                // stop initialization and leave the maps partly filled.
                FunctionTemplateItems.Add(template.Id, template.Name);
            }

            foreach (var template in _library.TemplatesLite)
            {
                FunctionLiteTemplateItems.Add(template.Id, template.Name);
            }

            foreach (var template in _library.Compositions)
            {
                FunctionCompositionTemplateItems.Add(template.Id, template.Name);
            }
        }
    }

    public List<KeyValuePair<FunctionTemplateId, string>> GetFunctionTemplateItems()
    {
        // ToList copies the entries, so the returned list does not follow later changes to the
        // map.
        return FunctionTemplateItems.ToList();
    }

    internal void SelectionChanged(KeyValuePair<FunctionTemplateId, string> template)
    {
        // The id is searched in the loaded library rather than the map, so the detail view is
        // built from the full template. An id that is not found leaves the current view in place.
        var templateToView = _library.Templates.FirstOrDefault(x => x.Id == template.Key);

        if (templateToView is not null)
        {
            FunctionDetailView = new FunctionDetailView(FunctionMapper.Map(templateToView));
        }
    }

    public List<KeyValuePair<FunctionTemplateId, string>> GetFunctionTemplateLiteItems()
    {
        return FunctionLiteTemplateItems.ToList();
    }

    internal void SelectionChangedFunctionLite(KeyValuePair<FunctionTemplateId, string> template)
    {
        var templateToView = _library.TemplatesLite.FirstOrDefault(x => x.Id == template.Key);

        if (templateToView is not null)
        {
            FunctionDetailView = new FunctionDetailView(FunctionMapper.Map(templateToView));
        }
    }

    public List<KeyValuePair<FunctionCompositionId, string>> GetFunctionTemplateCompositionItems()
    {
        return FunctionCompositionTemplateItems.ToList();
    }

    internal void SelectionChangedFunctionComposition(KeyValuePair<FunctionCompositionId, string> template)
    {
        var templateToView = _library.Compositions.FirstOrDefault(x => x.Id == template.Key);

        if (templateToView is not null)
        {
            // Compositions get no detail view, so picking one clears whatever template view was
            // shown. An unknown id leaves it unchanged.
            FunctionDetailView = null;
        }
    }

    private FunctionLibraryInstanceDto GetInstalledLibrary(LoadedProjectInfo project, ReferenceDescriptionDto reference)
    {
        // Combines the loaded project with the reference's target info into a full path, then
        // reads the library instance from that file.
        var filepath = ProjectStorageHelper.CreateFullFilePath(project, reference.ReferenceTargetInfo);

        return FunctionFileHelper.ReadItemFromPath(filepath);
    }
}
