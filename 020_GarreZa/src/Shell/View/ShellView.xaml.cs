/*
 * Hosts the main editor shell of the application: the constructor fills the XAML content area with
 * a MainView that acts as the editor element container, resolves shared services and UI
 * controllers through ServiceAdapter, builds a TaskHandler from them, and then registers keyboard
 * shortcuts and remote-control commands. Creating or opening a solution first goes through
 * CloseSolution. CloseSolution asks about unsaved editors, removes documents, unregisters the
 * solution and rebuilds the default pane layout. After a solution loads, HandleSolutionChange
 * rebuilds the solution explorer and records the solution in the recent-items list. The
 * editor-level members forward to the container, and the properties pane is always found as the
 * first PropertiesView element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.ApplicationData;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Features.ApplicationSettings.Model.Storage;
using GarreZa.Features.ErrorHandling;
using GarreZa.Features.Project;
using GarreZa.Features.RecentProjectItems.Model;
using GarreZa.Generation;
using GarreZa.Pages.Properties;
using GarreZa.Pages.SolutionExplorer;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using GarreZa.Project.Storage.Repository.FileRepositories;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.RemoteControl.Commands;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using GarreZa.Shell.View.Status;
using GarreZa.Shell.ViewModel;
using GarreZa.Features.Project.AddNewItem.Model;
using GarreZa.Features.Project.AddNewItem.View;
using GarreZa.Features.Project.CreateProject.View;
using GarreZa.Windows;
using GarreZa.Hmi.Controls.Wpf.Theme;

namespace GarreZa.Shell.View {

    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : UserControlBase {

        /// <summary>
        /// View model created by Initialize in the constructor; RegisterRemoteCommands depends on
        /// its RemoteService, so it must be set before that call.
        /// </summary>
        private readonly ShellViewModel _vm;
        /// <summary>
        /// The MainView placed in UserControlContent; every document, pane and property-grid lookup
        /// below goes through this container.
        /// </summary>
        private readonly IEditorElementContainer _elementContainer;
        private readonly IProjectRepositoryAdapter _projectRepositoryAdapter;
        private readonly ISolutionExplorerController _solutionExplorerController;
        private readonly ISolutionService _solutionService;
        /// <summary>
        /// Passed to TaskHandler and to the CSV test-record remote command, while OpenSolution
        /// reads and writes settings through _applicationSettingsService, which is resolved from
        /// the same service interface.
        /// </summary>
        private readonly IApplicationSettingsService _settingService;
        private readonly IProjectDataProvider _projectDataProvider;
        private readonly IApplicationService _appService;
        private readonly IRecentSolutionItemService _recentProjectItemService;
        private readonly IShellUiService _shellUiService;
        private readonly IImageService _imageService;
        private readonly IReferenceService _referenceService;
        private readonly IErrorListController _errorListController;
        private readonly IApplicationSettingsService _applicationSettingsService;
        private readonly IHmiInfoService _hmiInfoService;
        private readonly ILocalizationService _localizationService;
        private readonly IProcessValueConnectionService _processValueConnectionService;
        private readonly IHmiProcessValueProvider _hmiProcessValueProvider;
        /// <summary>
        /// Opens windows and dialogs owned by the Window handed to the constructor.
        /// </summary>
        private readonly WindowHandler _windowHandler;
        /// <summary>
        /// Receives most of the resolved services; ExecuteTask routes ControlInformation requests
        /// to it.
        /// </summary>
        private readonly TaskHandler _taskHandler;

        /// <summary>
        /// Identifier for the Ctrl+Alt+S save-all shortcut; the same instance is used both when
        /// registering the key and when matching detected combinations, so they must stay one
        /// field.
        /// </summary>
        private static KeyCombinationId CustomKeySaveAll = new KeyCombinationId(Guid.Parse("3e1c2b02-37ce-433b-b1f6-42458ac71d7d"));


        /// <summary>
        /// Order matters here: InitializeComponent must run before UserControlContent is touched,
        /// and all services must be resolved before TaskHandler, the key registration and the
        /// remote commands are built from them. RegisterRemoteCommands is async void, so the
        /// constructor returns before the remote service has finished initializing and the commands
        /// are registered.
        /// </summary>
        internal ShellView(IShellUiService shellUiService, Window owner) {

            InitializeComponent();
            _vm = Initialize<ShellViewModel>();
            _elementContainer = new MainView(shellUiService);
            UserControlContent.Content = _elementContainer;
            _projectRepositoryAdapter = ServiceAdapter.GetSharedService<IProjectRepositoryAdapter>();
            _solutionExplorerController = ServiceAdapter.GetUiController<ISolutionExplorerController>();
            _solutionService = ServiceAdapter.GetSharedService<ISolutionService>();
            _settingService = ServiceAdapter.GetSharedService<IApplicationSettingsService>();
            _projectDataProvider = ServiceAdapter.GetSharedService<IProjectDataProvider>();
            _appService = ServiceAdapter.GetSharedService<IApplicationService>();
            _recentProjectItemService = ServiceAdapter.GetSharedService<IRecentSolutionItemService>();
            _imageService = ServiceAdapter.GetSharedService<IImageService>();
            _referenceService = ServiceAdapter.GetSharedService<IReferenceService>();
            _errorListController = ServiceAdapter.GetUiController<IErrorListController>();
            _applicationSettingsService = ServiceAdapter.GetSharedService<IApplicationSettingsService>();
            _hmiInfoService = ServiceAdapter.GetSharedService<IHmiInfoService>();
            _localizationService = ServiceAdapter.GetSharedService<ILocalizationService>();
            _processValueConnectionService = ServiceAdapter.GetSharedService<IProcessValueConnectionService>();
            _hmiProcessValueProvider = ServiceAdapter.GetSharedService<IHmiProcessValueProvider>();
            // Only needed by TaskHandler, so it is kept as a local instead of a field.
            var  hmiBuildService = ServiceAdapter.GetSharedService<IHmiBuildService>();
            _shellUiService = shellUiService;
            _windowHandler = new WindowHandler(owner);

            var themeController = ServiceAdapter.GetUiController<IUIThemeController>();
            _taskHandler = new TaskHandler(_solutionService, _projectDataProvider, _appService, themeController, _settingService, _shellUiService, _imageService, _errorListController, _referenceService, _hmiInfoService, _localizationService, _processValueConnectionService, _hmiProcessValueProvider, hmiBuildService);

            RegisterKeyCombinations();
            RegisterRemoteCommands(owner);

        }


        /// <summary>
        /// Only the custom save-all combination is added to this set, although HandleKeyDetected
        /// also reacts to the well-known Save, Undo, Redo and Delete ids.
        /// </summary>
        private void RegisterKeyCombinations() {
            var keysToRegister = new HashSet<KeyCombinationConfig>();

            keysToRegister.Add(KeyCombinationConfig.Create(CustomKeySaveAll, ControlKeyPressedCombination.Control | ControlKeyPressedCombination.Alt, Key.S));

            var keyOptions = KeyHandlerConfig.Create(keysToRegister, false);
            RegisterKeys(keyOptions);
            KeyCombinationDetected.Subscribe(HandleKeyDetected);
        }

        /// <summary>
        /// Subscriber for KeyCombinationDetected, hence async void. Each check is independent, so a
        /// detected id triggers at most one action, and only the save-all branch is awaited.
        /// </summary>
        private async void HandleKeyDetected(IKeyCombinationInformation information) {

            if (information.Id.Equals(WellKnownKeyCombinationIds.Save)) {
                _shellUiService.SaveActiveDocument();
            }

            if (information.Id.Equals(WellKnownKeyCombinationIds.Undo)) {
                _shellUiService.SendUndoActiveDocument();
            }

            if (information.Id.Equals(WellKnownKeyCombinationIds.Redo)) {
                _shellUiService.SendRedoActiveDocument();
            }


            if (information.Id.Equals(WellKnownKeyCombinationIds.Delete)) {
                _shellUiService.SendDeleteActiveDocument();
            }

            if (information.Id.Equals(CustomKeySaveAll)) {
                await _shellUiService.SaveAllDocuments();
            }
        }

        /// <summary>
        /// Awaits RemoteService.Initialize before registering the nine commands, so no command is
        /// registered if initialization throws; being async void, such an exception does not reach
        /// the constructor.
        /// </summary>
        private async void RegisterRemoteCommands(Window owner) {
            await _vm.RemoteService.Initialize();
            var addProjectCmd = new AddProjectCommand(owner, _solutionService, _shellUiService);
            var setScreenshotCmd = new SetScreenshotCommand(owner);
            var setWindowSize = new SetWindowSizeCommand(owner);
            var renameProjectItemCommand = new RenameProjectItemCommand(_solutionService, _shellUiService);
            var getSequencesCommand = new GetSequencesCommand(_solutionService);
            var getHardwareZonesCommand = new GetHardwareZonesCommand(_solutionService);
            var addHardwareZoneCommand = new AddHardwareZoneCommand(_solutionService, _solutionExplorerController);
            var addSequenceCommand = new AddSequenceCommand(_solutionService, _solutionExplorerController);
            var generateTestCsvRecordCommand = new GenerateTestCsvRecordsCommand(_settingService);

            _vm.RemoteService.Register(addProjectCmd);
            _vm.RemoteService.Register(setScreenshotCmd);
            _vm.RemoteService.Register(setWindowSize);
            _vm.RemoteService.Register(renameProjectItemCommand);
            _vm.RemoteService.Register(getSequencesCommand);
            _vm.RemoteService.Register(getHardwareZonesCommand);
            _vm.RemoteService.Register(addHardwareZoneCommand);
            _vm.RemoteService.Register(addSequenceCommand);
            _vm.RemoteService.Register(generateTestCsvRecordCommand);
        }


        #region Ui-Handling

        /// <summary>
        /// Runs two modal dialogs in sequence, first picking a template and then a name and folder;
        /// a null or false dialog result means the user cancelled, and nothing changes. Only after
        /// both dialogs succeed is the current solution closed, and only then is the target path
        /// checked and the new solution created.
        /// </summary>
        public async Task CreateNewSolution() {

            var windowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(ProjectResource.SelectTemplateView_Title, ProjectResource.SelectTemplateView_Title);
            var selectTemplateView = new AddNewItemView(WellKnownSolutionTypes.SolutionsList, ProjectResource.AddNewItemView_Select);
            var selectTemplateViewWindow = new ContainerWindow(windowConfig, selectTemplateView);
            var selectTemplateDialogResult = selectTemplateViewWindow.ShowDialog();
            if (selectTemplateDialogResult == null || selectTemplateDialogResult.Value == false) {
                return;
            }

            var createProjectWindowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(ProjectResource.CreateProjectView_Title, ProjectResource.CreateProjectView_Title);
            var createProjectView = new CreateProjectView(selectTemplateView.SelectedItem);
            var createProjectViewWindow = new ContainerWindow(createProjectWindowConfig, createProjectView);
            var createProjectDialogResult = createProjectViewWindow.ShowDialog();
            if (createProjectDialogResult == null || createProjectDialogResult.Value == false) {
                return;
            }

            // A false result means the user declined to discard unsaved changes, so the new
            // solution is not created.
            bool isClosed = await CloseSolution();
            if (isClosed == false) {
                return;
            }

            // For example, FolderPath "D:\Projects" and Name "Plant" give "D:\Projects\Plant"; if
            // that folder already exists the user is warned and nothing is created, while the
            // previous solution has already been closed at this point.
            var solutionPath = Path.Combine(createProjectView.FolderPath, createProjectView.Name);
            if (Directory.Exists(solutionPath)) {
                _shellUiService.InformUserForWarning(ShellResource.ShellView_SolutionPathAlreadyExists);
                return;
            }


            // Stays Nothing when the selected template matches neither known solution type or the
            // path is empty, so the method returns at the HasNoValue check.
            Maybe<LoadedSolutionInfo> loadedSolution = Maybe.Nothing<LoadedSolutionInfo>();

            if (selectTemplateView.SelectedItem.Type.Guid == WellKnownSolutionTypes.BridelorStandard.Guid) {
                if (!string.IsNullOrEmpty(solutionPath)) {
                    loadedSolution = await _solutionService.CreateNewSolution(solutionPath, ProjectType.BridelorStandard);
                }
            }

            else if (selectTemplateView.SelectedItem.Type.Guid == WellKnownSolutionTypes.Library.Guid) {
                if (!string.IsNullOrEmpty(solutionPath)) {
                    loadedSolution = await _solutionService.CreateNewSolution(solutionPath, ProjectType.FunctionLibrary);
                }
            }

            if (loadedSolution.HasNoValue) {
                return;
            }
            
            await HandleSolutionChange(loadedSolution);
        }

        /// <summary>
        /// Always rebuilds the solution explorer, but writes a recent-items entry only when a
        /// solution is present.
        /// </summary>
        private async Task HandleSolutionChange(Maybe<LoadedSolutionInfo> loadedSolution) {

            await OpenSolutionExplorer();
            
            if (loadedSolution.HasValue) {
                await AddToRecentItems(loadedSolution.Value, loadedSolution.Value.FullFilePath);
            }
        }

        /// <summary>
        /// Returns true at the first IEditorDocument reporting unsaved changes; elements that are
        /// not documents are ignored, and an empty container yields false.
        /// </summary>
        private bool HasUnsavedChanges() {

            foreach (var element in _elementContainer.GetAllElements()) {
                if (element is IEditorDocument { } editorDocument) {
                    if (editorDocument.HasUnsavedChanges()){
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false only when the user cancels the unsaved-changes prompt; with no loaded
        /// solution, or after a completed close, it returns true. Before closing,
        /// HandleSolutionChange runs for the current solution, which refreshes the explorer and its
        /// recent-items timestamp. The remaining steps then close documents, unregister the
        /// solution, remove all remaining elements and recreate the default panes, in that order.
        /// </summary>
        public async Task<bool> CloseSolution() {
            if (_solutionService.LoadedSolutionInfo.HasValue) {

                if (!AskUserConfirmCloseUnsavedChanges().IsAnswerOkSelected) {
                    return false;
                }

                await HandleSolutionChange(_solutionService.LoadedSolutionInfo);
                await CloseAllActiveDocuments();

                _solutionService.UnregisterSolution();
                CleanupAllContent();

                SetDefaultLayout();
            }

            return true;
        }

        /// <summary>
        /// Skips the prompt when nothing is unsaved and returns a synthesized OK answer, so callers
        /// can check IsAnswerOkSelected in both cases.
        /// </summary>
        internal Answer AskUserConfirmCloseUnsavedChanges() {

            if (HasUnsavedChanges() == false) {
                return Answer.Create(true, WellKnownUiActionEvents.ButtonOkClicked.From());
            }

            return _shellUiService.AskUserOkCancelQuestion(ShellResource.ShellView_HasUnsavedChangesCloseSolution, ShellResource.ShellView_HasUnsavedChangesQuestion);
        }

        /// <summary>
        /// The dialog starts in ProjectsPath from the first stored settings entry, if one exists.
        /// After the user confirms, that path is replaced by the grandparent folder of the chosen
        /// file; for example, "D:\Projects\Plant\Solution\Plant.sln" stores "D:\Projects\Plant".
        /// Settings are only updated when an entry was found, and cancelling the dialog changes
        /// nothing.
        /// </summary>
        public async Task OpenSolution() {
            var fdResult = WindowHelper.CreateOpenSolutionDialog(this);

            var settings = await _applicationSettingsService.GetAll();
            var setting = settings.FirstOrDefault();
            if (setting != null) {
                fdResult.InitialDirectory = setting.ProjectsPath;
            }

            var result = fdResult.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK) {

                var projectPath = System.IO.Directory.GetParent(System.IO.Directory.GetParent(fdResult.FileName).FullName).FullName;

                if (setting != null) {
                    // Records are immutable, so a copy with the new path is built and passed to
                    // Update.
                    ApplicationSettingsDto savedDto = setting with {
                        ProjectsPath = projectPath
                    };

                    await _applicationSettingsService.Update(savedDto);
                }

                await OpenSolution(fdResult.FileName);
            }
        }

        /// <summary>
        /// Closes the current solution first and stops if the user cancels; a failed load shows a
        /// warning and leaves no solution loaded, since the old one is already closed.
        /// </summary>
        public async Task OpenSolution(string solutionFilePath) {

            var isClosed = await CloseSolution();
            if (isClosed == false) {
                return;
            }

            Maybe<LoadedSolutionInfo> loadedSolution = await _solutionService.LoadSolution(solutionFilePath);
            if (loadedSolution.HasNoValue) {
                _shellUiService.InformUserForWarning(ShellResource.ShellView_WarningProjectCannotBeLoaded);
                return;
            }

            await HandleSolutionChange(loadedSolution);
        }


        /// <summary>
        /// Looks up the default recent-items set and matches entries by exact, case-sensitive
        /// string comparison of PathInfo. A match gets its name and LastModifiedTimestamp refreshed
        /// and the method returns. Otherwise a new entry is added with a fresh id, an instance id
        /// taken from the solution configuration's Guid, and identical creation and modification
        /// timestamps.
        /// </summary>
        private async Task AddToRecentItems(LoadedSolutionInfo loadedSolution, string projectFilePath) {

            var idSet = await _recentProjectItemService.Get(RecentSolutionItemDefaults.DefaultRecentProjectItems);
            var now = DateTimeOffset.Now;

            foreach (var item in idSet.Items) {
                if (item.PathInfo.Equals(projectFilePath)) {

                    var update = item with{
                        Name = loadedSolution.SolutionConfiguration.Name,
                        LastModifiedTimestamp = now
                    };
                    await _recentProjectItemService.Update(idSet.Id, update);
                    return;
                }
            }

            var storeItem = new RecentSolutionItemDto() {
                Id = new RecentSolutionItemId(Guid.NewGuid()),
                InstanceId = new RecentSolutionItemInstanceId(loadedSolution.SolutionConfiguration.Id.Guid),
                Name = loadedSolution.SolutionConfiguration.Name,
                Description = loadedSolution.SolutionConfiguration.Description,
                PathInfo = projectFilePath,
                CreationTimestamp = now,
                LastModifiedTimestamp = now
            };

            await _recentProjectItemService.Add(idSet.Id, storeItem);
        }

        /// <summary>
        /// Builds and initializes a new explorer view on each call. If an explorer pane already
        /// exists, only its content is swapped, which keeps its place in the layout; otherwise a
        /// new pane is added on the left.
        /// </summary>
        public async Task OpenSolutionExplorer() {

            var solutionExplorer = new SolutionExplorerView();
            await solutionExplorer.InitAsync();

            if (_elementContainer.IsTypeRegistered(WellKnownEditorTypes.SolutionExplorer)) {
                var editorElement = GetExistingSolutionExplorerEditor();
                editorElement.ChangeContent(solutionExplorer);
            }

            else {
                SetContent(new EditorViewElement(WellKnownEditorTypes.SolutionExplorer, solutionExplorer, SolutionExplorerResources.SolutionExplorer_HeaderTitle), EditorElementPosition.Left);
            }
        }

        /// <summary>
        /// Refreshes the tree for a single item by wrapping it in a one-element list; does nothing
        /// when no explorer pane exists or its content is not a SolutionExplorerView.
        /// </summary>
        internal async Task UpdateInSolutionExplorer(ProjectItemInfoDto projectItemInfoDto) {

            if (_elementContainer.IsTypeRegistered(WellKnownEditorTypes.SolutionExplorer)) {
                var editorElement = GetExistingSolutionExplorerEditor();
                if (editorElement.EditorContent is SolutionExplorerView {} solutionExplorer) {
                    await solutionExplorer.UpdateTreeView(new List<ProjectItemInfoDto>(){projectItemInfoDto});
                }
            }
        }

        /// <summary>
        /// First throws when no such element exists, so callers check IsTypeRegistered beforehand.
        /// </summary>
        private IEditorElement GetExistingSolutionExplorerEditor() {
            return _elementContainer.GetElementsByType(WellKnownEditorTypes.SolutionExplorer).First();
        }

        internal void CleanupAllContent() {
            _elementContainer.RemoveAllElement();
        }

        internal void OpenWindow(ControlInformation elementInformation) {
            _windowHandler.OpenWindow(elementInformation);
        }

        internal bool? OpenDialog(ControlInformation elementInformation) {

            return _windowHandler.OpenDialog(elementInformation);
        }


        /// <summary>
        /// Every placement first resets the properties pane to empty content, so a property grid
        /// never keeps showing data for the previously focused element.
        /// </summary>
        internal void SetContent(IEditorElement document, EditorElementPosition position) {
            SetPropertyGrid(EmptyContent.Instance());
            _elementContainer.SetElement(document, position);
        }

        internal void UpdateContent(IEditorElement document) {
            _elementContainer.UpdateElement(document);
        }

        /// <summary>
        /// Removes document-style editors by type; the solution explorer, error list and properties
        /// panes are not in this list, so they stay open.
        /// </summary>
        internal async Task CloseAllActiveDocuments() {
            await _elementContainer.RemoveElementsByType(WellKnownEditorTypes.FunctionOverviewEditor, WellKnownEditorTypes.FunctionInstanceEditor, WellKnownEditorTypes.CmzEditor, WellKnownEditorTypes.ParameterEditor, WellKnownEditorTypes.ParameterListEditor, WellKnownEditorTypes.HmiConfiguration, WellKnownEditorTypes.StartPage, WellKnownEditorTypes.SystemLayer, WellKnownEditorTypes.FunctionInstanceEditor, WellKnownEditorTypes.FunctionOverviewEditor, WellKnownEditorTypes.LogicLayer, WellKnownEditorTypes.ReleaseNotes, WellKnownEditorTypes.LicenseInformation, WellKnownEditorTypes.HmiConfiguration, WellKnownEditorTypes.HmiSettings, WellKnownEditorTypes.Localization, WellKnownEditorTypes.FunctionRepository, WellKnownEditorTypes.FunctionTemplateEdit, WellKnownEditorTypes.FunctionTemplateInstance, WellKnownEditorTypes.FunctionLibraryPublish, WellKnownEditorTypes.ImageManagement, WellKnownEditorTypes.ProcessValueConnectionManagement, WellKnownEditorTypes.TargetSystemSettings, WellKnownEditorTypes.GenerationSettingsEdit, WellKnownEditorTypes.NotesEdit, WellKnownEditorTypes.LogicLayer, WellKnownEditorTypes.HmiPluginPage,WellKnownEditorTypes.HmiCustomPage, WellKnownEditorTypes.GroupsEdit, WellKnownEditorTypes.TextFileEdit, WellKnownEditorTypes.PdfDocument, WellKnownEditorTypes.FunctionComposition, WellKnownEditorTypes.FunctionInterface, WellKnownEditorTypes.FunctionStruct, WellKnownEditorTypes.ReferenceInfo);
        }

        internal List<IEditorElement> GetAllEditorElements() {
           return  _elementContainer.GetAllElements();
        }

        internal async Task CloseDocument(IEditorElement editorElement) {
            await _elementContainer.RemoveElement(editorElement);
        }

        /// <summary>
        /// The container update is synchronous; the completed task only satisfies the
        /// Task-returning signature.
        /// </summary>
        internal Task UpdateDocument(IEditorElement editorElement) {
            _elementContainer.UpdateElement(editorElement);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Recreates the solution explorer, error list and properties panes at their default
        /// positions; each goes through SetContent, so the property grid is reset as well.
        /// </summary>
        internal void SetDefaultLayout() {
            var (element, position) = DefaultEditors.CreateDefault(WellKnownEditorTypes.SolutionExplorer);
            SetContent(element, position);
            
            var (element2, position2) = DefaultEditors.CreateDefault(WellKnownEditorTypes.ErrorListView);
            SetContent(element2, position2);

            var (element3, position3) = DefaultEditors.CreateDefault(WellKnownEditorTypes.PropertiesView);
            SetContent(element3, position3);
        }

        /// <summary>
        /// async void, so callers cannot await the task, and exceptions from TaskHandler.Execute
        /// are not returned to them.
        /// </summary>
        internal async void ExecuteTask(ControlInformation elementInformation) {
            await _taskHandler.Execute(elementInformation);
        }


        /// <summary>
        /// The active document is captured before the save is triggered, so the returned value is
        /// the document that was targeted; Nothing means no document was active and no save was
        /// triggered.
        /// </summary>
        internal async Task<Maybe<IEditorDocument>> SaveActiveDocument() {
            
            Maybe<IEditorDocument> editorDocument = _elementContainer.GetActiveDocument();

            if (editorDocument.HasValue) { 
                IEditorDocument doc = editorDocument.Value;
                await _elementContainer.TriggerSaveOnActiveDocument();

                return doc.From();
            }

            return Maybe.Nothing<IEditorDocument>();
        }

        /// <summary>
        /// Same pattern as SaveActiveDocument, triggering undo instead; returns Nothing without
        /// sending anything when no document is active.
        /// </summary>
        internal async Task<Maybe<IEditorDocument>> SendUndoActiveDocument() {
            
            Maybe<IEditorDocument> editorDocument = _elementContainer.GetActiveDocument();

            if (editorDocument.HasValue) { 
                IEditorDocument doc = editorDocument.Value;
                await _elementContainer.TriggerSaveUndoActiveDocument();

                return doc.From();
            }

            return Maybe.Nothing<IEditorDocument>();
        }
        
        /// <summary>
        /// Same pattern, triggering redo on the active document.
        /// </summary>
        internal async Task<Maybe<IEditorDocument>> SendRedoActiveDocument() {
            
            Maybe<IEditorDocument> editorDocument = _elementContainer.GetActiveDocument();

            if (editorDocument.HasValue) { 
                IEditorDocument doc = editorDocument.Value;
                await _elementContainer.TriggerSaveRedoActiveDocument();

                return doc.From();
            }

            return Maybe.Nothing<IEditorDocument>();
        }

        /// <summary>
        /// Same pattern, triggering delete within the active document.
        /// </summary>
        internal async Task<Maybe<IEditorDocument>> SendDeleteActiveDocument() {
            
            Maybe<IEditorDocument> editorDocument = _elementContainer.GetActiveDocument();

            if (editorDocument.HasValue) { 
                IEditorDocument doc = editorDocument.Value;
                await _elementContainer.TriggerDeleteInActiveDocument();

                return doc.From();
            }

            return Maybe.Nothing<IEditorDocument>();
        }

        /// <summary>
        /// Triggers saving on all documents synchronously and returns no result to wait on.
        /// </summary>
        internal void SaveAllDocuments() {
            _elementContainer.TriggerSaveOnAllDocument();
        }

        internal List<IEditorElement> FindElements(EditorElementTypeId editorElementTypeId) {
            return _elementContainer.GetElementsByType(editorElementTypeId);
        }

        /// <summary>
        /// Linear scan comparing ElementId; the first match is returned, and Nothing if no element
        /// has that id.
        /// </summary>
        internal Maybe<IEditorElement> FindElement(EditorElementId elementId) {
            
            var list = _elementContainer.GetAllElements();

            foreach (var element in list) {
                if (element.ElementId.Equals(elementId)) {
                    return element.From();
                }
            }

            return Maybe.Nothing<IEditorElement>();
        }

        /// <summary>
        /// Does nothing when no properties pane is open. Otherwise it sets the new content and
        /// pushes a new EditorViewElement that reuses the existing ElementId, so the container
        /// updates the same pane instead of adding another.
        /// </summary>
        internal void SetPropertyGrid(IPropertyGridContent content) {

            var openedPropertyGridSearch = FindCurrentlyOpenedPropertyGrid();

            if (openedPropertyGridSearch.HasValue) {
                var propertyGrid = openedPropertyGridSearch.Value.Item2;
                var element = openedPropertyGridSearch.Value.Item1;
                propertyGrid.SetContent(content);

                UpdateContent(new EditorViewElement(element.ElementId,WellKnownEditorTypes.PropertiesView, propertyGrid, PropertiesResources.Properties_HeaderTitle));
            }
        }

        /// <summary>
        /// Returns null rather than Nothing when no properties pane is open.
        /// </summary>
        internal IPropertyGridContent? GetPropertyGrid() {

            var openedPropertyGridSearch = FindCurrentlyOpenedPropertyGrid();

            if (openedPropertyGridSearch.HasValue) {
                var propertyGrid = openedPropertyGridSearch.Value.Item2;
                return propertyGrid.GetContent();
            }

        return null;
        }

        /// <summary>
        /// Only the first PropertiesView element is considered; it yields Nothing when there is
        /// none or when its content is not a PropertyGridView.
        /// </summary>
        private Maybe<(IEditorElement, PropertyGridView)> FindCurrentlyOpenedPropertyGrid() {
            var propertyViews = _elementContainer.GetElementsByType(WellKnownEditorTypes.PropertiesView);

            if (propertyViews.Any() == false) {
                return Maybe.Nothing<(IEditorElement, PropertyGridView)>();
            }

            var element = propertyViews[0];

            if (element is {} editorContainer) {
                if (editorContainer.EditorContent is PropertyGridView propertyGrid) {
                    return (editorContainer, propertyGrid);
                }
            }

            return Maybe.Nothing<(IEditorElement, PropertyGridView)>();
        }

        
        /// <summary>
        /// Forwards to the status bar control declared in the XAML.
        /// </summary>
        internal void SetInStatusBar(StatusInformation statusInformation) {
            StudioStatusBarControl.SetStatus(statusInformation);
        }

        internal void SetDocumentContent() {
        }

        #endregion
    }
}
