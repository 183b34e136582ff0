using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.Instance.Model;
using GarreZa.Driver.Services;
using GarreZa.Features.FunctionComposition.View;
using GarreZa.Pages.Drivers.Service;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;


namespace GarreZa.Driver.Instance.View
{
    /// <summary>
    /// The UI-controls for displaying the function- and function compositions-instances info,
    /// editing, adding and removing instances.
    /// Also switching between libraries which to select from is handled here.
    /// </summary>
    public partial class FunctionInstanceOverviewView : EditorElementUserControl
    {
        // Services and controllers
        private readonly IFunctionInstanceService _functionInstanceService;
        private readonly IFunctionCompositionInstanceService _functionCompositionInstanceService;
        private readonly IFunctionRelationService _functionRelationService;
        private readonly ISequenceInfoService _sequenceInfoService;
        private readonly IFunctionReferenceProjectService _functionReferenceProjectService;
        private readonly IFunctionUIInformationService _functionUIInformationService;
        private readonly IShellUiService _shellUiService;
        private readonly ISolutionExplorerController _solutionExplorerController;

        // Collection ID for the used function-instance collection that this editor instance represents
        private readonly FunctionCollectionProjectInfo _collectionInfo;


        public FunctionInstanceOverviewView(FunctionCollectionProjectInfo collectionInfo)
        {
            InitializeComponent();

            _collectionInfo = collectionInfo;

            // Services come from the shared service adapter, while the UI-side controllers come
            // through GetUiController. They are resolved once for the lifetime of this view.
            _functionInstanceService = ServiceAdapter.GetSharedService<IFunctionInstanceService>();
            _functionCompositionInstanceService = ServiceAdapter.GetSharedService<IFunctionCompositionInstanceService>();
            _functionRelationService = ServiceAdapter.GetSharedService<IFunctionRelationService>();
            _sequenceInfoService = ServiceAdapter.GetSharedService<ISequenceInfoService>();

            _functionReferenceProjectService = ServiceAdapter.GetSharedService<IFunctionReferenceProjectService>();
            _functionUIInformationService = ServiceAdapter.GetUiController<IFunctionUIInformationService>();
            _shellUiService = ServiceAdapter.GetUiController<IShellUiService>();
            _solutionExplorerController = ServiceAdapter.GetUiController<ISolutionExplorerController>();


            // This is async void, so the constructor returns before the libraries are loaded. The
            // library lists stay empty until the awaited calls finish on the UI thread.
            InitFunctionSelectionArea();

            // Fill Collection list with information
            ReloadFunctionInstances();
            ReloadFunctionCompositionInstances();
        }

        /// <summary>
        /// Set-up the drop-down selection to select a function-library to pick function-templates and composition-templates from 
        /// </summary>
        private async void InitFunctionSelectionArea()
        {
            // Show the project libraries ordered by name in the selection box.
            var functionLibraryIds = (await _functionUIInformationService.GetProjectLibraries(_collectionInfo.ProjectConfigurationId)).OrderBy(x => x.Value).ToList();
            ComboBoxSelectedLibrary.ItemsSource = functionLibraryIds;

            // Set selector to first item and init list 
            if (functionLibraryIds.Count >= 1)
            {
                // Setting SelectedItem raises SelectionChanged, which loads the library view
                // through the handler as well.
                ComboBoxSelectedLibrary.SelectedItem = functionLibraryIds[0];
                await InitLibraryView(functionLibraryIds[0].Key);
            }
        }

        /// <summary>
        /// Invoked for changing the UI for selecting a new library.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ComboBoxSelectedLibrary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared. The pattern match then fails and
            // the lists keep the previous library's content.
            var selectedItem = ComboBoxSelectedLibrary.SelectedItem;
            // When the selected item is of the right type, continue
            if (selectedItem is KeyValuePair<FunctionLibraryInstanceId, string> kvp)
            {
                // Refresh displayed information for the selected library
                await InitLibraryView(kvp.Key);
            }
        }

        /// <summary>
        /// Update the UI for the selected function- and composition-library.
        /// </summary>
        /// <param name="libId">The Id of the library to update the UI for.</param>
        private async Task InitLibraryView(FunctionLibraryInstanceId libId)
        {
            // Functions and compositions are loaded one after the other. If the selection changes
            // while this is awaited, a slower earlier call can overwrite the lists with the old
            // library.
            var projectFunctions = await _functionUIInformationService.GetProjectFunctionInfo(libId);
            InitLibraryFunctions(projectFunctions.ToList());

            var projectCompositions = await _functionUIInformationService.GetProjectCompositionInfo(libId);
            InitLibraryCompositions(projectCompositions);
        }

