/*
 * Loads the composition instance and all function instances of the project's collection, fills
 * name and description, and adds one receiver view per receiver. Edits in the text boxes or in any
 * receiver selection mark unsaved changes. Saving fetches the stored instance again, collects each
 * receiver view's selection by receiver id, and writes back name, description and the receivers'
 * used functions.
 */
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Driver.Instance.Model;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.FunctionComposition.View;

/// <summary>
/// The editor of a composition instance: its name, its description and, for each receiver, the
/// function instances of the sequence that the receiver uses.
/// </summary>
public partial class FunctionCompositionInstanceView : EditorElementUserControl
{
    private readonly FunctionCompositionInstanceId _id;
    private readonly FunctionCollectionProjectInfo _projectInfo;
    private readonly IFunctionCompositionInstanceService _compositionInstanceService;
    private readonly IFunctionInstanceService _functionInstanceService;
    private bool _isLoading;

    public FunctionCompositionInstanceView(FunctionCompositionInstanceId id, FunctionCollectionProjectInfo projectInfo)
    {
        InitializeComponent();
        _id = id;
        _projectInfo = projectInfo;
        _compositionInstanceService = ServiceAdapter.GetSharedService<IFunctionCompositionInstanceService>();
        _functionInstanceService = ServiceAdapter.GetSharedService<IFunctionInstanceService>();
        _ = ReloadAsync();
    }

    public override async Task ReloadAsync()
    {
        _isLoading = true;
        var instance = await _compositionInstanceService.Get(_projectInfo.CompositionInstanceCollectionId, _id);
        var functionInstances = await _functionInstanceService.GetAll(_projectInfo.CollectionId);
        TextBoxName.Text = instance.Name;
        TextBoxDescription.Text = instance.Description;
        // Clearing first makes a reload replace the receiver views instead of adding a second set.
        StackPanelReceivers.Children.Clear();
        foreach (var receiver in instance.Receivers)
        {
            var view = new CompositionReceiverView(receiver, functionInstances);
            // This handler does not check _isLoading. The receiver view makes its preselection
            // before the handler is attached, so the preselection is not counted as an edit.
            view.SelectionChanged += (_, _) => HasUnsavedChanges = true;
            StackPanelReceivers.Children.Add(view);
        }

        _isLoading = false;
        HasUnsavedChanges = false;
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!_isLoading) HasUnsavedChanges = true;
    }

    public override async Task OnSaveAsync()
    {
        var instance = await _compositionInstanceService.Get(_projectInfo.CompositionInstanceCollectionId, _id);
        // Keyed by receiver id; ToDictionary throws if two views report the same id.
        var used = StackPanelReceivers.Children.OfType<ICompositionReceiverView>().Select(v => v.GetData()).ToDictionary(d => d.Id);
        // Stored receivers with no matching view keep their used functions. For example, a
        // receiver added to storage since the last reload is kept unchanged.
        await _compositionInstanceService.Update(_projectInfo.CompositionInstanceCollectionId, instance with
        {
            Name = TextBoxName.Text,
            Description = TextBoxDescription.Text,
            Receivers = instance.Receivers
                .Select(r => used.TryGetValue(r.Id, out var data) ? r with { UsedFunctions = data.UsedFunctions } : r)
                .ToList()
        });
        HasUnsavedChanges = false;
    }
}
