/*
 * Builds a two-part editor in which the left area holds the parameter list view for one
 * collection, and the right area shows details for whichever entry that list reports as selected.
 * The collection id is passed to both child views, so the list and each details view read the same
 * collection. Saving goes through the list's view model and then clears the unsaved-changes flag.
 * Closing, reloading and editor commands do no work here, and commands get an empty response.
 */
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.ParameterLists.Model;
using GarreZa.Features.ParameterLists.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System.Threading.Tasks;

namespace GarreZa.Features.ParameterLists.View;

/// <summary>
/// Interaction logic for ParameterListOverviewView.xaml
/// </summary>
public partial class ParameterListOverviewView : EditorElementUserControl
{
    private readonly ParameterListOverviewViewModel _vm;
    /// <summary>
    /// Kept so that every details view created on a later selection is bound to the collection this
    /// editor was opened for.
    /// </summary>
    private ParameterListCollectionId _parameterListCollectionId;
    public ParameterListOverviewView(ParameterListCollectionId parameterListCollectionId)
    {
        this.InitializeComponent();
        _vm = this.Initialize<ParameterListOverviewViewModel>();
        _parameterListCollectionId = parameterListCollectionId;

        // The handler is attached after the list is placed, so selections are forwarded only from
        // this single list instance.
        ParameterListView v = new ParameterListView(parameterListCollectionId);
        UserControlList.Content = v;
        v.OnSingleItemSelected += ParameterListView_OnSingleItemSelected;
    }

    private void ParameterListView_OnSingleItemSelected(object? sender, ParameterListEntry e)
    {
        // Each selection replaces the details area with a fresh view rather than updating the
        // previous one.
        UserControlDetails.Content = new ParameterListDetailsView(e, _parameterListCollectionId);
    }

    public override async Task OnSaveAsync()
    {
        // This relies on the list area still holding the view set in the constructor. Any other
        // content makes the cast throw InvalidCastException.
        var parameterListView = (ParameterListView)UserControlList.Content;
        await ((ParameterListViewModel)parameterListView.ViewModel).Save();

        // This runs only after the awaited save returns, so a save that throws leaves the flag
        // unchanged.
        this.HasUnsavedChanges = false;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