        /// <summary>
        /// Fill the function-library list with the functions in the library. 
        /// </summary>
        private void InitLibraryFunctions(List<DriverTemplateTableEntry> functions)
        {
            // Entries are KeyValuePair<Guid, string> with the template Guid as key. The add and
            // double-click handlers depend on this exact type to look the template up again.
            ListBoxFunctions.ItemsSource = functions.Select(f => new KeyValuePair<Guid, string>(f.Id.Guid, f.Name)).ToList();
        }

        /// <summary>
        /// Similar to "InitLibraryFunctions, fill the composition-library list with the functions in the library.
        /// </summary>
        private void InitLibraryCompositions(List<FunctionCompositionDto> compositions)
        {
            // Same item shape as the function list: the composition Guid as key and the name as
            // the displayed Value.
            ListBoxFunctionCompositions.ItemsSource = compositions.Select(c => new KeyValuePair<Guid, string>(c.Id.Guid, c.Name)).ToList();
        }

        /// <summary>
        /// Find the function in the given function-library with the matching GUID (/EntryId).
        /// </summary>
        /// <param name="libId">The library to find the function in.</param>
        /// <param name="entryGuid">The GUID (/entry-id) of the function to find.</param>
        /// <returns>Function template.</returns>
        private async Task<Maybe<DriverTemplateTableEntry>> FindFunctionInLib(FunctionLibraryInstanceId libId, Guid entryGuid)
        {
            // The library is queried again instead of using the bound list, so a template removed
            // since the list was filled gives Nothing and the add is skipped. The first entry with
            // a matching Guid wins.
            var projectFunctions = await _functionUIInformationService.GetProjectFunctionInfo(libId);
            foreach (var entry in projectFunctions)
            {
                if (entry.Id.Guid == entryGuid)
                {
                    return entry;
                }
            }

            return Maybe.Nothing<DriverTemplateTableEntry>();
        }

        /// <summary>
        /// Similar to "FindFunctionInLib", find the composition in the given function-library with the matching GUID (/EntryId).
        /// </summary>
        /// <param name="libId">The library to find the composition in.</param>
        /// <param name="entryGuid">The GUID (/entry-id) of the composition to find.</param>
        /// <returns>Function-composition.</returns>
        private async Task<Maybe<FunctionCompositionDto>> FindCompositionInLib(FunctionLibraryInstanceId libId, Guid entryGuid)
        {
            // Same as for functions. Returns Nothing when no composition in the library has the
            // Guid.
            var projectCompositions = await _functionUIInformationService.GetProjectCompositionInfo(libId);
            foreach (var entry in projectCompositions)
            {
                if (entry.Id.Guid == entryGuid)
                {
                    return entry;
                }
            }

            return Maybe.Nothing<FunctionCompositionDto>();
        }

        /// <summary>
        /// Double-clicking a library function adds an instance of it, the same as the Add button.
        /// </summary>
        private async void ListBoxFunctions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Get selected item in the function-list
            var selectedItem = ListBoxFunctions.SelectedItem;
            // Both the function and the library must be selected with their expected item types.
            // Otherwise nothing is added.
            KeyValuePair<Guid, string> kvp;

