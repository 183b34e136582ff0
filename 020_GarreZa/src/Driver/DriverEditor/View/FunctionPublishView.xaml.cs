using Calsavex.Wpf.View;
using GarreZa.Driver.DriverEditor.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Automation;
using System.Windows.Controls;

namespace GarreZa.Driver.DriverEditor.View
{
    /// <summary>
    /// Interaction logic for FunctionPublishView.xaml
    /// </summary>
    public partial class FunctionPublishView : UserControlBase, IFunctionDataProvider
    {
        /// <summary>
        /// Viewmodel of FunctionPublish
        /// </summary>
        private readonly FunctionPublishViewModel _vm;

        /// <summary>
        /// Initialize FunctionPublishView
        /// </summary>
        /// <param name="libraries">All data of type FuncitonLibraryDto</param>
        public FunctionPublishView(ObservableCollection<FunctionLibraryDto> libraries)
        {
            this.InitializeComponent();
            _vm = Initialize<FunctionPublishViewModel>();
        }

        /// <summary>
        /// Current selected library will be saved in the viewmodel
        /// </summary>
        /// <param name="sender">Selected library</param>
        /// <param name="e">Information about the selected library</param>
        private void ComboboxLibraries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a newly added library pair is handled. Clearing the selection leaves the
            // previous library and version in place.
            if (e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0] is KeyValuePair<FunctionLibraryId, string>)
                {
                    var item = (KeyValuePair<FunctionLibraryId, string>)e.AddedItems[0];
                    _vm.LastSelectedLibrary = item;
                    // The version is set after LastSelectedLibrary changes, so it belongs to the
                    // newly chosen library.
                    _vm.SetInitialVersion();
                }
            }
        }

        /// <summary>
        /// Sets up publish of the functions
        /// </summary>
        /// <param name="sender">Clicked button</param>
        /// <param name="e">Briefing about the clicked button</param>
        private void ButtonPublish_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _vm.Publish();
        }

        /// <summary>
        /// Intialisieren aller libraries
        /// </summary>
        /// <param name="libraries">All data of type FunctionLibraryDto</param>
        public void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
        {
            // This is part of IFunctionDataProvider, shared with FunctionOverviewView.
            _vm.LoadData(libraries);
        }

        /// <summary>
        /// Returns all library data
        /// </summary>
        /// <returns>Functions of type FuncitonLibraryDto</returns>
        public ObservableCollection<FunctionLibraryDto> GetData()
        {
            return _vm.GetData();
        }

        private void TextBoxVersion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Publishing needs a non-empty version. Whitespace-only text such as " " still enables
            // the button, because only null or empty text disables it.
            if (string.IsNullOrEmpty(this.TextBoxVersion.Text))
                _vm.IsButtonPublishEnabled = false;
            else
                _vm.IsButtonPublishEnabled = true;
        }
    }
}
