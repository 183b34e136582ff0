/*
 * Turns menu and control requests into calls on the shell view, the editor build service and the
 * solution service. Init must run before nearly every member, because they go through
 * GetShellView. Execute dispatches on a control's type id: it reuses open or default editors
 * before building new ones, and it handles folder and save-as actions. Most shell operations are
 * wrapped so that an exception is logged and shown as a generic status-bar error, while success
 * shows an action-done message. Modal prompts open in container windows owned by the Init window
 * and return an Answer.
 */
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Ids;
using GarreZa.Helper;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Status;
using GarreZa.Shell.View.User;
using System.Windows;
using System.Windows.Forms;

namespace GarreZa.Shell.View.Service
{
  internal class ShellUiService : IShellUiService, IUIController
  {
    private readonly IEditorBuildService _editorBuildService;
    private readonly ISolutionService    _solutionService;
    private readonly ILog                _log = Log.Create<ShellUiService>();
    /// <summary>
    /// Both _shell and _owner are set only by Init, and VerifyReady treats either one being null as
    /// not initialised.
    /// </summary>
    private          ShellView?          _shell;
    private          Window?             _owner;

    public ShellUiService(IEditorBuildService editorBuildService, ISolutionService projectService)
    {
      _editorBuildService = editorBuildService;
      _solutionService = projectService;
    }

    void IShellUiService.Init(Window owner)
    {
      // The owner is kept so that OpenContainerWindow can centre its modal windows over it.
      _owner = owner;
      _shell = new(this, owner);
    }

    public ShellView GetShellView()
    {
      VerifyReady();

      return _shell!;
    }

    /// <summary>
    /// Throws when Init has not run, so callers fail at once rather than later on a null shell.
    /// </summary>
    private void VerifyReady()
    {
      if (_shell == null || _owner == null)
        throw new ArgumentException("Call IShellUiService.Init()" + "before calling GetShellView()");
    }

    /// <summary>
    /// Each branch returns after handling its type id. An id that matches none of the four checks
    /// falls through and nothing happens.
    /// </summary>
    public async void Execute(ControlInformation elementInformation)
    {
      var shellView = GetShellView();

      if (elementInformation.TypeId.Equals(WellKnownExecutionTypes.OpenEditableWindow))
      {
        shellView.OpenWindow(elementInformation);

        return;
      }

      if (elementInformation.TypeId.Equals(WellKnownExecutionTypes.OpenDocumentEditor))
      {
        // For context ids that have a default editor, an already open editor for the mapped id is
        // reused before a new default is created, so repeated requests do not open duplicates.
        if (DefaultEditors.IsSupported(elementInformation.ContextId))
        {
          var editors = shellView.FindElements(DefaultEditors.Map(elementInformation.ContextId));

          if (editors.Count > 0)
          {
            // When several editors match, only the first one found is brought forward.
            shellView.UpdateContent(editors[0]);

            return;
          }

          // The default editor's position comes from DefaultEditors, whereas editors built by the
          // service below always go to Center.
          var (editorDefault, position) = DefaultEditors.CreateDefault(elementInformation.ContextId);
          SetContent(editorDefault, position);

          return;
        }

        // Any other context id gets its editor from the build service, which is awaited before the
        // editor is placed in the center.
        IEditorElement ed =     await _editorBuildService.GetEditor(elementInformation);

        var            editor = ed;
        var            pos    = EditorElementPosition.Center;
        SetContent(editor, pos);

        return;
      }

      if (elementInformation.TypeId.Equals(WellKnownExecutionTypes.ExecuteTask))
      {
        shellView.ExecuteTask(elementInformation);

        return;
      }

      if (elementInformation.TypeId.Equals(WellKnownExecutionTypes.OpenFolder))
      {
        // Within OpenFolder, the context id chooses which folder to open, and a context id that
        // matches none of the three does nothing.
        if (elementInformation.ContextId.Equals(WellKnownControlContextTypes.OpenPlcLibs))
        {
          ProcessExecutor.OpenFolderInExplorer(GlobalConstants.PlcLibsFolderPath);
        }
        else if (elementInformation.ContextId.Equals(WellKnownControlContextTypes.OpenProjectPath))
        {
          // Without a loaded solution there is no folder to show, so the request is ignored.
          if (_solutionService.LoadedSolutionInfo.HasValue)
          {
            // Explorer opens on the directory that holds the solution file, not on the file
            // itself.
            var folderName = new FileInfo(_solutionService.LoadedSolutionInfo.Value.FullFilePath).Directory!
              .FullName;
            ProcessExecutor.OpenFolderInExplorer(folderName);
          }
        }
        else if (elementInformation.ContextId.Equals(WellKnownControlContextTypes.SaveAs))
        {
          SaveFileDialog saveFileDialog = WindowHelper.CreateSaveAsDialog(GetShellView());

          // Only an OK result counts as the user choosing to save; any other dialog result leaves
          // the solution as it is.
          var userDecideToSaveFile = saveFileDialog.ShowDialog().Equals(DialogResult.OK);

          // The saved solution folder is copied to the chosen folder, its solution file takes the
          // chosen name, and the copy is opened in place of the original.
          if (userDecideToSaveFile && _solutionService.LoadedSolutionInfo.HasValue)
          {
            var solutionFile = _solutionService.LoadedSolutionInfo.Value.FullFilePath;
            var targetFolder = Path.GetDirectoryName(saveFileDialog.FileName)!;
            // Saving comes before the copy, so the folder is copied after the open documents have
            // been saved.
            await SaveAllDocuments();
            CopyHelper.CopyDirectory(Path.GetDirectoryName(solutionFile)!, targetFolder, true);
            // Example: solution X/a saved as Y/b copies folder X into Y, moves Y/a to Y/b
            // (replacing any existing Y/b), then opens Y/b in place of X/a.
            File.Move(Path.Combine(targetFolder, Path.GetFileName(solutionFile)), saveFileDialog.FileName, true);
            await OpenSolution(saveFileDialog.FileName);
          }
        }

        return;
      }
    }