            // The selected item is not the expected function, it is not possible to add 
            if (selectedItem is KeyValuePair<Guid, string>)
            {
                kvp = (KeyValuePair<Guid, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Get the selected library 
            selectedItem = ComboBoxSelectedLibrary.SelectedItem;
            KeyValuePair<FunctionLibraryInstanceId, string> libraryKvp;

            // Selected library item is not the expected library, it is not possible;
            if (selectedItem is KeyValuePair<FunctionLibraryInstanceId, string>)
            {
                libraryKvp = (KeyValuePair<FunctionLibraryInstanceId, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Query the function that was double-clicked on
            var functionTemplate = await FindFunctionInLib(libraryKvp.Key, kvp.Key);
            if (functionTemplate.HasNoValue)
            {
                return;
            }

            // Add the queried function in the current collection
            await AddFunctionInstanceItemAsync(functionTemplate.Value);
        }

        /// <summary>
        /// Double-clicking a library composition adds an instance of it, the same as its Add
        /// button.
        /// </summary>
        private async void ListBoxFunctionCompositions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Get selected item in the composition-list
            var selectedItem = ListBoxFunctionCompositions.SelectedItem;
            KeyValuePair<Guid, string> kvp;

            // The selected item is not the expected composition, it is not possible to add 
            if (selectedItem is KeyValuePair<Guid, string>)
            {
                kvp = (KeyValuePair<Guid, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Get the selected library 
            selectedItem = ComboBoxSelectedLibrary.SelectedItem;
            KeyValuePair<FunctionLibraryInstanceId, string> libraryKvp;

            // Selected library item is not the expected library, it is not possible;
            if (selectedItem is KeyValuePair<FunctionLibraryInstanceId, string>)
            {
                libraryKvp = (KeyValuePair<FunctionLibraryInstanceId, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Query the composition that was double-clicked on
            var functionTemplate = await FindCompositionInLib(libraryKvp.Key, kvp.Key);
            if (functionTemplate.HasNoValue)
            {
                return;
            }

            // Add the queried composition in the current collection
            await AddFunctionCompositionInstanceItemAsync(functionTemplate.Value);
        }

        /// <summary>
        /// Opens the selected function instance in its own editor document, built from the instance
        /// fetched from the service.
        /// </summary>
        private async void ListBoxFunctionInstances_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only able to view when selected entry is the expected type.
            KeyValuePair<FunctionInstanceId, string> selectedItem;
            var selectedValue = ListBoxFunctionInstances.SelectedItem;
            if (selectedValue is KeyValuePair<FunctionInstanceId, string>)
            {
                selectedItem = (KeyValuePair<FunctionInstanceId, string>)selectedValue;
            }
            else
            {
                return;
            }

            // Get the selected function-instance from the service
            var instance = await _functionInstanceService.Get(_collectionInfo.CollectionId, selectedItem.Key);

            // prepare ui for opening the selected entry
            var driverInfo = StudioDocumentCreationHelper.CreateDriverInstanceEditorInfo(selectedItem.Key, instance);
            // The view gets the instance id and the collection info, so it works on the same
            // collection as this overview.
            var view = new FunctionInstanceView(selectedItem.Key, _collectionInfo);
            var editorDocument = StudioDocumentCreationHelper.CreateDocument(driverInfo, view);

            // Open the editor for viewing the selected instance
            this._shellUiService.OpenElement(editorDocument);
        }

        /// <summary>
        /// Opens the selected composition instance. Note that it reads from the
        /// composition-instance collection id, not the function collection id.
        /// </summary>
        private async void ListBoxFunctionCompositionInstances_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only able to view when selected entry is the expected type.
            KeyValuePair<FunctionCompositionInstanceId, string> selectedItem;
            var selectedValue = ListBoxFunctionCompositionInstances.SelectedItem;
            if (selectedValue is KeyValuePair<FunctionCompositionInstanceId, string>)
            {
                selectedItem = (KeyValuePair<FunctionCompositionInstanceId, string>)selectedValue;
            }
            else
            {
                return;
            }

            // Get the selected function-composition-instance from the service
            var instance = await _functionCompositionInstanceService.Get(_collectionInfo.CompositionInstanceCollectionId, selectedItem.Key);

            // prepare ui for opening the selected entry
            var driverInfo = StudioDocumentCreationHelper.CreateFunctionCompositionInstanceEditorInfo(selectedItem.Key, instance);
            var view = new FunctionCompositionInstanceView(selectedItem.Key, _collectionInfo);
            var editorDocument = StudioDocumentCreationHelper.CreateDocument(driverInfo, view);

            // Open the editor for viewing the selected instance
            this._shellUiService.OpenElement(editorDocument);
        }

        private async void ButtonAddFunction_Click(object sender, RoutedEventArgs e)
        {
            // Get selected item in the function-list
            var selectedItem = ListBoxFunctions.SelectedItem;
            KeyValuePair<Guid, string> kvp;

            // The selected item is not the expected function, it is not possible to add 
            if (selectedItem is KeyValuePair<Guid, string>)
            {
                kvp = (KeyValuePair<Guid, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Get the selected library 
            selectedItem = ComboBoxSelectedLibrary.SelectedItem;
            KeyValuePair<FunctionLibraryInstanceId, string> libraryKvp;

            // Selected library item is not the expected library, it is not possible;
            if (selectedItem is KeyValuePair<FunctionLibraryInstanceId, string>)
            {
                libraryKvp = (KeyValuePair<FunctionLibraryInstanceId, string>)selectedItem;
            }
            else
            {
                return;
            }

            // Query the selected function
            var functionTemplate = await FindFunctionInLib(libraryKvp.Key, kvp.Key);
            if (functionTemplate.HasNoValue)
            {
                return;
            }

            // Add the queried function in the current collection
            await AddFunctionInstanceItemAsync(functionTemplate.Value);
        }

        private async void ButtonAddComposition_Click(object sender, RoutedEventArgs e)
        {
            // A composition and a library need to be selected to be able to add
            if (!(ListBoxFunctionCompositions.SelectedItem is KeyValuePair<Guid, string> compositionKvp)
                || !(ComboBoxSelectedLibrary.SelectedItem is KeyValuePair<FunctionLibraryInstanceId, string> libraryKvp))
            {
                return;
            }

            // Query the selected composition
            var compositionTemplate = await FindCompositionInLib(libraryKvp.Key, compositionKvp.Key);
            if (compositionTemplate.HasNoValue)
            {
                return;
            }

            // Add the queried composition in the current collection
            await AddFunctionCompositionInstanceItemAsync(compositionTemplate.Value);
        }

        /// <summary>
        /// Add the given instance to the function-instance list in the current collection.
        /// </summary>
        /// <param name="information">The function-instance information.</param>
        private async Task AddFunctionInstanceItemAsync(DriverTemplateTableEntry information)
        {
            // add time-stamp to filename
            var name = ProjectFileHelper.AddFilenameTimeStamp(information.Name);

            // Create a dto with the appropriate data
            var instance = new FunctionInstanceDto(name)
            {
                Description = information.Details.Description,
                TemplateId = information.Id
            };

            // invoke the service to persist the instance and its dependencies in the project
            await _functionInstanceService.Add(_collectionInfo.CollectionId, instance);

            // Inform the pages that the project needs to be updated
            _solutionExplorerController.Refresh();

            // Refresh displayed list
            ReloadFunctionInstances();
        }

        /// <summary>
        /// Add the given composition to the list of function-composition-instances in the current collection.
        /// </summary>
        /// <param name="composition">The function-composition information.</param>
        private async Task AddFunctionCompositionInstanceItemAsync(FunctionCompositionDto composition)
        {
            // Add timestamp to create unique instance name
            var name = ProjectFileHelper.AddFilenameTimeStamp(composition.Name);

            // Create dto with appropriate information
            var newCompositionInstance = new FunctionCompositionInstanceDto(name)
            {
                Description = composition.Description,
                TemplateId = composition.Id,
            };

            // Use service to persist info 
            await _functionCompositionInstanceService.Add(_collectionInfo.CompositionInstanceCollectionId, newCompositionInstance);

            // Refresh the list to display the newly added composition-instance
            ReloadFunctionCompositionInstances();
        }

        /// <summary>
        /// The button, the context menu and the Delete key all lead to the same confirmation and
        /// delete path.
        /// </summary>
        private void ButtonDeleteFunctionInstance_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedFunctionInstance();

        }

        private void ButtonDeleteCompositionInstance_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedFunctionCompositionInstance();
        }

        private void MenuItemDeleteFunctionInstance_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedFunctionInstance();
        }

        private void MenuItemDeleteCompositionInstance_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedFunctionCompositionInstance();
        }

        /// <summary>
        /// e.Handled is not set, so the Delete key still reaches the ListBox after the delete has
        /// started.
        /// </summary>
        private void ListBoxFunctionInstances_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Use the delete key as the delete-shortcut
                case Key.Delete:
                    DeleteSelectedFunctionInstance();
                    break;
            }
        }

