/*
 * Shows three lists of function templates (regular, lite and composition), filled from a view
 * model built from a project id, a reference description collection id and a reference description
 * id. Picking an item in one list clears the selection in the other two, so only the newest pick
 * stays highlighted. Each pick is then passed to the view model method for that list. Saving,
 * closing, reloading and commands do no work here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.DriverEditor.View;

/// <summary>
/// Interaction logic for FunctionReferencesView.xaml
/// </summary>
public partial class FunctionReferencesView : EditorElementUserControl
{
    private readonly FunctionReferencesViewModel _vm;
    
    public FunctionReferencesView(ProjectConfigurationId projectId, ReferenceDescriptionCollectionId referenceDescCollectionId, ReferenceDescriptionId referenceDescriptionId)
    {
        InitializeComponent();

        // The three ids go to Initialize as one tuple, which returns the view model. This must run
        // after InitializeComponent, because the list boxes filled below are created there.
        _vm = Initialize<FunctionReferencesViewModel, (ProjectConfigurationId projectId, ReferenceDescriptionCollectionId referenceDescCollectionId, ReferenceDescriptionId referenceDescriptionId)>((projectId, referenceDescCollectionId, referenceDescriptionId));
        ListBoxTemplates.ItemsSource = _vm.GetFunctionTemplateItems();
        ListBoxFunctionLiteTemplates.ItemsSource = _vm.GetFunctionTemplateLiteItems();
        ListBoxFunctionCompositionTemplates.ItemsSource = _vm.GetFunctionTemplateCompositionItems();

    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing a list's selection from another handler raises this event with no added items,
        // which then skips the clearing below and the view model call.
        if (e.AddedItems.Count > 0)
        {
            ListBoxFunctionLiteTemplates.SelectedItem = null;
            ListBoxFunctionCompositionTemplates.SelectedItem = null;

            // Only items of this exact pair type reach the view model; an item of any other type
            // is ignored without error.
            if (e.AddedItems[0] is KeyValuePair<FunctionTemplateId, string> pair)
            {
                _vm.SelectionChanged(pair);
            }
        }
    }
    
    /// <summary>
    /// Works like ListBox_SelectionChanged, but for the lite list: it clears the other two lists
    /// and forwards the pick to the lite method.
    /// </summary>
    private void ListBoxFunctionLiteTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0)
        {
            ListBoxTemplates.SelectedItem = null;
            ListBoxFunctionCompositionTemplates.SelectedItem = null;

            if (e.AddedItems[0] is KeyValuePair<FunctionTemplateId, string> pair)
            {
                _vm.SelectionChangedFunctionLite(pair);
            }
        }
    }
    
    private void ListBoxFunctionCompositionTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0)
        {
            ListBoxTemplates.SelectedItem = null;
            ListBoxFunctionLiteTemplates.SelectedItem = null;

            // Composition items are keyed by FunctionCompositionId, not FunctionTemplateId, so the
            // match uses that pair type.
            if (e.AddedItems[0] is KeyValuePair<FunctionCompositionId, string> pair)
            {
                _vm.SelectionChangedFunctionComposition(pair);
            }
        }
    }

    /// <summary>
    /// Nothing is stored by this view, so save, close and reload all finish at once.
    /// </summary>
    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Every command gets an empty response, whatever its kind.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
