/*
 * Shows an editable function entry split across three syntax editors: a header generated by the
 * view model from the entry's name, type and arguments, a body taken from the entry's source code,
 * and a fixed END_FUNCTION footer. Adding or deleting an argument, changing the type or PLC type,
 * and editing the name all rebuild the header. Whenever the body text changes, and on save, the
 * three editors' texts are joined and compiled through the view model. Saving does nothing more,
 * and every shell command gets an empty response.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Features.FunctionLite.Model;
using GarreZa.Features.FunctionLite.ViewModel;
using GarreZa.Function;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Telerik.Windows.Controls;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Features.FunctionLite.View
{
    public partial class FunctionLiteView : EditorElementUserControl
    {
        private readonly FunctionLiteViewModel _vm;

        public FunctionLiteView(FunctionLiteEntry entry)
        {
            InitializeComponent();
            _vm = Initialize<FunctionLiteViewModel, FunctionLiteEntry>(entry);

            InitSyntaxEditorControl();
        }

        private void InitSyntaxEditorControl()
        {
            RadSyntaxEditorFunctionDefinitionStart.Margins.ScrollableLeft.RemoveAt(0);
            RadSyntaxEditorFunctionDefinitionStart.AllowScaling = false;
            RadSyntaxEditorFunctionDefinitionStart.UseMonospacedFontOptimization = true;
            RadSyntaxEditorFunctionDefinitionStart.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditorFunctionDefinitionStart));
            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditorFunctionDefinitionStart);

            RadSyntaxEditorFunctionDefinitionEnd.Margins.ScrollableLeft.RemoveAt(0);
            // The footer text is set once here and never rewritten, unlike the header.
            RadSyntaxEditorFunctionDefinitionEnd.Document = new TextDocument("END_FUNCTION");
            RadSyntaxEditorFunctionDefinitionEnd.AllowScaling = false;
            RadSyntaxEditorFunctionDefinitionEnd.UseMonospacedFontOptimization = true;
            RadSyntaxEditorFunctionDefinitionEnd.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditorFunctionDefinitionEnd));
            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditorFunctionDefinitionEnd);

            // The body starts from the entry's stored source code.
            RadSyntaxEditor.Document = new TextDocument(_vm.FunctionLiteEntry.SourceCode);
            RadSyntaxEditor.AllowScaling = false;
            RadSyntaxEditor.UseMonospacedFontOptimization = true;
            RadSyntaxEditor.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditor));
            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditor);
        }

        /// <summary>
        /// Compiles the full joined text, not just the body; Dispatcher.Invoke runs the view
        /// model's compile on the UI thread and blocks until it finishes.
        /// </summary>
        private string CompileCode()
        {
            string code = GetCodeAsText();

            Dispatcher.Invoke(() =>
            {
                _vm.CompileCode(code);
            });

            return code;
        }

        /// <summary>
        /// Joins header, body and footer with the platform newline, so header H and body B give the
        /// three lines H, B and END_FUNCTION. The header is read back from its editor, so it
        /// reflects the fields only as of the last RewriteFunctionDefinition.
        /// </summary>
        internal string GetCodeAsText()
        {
            var text = new System.Text.StringBuilder();
            text.Append(RadSyntaxEditorFunctionDefinitionStart.Document.CurrentSnapshot.GetText());
            text.Append(System.Environment.NewLine);
            text.Append(RadSyntaxEditor.Document.CurrentSnapshot.GetText());
            text.Append(System.Environment.NewLine);
            text.Append(RadSyntaxEditorFunctionDefinitionEnd.Document.CurrentSnapshot.GetText());
            return text.ToString();
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            _vm.Add();
            RewriteFunctionDefinition();
        }

        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks whose sender is not a MenuItem bound to a FunctionLiteArgument.
            if (sender is MenuItem item && item.DataContext is FunctionLiteArgument argument)
            {
                _vm.Delete(argument);
                RewriteFunctionDefinition();
            }
        }

        private void ComboBoxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change with nothing added, such as a cleared selection, is ignored;
            // otherwise the first added item must be a FunctionLiteType or the cast throws.
            if (e.AddedItems.Count > 0)
            {
                _vm.SelectionChanged((FunctionLiteType)e.AddedItems[0]);
                RewriteFunctionDefinition();
            }
        }

        /// <summary>
        /// Only rebuilds the header; the view model is not called here.
        /// </summary>
        private void ComboBoxPlcType_SelectionChanged(object sender, SelectionChangedEventArgs e) => RewriteFunctionDefinition();

        /// <summary>
        /// Replaces the header document wholesale with freshly generated definition text.
        /// </summary>
        private void RewriteFunctionDefinition() => RadSyntaxEditorFunctionDefinitionStart.Document = new TextDocument(_vm.GetFunctionDefinition());

        private void TextBoxName_TextChanged(object sender, TextChangedEventArgs e) => RewriteFunctionDefinition();

        /// <summary>
        /// For Comparison entries, the context menu is suppressed while the first argument is
        /// selected, so that argument cannot be deleted through the menu; other types and other
        /// rows keep the menu.
        /// </summary>
        private void ListBoxArguments_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (_vm.FunctionLiteEntry.Type == FunctionLiteType.Comparison)
            {
                if (ListBoxArguments.Items.Count > 0 && ListBoxArguments.SelectedItem == ListBoxArguments.Items[0])
                {
                    e.Handled = true;
                }
            }
        }

        private void RadSyntaxEditor_DocumentContentChanged(object sender, TextContentChangedEventArgs e) => CompileCode();

        /// <summary>
        /// Only recompiles the joined text; no view-model save call is made here.
        /// </summary>
        public override Task OnSaveAsync()
        {
            CompileCode();
            return Task.CompletedTask;
        }

        public override Task OnClosedAsync() => Task.CompletedTask;

        public override Task ReloadAsync() => Task.CompletedTask;

        /// <summary>
        /// No undo/redo or other command handling; every command gets an empty response.
        /// </summary>
        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command) => Task.FromResult(EditorCommandResponse.Empty());
    }
}
