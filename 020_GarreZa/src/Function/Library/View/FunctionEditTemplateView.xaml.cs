/*
 * Hosts the editor for one function template and keeps a syntax editor showing the variable
 * declaration text that the view model generates for it. The constructor builds the view model
 * from four ids, sets up the syntax editor, and subscribes to the view model's
 * ChangeForVariableDeclaration event. The declaration is fetched again and rendered after each of
 * these: that event, a save, an undo or redo step, the name box losing focus, or a checkbox
 * change. Undo and redo take snapshots from the view model's UndoRedoCache and push them back
 * through SetData.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using Calsavex.Logging;
using GarreZa.Features.UndoRedo;
using GarreZa.Function.Library.ViewModel;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Telerik.Windows.SyntaxEditor.Core;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Function.Library.View;

public partial class FunctionEditTemplateView : EditorElementUserControl
{
    /// <summary>
    /// Returned by Initialize in the constructor, and used by every handler below.
    /// </summary>
    private FunctionEditTemplateViewModel _vm;
    private ISolutionExplorerController _solutionExplorerController;
    private readonly ILog _log = Log.Create<FunctionEditTemplateView>();
    /// <summary>
    /// Initial height of the relations grid row in device-independent pixels, applied once in the
    /// constructor.
    /// </summary>
    private const double DefaultRelationsRowHeight = 64;

    public FunctionEditTemplateView(FunctionTemplateCollectionId collectionId, FunctionTemplateId id, GroupInfoCollectionId groupInfoCollectionId, FunctionInterfaceCollectionId functionInterfaceCollectionId)
    {
        InitializeComponent();
        // The four ids travel as one tuple to Initialize, which returns the view model this view
        // works against.
        _vm = Initialize<FunctionEditTemplateViewModel, (FunctionTemplateCollectionId, FunctionTemplateId, GroupInfoCollectionId, FunctionInterfaceCollectionId)>((collectionId, id, groupInfoCollectionId, functionInterfaceCollectionId));
        // Kept so that a save can refresh the solution explorer afterwards.
        _solutionExplorerController = ServiceAdapter.GetUiController<ISolutionExplorerController>();
        // Runs before the event subscription below, and already loads the declaration once through
        // the parameterless refresh.
        InitSyntaxEditorControl();

        // Any declaration change the view model reports re-renders the editor; OnClosedAsync
        // removes this handler again.
        _vm.ChangeForVariableDeclaration += RefreshVariableDefinitionEditor;

        RowRelations.Height = new GridLength(DefaultRelationsRowHeight);
    }

    /// <summary>
    /// Asks the view model for the current declaration on the UI dispatcher and hands the text to
    /// the two-argument overload.
    /// </summary>
    private async void RefreshVariableDefinitionEditor()
    {
        await Dispatcher.InvokeAsync(async () =>
        {
            string variableDeclaration = await _vm.GetVariableDeclaration();
            // The overload never reads its sender, so an empty string is passed for it.
            RefreshVariableDefinitionEditor("", variableDeclaration);
        });
    }

    /// <summary>
    /// Its signature matches an (object?, string) event handler. It replaces the whole document
    /// instead of editing it, so the editor text always equals the last declaration passed in.
    /// </summary>
    private async void RefreshVariableDefinitionEditor(object? sender, string code)
    {
        await Dispatcher.InvokeAsync(async () =>
        {
            RadSyntaxEditorFunctionDefinitionStart.Document = new TextDocument(code);
        });
    }

    private void InitSyntaxEditorControl()
    {
        // Drops the first entry from the editor's scrollable left margins.
        RadSyntaxEditorFunctionDefinitionStart.Margins.ScrollableLeft.RemoveAt(0);
        RadSyntaxEditorFunctionDefinitionStart.AllowScaling = false;
        RadSyntaxEditorFunctionDefinitionStart.UseMonospacedFontOptimization = true;
        RadSyntaxEditorFunctionDefinitionStart.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditorFunctionDefinitionStart));
        SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditorFunctionDefinitionStart);
        // First fill of the editor, done after the style and tagger are in place.
        RefreshVariableDefinitionEditor();
    }

    /// <summary>
    /// Disposes the view model and detaches the handler, so a closed view is no longer refreshed.
    /// </summary>
    public override Task OnClosedAsync()
    {
        _vm.Dispose();
        _vm.ChangeForVariableDeclaration -= RefreshVariableDefinitionEditor;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The view model saves first, then the editor is re-rendered from the saved state, and only
    /// then is the solution explorer refreshed.
    /// </summary>
    public override async Task OnSaveAsync()
    {
        await _vm.Save();
        RefreshVariableDefinitionEditor();
        _solutionExplorerController.Refresh();
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// For Undo or Redo, a null snapshot means there is no step to move to, and the view model is
    /// left untouched. Otherwise the snapshot is applied, the editor re-rendered and the cache
    /// positions logged. Every command type ends with an empty response.
    /// </summary>
    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        if (command.Type == EditorCommandType.Undo)
        {
            var data = _vm.UndoRedoCache.Undo();
            if (data == null)
            {
                return EditorCommandResponse.Empty();
            }

            _vm.SetData(data);
            RefreshVariableDefinitionEditor();
            LogInfo("After Undo ", _vm.UndoRedoCache);
        }

        if (command.Type == EditorCommandType.Redo)
        {
            var data = _vm.UndoRedoCache.Redo();
            if (data == null)
            {
                return EditorCommandResponse.Empty();
            }

            _vm.SetData(data);
            RefreshVariableDefinitionEditor();
            LogInfo("After Redo ", _vm.UndoRedoCache);
        }

        return EditorCommandResponse.Empty();
    }

    /// <summary>
    /// Writes one line of cache positions, for example "After Undo  :: StartIndex = 0, CurrentIndex
    /// = 2, EndIndex = 3, CountEntries = 4".
    /// </summary>
    private void LogInfo(string prefix, UndoRedoCache<FunctionTemplateDto> undoRedoCache)
    {
        var info = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                   $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
        _log.Info(info);
    }

    /// <summary>
    /// Leaving the name box records an undo checkpoint, so a name edit becomes a single undo step;
    /// the declaration is then re-rendered.
    /// </summary>
    private void TextBoxTemplateName_LostFocus(object sender, RoutedEventArgs e)
    {
        _vm.SetUndoRedoCheckpoint();
        RefreshVariableDefinitionEditor();
    }

    /// <summary>
    /// Checkbox changes only re-render the declaration and set no undo checkpoint.
    /// </summary>
    private void CheckBox_Changed(object sender, RoutedEventArgs e)
    {
        RefreshVariableDefinitionEditor();
    }
}
