/*
 * Code-behind for a control that exports functions from selected libraries. It keeps no state of
 * its own: every UI event is forwarded to FunctionExportViewModel. Checking or unchecking a box
 * re-evaluates the export button, a library choice refreshes entries, and the export button
 * triggers Export. LoadData and GetData pass the library collection to and from the view model
 * through IFunctionDataProvider.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Driver.DriverEditor.ViewModel;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.DriverEditor.Model;

namespace GarreZa.Driver.DriverEditor.View
{
    /// <summary>
    /// Interaction logic for FunctionExportView.xaml
    /// </summary>
    public partial class FunctionExportView : UserControlBase, IFunctionDataProvider
    {
        private readonly FunctionExportViewModel _vm;

        public FunctionExportView(ObservableCollection<FunctionLibraryDto> libraries)
        {
            InitializeComponent();
            _vm = Initialize<FunctionExportViewModel, ObservableCollection<FunctionLibraryDto>>(libraries);
        }

        /// <summary>
        /// Checked and Unchecked run the same recompute, so the button state follows the checkboxes
        /// both ways.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            _vm.SetExportButtonIsEnabled();
    }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            _vm.SetExportButtonIsEnabled();
        }

        /// <summary>
        /// Ignores events that only remove a selection, where AddedItems is empty, and items that
        /// are not an id/name pair.
        /// </summary>
        private void ComboboxLibraries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0] is KeyValuePair<FunctionLibraryId, string> selectedLibrary)
                {
                    // SetEntries runs while LastSelectedLibrary still holds the previous choice;
                    // the new pair is stored only after the entries are refreshed.
                    _vm.SetEntries();
                    _vm.LastSelectedLibrary = selectedLibrary;
                }
            }
        }

        private void ButtonExport_Click(object sender, RoutedEventArgs e)
        {
            _vm.Export();
        }

        /// <summary>
        /// Both IFunctionDataProvider members only delegate, so the view model's collection is the
        /// one exposed to callers.
        /// </summary>
        public void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
        {
            _vm.LoadData(libraries);
        }

        public ObservableCollection<FunctionLibraryDto> GetData()
        {
            return _vm.GetData();
        }
    }
}
