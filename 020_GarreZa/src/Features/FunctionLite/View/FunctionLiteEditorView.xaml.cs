/*
 * Hosts the editor for one function template, with a header editor that shows the function
 * definition the view model builds from the form fields and a body editor whose code is recompiled
 * through the view model on every text change. Each form-field change records a snapshot of the
 * view model's data in a bounded undo/redo cache and then rebuilds the header. Undo and Redo
 * commands from the shell restore a cached snapshot through the view model. They also set a flag
 * so that the next checkpoint request is skipped rather than recorded as a new edit. Saving
 * rebuilds the header, recompiles the body and then hands persistence to the view model.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Features.FunctionLite.Model;
using GarreZa.Features.FunctionLite.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Function;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;
using Telerik.Windows.Controls;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Features.FunctionLite.View
{
    public partial class FunctionLiteEditorView : EditorElementUserControl
    {
        private readonly FunctionLiteEditorViewModel _vm;

        /// <summary>
        /// Capacity handed to the undo/redo cache, which stores one snapshot of view-model data per
        /// recorded checkpoint.
        /// </summary>
        private const int UndoRedoCacheCapacity = 15;
        /// <summary>
        /// Set just before an undo or redo applies a snapshot; SetUndoRedoCheckpoint clears it and
        /// returns without recording, so exactly one following checkpoint request is swallowed.
        /// </summary>
        private bool _undoRedoOperation;
        private readonly Calsavex.Logging.ILog _log = Calsavex.Logging.Log.Create<FunctionLiteEditorView>();
        private UndoRedoCache<FunctionLiteEditorViewData> _undoRedoCache = new UndoRedoCache<FunctionLiteEditorViewData>(UndoRedoCacheCapacity);

        public FunctionLiteEditorView(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
        {
            InitializeComponent();
            // The view model must exist before InitSyntaxEditorControl and
            // RefreshVariableDefinitionEditor run, since both read from _vm.
            _vm = Initialize<FunctionLiteEditorViewModel, (FunctionTemplateCollectionId, FunctionTemplateId)>((collectionId, id));

            InitSyntaxEditorControl();

            RefreshVariableDefinitionEditor();

            // Records the loaded state as the first cache entry, giving Undo a baseline to return
            // to.
            SetUndoRedoCheckpoint();
        }

        /// <summary>
        /// Body edits recompile but record no undo checkpoint; only the form-field handlers below
        /// add cache entries.
        /// </summary>
        private void RadSyntaxEditor_DocumentContentChanged(object sender, TextContentChangedEventArgs e) => CompileCode();

        /// <summary>
        /// Reads the body text on the calling thread, then runs compilation through the Dispatcher;
        /// Invoke blocks until the view model has compiled. The text is returned, though the
        /// callers here discard it.
        /// </summary>
        private string CompileCode()
        {
            string code = GetCodeAsText();
            Dispatcher.Invoke(() => { _vm.CompileCode(code); });
            return code;
        }

        /// <summary>
        /// Returns only the body editor's text from its current snapshot; the header is regenerated
        /// from the view model, not read back.
        /// </summary>
        internal string GetCodeAsText() => RadSyntaxEditor.Document.CurrentSnapshot.GetText();

        /// <summary>
        /// Replaces the header editor's whole document with the definition text the view model
        /// builds from its current fields, so any text typed into that editor is discarded on each
        /// refresh.
        /// </summary>
        private void RefreshVariableDefinitionEditor() => RadSyntaxEditorFunctionDefinitionStart.Document = new TextDocument(_vm.GetFunctionDefinition());

        private void InitSyntaxEditorControl()
        {
            // Drops the first scrollable left margin of the header editor only; the body editor
            // keeps its default margins.
            RadSyntaxEditorFunctionDefinitionStart.Margins.ScrollableLeft.RemoveAt(0);
            RadSyntaxEditorFunctionDefinitionStart.AllowScaling = false;
            RadSyntaxEditorFunctionDefinitionStart.UseMonospacedFontOptimization = true;
            RadSyntaxEditorFunctionDefinitionStart.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditorFunctionDefinitionStart));
            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditorFunctionDefinitionStart);

            RadSyntaxEditor.Document = new TextDocument(_vm.CurrentCodeBody);
            RadSyntaxEditor.AllowScaling = false;
            RadSyntaxEditor.UseMonospacedFontOptimization = true;
            RadSyntaxEditor.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditor));
            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditor);
        }

        /// <summary>
        /// Every field handler below keeps the same order, snapshot first and header rebuild
        /// second, so each field change adds one cache entry unless an undo or redo has just set
        /// _undoRedoOperation.
        /// </summary>
        private void TextBoxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void Argument_Checked(object sender, RoutedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void Argument_Unchecked(object sender, RoutedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void TextBoxArgumentIn1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void TextBoxArgumentIn2_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void TextBoxArgumentOut1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void TextBoxExternalIO_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void ComboBoxPlcTypeArgumentIn1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void ComboBoxPlcTypeArgumentIn2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void ComboBoxPlcTypeArgumentOut1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        private void ComboBoxPlcTypeExternalIO_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetUndoRedoCheckpoint();
            RefreshVariableDefinitionEditor();
        }

        /// <summary>
        /// Writes the cache's start, current and end indices plus its entry count, traced around
        /// each checkpoint and after each undo and redo.
        /// </summary>
        private void LogInfo(string prefix, UndoRedoCache<FunctionLiteEditorViewData> undoRedoCache)
        {
            var message = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                            $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";

            _log.Info(message);
        }

        private void SetUndoRedoCheckpoint()
        {
            if (_undoRedoOperation)
            {
                _undoRedoOperation = false;
                return;
            }

            LogInfo("SetUndoRedoCheckpoint(BEFORE)", _undoRedoCache);

            // The snapshot comes from the view model, so the cache holds view-model data rather
            // than editor text.
            var state = _vm.GetData();

            _undoRedoCache.Add(state);

            LogInfo("SetUndoRedoCheckpoint(AFTER)", _undoRedoCache);
        }


        /// <summary>
        /// The header is rebuilt and the body compiled from the current text before Save runs, so
        /// the view model has compiled the latest code when it saves.
        /// </summary>
        public override Task OnSaveAsync()
        {
            RefreshVariableDefinitionEditor();
            CompileCode();

            return _vm.Save();
        }

        public override Task OnClosedAsync() => Task.CompletedTask;

        public override Task ReloadAsync() => Task.CompletedTask;

        public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            if (command.Type == EditorCommandType.Undo)
            {
                // Undo returns null when there is no earlier entry; the command then ends with an
                // empty response, leaving the flag and the view model unchanged.
                var data = _undoRedoCache.Undo();
                if (data == null)
                {
                    return EditorCommandResponse.Empty();
                }

                // With the flag raised before SetData, the next SetUndoRedoCheckpoint call clears
                // it and records nothing, so the restored snapshot is not re-added as a new entry.
                _undoRedoOperation = true;

                _vm.SetData(data);

                LogInfo("After Undo ", _undoRedoCache);
            }

            if (command.Type == EditorCommandType.Redo)
            {
                // Mirrors the Undo branch: null means there is nothing to redo.
                var data = _undoRedoCache.Redo();
                if (data == null)
                {
                    return EditorCommandResponse.Empty();
                }

                _undoRedoOperation = true;

                _vm.SetData(data);

                LogInfo("After Redo ", _undoRedoCache);
            }

            // Other command types, as well as a successful undo or redo, all answer with an empty
            // response.
            return EditorCommandResponse.Empty();
        }
    }
}