    /// <summary>
    /// Returns whatever nullable result the shell view's dialog gives back.
    /// </summary>
    public bool? OpenDialog(ControlInformation elementInformation)
    {
      return GetShellView().OpenDialog(elementInformation);
    }

    public async Task OpenSolution(string filePath)
    {
      await GetShellView().OpenSolution(filePath);
    }

    /// <summary>
    /// Elements opened through this interface member always go to the center position.
    /// </summary>
    void IShellUiService.OpenElement(IEditorElement editorElement)
    {
      var position = EditorElementPosition.Center;

      SetContent(editorElement, position);
    }

    /// <summary>
    /// The start view opens in its own non-modal container window, so the call returns as soon as
    /// the window is shown.
    /// </summary>
    public void OpenStartWindow()
    {
      var startView = new Pages.Start.View.StartView();
      var config    = Windows.ContainerWindowConfig.DefaultNoButtonResizeByContent("Bridelor Studio", "");

      Windows.ContainerWindow window = new(config, startView);
      window.Show();
    }

    public async void OpenProjectItem(Pages.SolutionExplorer.View.TreeViewItemInfo treeViewItemInfo)
    {
      var position = GetPosition(treeViewItemInfo.TypeId);

      // The tree item's instance Guid is used as the editor element id, so an item that is already
      // open is found and shown rather than built again.
      var editorToSearch =  new EditorElementId(treeViewItemInfo.InstanceId.Guid);
      var editor =          GetShellView().FindElement(editorToSearch);

      if (editor.HasValue)
      {
        SetContent(editor.Value, position);

        return;
      }

      var editorActive = await _editorBuildService.GetEditor(treeViewItemInfo);

      SetContent(editorActive, position);
    }

    /// <summary>
    /// Every project item type maps to Center.
    /// </summary>
    private EditorElementPosition GetPosition(ProjectItemTypeId typeId)
    {
      return EditorElementPosition.Center;
    }

    /// <summary>
    /// If the shell throws, the status bar shows the generic error and no success message;
    /// otherwise it shows the solution-closed message.
    /// </summary>
    public async void CloseSolution()
    {
      try
      {
        await GetShellView().CloseSolution();
      }
      catch (Exception e)
      {
        _log.Error("Error in CloseSolution", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageSolutionClosed));
    }

    public async void CreateNewSolution()
    {
      try
      {
        await GetShellView().CreateNewSolution();
      }
      catch (Exception e)
      {
        _log.Error("Error in CreateNewSolution", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageSolutionCreated));
    }

