/*
 * Maps a project-tree selection to an editor document: GetEditor looks up the item's type id in
 * the static DocumentCallbacks table and awaits the matching factory, which builds an
 * IEditorElement. Each factory turns Guids from the TreeViewItemInfo into typed ids; for
 * item-level types tvi.Id names the owning collection and tvi.InstanceId the item, and for
 * collection-level types tvi.InstanceId is the collection itself. Ids of related collections are
 * found in the project configuration tree through the GetNode, GetNodeFromSameLevel and GetParent
 * helpers, which throw ArgumentException when a required node is absent. Each factory then pairs
 * document info from StudioDocumentCreationHelper with a view inside an EditorDocument. The
 * factories are static and share no state except the static _cmzService, which CreateCmzDoc reads.
 */
using Calsavex.AppFactory;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Features.Plant.View;
using GarreZa.Pages.UnderConstruction.View;
using Bridelor.Project.Model.Types;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Editor;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model;
using Calsavex.Shared.Id;
using System.Collections.Generic;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Dto;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Driver.Instance.Model;
using Bridelor.Project.Model.Service;
using GarreZa.Driver;

namespace GarreZa.Shell.View.Service;

/// <summary>
/// Injected services are held only to be handed to the table's factories; all editor construction
/// happens in the static members below.
/// </summary>
internal class EditorBuildService : IEditorBuildService, IUIController
{
    private readonly GarreZa.Project.Service.ISolutionService _solutionService;   
    private readonly IFunctionInstanceService _functionInstanceService;
    private readonly GarreZa.Driver.IFunctionLibraryTemplateService _functionLibTemplateService;
    private readonly IProjectDataProvider _projectDataProvider;
    private readonly IFunctionTemplateService _functionTemplateService;
	private readonly IFunctionInterfaceService _functionInterfaceService;
	private readonly IFunctionStructService _functionStructService;
	private readonly IFunctionCompositionService _functionCompositionService;
    private readonly GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService _applicationSettingsService;
    /// <summary>
    /// Static, so every construction of the class overwrites it, and CreateCmzDoc, being static,
    /// uses whichever instance was built last; a CMZ editor can only be created after at least one
    /// constructor has run.
    /// </summary>
    private static ICmzService _cmzService;

    public EditorBuildService(GarreZa.Project.Service.ISolutionService solutionService, IFunctionInstanceService functionInstanceService
        , GarreZa.Driver.IFunctionLibraryTemplateService functionLibTemplateService, IProjectDataProvider projectDataProvider
        , IFunctionTemplateService functionTemplateService, IFunctionInterfaceService functionInterfaceService, IFunctionStructService functionStructService
        ,IFunctionCompositionService functionCompositionService
        , GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService applicationSettingsService
        , ICmzService cmzService
        )
    {
        _solutionService = solutionService;
        _functionInstanceService = functionInstanceService;
        _functionLibTemplateService = functionLibTemplateService;
        _projectDataProvider = projectDataProvider;
        _functionTemplateService = functionTemplateService;
		_functionInterfaceService = functionInterfaceService;
		_functionStructService = functionStructService;
		_functionCompositionService = functionCompositionService;
		_applicationSettingsService = applicationSettingsService;
        // This assignment is what makes the static CreateCmzDoc usable, because that factory has
        // no other way to reach the CMZ service.
        _cmzService = cmzService;
    }

    /// <summary>
    /// Answers true for every type id, including types with no entry in DocumentCallbacks; whether
    /// an editor can really be built is only settled when GetEditor looks the type up.
    /// </summary>
    public bool CanCreateEditor(ProjectItemTypeId itemType)
    {
        return true;
    }

    /// <summary>
    /// Dispatches on treeViewItemInfo.TypeId: a registered type runs its factory with this
    /// instance's services, and any other type ends in an ArgumentException that names the TypeId.
    /// </summary>
    public async Task<IEditorElement> GetEditor(TreeViewItemInfo treeViewItemInfo)
    {
        if (DocumentCallbacks.ContainsKey(treeViewItemInfo.TypeId))
        {
            // Every factory takes the same nine arguments, so this call passes the full set and
            // each lambda keeps only the ones its Create method needs.
            return await DocumentCallbacks[treeViewItemInfo.TypeId].Invoke(treeViewItemInfo, _solutionService, _functionInstanceService
                , _projectDataProvider, _functionTemplateService, _functionInterfaceService, _functionStructService, _functionCompositionService, _applicationSettingsService);
        }

        // Reached only for a TypeId with no table entry, for example a type that CanCreateEditor
        // accepted but that was never registered.
        throw new ArgumentException($"Cannot create {nameof(IEditorElement)} for type. {nameof(TreeViewItemInfo)}.{nameof(TreeViewItemInfo.TypeId)} = ({treeViewItemInfo.TypeId})");
    }

    /// <summary>
    /// Has no table and no lookup: every call throws ArgumentException carrying
    /// controlInfo.ContextId.
    /// </summary>
    public async Task<IEditorElement> GetEditor(ControlInformation controlInfo)
    {
        throw new ArgumentException($"Cannot create {nameof(IEditorElement)} for type. {nameof(ControlInformation)}.{nameof(ControlInformation.ContextId)} = ({controlInfo.ContextId})");
    }

