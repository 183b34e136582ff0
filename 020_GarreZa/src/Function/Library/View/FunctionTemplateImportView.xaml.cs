/*
 * Code-behind for an editor view that imports function templates for one template collection. The
 * constructor builds the XAML tree first, then obtains a view model tied to the collection id
 * through the base Initialize call. Button and checkbox events forward straight to that view
 * model, and the editor lifecycle overrides do no work of their own.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Function.Library.ViewModel;
using Bridelor.Project.Model.Ids;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Function.Library.View;

/// <summary>
/// FunctionTemplateImportView.xaml 的交互逻辑
/// </summary>
public partial class FunctionTemplateImportView
{
    private FunctionTemplateImportViewModel _vm;

	public FunctionTemplateImportView( FunctionTemplateCollectionId id )
	{
		this.InitializeComponent( );
		_vm = Initialize<FunctionTemplateImportViewModel , FunctionTemplateCollectionId>( id );


	}

	/// <summary>
	/// 浏览按钮点击
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ButtonBrowse_Click( object sender , RoutedEventArgs e )
	{

		// The dialog receives whatever format is selected in the view model at the moment of the
		// click.
		_vm.OpenFileDialog( _vm.SelectedFormat );
    }

    /// <summary>
    /// The handler is async void because WPF click handlers must return void, so control returns to
    /// the UI at the await while Import runs on.
    /// </summary>
    private async void ButtonImport_Click( object sender , RoutedEventArgs e )
	{
		await _vm.Import( );
	}
    /// <summary>
    /// CheckBox选中事件处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CheckBox_Checked( object sender , RoutedEventArgs e )
	{
		// Checking and unchecking both recompute the state, so the import button follows every
		// toggle in either direction.
		_vm.RefreshImportEnableState( );
	}
    /// <summary>
    /// CheckBox取消选中事件处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CheckBox_Unchecked( object sender , RoutedEventArgs e )
	{
		_vm.RefreshImportEnableState( );
	}

	/// <inheritdoc />
	public override Task OnSaveAsync()
	{
		// Nothing is persisted here; saving only clears the unsaved-changes flag.
		HasUnsavedChanges = false;
		return Task.CompletedTask;
	}

	/// <inheritdoc />
	public override Task OnClosedAsync()
	{
		return Task.CompletedTask;
	}

	/// <inheritdoc />
	public override Task ReloadAsync()
	{
		return Task.CompletedTask;
	}

	/// <inheritdoc />
	public override Task<IEditorCommandResponse> OnSendCommand( IEditorCommand command )
	{
		// Every command is answered with an empty response and has no effect.
		return Task.FromResult<IEditorCommandResponse>( EditorCommandResponse.Empty( ) );
	}
}
