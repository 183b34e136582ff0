/*
 * Loads a composition through the shared composition service and builds an interface text from its
 * name and connection points. Name, description and code are shown in text boxes and a syntax
 * editor. Every code change reruns the parser against that interface and shows its error message.
 * Saving writes back only name, description and code.
 */
using System.Windows.Controls;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Function;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Shell.View.Editor.View;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Features.FunctionComposition.View;

/// <summary>
/// The editor of a function composition: its name, its description and its code, which is checked
/// against the interface made from the composition's connection points.
/// </summary>
public partial class FunctionCompositionEditView : EditorElementUserControl
{
    private readonly FunctionCompositionCollectionId _collectionId;
    private readonly FunctionCompositionId _id;
    private readonly IFunctionCompositionService _compositionService;
    /// <summary>
    /// Rebuilt on each reload from the stored name, so renaming in the text box does not change the
    /// interface until a save and a reload.
    /// </summary>
    private string _interface = string.Empty;
    private bool _isLoading;

    public FunctionCompositionEditView(FunctionCompositionCollectionId collectionId, FunctionCompositionId id,
        FunctionInterfaceCollectionId functionInterfaceCollectionId, GroupInfoCollectionId groupInfoCollectionId)
    {
        InitializeComponent();
        _collectionId = collectionId;
        _id = id;
        _compositionService = ServiceAdapter.GetSharedService<IFunctionCompositionService>();
        RadSyntaxEditor.AllowScaling = false;
        RadSyntaxEditor.UseMonospacedFontOptimization = true;
        RadSyntaxEditor.TaggersRegistry.RegisterTagger(new StructureTextTagger(RadSyntaxEditor));
        SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditor);
        // The reload is not awaited, so the constructor returns before the controls are filled.
        _ = ReloadAsync();
    }

    public override async Task ReloadAsync()
    {
        _isLoading = true;
        var composition = await _compositionService.Get(_collectionId, _id);
        _interface = DriverParseHelper.GetFunctionBlockInterfaceFromConnections(composition.Name, composition.ConnectionPoints.ToList());
        TextBoxName.Text = composition.Name;
        TextBoxDescription.Text = composition.Description;
        RadSyntaxEditor.Document = new TextDocument(composition.SourceCode);
        // Checking here as well makes the error text match the loaded code, whether or not a
        // content change event fires.
        CheckCode();
        _isLoading = false;
        HasUnsavedChanges = false;
    }

    private void CheckCode()
    {
        var checker = new FunctionSyntaxEditorViewModel();
        checker.Parse(_interface, RadSyntaxEditor.Document.CurrentSnapshot.GetText());
        TextBlockErrorMessage.Text = checker.ErrorMessage;
    }

    private void RadSyntaxEditor_DocumentContentChanged(object sender, TextContentChangedEventArgs e)
    {
        CheckCode();
        // Code is checked on every change, including during loading, but only changes made outside
        // loading mark the view as unsaved.
        if (!_isLoading) HasUnsavedChanges = true;
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!_isLoading) HasUnsavedChanges = true;
    }

    public override async Task OnSaveAsync()
    {
        // The stored record is fetched again and copied with 'with', so fields not edited here,
        // such as the connection points, keep their stored values.
        var composition = await _compositionService.Get(_collectionId, _id);
        await _compositionService.Update(_collectionId, composition with
        {
            Name = TextBoxName.Text,
            Description = TextBoxDescription.Text,
            SourceCode = RadSyntaxEditor.Document.CurrentSnapshot.GetText()
        });
        HasUnsavedChanges = false;
    }
}