    /// <summary>
    /// Static dispatch table, built once when the type is initialized and shared by all instances.
    /// The collection initializer adds entries with Add, so listing one ProjectItemTypeId twice
    /// would throw during type initialization and leave the whole class unusable. Each lambda
    /// receives the item plus eight services under short parameter names and forwards only what its
    /// factory uses; for example the LogicDiagram entry passes ps and ass on to
    /// CreateLogicLayerDoc.
    /// </summary>
    private static Dictionary<ProjectItemTypeId,
        Func<TreeViewItemInfo, 
            ISolutionService, 
            IFunctionInstanceService,
            IProjectDataProvider, 
            IFunctionTemplateService,
            IFunctionInterfaceService,
            IFunctionStructService,
            IFunctionCompositionService,
            GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService,
            Task<IEditorElement>
            >> DocumentCallbacks = new Dictionary<ProjectItemTypeId, Func<TreeViewItemInfo, ISolutionService, IFunctionInstanceService,IProjectDataProvider, IFunctionTemplateService, IFunctionInterfaceService, IFunctionStructService, IFunctionCompositionService, GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService, Task < IEditorElement >> >()
    {
        {WellKnownProjectItemTypes.CmzCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateCmzDoc(tvi, ps)},

        {WellKnownProjectItemTypes.ParameterCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateParameterDoc(tvi, ps)},
        {WellKnownProjectItemTypes.ParameterListCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateParameterListDoc(tvi, ps)},
        {WellKnownProjectItemTypes.LicenseInformation, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateLicenseInformationDoc(tvi)},

        {WellKnownProjectItemTypes.HmiSettings, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateHmiSettingsDoc(tvi)},
        {WellKnownProjectItemTypes.HmiCustomPage, (tvi,ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateHmiPageDoc(tvi)},
        {WellKnownProjectItemTypes.HmiPluginPage, (tvi,ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateHmiPluginPageDoc(tvi)},

        {WellKnownProjectItemTypes.LogicDiagram, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateLogicLayerDoc(tvi, ps, ass)},
        {WellKnownProjectItemTypes.StepCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateLogicLayerDocFromStep(tvi, ps, ass)},

        {WellKnownProjectItemTypes.ZoneCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateZoneEditDoc(tvi, ps)},
        {WellKnownProjectItemTypes.ZoneOperandCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateZoneOperandsEditDoc(tvi, ps)},
        {WellKnownProjectItemTypes.Interlocks, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateInterlocksDoc(tvi, ps)},

        {WellKnownProjectItemTypes.LocalizationCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateLocalizationDoc(tvi)},

        {WellKnownProjectItemTypes.TargetSystemInfo, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateTargetSystemDoc(tvi)},

        {WellKnownProjectItemTypes.FunctionInstanceCollection, (tvi, sol, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionInstanceOverviewDoc(tvi, sol)},
        {WellKnownProjectItemTypes.FunctionInstance, (tvi, sol, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionInstanceDoc(tvi, sol)},
        {WellKnownProjectItemTypes.FunctionCompositionInstance, (tvi, sol, dis, pdp, fts,fis, fss, fcs, ass) => CreateCompositionFunctionInstanceDoc(tvi, sol)},
       

        {WellKnownProjectItemTypes.Notes, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateNotesDoc(tvi)},
        {WellKnownProjectItemTypes.File, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFilesDoc(tvi, ps)},
        {WellKnownProjectItemTypes.GroupCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateGroupsDoc(tvi)},
        {WellKnownProjectItemTypes.GenerationSettings, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateGenerationSettingsDoc(tvi)},
        {WellKnownProjectItemTypes.ImageDescriptions, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateImagesDoc(tvi)},
		{WellKnownProjectItemTypes.ProcessValueConnectionCollection, (tvi, ps, dis, pdp, fts, fis, fss, fcs, ass) => CreateProcessValueConnectionDoc(tvi)},

        {WellKnownProjectItemTypes.FunctionLibraryInfo, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionLibraryInfoDoc(tvi)},

        //Functions
        {WellKnownProjectItemTypes.FunctionTemplateCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionTemplateDoc(tvi)},
        {WellKnownProjectItemTypes.FunctionInterfaceCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionInterfaceDoc(tvi)},
        {WellKnownProjectItemTypes.FunctionStructCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionStructCollectionDoc(tvi)},
        {WellKnownProjectItemTypes.FunctionCompositionCollection, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionCompositionCollectionDoc(tvi)},
       
        {WellKnownProjectItemTypes.FunctionTemplateInstance, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionTemplateInstanceDoc(tvi, ps, fts)},
        {WellKnownProjectItemTypes.FunctionInterface, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionInterfaceInstanceDoc(tvi,ps,fis)},
		{WellKnownProjectItemTypes.FunctionStruct, (tvi, ps, dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionStructDoc(tvi, ps, fis)},
		{WellKnownProjectItemTypes.FunctionComposition, (tvi, sol,dis, pdp, fts,fis, fss, fcs, ass) => CreateFunctionCompositionDoc(tvi, sol)},

        {WellKnownProjectItemTypes.ReferenceDescriptionBridelorFunctionLibrary, (tvi, ps, dis, pdp, fts, fis, fss, fcs, ass) => CreateLibraryReferenceInfoDoc(tvi)},
        {WellKnownProjectItemTypes.PlantInfo, (tvi, sol, dis, pdp, fts, fis, fss, fcs, ass) => CreatePlantInfoDoc(tvi, sol, pdp)},
    };

    /// <summary>
    /// Builds the plant overview for a PlantInfo item whose InstanceId is the plant id;
    /// cross-sequence data is loaded only when the owning project is already loaded.
    /// </summary>
    private static async Task<IEditorElement> CreatePlantInfoDoc(TreeViewItemInfo tvi, ISolutionService solutionService, IProjectDataProvider pdp)
    {
        var plantId = new PlantId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, plantId, WellKnownEditorTypes.PlantInfo);
        // Starts with an empty view built from two nulls, so if the project is not loaded the
        // document still opens, just without cross-sequence data.
        var plantView = new PlantOverviewView(null, null);
              
        // FindLoadedProject returns an optional; only when it has a value is the plant read from
        // storage and the view rebuilt.
        var projectOption = solutionService.FindLoadedProject(tvi.ProjectConfigurationId);
        if (projectOption.HasValue)
        {
            var projectInfo = projectOption.Value;
            // The plant is read through the project data provider, and GetCsInfo returns a pair
            // whose Item1 and Item2 go straight into the view's constructor in that order.
            var plant = await pdp.GetFromStorage(projectInfo, plantId);
            var crossSequences = CrossSequenceConnectionHelper.GetCsInfo(projectInfo.ProjectConfiguration.Id, plant);
            plantView = new PlantOverviewView(crossSequences.Item1, crossSequences.Item2);
        }

        return new EditorDocument(info, plantView);
    }

    /// <summary>
    /// tvi.Id is the reference description collection and tvi.InstanceId the single reference; the
    /// same InstanceId Guid is used both for the document info and, as a new
    /// ReferenceDescriptionId, for the view.
    /// </summary>
    private static async Task<IEditorElement> CreateLibraryReferenceInfoDoc(TreeViewItemInfo tvi)
    {
        var referenceCollectionId = new ReferenceDescriptionCollectionId(tvi.Id.Guid);
        var referenceId = new ReferenceDescriptionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, referenceId, WellKnownEditorTypes.ReferenceInfo);
        var functionOverview = new GarreZa.Driver.DriverEditor.View.FunctionReferencesView(tvi.ProjectConfigurationId, referenceCollectionId, new ReferenceDescriptionId(tvi.InstanceId.Guid));
        return new EditorDocument(info, functionOverview);
    }

    /// <summary>
    /// Opens one function interface: tvi.Id becomes the interface collection id and tvi.InstanceId
    /// the interface id, and the view needs no further project lookups.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionInterfaceInstanceDoc(TreeViewItemInfo tvi, ISolutionService solutionService, IFunctionInterfaceService functionInterfaceService)
    {
        var functionCollectionId = new FunctionInterfaceCollectionId(tvi.Id.Guid);
        var functionInterfaceId = new FunctionInterfaceId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, functionInterfaceId, WellKnownEditorTypes.FunctionInterface);

      
        var element = new GarreZa.Features.FunctionInterface.View.FunctionInterfaceEditView(functionCollectionId, functionInterfaceId);
        return new EditorDocument(info, element);
    }

    /// <summary>
    /// Same pattern as the interface editor, but typed as a struct collection and struct id and
    /// shown in FunctionStructEditView.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionStructDoc(
            TreeViewItemInfo tvi, ISolutionService solutionService, IFunctionInterfaceService functionInterfaceService)
    {
        var functionCollectionId = new FunctionStructCollectionId(tvi.Id.Guid);
        var functionStructId = new FunctionStructId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, functionStructId, WellKnownEditorTypes.FunctionStruct);


        var element = new GarreZa.Features.FunctionStruct.View.FunctionStructEditView(functionCollectionId, functionStructId);
        return new EditorDocument(info, element);
    }

