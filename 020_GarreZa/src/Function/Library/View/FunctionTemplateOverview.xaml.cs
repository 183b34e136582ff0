/*
 * Code-behind for an editor view that lists the names of the templates in one collection. The
 * constructor builds the UI, obtains a view model through Initialize, fetches the shared template
 * service and then starts Init. Init loads the collection asynchronously and binds the template
 * names to ListBoxItems. Because Init is not awaited, the list fills only after the constructor
 * has returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Function.Library.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Function.Library.View
{
    /// <summary>
    /// FunctionTemplateOverview.xaml 的交互逻辑
    /// </summary>
    public partial class FunctionTemplateOverview
    {
	    private FunctionTemplateOverviewModel _vm;
	    /// <summary>
	    /// This is assigned before Init runs, because Init calls Get on it.
	    /// </summary>
	    private IFunctionTemplateService _functionTemplateService;

	    public FunctionTemplateOverview( FunctionTemplateCollectionId id )
	    {
		    this.InitializeComponent( );

		    _vm = Initialize<FunctionTemplateOverviewModel , FunctionTemplateCollectionId>( id );
			_functionTemplateService = ServiceAdapter.GetSharedService<IFunctionTemplateService>( );

			// Init is async void, so the constructor does not wait for the load and the list
			// starts out empty.
			Init(id);
			
		}

	    private async void Init( FunctionTemplateCollectionId id )
	    {
			// The await resumes on the UI thread that ran the constructor, so setting ItemsSource
			// below touches the control from that thread.
			var collection = await _functionTemplateService.Get( id );

		    var collectionDto = collection;

		    List<string> items = new List<string>();

		    // Names are copied in the order of Templates, and an empty collection yields an empty
		    // list.
		    foreach ( FunctionTemplateDto functionTemplateDto in collectionDto.Templates )
		    {
			    items.Add( functionTemplateDto.Name );
		    }


		    // A plain List sends no change notifications, so the list box shows a snapshot taken
		    // at load time.
		    ListBoxItems.ItemsSource = items;
		    
	    }

	    /// <inheritdoc />
		public override Task OnSaveAsync()
        {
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
            return Task.FromResult<IEditorCommandResponse>( EditorCommandResponse.Empty( ) );
        }
    }
}
