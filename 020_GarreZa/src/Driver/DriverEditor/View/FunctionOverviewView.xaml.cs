using Calsavex.Wpf.View;
using Calsavex.Wpf.ViewModel;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace GarreZa.Driver.DriverEditor.View
{
    /// <summary>
    /// Interaction logic for FunctionOverviewView.xaml
    /// </summary>
    public partial class FunctionOverviewView : EditorElementUserControl, IFunctionDataProvider
    {
        /// <summary>
        /// Viewmodel of the FunctionOverview
        /// </summary>
        private FunctionOverviewViewModel _vm;

        /// <summary>
        /// Initialize FunctionOverviewView
        /// </summary>
        /// <param name="libraries">All data of type FuncitonLibraryDto</param>
        public FunctionOverviewView(ObservableCollection<FunctionLibraryDto> libraries)
            : base()
        {
            this.InitializeComponent();

            // Initialize creates the viewmodel from the libraries. Every handler below reads the
            // stored result.
            _vm = Initialize<FunctionOverviewViewModel, ObservableCollection<FunctionLibraryDto>>(libraries);
        }

        /// <summary>
        /// The current selected library is saved into the viewmodel
        /// </summary>
        /// <param name="sender">Clicked button</param>
        /// <param name="e">Information of the currently clicked button</param>
        private void ComboBoxSelectedLibrary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used, and only if it is a FunctionLibraryId/name pair.
            // Any other item type is ignored.
            if (e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0] is KeyValuePair<FunctionLibraryId, string>)
                {
                    var item = (KeyValuePair<FunctionLibraryId, string>)e.AddedItems[0];
                    _vm.LastSelectedLibrary = item;
                }
            }
            // This runs after the new selection is stored. On the first selection RemovedItems is
            // empty, so no library is updated.
            if (e.RemovedItems.Count > 0)
            {
                if (e.RemovedItems[0] is KeyValuePair<FunctionLibraryId, string>)
                {
                    var item = (KeyValuePair<FunctionLibraryId, string>)e.RemovedItems[0];
                    _vm.UpdateLibrary(item);
                }
            }

            // This runs on every selection change. When the selection is only cleared,
            // LastSelectedLibrary keeps its previous value.
            _vm.InitFunctionManagementView();
        }

        /// <summary>
        /// The window of functions is expanded
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">Information of the pressed button</param>
        private void RadButtonExpand_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // FunctionManagementView may be null. In that case the button does nothing.
            if (_vm.FunctionManagementView != null)
            {
                _vm.FunctionManagementView.Expand();
            }
        }

        /// <summary>
        /// The window ist collaps into normal state
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">Information on the pressed button</param>
        private void RadButtonCollapse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same null case as expand: the button then does nothing.
            if (_vm.FunctionManagementView != null)
                _vm.FunctionManagementView.Collapse();
        }

        /// <summary>
        /// Delete a library
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">Information on the pressed button</param>
        private void ButtonDeleteLibrary_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Delete, add and edit work on the viewmodel's current selection. The view passes no
            // item.
            _vm.DeleteLibrary();
        }

        /// <summary>
        /// Add a new library
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">Information on the pressed button</param>
        private void ButtonAddLibrary_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _vm.AddLibrary();
        }

        /// <summary>
        /// Edit the metadata of a library
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">Information on the pressed button</param>
        private void ButtonEditLibrary_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _vm.EditLibrary();
        }

        /// <summary>
        /// Init all libraries 
        /// </summary>
        /// <param name="libraries">All data of type FuncitonLibraryDto</param>
        public void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
        {
            // This is part of IFunctionDataProvider, shared with FunctionPublishView. Data goes in
            // and out only through the viewmodel.
            _vm.LoadData(libraries);
        }

        /// <summary>
        /// Returns all library data
        /// </summary>
        /// <returns>The function of type FunctionLibraryDto</returns>
        public ObservableCollection<FunctionLibraryDto> GetData()
        {
            return _vm.GetData();
        }

        /// <summary>
        /// The editor lifecycle hooks do no work here and complete at once.
        /// </summary>
        public override System.Threading.Tasks.Task OnSaveAsync()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override System.Threading.Tasks.Task OnClosedAsync()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override System.Threading.Tasks.Task ReloadAsync()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Every editor command gets an empty response, because this view handles none.
        /// </summary>
        public override System.Threading.Tasks.Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            return System.Threading.Tasks.Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
        }
    }
}