    /// <summary>
    /// Opens a function composition and, besides its own ids, gives the view the ids of the
    /// interface collection and group collection that sit beside this item in the project tree.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionCompositionDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {      
        var functionCollectionId = new FunctionCompositionCollectionId(tvi.Id.Guid);
        var functionCompositionId = new FunctionCompositionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, functionCompositionId, WellKnownEditorTypes.FunctionStruct);
        // Both sibling lookups throw ArgumentException when the configuration holds no
        // FunctionInterfaceCollection or GroupCollection at the same level, so such a composition
        // cannot be opened.
        var interfaceCollectionNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.FunctionInterfaceCollection, solutionService);
        var functionInterfacesId = new FunctionInterfaceCollectionId(interfaceCollectionNode.ItemInfo.InstanceId.Guid);
        var groupNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.GroupCollection, solutionService);
        var groups = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);
     
        var element = new GarreZa.Features.FunctionComposition.View.FunctionCompositionEditView(functionCollectionId, functionCompositionId, functionInterfacesId, groups);
        return new EditorDocument(info, element);
    }

    /// <summary>
    /// Opens a single function instance; tvi.Id is the instance collection and tvi.InstanceId the
    /// instance.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionInstanceDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {
        var functionCollectionId = new FunctionInstanceCollectionId(tvi.Id.Guid);
        var functionInstanceId = new FunctionInstanceId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, functionInstanceId, WellKnownEditorTypes.FunctionInstanceEditor);

        
        // No composition collection is looked up here, so the project info carries
        // default(FunctionCompositionInstanceCollectionId) for that slot.
        var projectInfo = FunctionCollectionProjectInfo.Create(tvi.ProjectConfigurationId, functionCollectionId, default(FunctionCompositionInstanceCollectionId));
        var editor = new GarreZa.Driver.Instance.View.FunctionInstanceView(functionInstanceId, projectInfo);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Opens a composition instance; tvi.Id is its composition instance collection, and the
    /// matching function instance collection is located beside that collection node.
    /// </summary>
    private static async Task<IEditorElement> CreateCompositionFunctionInstanceDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {
        var compositionCollectionId = new FunctionCompositionInstanceCollectionId(tvi.Id.Guid);
        var compositionInstanceId = new FunctionCompositionInstanceId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, compositionInstanceId, WellKnownEditorTypes.FunctionCompositionInstance);

        // The sibling search starts from the collection's node rather than the item's, by reusing
        // the collection Guid as a ProjectItemInstanceId, so the FunctionInstanceCollection is
        // found next to the composition collection.
        var collectionInstanceId = new ProjectItemInstanceId(compositionCollectionId.Guid);
        var functionInstanceNode = GetNodeFromSameLevel(collectionInstanceId, tvi.ProjectConfigurationId, WellKnownProjectItemTypes.FunctionInstanceCollection, solutionService);
        var functionCollectionId = new FunctionInstanceCollectionId(functionInstanceNode.ItemInfo.InstanceId.Guid);
        var projectInfo = FunctionCollectionProjectInfo.Create(tvi.ProjectConfigurationId, functionCollectionId, compositionCollectionId);

        var editor = new GarreZa.Features.FunctionComposition.View.FunctionCompositionInstanceView(compositionInstanceId, projectInfo);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Overview of all function instances: tvi.InstanceId is the instance collection itself, and
    /// the title comes from a resource rather than the tree item's name.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionInstanceOverviewDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {
        var functionCollectionId = new FunctionInstanceCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(ShellResource.EditorBuildService_DocumentTitle_FunctionLayer, functionCollectionId, WellKnownEditorTypes.FunctionOverviewEditor);
        // The overview needs the composition instance collection that sits beside the function
        // instance collection; if it is missing, GetNodeFromSameLevel throws.
        var compositionCollection = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, solutionService);
        var compId = new FunctionCompositionInstanceCollectionId(compositionCollection.ItemInfo.InstanceId.Guid);
        var functionCollectionProject = FunctionCollectionProjectInfo.Create(tvi.ProjectConfigurationId, functionCollectionId, compId);

        var editor = new GarreZa.Driver.Instance.View.FunctionInstanceOverviewView(functionCollectionProject);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Collection-level overview; the collection id comes from tvi.InstanceId and the title is a
    /// fixed string rather than the item's name.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionCompositionCollectionDoc(TreeViewItemInfo tvi)
    {
        var functionCompCollectionId = new FunctionCompositionCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo("Function Composition", functionCompCollectionId, WellKnownEditorTypes.FunctionStruct);

        var overview = new GarreZa.Function.Library.View.FunctionCompositionOverview(functionCompCollectionId);
        return new EditorDocument(info, overview);
    }

    /// <summary>
    /// Overview of function structs keyed by the struct collection in tvi.InstanceId, under a fixed
    /// title.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionStructCollectionDoc(TreeViewItemInfo tvi)
    {
        var functionStructCollectionId = new FunctionStructCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo("Function Structs", functionStructCollectionId, WellKnownEditorTypes.FunctionStruct);

        var overview = new GarreZa.Function.Library.View.FunctionStructOverview(functionStructCollectionId);
        return new EditorDocument(info, overview);
    }

    /// <summary>
    /// Overview of function interfaces keyed by the interface collection in tvi.InstanceId.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionInterfaceDoc(TreeViewItemInfo tvi)
    {
        var functionInterfaceCollectionId = new FunctionInterfaceCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo("Function Interface", functionInterfaceCollectionId, WellKnownEditorTypes.FunctionInterface);
      
        var overview = new GarreZa.Function.Library.View.FunctionInterfaceOverview(functionInterfaceCollectionId);
        return new EditorDocument(info, overview);
    }

    /// <summary>
    /// Overview of function templates keyed by the template collection in tvi.InstanceId, under the
    /// fixed title "Functions".
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionTemplateDoc(TreeViewItemInfo tvi)
    {
        var functionTemplateCollectionId = new FunctionTemplateCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo("Functions", functionTemplateCollectionId, WellKnownEditorTypes.FunctionTemplateInstance);
        
        var overview = new GarreZa.Function.Library.View.FunctionTemplateOverview(functionTemplateCollectionId);
        return new EditorDocument(info, overview);
    }

    /// <summary>
    /// Opens a function template, choosing between two editors by the template's stored
    /// FunctionType.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionTemplateInstanceDoc(TreeViewItemInfo tvi, ISolutionService solutionService, IFunctionTemplateService functionTemplateService)
    {
        var functionTemplateCollectionId = new FunctionTemplateCollectionId(tvi.Id.Guid);
        var functionTemplateId = new FunctionTemplateId(tvi.InstanceId.Guid);

        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, functionTemplateId, WellKnownEditorTypes.FunctionTemplateInstance);
        // The group and interface lookups run before the template is fetched, so a missing sibling
        // throws even for a FunctionLite template that never uses these ids.
        var groupNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.GroupCollection, solutionService);
        var groups = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);
        var functionInterfaceNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.FunctionInterfaceCollection, solutionService);
        var functionInterfaces = new FunctionInterfaceCollectionId(functionInterfaceNode.ItemInfo.InstanceId.Guid);

		// The template is fetched from the template service using the collection id from tvi.Id
		// and the template id from tvi.InstanceId, and is awaited before the editor type is
		// chosen.
		var functionTemplate = await functionTemplateService.Get(functionTemplateCollectionId, functionTemplateId);
		// FunctionLite templates get their own editor, which takes only the collection and
		// template ids; every other type falls through to FunctionEditTemplateView with groups and
		// interfaces.
		if (functionTemplate.Type == FunctionType.FunctionLite)
		{
			var editorFunctionLite = new GarreZa.Features.FunctionLite.View.FunctionLiteEditorView(functionTemplateCollectionId, functionTemplateId);
			return new EditorDocument(info, editorFunctionLite);
		}

		var editor = new GarreZa.Function.Library.View.FunctionEditTemplateView(functionTemplateCollectionId, functionTemplateId, groups, functionInterfaces);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Settings editor keyed by the GenerationSettingsId in tvi.InstanceId, with a resource title.
    /// </summary>
    private static async Task<IEditorElement> CreateGenerationSettingsDoc(TreeViewItemInfo tvi)
    {
        var generationSettingsId = new GenerationSettingsId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(ShellResource.EditorBuildService_DocumentTitle_GenerationSettings, generationSettingsId, WellKnownEditorTypes.GenerationSettingsEdit);
        var settings = new GarreZa.Features.GenerationSettings.View.GenerationSettingsView(generationSettingsId);
        return new EditorDocument(info, settings);
    }

	/// <summary>
	/// Group management editor for the group collection in tvi.InstanceId, titled with the tree
	/// item's name.
	/// </summary>
	private static async Task<IEditorElement> CreateGroupsDoc(TreeViewItemInfo tvi)
	{
		var groupInfoId = new GroupInfoCollectionId(tvi.InstanceId.Guid);
		var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, groupInfoId, WellKnownEditorTypes.GroupsEdit);
		var groupsEditor = new GarreZa.Features.Group.View.GroupManageView(groupInfoId);
		return new EditorDocument(info, groupsEditor);
	}

	/// <summary>
	/// Both the document info and the view get a fresh LocalizationCollectionId built from the same
	/// InstanceId Guid.
	/// </summary>
	private static async Task<IEditorElement> CreateLocalizationDoc(TreeViewItemInfo tvi)
    {
        var info = StudioDocumentCreationHelper.CreateLocalizationEditorInfo(ShellResource.EditorBuildService_DocumentTitle_Localization, new LocalizationCollectionId(tvi.InstanceId.Guid));
        var localizationView = new GarreZa.Features.Localization.View.LocalizationView(new LocalizationCollectionId(tvi.InstanceId.Guid));       
        return new EditorDocument(info, localizationView);
    }

    /// <summary>
    /// The document info is keyed by tvi.Id while the view receives tvi.InstanceId, along with the
    /// project configuration id.
    /// </summary>
    private static async Task<IEditorElement> CreateImagesDoc(TreeViewItemInfo tvi)
    {
        var id = new ImageDescriptionCollectionId(tvi.Id.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(ShellResource.EditorBuildService_DocumentTitle_Images, id, WellKnownEditorTypes.ImageManagement);
        var view = new GarreZa.Features.ImageManagement.View.ImageManagementView(tvi.ProjectConfigurationId, new ImageDescriptionCollectionId(tvi.InstanceId.Guid));
        return new EditorDocument(info, view);
    }

    /// <summary>
    /// The interlock view needs the zone collection beside this item; the interlock collection
    /// itself comes from tvi.InstanceId, and the document info reuses that Guid as a ParameterId.
    /// </summary>
    private static async Task<IEditorElement> CreateInterlocksDoc(TreeViewItemInfo tvi, ISolutionService projectService)
    {
        var info = StudioDocumentCreationHelper.CreateParameterEditorInfo(ShellResource.EditorBuildService_DocumentTitle_Interlocks, new ParameterId(tvi.InstanceId.Guid));
        var node = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ZoneCollection, projectService);
        var zoneId = new ZoneCollectionId(node.ItemInfo.InstanceId.Guid);
        var draw = new GarreZa.Features.CrossInterlock.View.CrossInterlockView(new ZoneInterlockCollectionId(tvi.InstanceId.Guid), zoneId);
        return new EditorDocument(info, draw);
    }

    /// <summary>
    /// Opened from a ZoneCollection item; collects the ids of the logic diagram, zone operand, step
    /// and parameter collections beside it and builds the same SystemLayerMainView as
    /// CreateZoneOperandsEditDoc. Any of the four sibling lookups throws if its type is missing at
    /// that level.
    /// </summary>
    private static async Task<IEditorElement> CreateZoneEditDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {              
        var zoneCollectionId = new ZoneCollectionId(tvi.InstanceId.Guid);
        var logicNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.LogicDiagram, solutionService);
        var zoneOperandNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ZoneOperandCollection, solutionService);
        var stepNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.StepCollection, solutionService);
        var parameterNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ParameterCollection, solutionService);

        var zoneOperandCollectionId = new ZoneOperandCollectionId(zoneOperandNode.ItemInfo.InstanceId.Guid);
        var stepCollectionId = new StepCollectionId(stepNode.ItemInfo.InstanceId.Guid);
        var parameterCollectionId = new ParameterCollectionId(parameterNode.ItemInfo.InstanceId.Guid);

        var diagramId = new LogicDiagramId(logicNode.ItemInfo.InstanceId.Guid);

        // The group collection is searched across the whole configuration with GetNode, not just
        // among siblings.
        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, solutionService);
        var groupInfos = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);

        // The document info is keyed by the zone operand collection id under the fixed title
        // "System Layer", as in CreateZoneOperandsEditDoc, which keys by the same kind of id.
        var zoneInfo = StudioDocumentCreationHelper.CreateDefaultSystemLayerEditorInfo("System Layer",  zoneOperandCollectionId);
        var drawView = new GarreZa.Features.SystemLayer.View.SystemLayerMainView(zoneCollectionId, zoneOperandCollectionId, stepCollectionId
            , diagramId, parameterCollectionId, groupInfos, tvi.ProjectConfigurationId);
        return new EditorDocument(zoneInfo, drawView);
    }

    /// <summary>
    /// Opened from a ZoneOperandCollection item; builds the same system layer view as
    /// CreateZoneEditDoc, with tvi.InstanceId as the operand collection and the zone collection
    /// found among its siblings.
    /// </summary>
    private static async Task<IEditorElement> CreateZoneOperandsEditDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {
        // The title is the direct parent's name plus a resource suffix, for example a parent named
        // "Press1" gives "Press1." followed by the system layer text.
        var parentName = GetParentName(tvi, WellKnownProjectItemTypes.LogicDiagram, solutionService);
        var extendedName = parentName + '.' + ShellResource.EditorBuildService_DocumentTitle_SystemLayer;

        var zoneOperandCollectionId = new ZoneOperandCollectionId(tvi.InstanceId.Guid);
        var zoneInfo = StudioDocumentCreationHelper.CreateDefaultSystemLayerEditorInfo(extendedName, zoneOperandCollectionId);

        var logicNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.LogicDiagram, solutionService);
        var zoneCollectionNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ZoneCollection, solutionService);
        var stepNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.StepCollection, solutionService);
        var parameterNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ParameterCollection, solutionService);

        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, solutionService);
        var groupInfos = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);
        var zoneCollectionId = new ZoneCollectionId(zoneCollectionNode.ItemInfo.InstanceId.Guid);
        var stepCollectionId = new StepCollectionId(stepNode.ItemInfo.InstanceId.Guid);
        var parameterCollectionId = new ParameterCollectionId(parameterNode.ItemInfo.InstanceId.Guid);

        var diagramId = new LogicDiagramId(logicNode.ItemInfo.InstanceId.Guid);

        var drawView = new GarreZa.Features.SystemLayer.View.SystemLayerMainView(zoneCollectionId, zoneOperandCollectionId, stepCollectionId
            , diagramId, parameterCollectionId, groupInfos, tvi.ProjectConfigurationId);
        return new EditorDocument(zoneInfo, drawView);
    }

    /// <summary>
    /// Opened from a LogicDiagram item, so tvi.InstanceId is the diagram id; the step and parameter
    /// collections are siblings, and the group collection is found anywhere in the configuration.
    /// </summary>
    private static async Task<IEditorElement> CreateLogicLayerDoc(TreeViewItemInfo tvi, ISolutionService projectService
        , GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService applicationSettingsService)
    {
        // Title is the parent's name, a dot and the logic layer resource text, so one diagram's
        // tabs can be told apart from another's.
        var parentName = GetParentName(tvi, WellKnownProjectItemTypes.LogicDiagram, projectService);
        var extendedName = parentName + '.' + ShellResource.EditorBuildService_DocumentTitle_LogicLayer;
        var info = StudioDocumentCreationHelper.CreateDefaultLogicLayerEditorInfo(extendedName, new LogicDiagramId(tvi.InstanceId.Guid));
        
        var stepNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.StepCollection, projectService);
        var parameterNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ParameterCollection, projectService);

        var stepCollectionId = new StepCollectionId(stepNode.ItemInfo.InstanceId.Guid);
        var parameterCollectionId = new ParameterCollectionId(parameterNode.ItemInfo.InstanceId.Guid);

        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, projectService);

        var groupInfos = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);

        var editor = new GarreZa.Features.ProcessLayer.View.EditLogicView(new LogicDiagramId(tvi.InstanceId.Guid), stepCollectionId, parameterCollectionId, groupInfos, tvi.ProjectConfigurationId);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Opened from a StepCollection item but shows the same logic editor as CreateLogicLayerDoc;
    /// the diagram id comes from the sibling LogicDiagram rather than from tvi.
    /// </summary>
    private static async Task<IEditorElement> CreateLogicLayerDocFromStep(TreeViewItemInfo tvi, ISolutionService projectService, 
        GarreZa.Features.ApplicationSettings.Model.IApplicationSettingsService applicationSettingsService)
    {
        // Keying the document and the view by the sibling diagram's id makes both entry points
        // refer to the same diagram. The StepCollection sibling lookup below can match this item
        // itself, since it is of that type.
        var logicNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.LogicDiagram, projectService);
        var parentName = GetParentName(tvi, WellKnownProjectItemTypes.LogicDiagram, projectService);
        var extendedName = parentName + '.' + ShellResource.EditorBuildService_DocumentTitle_LogicLayer;
        var info = StudioDocumentCreationHelper.CreateDefaultLogicLayerEditorInfo(extendedName, new LogicDiagramId(logicNode.ItemInfo.InstanceId.Guid));

        var stepNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.StepCollection, projectService);
        var parameterNode = GetNodeFromSameLevel(tvi, WellKnownProjectItemTypes.ParameterCollection, projectService);

        var stepCollectionId = new StepCollectionId(stepNode.ItemInfo.InstanceId.Guid);
        var parameterCollectionId = new ParameterCollectionId(parameterNode.ItemInfo.InstanceId.Guid);

        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, projectService);

        var groupInfos = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);

        var editor = new GarreZa.Features.ProcessLayer.View.EditLogicView(new LogicDiagramId(logicNode.ItemInfo.InstanceId.Guid), stepCollectionId, parameterCollectionId, groupInfos, tvi.ProjectConfigurationId);
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// License information shows an UnderConstructionView, and its document info reuses the
    /// InstanceId Guid as a ParameterId.
    /// </summary>
    private static async Task<IEditorElement> CreateLicenseInformationDoc(TreeViewItemInfo tvi)
    {
        var info = StudioDocumentCreationHelper.CreateLicenseInformationEditorInfo("Currently not implemented", new ParameterId(tvi.InstanceId.Guid));
        var construction = new UnderConstructionView();
        return new EditorDocument(info, construction);
    }

    /// <summary>
    /// HMI settings editor; tvi.InstanceId serves as a ParameterId for the document info and as an
    /// HmiInfoId for the view.
    /// </summary>
    private static async Task<IEditorElement> CreateHmiSettingsDoc(TreeViewItemInfo tvi)
    {
        var info = StudioDocumentCreationHelper.CreateHmiSettingsEditorInfo(ShellResource.EditorBuildService_DocumentTitle_Hmi, new ParameterId(tvi.InstanceId.Guid));
        var editor = new GarreZa.Features.Hmi.Settings.View.HmiSettingsOverviewView(new HmiInfoId(tvi.InstanceId.Guid));
        return new EditorDocument(info, editor);
    }
    /// <summary>
    /// Plugin page: tvi.InstanceId is the page (typed HmiPageId for the info and HmiPluginPageId
    /// for the view) and tvi.Id the owning HMI info.
    /// </summary>
    private static async Task<IEditorElement> CreateHmiPluginPageDoc(TreeViewItemInfo tvi)
    {
        var info = StudioDocumentCreationHelper.CreateHmiPluginPageEditorInfo(tvi.Name, new HmiPageId(tvi.InstanceId.Guid));
        var editor = new GarreZa.Features.Hmi.Plugin.View.HmiPluginPageView(new HmiPluginPageId(tvi.InstanceId.Guid), new HmiInfoId(tvi.Id.Guid));
        return new EditorDocument(info, editor);
    }
    /// <summary>
    /// Custom HMI page: tvi.InstanceId is the page, tvi.Id the owning HMI info, and the view also
    /// gets the project configuration id.
    /// </summary>
    private static async Task<IEditorElement> CreateHmiPageDoc(TreeViewItemInfo tvi)
    {
        var info = StudioDocumentCreationHelper.CreateHmiPageEditorInfo(tvi.Name, new HmiPageId(tvi.InstanceId.Guid));
        var editor = new GarreZa.Features.Hmi.Custom.View.HmiCustomPageView(tvi.ProjectConfigurationId, new HmiPageId(tvi.InstanceId.Guid), new HmiInfoId(tvi.Id.Guid));
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// Parameter editor whose title and header row both derive from the direct parent node; groups
    /// are searched across the whole configuration.
    /// </summary>
    private static async Task<IEditorElement> CreateParameterDoc(TreeViewItemInfo tvi, ISolutionService projectService)
    {
        var parentName = GetParentName(tvi, WellKnownProjectItemTypes.LogicDiagram, projectService);
        var extendedName = parentName + '.' + ShellResource.EditorBuildService_DocumentTitle_Parameter;
        var info = StudioDocumentCreationHelper.CreateParameterEditorInfo(extendedName, new ParameterId(tvi.InstanceId.Guid));
        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, projectService);
        var groups = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);

        // The parent is resolved a second time to read its TypeId, which ParameterDisplayHelper
        // combines with the parent name to produce the two header elements passed to the view.
        var parentNode = GetParentNode(tvi, projectService);
        var headerInfoElements = ParameterDisplayHelper.GetHeaderInfo(parentNode.ItemInfo.TypeId, parentName);
        
        var editor = new GarreZa.Features.Parameters.View.ParameterView(groups, new ParameterCollectionId(tvi.InstanceId.Guid), headerInfoElements.Item1, headerInfoElements.Item2);
        return new EditorDocument(info, editor);
    }
    /// <summary>
    /// Parameter list overview keyed by the list collection in tvi.InstanceId, with a resource
    /// title.
    /// </summary>
    private static async Task<IEditorElement> CreateParameterListDoc(TreeViewItemInfo tvi, ISolutionService projectService)
    {
        var info = StudioDocumentCreationHelper.CreateParameterListEditorInfo(ShellResource.EditorBuildService_DocumentTitle_ParameterList, new ParameterId(tvi.InstanceId.Guid));
        var editor = new GarreZa.Features.ParameterLists.View.ParameterListOverviewView(new ParameterListCollectionId(tvi.InstanceId.Guid));
        return new EditorDocument(info, editor);
    }

    /// <summary>
    /// CMZ editor titled parent name plus the item's own name, for example "Press1.CMZ", with
    /// header elements chosen from the collection's CmzType and the parent's type.
    /// </summary>
    private static async Task<IEditorElement> CreateCmzDoc(TreeViewItemInfo tvi, ISolutionService projectService)
    {
        var parentName = GetParentName(tvi, WellKnownProjectItemTypes.LogicDiagram, projectService);
        var extendedName = parentName + '.' + tvi.Name;
        var cmzInfo = StudioDocumentCreationHelper.CreateCmzEditorInfo(extendedName, new CmzId(tvi.InstanceId.Guid));

        var groupNode = GetNode(tvi, WellKnownProjectItemTypes.GroupCollection, projectService);

        var groupCollectionId = new GroupInfoCollectionId(groupNode.ItemInfo.InstanceId.Guid);
        // Reads the CMZ collection through the static _cmzService, so this factory depends on the
        // constructor having set it, and the await must finish before CmzType is known.
        var cmzCollection = await _cmzService.Get(new CmzCollectionId(tvi.InstanceId.Guid));

        var parentNode = GetParentNode(tvi, projectService);

        // The header depends on both the stored CMZ type and the parent node's type id, and
        // returns a pair unpacked into Item1 and Item2.
        var headerInfoElements = GarreZa.Features.CMZ.CmzHeaderHelper.Get(cmzCollection.CmzType, parentNode.ItemInfo.TypeId);
        var headerInfoElement1 = headerInfoElements.Item1;
        var headerInfoElement2 = headerInfoElements.Item2;



        var cmzView = new GarreZa.Features.CMZ.View.CmzView(groupCollectionId, new CmzCollectionId(tvi.InstanceId.Guid), headerInfoElement1, headerInfoElement2);
        return new EditorDocument(cmzInfo, cmzView);
    }

    /// <summary>
    /// Returns the name of the item's direct parent in the project configuration, found by
    /// FindParentNode from the item's InstanceId; the result's Value is read without a HasValue
    /// check, so the item is expected to have a parent.
    /// </summary>
    private static string GetParentName(TreeViewItemInfo item, ProjectItemTypeId projectItemTypeId, ISolutionService solutionService)
    {
        var instance = new ProjectItemInstanceId(item.InstanceId.Guid);
        var project = solutionService.GetProject(item.ProjectConfigurationId);
        var result = ProjectItemNodeHelper.FindParentNode(project.ProjectConfiguration, instance);
        return result.Value.Name;        
    }

    /// <summary>
    /// Same parent search as GetParentName, but returns the whole node so callers can read the
    /// parent's ItemInfo.TypeId.
    /// </summary>
    private static ProjectConfigurationNodeDto GetParentNode(TreeViewItemInfo item, ISolutionService solutionService)
    {
        var instance = new ProjectItemInstanceId(item.InstanceId.Guid);
        var project = solutionService.GetProject(item.ProjectConfigurationId);
        var result = ProjectItemNodeHelper.FindParentNode(project.ProjectConfiguration, instance);
        return result.Value;
    }

    /// <summary>
    /// Convenience overload that searches among the siblings of the item identified by
    /// tvi.InstanceId.
    /// </summary>
    private static ProjectConfigurationNodeDto GetNodeFromSameLevel(TreeViewItemInfo item, ProjectItemTypeId projectItemTypeId, ISolutionService solutionService)
    {
        var instance = new ProjectItemInstanceId(item.InstanceId.Guid);
        return GetNodeFromSameLevel(instance, item.ProjectConfigurationId, projectItemTypeId, solutionService);
    }

    /// <summary>
    /// Finds the first node of a given type that shares the instance's parent; the instance itself
    /// is among those children, so asking for its own type can return the instance.
    /// </summary>
    private static ProjectConfigurationNodeDto GetNodeFromSameLevel(ProjectItemInstanceId instance, ProjectConfigurationId projectConfigurationId, ProjectItemTypeId projectItemTypeId, ISolutionService solutionService)
    {
        var project = solutionService.GetProject(projectConfigurationId);
        var parentNodeResult = ProjectItemNodeHelper.FindParentNode(project.ProjectConfiguration, instance);
        // When no parent node is found, the project configuration's top-level children are
        // searched instead, so items at the root still have a "same level".
        var children = parentNodeResult.HasValue ? parentNodeResult.Value.Children : project.ProjectConfiguration.Children;
        // Only the first child whose ItemInfo.TypeId equals the requested type is taken, so with
        // two siblings of one type the later one is never returned.
        var result = children.FirstOrDefault(c => c.Value.ItemInfo.TypeId.Equals(projectItemTypeId));
        
        // When no sibling matched there is nothing to return, and the method ends in the
        // ArgumentException below.
        if (result.Value != null)
        {
            return result.Value;
        }
        throw new ArgumentException("Type must exist on same level.");
    }

    /// <summary>
    /// Searches the entire configuration by type through FindNode rather than only among siblings;
    /// it is used for group collections, so a group collection anywhere in the project can be
    /// found.
    /// </summary>
    private static ProjectConfigurationNodeDto GetNode(TreeViewItemInfo item, ProjectItemTypeId projectItemTypeId, ISolutionService solutionService)
    {
        var project = solutionService.GetProject(item.ProjectConfigurationId);
        var result = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, projectItemTypeId);
        if (result.HasValue)
        {
            return result.Value;
        }
        throw new ArgumentException("Type must exist in configuration.");
    }

    /// <summary>
    /// Overload that looks a node up by its instance id instead of its type; CreateFilesDoc uses it
    /// to get the file node for path resolution.
    /// </summary>
    private static ProjectConfigurationNodeDto GetNode(TreeViewItemInfo item, ProjectItemInstanceId instanceId, ISolutionService solutionService)
    {
        var project = solutionService.GetProject(item.ProjectConfigurationId);
        var result = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, instanceId);
        if (result.HasValue)
        {
            return result.Value;
        }
        throw new ArgumentException("Type must exist in configuration.");
    }

    /// <summary>
    /// Function library publish editor; the InstanceId Guid feeds both the document info id and the
    /// FunctionLibraryId given to the view.
    /// </summary>
    private static async Task<IEditorElement> CreateFunctionLibraryInfoDoc(TreeViewItemInfo tvi)
    {
        var instanceId = new ProcessValueConnectionCollectionId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, instanceId, WellKnownEditorTypes.FunctionLibraryPublish);
        var functionLibraryId = new FunctionLibraryId(tvi.InstanceId.Guid);
        var library = new GarreZa.Function.Library.View.FunctionLibraryPublishView(tvi.ProjectConfigurationId, functionLibraryId);
        return new EditorDocument(info, library);
    }

    /// <summary>
    /// The document info is keyed by tvi.Id while the view receives a collection id built from
    /// tvi.InstanceId.
    /// </summary>
    private static async Task<IEditorElement> CreateProcessValueConnectionDoc(TreeViewItemInfo tvi)
	{
		var instanceId = new ProcessValueConnectionCollectionId(tvi.Id.Guid);
		var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(ShellResource.EditorBuildService_DocumentTitle_ProcessValueConnections, instanceId, WellKnownEditorTypes.ProcessValueConnectionManagement);
		var view = new GarreZa.Features.ProcessValues.View.ProcessValueConnectionView(new ProcessValueConnectionCollectionId(tvi.InstanceId.Guid));
		return new EditorDocument(info, view);
	}

	/// <summary>
	/// Target system settings editor; one TargetSystemInfoId from tvi.InstanceId keys both the info
	/// and the view.
	/// </summary>
	private static async Task<IEditorElement> CreateTargetSystemDoc(TreeViewItemInfo tvi)
    {
        var id = new TargetSystemInfoId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(ShellResource.EditorBuildService_DocumentTitle_TargetSystem, id, WellKnownEditorTypes.TargetSystemSettings);
        var view = new GarreZa.Features.TargetSystem.View.TargetSystemSettings(tvi.ProjectConfigurationId, id);
        return new EditorDocument(info, view);
    }

    /// <summary>
    /// Notes editor keyed by the NotesId in tvi.InstanceId and titled with the tree item's name.
    /// </summary>
    private static async Task<IEditorElement> CreateNotesDoc(TreeViewItemInfo tvi)
    {
        var id = new NotesId(tvi.InstanceId.Guid);
        var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, id, WellKnownEditorTypes.NotesEdit);
        var notesView = new GarreZa.Features.Notes.View.NotesView(id);
        return new EditorDocument(info, notesView);
    }

    /// <summary>
    /// Opens a project file: its node is found by instance id, the solution service turns it into a
    /// full path, and the extension selects a PDF viewer or a text editor.
    /// </summary>
    private static async Task<IEditorElement> CreateFilesDoc(TreeViewItemInfo tvi, ISolutionService solutionService)
    {       
        var projectInstanceId = new ProjectItemInstanceId(tvi.InstanceId.Guid);
        var fileNode = GetNode(tvi, projectInstanceId, solutionService);
        var filePath = solutionService.GetFullPath(tvi.ProjectConfigurationId, fileNode);
        // This EndsWith overload compares case-sensitively, so "manual.pdf" opens in the PDF view
        // while "Manual.PDF" and every other extension go to the text file view.
        if (filePath.EndsWith(".pdf"))
        {
            var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, tvi.InstanceId, WellKnownEditorTypes.PdfDocument);
            var fileView = new GarreZa.Features.Pdf.View.PdfDocumentView(filePath);

            return new EditorDocument(info, fileView);
        }
        else
        {
            var info = StudioDocumentCreationHelper.CreateDefaultEditorDocumentInfo(tvi.Name, tvi.InstanceId, WellKnownEditorTypes.TextFileEdit);
            var fileView = new GarreZa.Features.FileView.View.TextFileView(filePath);

            return new EditorDocument(info, fileView);
        }
    }
}
