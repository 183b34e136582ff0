/*
 * Drives publishing of one function library to a file. InitializeAsync loads the library info by
 * id, stores the project configuration id and shows the name, then subscribes to library updates
 * so the name and document tab follow later renames. VersionTextChanged enables the publish button
 * while the typed version parses. Publish asks for a target file, saves all documents, reads the
 * first collection of each kind and builds a new library instance. It then runs the validator and
 * either fills the error list or writes the instance to the chosen file. Dispose ends the update
 * subscription.
 */
using Calsavex.Aspects;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Driver;
using GarreZa.Features.ErrorHandling;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarreZa.Function.Library.ViewModel
{
    internal class FunctionLibraryPublishViewModel : ViewModelInitDataBase<(ProjectConfigurationId projectConfigId, FunctionLibraryId libraryId)>
    {
        private readonly IShellUiService _shellUiService;
        private readonly IFunctionLibraryInfoService _functionLibraryInfoService;
        private readonly IFunctionInterfaceService _functionInterfaceService;
        private readonly IFunctionStructService _functionStructService;
        private readonly IFunctionCompositionService _functionCompositionService;
        private readonly IFunctionTemplateService _functionTemplateService;
        private readonly IFunctionLibraryTemplateService _functionLibraryTemplateService;
        private readonly IGroupInfoService _groupInfoService;
        private readonly IErrorListController _errorListController;


        [Notify] public string LibraryName { get; set; } = string.Empty;
        /// <summary>
        /// Read by Publish, which must parse it as a System.Version; the empty default fails that
        /// parse.
        /// </summary>
        [Notify] public string LibraryVersion { get; set; } = string.Empty;
        /// <summary>
        /// Set only by VersionTextChanged, so it reflects the last text passed there.
        /// </summary>
        [Notify] public bool IsButtonPublishEnabled { get; set; }

        /// <summary>
        /// Null until InitializeData has run; Reload replaces it, and both Reload and Publish
        /// dereference it.
        /// </summary>
        private FunctionLibraryInfoDto _library;
        private ProjectConfigurationId _projectConfigId;
        /// <summary>
        /// Replaced by Subscribe and disposed entry by entry in Unsubscribe.
        /// </summary>
        private List<IDisposable> _subscriptions = new List<IDisposable>();

        public FunctionLibraryPublishViewModel(IShellUiService shellUiService,
                                               IFunctionLibraryInfoService functionLibraryInfoService,
                                               IFunctionInterfaceService functionInterfaceService,
                                               IFunctionStructService functionStructService,
                                               IFunctionCompositionService functionCompositionService,
                                               IFunctionTemplateService functionTemplateService,
                                               IFunctionLibraryTemplateService functionLibraryTemplateService,
                                               IGroupInfoService groupInfoService,
                                               IErrorListController errorListController)
        {
            _shellUiService = shellUiService;
            _functionLibraryInfoService = functionLibraryInfoService;
            _functionInterfaceService = functionInterfaceService;
            _functionStructService = functionStructService;
            _functionCompositionService = functionCompositionService;
            _functionTemplateService = functionTemplateService;
            _functionLibraryTemplateService = functionLibraryTemplateService;
            _groupInfoService = groupInfoService;
            _errorListController = errorListController;
        }

        public override void Dispose()
        {
            Unsubscribe();
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Data is loaded before subscribing because Reload compares against _library.Id, which
        /// would be null if an update arrived first.
        /// </summary>
        public async override Task InitializeAsync()
        {
            await InitializeData(InitData);
            Subscribe();
        }

        private void Subscribe()
        {
            _subscriptions = new List<IDisposable>
            {
                _functionLibraryInfoService.ItemUpdated.Subscribe(Reload),
            };
        }

        private void Unsubscribe()
        {
            foreach (var sub in _subscriptions)
            {
                // The null-conditional call skips null entries instead of throwing.
                sub?.Dispose();
            }
        }

        private void Reload(FunctionLibraryInfoDto dto)
        {
            // Updates for any other library id return here, so only this library's changes touch
            // the name and tab.
            if (dto.Id != _library.Id)
            {
                return;
            }

            _library = dto;
            LibraryName = _library.Name;
            // The editor element id is built from the library Guid, so the document opened for
            // this library takes the new name.
            _shellUiService.RenameDocument(new EditorElementId(_library.Id.Guid), LibraryName);
        }

        private async Task InitializeData((ProjectConfigurationId Project, FunctionLibraryId library) initData)
        {
            _library = await _functionLibraryInfoService.Get(initData.library);
            _projectConfigId = initData.Project;
            LibraryName = _library.Name;
        }


        internal void VersionTextChanged(string text)
        {
            if (Version.TryParse(text, out Version _))
            {
                IsButtonPublishEnabled = true;
            }
            else
            {
                IsButtonPublishEnabled = false;
            }
        }

        internal async Task Publish()
        {
            // The path picked here is only used at the end, as the target of SaveLibrary; the
            // extension defaults to seolib.
            SaveFileDialog openFolderDialog = new SaveFileDialog() { DefaultExt = "seolib", Filter = "Bridelor Library (*.seolib)|*.seolib" };
            var result = openFolderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Runs only after the user confirms the dialog, and before any of the library's
                // collections are read below.
                await _shellUiService.SaveAllDocuments();

                // With no functions, publishing stops without a message, after the dialog and the
                // save of all documents have already happened.
                if (_library.Functions.Count <= 0)
                {
                    return;
                }

                // The version is checked again here, independent of the button state; numbers are
                // normalised, so "01.2" is stored below as "1.2".
                bool areVersionsValid = Version.TryParse(LibraryVersion, out Version version);

                if (!areVersionsValid)
                {
                    var warningMsg = $"{FunctionResource.FunctionPublishView_LibraryFormatNotValidPublishMessage}";
                    _shellUiService.InformUserForWarning(warningMsg);
                    return;
                }


                // Only the first id in each id list is fetched; Functions is known to be non-empty
                // from the check above.
                FunctionCompositionCollectionDto? functionCompositions = await _functionCompositionService.Get(_library.FunctionCompositions.First());
                FunctionStructCollectionDto? functionStructs = await _functionStructService.Get(_library.FunctionStructs.First());
                FunctionInterfaceCollectionDto? functionInterfaces = await _functionInterfaceService.Get(_library.FunctionInterfaces.First());
                FunctionTemplateCollectionDto? templates = await _functionTemplateService.Get(_library.Functions.First());
                FunctionTemplateCollectionDto? templatesLite = await _functionTemplateService.Get(_library.FunctionsLite.First());
                GroupInfoCollectionDto? groupInfos = await _groupInfoService.Get(_library.Groups.First());

                // Each publish gets a fresh instance Guid, so two publishes of the same library
                // differ in Id but share TemplateId.
                FunctionLibraryInstanceDto lib = new FunctionLibraryInstanceDto(_library.Name)
                {
                    Id = new FunctionLibraryInstanceId(Guid.NewGuid()),
                    TemplateId = _library.Id,
                    LibraryVersion = version.ToString(),
                    Compositions = functionCompositions.Items.ToList(),
                    Structs = functionStructs.Items.ToList(),
                    Interfaces = functionInterfaces.Items.ToList(),
                    Templates = templates.Templates.ToList(),
                    TemplatesLite = templatesLite.Templates.ToList(),
                    GroupInfos = new List<GroupInfoCollectionDto>() { groupInfos },
                    Author = "TODO",
                    Hash = "TODO"
                };

                // Validation runs on the fully built instance before anything is written; any
                // result blocks the save.
                var validationResults = Bridelor.Project.Validation.LibraryValidator.Validate(lib);

                // Cleared before the check, so errors from an earlier attempt disappear even when
                // this one passes.
                _errorListController.Clear();

                if (validationResults.Count > 0)
                {


                    // Results are mapped against the stored project configuration id before they
                    // replace the list.
                    List<ErrorListEntry> errors = ErrorListHelper.MapToErrorListEntries(_projectConfigId, validationResults);
                    _errorListController.Replace(errors);
                    var errorMsg = $"{FunctionResource.FunctionPublishView_LibraryErrorPublishMessage}";
                    _shellUiService.InformUserForError(errorMsg);
                    return;
                }


                // Reached only when validation returned no results.
                _functionLibraryTemplateService.SaveLibrary(lib, openFolderDialog.FileName);
            }
        }
    }
}
