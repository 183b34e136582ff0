/*
 * Code-behind for the studio's main menu and toolbar, turning clicks into shell actions. The
 * constructor resolves three services from AppServices. Each handler then either calls the shell
 * UI service directly (create, open, close, save, undo, redo) or goes through Execute, which pairs
 * an execution kind with a context id in a ControlInformation and hands it to the same service.
 * Some generate, build, documentation and export handlers first call IsBridelorStandardProject and
 * silently do nothing when it fails. Opening the File menu rebuilds the Recent Files submenu from
 * the recent-solution service.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Types;
using GarreZa.Project.Service;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Shell.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using GarreZa.Features.ReleaseNotes.WhatsNew.View;
using GarreZa.Features.RecentProjectItems.Model;

namespace GarreZa.Pages.MainMenue.View
{
    /// <summary>
    /// Interaktionslogik für MainMenueView.xaml
    /// </summary>
    public partial class MainMenueView : UserControl
    {
        /// <summary>
        /// The three service fields are set once in the constructor and used by the handlers
        /// without null checks, so each handler relies on its service having been resolved.
        /// </summary>
        private IShellUiService _shellUiService;
        private ISolutionService _solutionService;
        private IRecentSolutionItemService _recentSolutionItemService;

        public MainMenueView()
        {
            InitializeComponent();

            // Resolved after InitializeComponent and before any click handler can run, since
            // handlers fire only once the constructor has returned.
            _shellUiService = AppServices.GetService<IShellUiService>();
            _solutionService = AppServices.GetService<ISolutionService>();
            _recentSolutionItemService = AppServices.GetService<IRecentSolutionItemService>();
        }

        /// <summary>
        /// checks if the loaded solution contains a bridelor studio standard project else false
        /// </summary>
        /// <returns></returns>
        private bool IsBridelorStandardProject()
        {
            // A project is looked up only when a solution is loaded; with none loaded the method
            // returns false without asking the solution service for projects.
            if(_solutionService.LoadedSolutionInfo.HasValue)
            {
                // Only the first project of type BridelorStandard is sought; its presence alone
                // decides the result, and no other project type in the solution counts.
                var project = _solutionService.GetFirstProject(ProjectType.BridelorStandard);
                if (project.HasValue)
                    return true;
            }
            return false;
        }

        private void MenuItemOnlineForum_Click(object sender, RoutedEventArgs e)
        {
            // Forum, shop, help, feedback and similar links are all requested as
            // OpenEditableWindow with their own context id; how each one opens is left to the
            // shell service.
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenOnlineForum);
        }

        private void MenuItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        private void CreateNewProject_Click(object sender, RoutedEventArgs e)
        {
            _shellUiService.CreateNewSolution();
        }

        private void MenuItemOpenSolution_Click(object sender, RoutedEventArgs e)
        {
            _shellUiService.OpenSolution();
        }
        private void MenuItemCloseSolution_Click(object sender, RoutedEventArgs e)
        {
            _shellUiService.CloseSolution();
        }

        /// <summary>
        /// Awaited inside an async void handler, so the click hands control back to the dispatcher
        /// at the first pending await while saving continues.
        /// </summary>
        private async void MenuItemSaveAll_Click(object sender, RoutedEventArgs e)
        {
            await _shellUiService.SaveAllDocuments();
        }

        private void MenuItemSaveActive_Click(object sender, RoutedEventArgs e)
        {
            this._shellUiService.SaveActiveDocument();
        }

        private void MenuItemSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Save As is requested with the OpenFolder execution kind rather than
            // OpenEditableWindow, paired with the SaveAs context.
            this.Execute(WellKnownExecutionTypes.OpenFolder, WellKnownControlContextTypes.SaveAs);
        }

        private void MenuItemExportDocumentationAsPdf_Click(object sender, RoutedEventArgs e)
        {
            // The same documentation task (Markdown and PDF) as the toolbar button.
            ButtonToolBarBuildDocumentation_Click(sender, e);
        }

        /// <summary>
        /// Fills Recent Files from the studio's recent solutions, newest first, each time File
        /// opens; the event also bubbles up from Recent Files itself, which is left as it is.
        /// </summary>
        private async void MenuItemFile_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != sender)
                return;

            // Recent items are fetched before the old entries are cleared, so the submenu keeps
            // its previous contents while the service call is pending.
            var recentItems = await _recentSolutionItemService.GetDefault();
            // Clearing first keeps entries from piling up, since this runs on every opening of
            // File and would otherwise append the same paths again.
            MenuItemRecentFiles.Items.Clear();
            // Newest first: items stamped 5 and 9 appear as 9 then 5; equal timestamps keep the
            // service's order because OrderByDescending is a stable sort.
            foreach (var item in recentItems.Items.OrderByDescending(item => item.LastModifiedTimestamp))
            {
                // The path is both shown as the header and kept in Tag, which
                // MenuItemRecentFile_Click reads back to open that solution.
                var menuItem = new MenuItem { Header = item.PathInfo, Tag = item.PathInfo };
                menuItem.Click += MenuItemRecentFile_Click;
                MenuItemRecentFiles.Items.Add(menuItem);
            }
        }

        private async void MenuItemRecentFile_Click(object sender, RoutedEventArgs e)
        {
            // The double cast expects a MenuItem whose Tag is a string, as built in
            // MenuItemFile_SubmenuOpened; a sender that is not a MenuItem would throw an
            // InvalidCastException.
            await _shellUiService.OpenSolution((string)((MenuItem)sender).Tag);
        }

        private void MenuItemCloseGarreZa_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.CloseGarreZa);
        }

        private void MenuItemExplorer_Click(object sender, RoutedEventArgs e)
        {
            // Explorer, Properties, Output and Error List are all opened as document editors, told
            // apart only by their context id.
            this.Execute(WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenSolutionExplorer);
        }
        private void MenuItemProperties_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenPropertyView);
        }
        private void MenuItemOutput_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenOutputView);
        }

        private void MenuItemStartPage_Click(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItemGenerate_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        private void MenuItemGenerateHmi_Click(object sender, RoutedEventArgs e)
        {
            // Without a loaded BridelorStandard project the click is ignored with no message; the
            // matching toolbar button makes the same check.
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.GenerateHmi);
        }

        private void MenuItemCleanOutput_Click(object sender, RoutedEventArgs e)
        {
            // Cleaning output and compiling PLC code run as tasks without the standard-project
            // check that HMI generation and building use.
            this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.CleanOutput);
        }

        private void MenuItemGeneratePlcCode_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.CompilePlcCode);
        }

        private void MenuItemBuildProject_Click(object sender, RoutedEventArgs e)
        {
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.BuildProject);
        }

        private void MenuItemDriverRepository_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenFunctionRepositoryManagement);
        }

        private void MenuItemSettings_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenGarreZaSettings);
        }

        private void MenuItemWindows_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        private void MenuItemCloseAllDocuments_Click(object sender, RoutedEventArgs e)
        {
            _shellUiService.CloseAllActiveDocuments();
        }

        private void MenuItemOnlineHelp_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenOnlineHelp);
        }
        private void MenuItemShop_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenBridelorShop);
        }
        private void MenuItemYoutube_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenBridelorUTubeChannel);
        }

        private void MenuItemSendFeedback_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenFeedbackEmail);
        }
        private void MenuItemProductLicense_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenProductLicenseView);
        }

        private void MenuItemThirdPartyLicenses_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenThirdPartyLicenses);
        }

        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenAboutStudio);
        }

        private void ButtonCreateDiagnosticPackage_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.OpenDiagnosticView);
        }

        private void ButtonToolBarGenerateHmi_Click(object sender, RoutedEventArgs e)
        {
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.GenerateHmi);
        }

        /// <summary>
        /// Unlike the plain Generate HMI button, the GenerateHmiWithStart request is sent without
        /// checking for a standard project.
        /// </summary>
        private void ButtonToolBarGenerateHmiWithStart_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.GenerateHmiWithStart);
        }

        private void ButtonToolBarPlcExport_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.CompilePlcCode);
        }

        private void ButtonToolBuildProject_Click(object sender, RoutedEventArgs e)
        {
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.BuildProject);
        }    

        /// <summary>
        /// Also reached from the documentation PDF menu item, so both entry points share this
        /// standard-project check and the same task.
        /// </summary>
        private void ButtonToolBarBuildDocumentation_Click(object sender, RoutedEventArgs e)
        {
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.BuildDocumentation);
        }

        private void ButtonToolBarExportVariables_Click(object sender, RoutedEventArgs e)
        {
            if (IsBridelorStandardProject())
                this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.ExportVariables);
        }

        private void ButtonToolBarPlcExportWithoutIOs_Click(object sender, RoutedEventArgs e)
        {
            // Differs from ButtonToolBarPlcExport_Click only in its context id; neither handler
            // checks the project type.
            this.Execute(WellKnownExecutionTypes.ExecuteTask, WellKnownControlContextTypes.CompilePlcCodeWithoutIos);
        }


        private void ButtonToolBarStartPage_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonToolBarSaveActive_Click(object sender, RoutedEventArgs e)
        {
            this._shellUiService.SaveActiveDocument();
        }
        private async void ButtonToolBarSaveAll_Click(object sender, RoutedEventArgs e)
        {
            await _shellUiService.SaveAllDocuments();
        }

        /// <summary>
        /// Shared helper for most handlers: the type id says how the shell should act (open a
        /// window, editor or folder, or run a task) and the context id says on what; both travel
        /// together in one ControlInformation.
        /// </summary>
        private void Execute(ControlTypeId typeid, ControlContextTypeId contextId)
        {
            var controlInfo = ControlInformation.Create(typeid, contextId);
            this._shellUiService.Execute(controlInfo);
        }

        private void MenuItemWhatsNew_Click(object sender, RoutedEventArgs e)
        {
            // What's New bypasses Execute: a new WhatsNewView is wrapped into a release-notes view
            // element on every click and opened directly through the shell service.
            var viewElement = StudioDocumentCreationHelper.CreateDefaultReleaseNotesViewElement(new WhatsNewView());
            _shellUiService.OpenElement(viewElement);
        }

        private void MenuItemErrorList_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenDocumentEditor, WellKnownControlContextTypes.OpenErrorListView);
        }

        private void MenuItemPlcLibs_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenFolder, WellKnownControlContextTypes.OpenPlcLibs);
        }

        private void MenuItemCheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            this.Execute(WellKnownExecutionTypes.OpenEditableWindow, WellKnownControlContextTypes.CheckForUpdates);
        }

        private void ButtonToolBarUndo_Click(object sender, RoutedEventArgs e)
        {
            // Undo and redo are forwarded to whichever document the shell treats as active; this
            // view keeps no undo history of its own.
            _shellUiService.SendUndoActiveDocument();
        }

        private void ButtonToolBarRedo_Click(object sender, RoutedEventArgs e)
        {
            _shellUiService.SendRedoActiveDocument();
        }
    }
}
