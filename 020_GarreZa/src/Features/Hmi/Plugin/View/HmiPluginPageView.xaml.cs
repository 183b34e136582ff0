/*
 * Hosts an HMI plugin page's code in a syntax editor. The constructor builds the view model from
 * the page and info ids, then loads the page code with C# highlighting and listens for the view
 * model's item updates so that an updated entry replaces the editor text. Each edit copies the
 * full editor text back into the view model's page and marks the view as unsaved. Saving goes
 * through the view model and then clears that flag. Closing removes the update handler.
 */
using Bridelor.Project.Model.Ids;

using GarreZa.Features.Hmi.Plugin.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

using Telerik.Windows.Controls.SyntaxEditor.Tagging.Taggers;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Features.Hmi.Plugin.View
{
    /// <summary>
    /// Interaction logic for HmiPluginPageView.xaml
    /// </summary>
    public partial class HmiPluginPageView : EditorElementUserControl
    {
        private readonly HmiPluginPageViewModel _vm;

        public HmiPluginPageView(HmiPluginPageId pageId, HmiInfoId infoId)
        {
            InitializeComponent();
            // The base class's Initialize takes both ids as one tuple and returns the typed view
            // model.
            _vm = Initialize<HmiPluginPageViewModel, (HmiPluginPageId PageId, HmiInfoId InfoId)>((pageId, infoId));
            // This runs after _vm is assigned because it reads the page code from the view model.
            SetSyntaxEditorCode(_vm.PluginPage.Code);
            Subscribe();
        }


        private void SetSyntaxEditorCode(string code)
        {
            RadSyntaxEditor.TaggersRegistry.RegisterTagger(new CSharpTagger(RadSyntaxEditor));
            // A new TextDocument replaces the editor's whole text, not just the changed part.
            RadSyntaxEditor.Document = new TextDocument(code);
        }

        private void Subscribe()
        {
            _vm.ItemUpdated += Reload;
        }

        private void Reload(object sender, Common.Model.HmiPluginPageEntry hmiPluginPage)
        {
            SetSyntaxEditorCode(hmiPluginPage.Code);
        }

        private void RadSyntaxEditor_DocumentContentChanged(object sender, TextContentChangedEventArgs e)
        {
            // The null check skips copying the text when the view model has no page.
            if (_vm.PluginPage != null)
            {
                // The whole snapshot text is copied on every change, so the page code always
                // matches the editor.
                _vm.PluginPage.Code = RadSyntaxEditor.Document.CurrentSnapshot.GetText();
                HasUnsavedChanges = true;
            }
        }

        private void Unsubscribe()
        {
            // Removing the handler stops view-model updates from reaching a closed view.
            _vm.ItemUpdated -= Reload;
        }

        public override async System.Threading.Tasks.Task OnSaveAsync()
        {
            await _vm.Save();
            // The flag is cleared only after the save finishes, so a save that throws leaves it
            // set.
            HasUnsavedChanges = false;
        }

        public override System.Threading.Tasks.Task OnClosedAsync()
        {
            Unsubscribe();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override System.Threading.Tasks.Task ReloadAsync()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override System.Threading.Tasks.Task<IEditorCommandResponse?> OnSendCommand(IEditorCommand command)
        {
            // No command is handled here; each command gets an empty response.
            return System.Threading.Tasks.Task.FromResult<IEditorCommandResponse?>(EditorCommandResponse.Empty());
        }
    }
}
