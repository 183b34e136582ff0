/*
 * Hosts a comparison of two function libraries. The old and new DTOs go as a tuple to Initialize,
 * which returns the view model held in _vm. The save, close and reload callbacks complete at once,
 * and every editor command gets an empty response.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using GarreZa.Function.Library.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Function.Library.View;

public partial class FunctionLibraryCompareView : EditorElementUserControl
{
    readonly FunctionLibraryCompareViewModel _vm;

    public FunctionLibraryCompareView(FunctionLibraryDto oldLibrary, FunctionLibraryDto newLibrary)
    {
        InitializeComponent();
        // The tuple order, old first and then new, is the order the view model receives.
        _vm = Initialize<FunctionLibraryCompareViewModel, (FunctionLibraryDto,FunctionLibraryDto)>((oldLibrary,newLibrary));
    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      
    }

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

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