    /// <summary>
    /// The diagnostic snapshot sits inside the try, so it runs only after a successful open, and a
    /// failure while taking it also produces the generic error.
    /// </summary>
    public async void OpenSolution()
    {
      try
      {
        await GetShellView().OpenSolution();
        LogDiagnosticSnapShot();
      }
      catch (Exception e)
      {
        _log.Error("Error in OpenSolution", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageSolutionOpened));
    }

    /// <summary>
    /// The shell's save runs synchronously, and both outcomes return an already completed task,
    /// which lets Execute await this method.
    /// </summary>
    public Task SaveAllDocuments()
    {
      try
      {
        GetShellView().SaveAllDocuments();
        LogDiagnosticSnapShot();
      }
      catch (Exception e)
      {
        _log.Error("Error in SaveAllDocuments", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return Task.CompletedTask;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageAllDocumentsSaved));

      return Task.CompletedTask;
    }

    /// <summary>
    /// When the shell reports no active document, the method returns without any status message.
    /// Otherwise the document's name is appended in brackets: a document named Main adds " (Main)".
    /// </summary>
    public async void SaveActiveDocument()
    {
      try
      {
        var docName = await GetShellView().SaveActiveDocument();

        if (docName.HasNoValue)
          return;

        var docFormatted = "(" + docName.Value.ElementName + ")";

        SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageActiveDocumentsSaved
          + " " + docFormatted));
        LogDiagnosticSnapShot();
      }
      catch (Exception e)
      {
        _log.Error("Error in SaveActiveDocument", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));
      }
    }

    /// <summary>
    /// Follows the same flow as SaveActiveDocument for undo, but takes no diagnostic snapshot.
    /// </summary>
    public async void SendUndoActiveDocument()
    {
      try
      {
        var docName = await GetShellView().SendUndoActiveDocument();

        if (docName.HasNoValue)
          return;

        var docFormatted = "(" + docName.Value.ElementName + ")";

        SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageActiveDocumentsUndo
          + " " + docFormatted));
      }
      catch (Exception e)
      {
        _log.Error("Error in SaveActiveDocument", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));
      }
    }

    /// <summary>
    /// Redo follows the undo flow, with its own status message.
    /// </summary>
    public async void SendRedoActiveDocument()
    {
      try
      {
        var docName = await GetShellView().SendRedoActiveDocument();

        if (docName.HasNoValue)
          return;

        var docFormatted = "(" + docName.Value.ElementName + ")";

        SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageActiveDocumentsRedo
          + " " + docFormatted));
      }
      catch (Exception e)
      {
        _log.Error("Error in SaveActiveDocument", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));
      }
    }

    /// <summary>
    /// Delete is sent to the active document the same way, and the status message names that
    /// document.
    /// </summary>
    public async void SendDeleteActiveDocument()
    {
      try
      {
        var docName = await GetShellView().SendDeleteActiveDocument();

        if (docName.HasNoValue)
          return;

        var docFormatted = "(" + docName.Value.ElementName + ")";

        SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageActiveDocumentsDelete
          + " " + docFormatted));
      }
      catch (Exception e)
      {
        _log.Error("Error in SaveActiveDocument", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));
      }
    }

    /// <summary>
    /// The shell closes the documents synchronously. A failure shows the generic error instead of
    /// the all-closed message.
    /// </summary>
    public void CloseAllActiveDocuments()
    {
      try
      {
        GetShellView().CloseAllActiveDocuments();
      }
      catch (Exception e)
      {
        _log.Error("Error in CloseAllActiveDocuments", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_ActionMessageAllDocumentsClosed));
    }

    /// <summary>
    /// Ids that match no open element are ignored; only an element that is found is closed.
    /// </summary>
    public async void CloseDocument(EditorElementId editorElementId)
    {
      var editor = GetShellView().FindElement(editorElementId);

      if (editor.HasNoValue)
        return;

      await GetShellView().CloseDocument(editor.Value);
    }

    /// <summary>
    /// The element is renamed first, and then the shell refreshes its document so the new name
    /// shows. Unknown ids are ignored.
    /// </summary>
    public async void RenameDocument(EditorElementId editorElementId, string newName)
    {
      var editor = GetShellView().FindElement(editorElementId);

      if (editor.HasNoValue)
        return;

      var editorElement = editor.Value;
      editorElement.Rename(newName);

      await GetShellView().UpdateDocument(editorElement);
    }

    /// <summary>
    /// The existing content is cleared before the default layout is applied.
    /// </summary>
    public void SetEmptyContentWithDefaultLayout()
    {
      GetShellView().CleanupAllContent();
      GetShellView().SetDefaultLayout();
    }

    /// <summary>
    /// Every open path in this class ends here. Success sets the status to ready, while failure
    /// logs the exception and shows the generic error.
    /// </summary>
    private void SetContent(IEditorElement document, EditorElementPosition position)
    {
      try
      {
        GetShellView().SetContent(document, position);
      }
      catch (Exception e)
      {
        _log.Error("Error in SetContent", e);
        SetInStatusBar(StatusInformation.Error(ShellResource.StudioStatusBar_GenericError));

        return;
      }

      SetInStatusBar(StatusInformation.ActionDone(ShellResource.StudioStatusBar_Ready));
    }

    /// <summary>
    /// Each prompt checks readiness first, because the owner window used for centring comes from
    /// Init.
    /// </summary>
    public Answer AskUserYesNoQuestion(string title, string question)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithYesNoButtonResizeByContent(title, "");
      var view   = new YesNoConfirmationView(question);

      return OpenContainerWindow(config, view);
    }

    public Answer AskUserYesNoWarning(string title, string question)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithYesNoButtonResizeByContent(title, "");
      var view = new YesNoWarningView(question);

      return OpenContainerWindow(config, view);
    }

    public Answer AskUserOkCancelQuestion(string title, string question)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(title, "");
      var view   = new OkCancelConfirmationView(question);

      return OpenContainerWindow(config, view);
    }

    public void InformUserForInformation(string message)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleInformation, "");
      var view   = new InformationView(message);
      OpenContainerWindow(config, view);
    }

    public void InformUserForWarning(string message)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleWarning, "");
      var view   = new WarningView(message);
      OpenContainerWindow(config, view);
    }

    public void InformUserForError(string message)
    {
      VerifyReady();

      var config = Windows.ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleError, "");
      var view   = new ErrorView(message);
      OpenContainerWindow(config, view);
    }

    /// <summary>
    /// Shows the window modally over the owner and returns ShowDialog's result together with an
    /// optional UI action.
    /// </summary>
    private Answer OpenContainerWindow(Windows.ContainerWindowConfig containerWindowConfig,
      Windows.ContainerWindowUserControl view)
    {
      Windows.ContainerWindow window = new(containerWindowConfig, view)
      {
        Owner = _owner, WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      var result = window.ShowDialog();

      // Only the most recent detected action is kept: if the window detected Yes and then No, the
      // answer carries No. When none were detected, the answer carries Nothing.
      if (window.DetectedUiActions.Any())
      {
        return Answer.Create(result,
          Maybe.From(window.DetectedUiActions[window.DetectedUiActions.Count - 1].UiAction));
      }

      return Answer.Create(result, Maybe.Nothing<Windows.UiActionId>());
    }

    public void SetPropertyGrid(Property.View.IPropertyGridContent content) =>
      GetShellView().SetPropertyGrid(content);

    public Property.View.IPropertyGridContent GetPropertyGrid() => GetShellView().GetPropertyGrid();

    public void SetInStatusBar(StatusInformation statusInformation) =>
      GetShellView().SetInStatusBar(statusInformation);

    private void LogDiagnosticSnapShot()
    {
      // Passing true makes the garbage collector collect before measuring, so the logged figure is
      // memory still in use, and the call blocks while the collection runs.
      var memory = GC.GetTotalMemory(true);

      var openedItems = GetShellView().GetAllEditorElements();

      _log.Info($"Total Memory GC = {memory}; Opened Items Count = {openedItems.Count} ");
    }

    /// <summary>
    /// Goes to the shell directly, so Init must have run first.
    /// </summary>
    public Answer AskUserConfirmCloseUnsavedChanges()
    {
      return _shell!.AskUserConfirmCloseUnsavedChanges();
    }
  }
}