        private void ListBoxFunctionCompositionInstances_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Use the delete key as the delete-shortcut
                case Key.Delete:
                    DeleteSelectedFunctionCompositionInstance();
                    break;
            }

        }

        /// <summary>
        /// Invoked when a function instance needs to be deleted from the list, both in the model and from persisted data.
        /// </summary>
        private async void DeleteSelectedFunctionInstance()
        {

            // Only able to delete when selected entry is the expected type.
            KeyValuePair<FunctionInstanceId, string> selectedItem;
            var selectedValue = ListBoxFunctionInstances.SelectedItem;
            if (selectedValue is KeyValuePair<FunctionInstanceId, string>)
            {
                selectedItem = (KeyValuePair<FunctionInstanceId, string>)selectedValue;
            }
            else
            {
                return;
            }

            // Ask if it's certain the instance is to be deleted
            string message = string.Format(FunctionResource.FunctionOverviewView_DeleteFunctionInstanceQuestion, selectedItem.Value);
            var userChoice = this._shellUiService.AskUserYesNoWarning(DriversResource.DriverDeleteView_Title,message);

            // Only an explicit Yes continues with the delete. Any other last UI action, such as
            // closing the dialog, cancels.
            if (!userChoice.LastUiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
            {
                return;
            }

            // DIAGRAM RELATED - Get sequence info
            var mbSeInfo = await _sequenceInfoService.Find(_collectionInfo.CollectionId);
            if (mbSeInfo.HasNoValue)
            {
                return;
            }

            // close documents related to this function-instance
            var instanceId = selectedItem.Key;
            // Closes the document whose editor id is built from the instance Guid before the
            // persisted data goes away, so no open editor keeps showing an instance that no longer
            // exists.
            _shellUiService.CloseDocument(new EditorElementId(instanceId.Guid));

            // Delete the persisted data of the instance 
            await _functionInstanceService.Delete(_collectionInfo.CollectionId, instanceId);

            // Cleanup dependencies of the instance in the in different collections
            await _functionRelationService.CleanupReferencedCollections(mbSeInfo.Value);

            // Inform the UI that the project has changed.
            _solutionExplorerController.Refresh();

            // Refresh displayed list 

            ReloadFunctionInstances();
        }

        /// <summary>
        /// Akin to DeleteSelectedFunctionInstance, but for function-composition-instances, delete the selected instance from list and project.
        /// </summary>
        private async void DeleteSelectedFunctionCompositionInstance()
        {
            //Only able to delete when the selected entry is the expected type.
            KeyValuePair<FunctionCompositionInstanceId, string> selectedItem;
            var selectedValue = ListBoxFunctionCompositionInstances.SelectedItem;
            if (selectedValue is KeyValuePair<FunctionCompositionInstanceId, string>)
            {
                selectedItem = (KeyValuePair<FunctionCompositionInstanceId, string>)selectedValue;
            }
            else
            {
                return;
            }

            // Ask if it's certain the instance is to be deleted 
            string message = string.Format(FunctionResource.FunctionOverviewView_DeleteFunctionInstanceQuestion, selectedItem.Value);
            var userChoice = this._shellUiService.AskUserYesNoWarning(DriversResource.DriverDeleteView_Title, message);

            // Only an explicit Yes continues with the delete. Any other last UI action cancels.
            if (!userChoice.LastUiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
            {
                return;
            }

            // DIAGRAM RELATED - Get sequence info
            var mbSeInfo = await _sequenceInfoService.Find(_collectionInfo.CollectionId);
            if (mbSeInfo.HasNoValue)
            {
                return;
            }

            // close documents related to this function-composition-instance
            var instanceId = selectedItem.Key;
            // Closes the composition editor keyed by the instance Guid before its data is deleted.
            _shellUiService.CloseDocument(new EditorElementId(instanceId.Guid));

            // Delete the persisted data of the instance 
            await _functionCompositionInstanceService.Delete(_collectionInfo.CompositionInstanceCollectionId, instanceId);

            // Inform the UI that the project has changed.
            _solutionExplorerController.Refresh();

            // Refresh displayed list
            ReloadFunctionCompositionInstances();
        }

        /// <summary>
        /// For the current collection, update the list of function-instances.
        /// </summary>
        private async void ReloadFunctionInstances()
        {
            // Prepare helper structure.
            Dictionary<FunctionInstanceId, string> usedFunctions = new Dictionary<FunctionInstanceId, string>();

            // Get all function instances for the current collection from the service
            var functions = await _functionInstanceService.GetAll(_collectionInfo.CollectionId);

            // With no instances, the list is bound to an empty list and nothing is selected. Later
            // code that reads SelectedItem then sees null and returns early.
            if (!functions.Any())
            {
                // Clear list
                ListBoxFunctionInstances.ItemsSource = usedFunctions.ToList();
                return;
            }

            // For each instance, query for it's template and generate showable text out of it
            foreach (var function in functions)
            {
                var template = await _functionReferenceProjectService.Find(function.TemplateId);
                // The display text is the instance name plus the template name in brackets. For
                // example, instance "Pump" with template "Valve" gives "Pump (Valve)", and with no
                // template found it gives just "Pump".
                var templateText = template != null ? $" ({template.Name})" : string.Empty;
                // Dictionary.Add throws ArgumentException if the service returns the same instance
                // Id twice. Because this method is async void, the exception is not caught by any
                // caller.
                usedFunctions.Add(function.Id, function.Name + templateText);
            }

            // Update the function-list
            ListBoxFunctionInstances.ItemsSource = usedFunctions.ToList();

            // Select the first entry at the front for display
            ListBoxFunctionInstances.SelectedIndex = 0;
        }

        /// <summary>
        /// Akin to ReloadFunctionInstances, but for function-composition-instances.
        /// </summary>
        private async void ReloadFunctionCompositionInstances()
        {
            // Helper structure
            Dictionary<FunctionCompositionInstanceId, string> usedCompositionInstances = new Dictionary<FunctionCompositionInstanceId, string>();

            // Clear the list
            ListBoxFunctionCompositionInstances.ItemsSource = null;

            // Query for the collection-instances
            var instances = await _functionCompositionInstanceService.GetAll(_collectionInfo.CompositionInstanceCollectionId);

            if(!instances.Any())
            {
                // With no instances the ItemsSource stays null rather than an empty list.
                return;
            }

            // For each instance, query for it's template and generate showable text out of it
            foreach (var composition in instances)
            {
                var template = await _functionReferenceProjectService.Find(composition.TemplateId);
                // Same display text as for function instances, for example "Mix (Blend)", or just
                // "Mix" without a template.
                var templateText = template != null ? $" ({template.Name})" : string.Empty;
                usedCompositionInstances.Add(composition.Id, composition.Name + templateText);
            }

            // Update the function list by reference.
            ListBoxFunctionCompositionInstances.ItemsSource = usedCompositionInstances.ToList();

            // Select / highlight the first item
            this.ListBoxFunctionCompositionInstances.SelectedIndex = 0;
        }

        /// <summary>
        /// Invoked when saving the editor.
        /// </summary>
        /// <returns>Task</returns>
        public override async Task OnSaveAsync()
        {
            // The editor is marked saved before the cleanup runs, so it stays marked saved even
            // when no sequence info is found below and no cleanup happens, or when the cleanup
            // throws.
            HasUnsavedChanges = false;

            // Remove any collection in the packages related to the collection the editor represents,
            // if that collection is not referenced anymore.
            // These collections and their contents can be left in the package when the project is closed or saved,
            // at those stages it is not acted on, it doesn't hurt.
            // However, they can lead to packages becoming so bloated with dependencies that 
            //  - Functions seem correct to compile, but aren't included in the final binaries.
            //  - The project can't be persisted due to large temporary garbage collections, hitting OS limits.
            Maybe<SequenceInfoDto> mbSeInfo = await _sequenceInfoService.Find(_collectionInfo.CollectionId);

            if (mbSeInfo.HasNoValue)
            {
                return;
            }

            // Removes collections in the packages that the sequence info no longer references. It
            // only needs the sequence info, so it also covers references left behind by earlier
            // deletes.
            await _functionRelationService.CleanupReferencedCollections(mbSeInfo.Value);
        }

        /// <summary>
        /// Invoked when the editor is closed.
        /// </summary>
        /// <returns>Task</returns>
        public override Task OnClosedAsync()
        {
            // Nothing is held that needs releasing when the editor closes.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Invoked when the user requests to reload the editor.
        /// </summary>
        /// <returns>Task</returns>
        public override Task ReloadAsync()
        {
            // Both reloads are async void, so the returned Task completes before the lists are
            // filled again.
            ReloadFunctionInstances();
            ReloadFunctionCompositionInstances();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Invoked when the editor receives commands, to commence appropriate behaviour,
        /// or that the response to the command indicates that this editor needs to recieve the command
        /// itself, for example the response specifies that the data needs to be saved.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Command response.</returns>
        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            // Every command is answered with an empty response, so this editor never asks to
            // receive a command itself.
            return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
        }
    }
}
