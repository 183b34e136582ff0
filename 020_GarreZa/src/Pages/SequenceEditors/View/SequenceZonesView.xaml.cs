/*
 * Code-behind for a Telerik RadGridView that edits a collection of zones. Assigning Zones binds
 * the grid and turns on row reordering. Column auto-generation swaps bool columns for checkbox
 * columns, makes the ButtonMode combo read-only per row, drops one column and hides two others.
 * Cell validation rejects commas in InitialValue and duplicate zone names. The name check walks
 * the zones field, so Zones must be set before a Name cell is edited.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.SequenceEditors.View
{
    public partial class SequenceZonesView : UserControlBase
    {
        /// <summary>
        /// Backing field for Zones, also read by the name validation; it stays null until the
        /// property is assigned.
        /// </summary>
        ObservableCollection<BridelorCreatorZoneBase> zones;
        public SequenceZonesView()
        {
            InitializeComponent();
            Initialize<ViewModel.SequenceZonesViewModel>();
        }

        private void RadGridViewSeqZones_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            if (e.Cell.Column.UniqueName == "InitialValue")
            {
                // For example, "1,5" is rejected here and "1.5" passes; a null NewValue becomes an
                // empty string through Convert.ToString and passes.
                if (Convert.ToString(e.NewValue).Contains(","))
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Only . (dot) character is allowed for the decimal point";
                    return;
                }
            }
            else if (e.Cell.Column.Header.ToString() == "Name")
            {
                foreach (var zone in this.zones)
                {
                    // Skipping the row under edit means re-entering a zone's own current name
                    // stays valid.
                    if (zone != e.Row.Item)
                    {
                        if (zone.Name == Convert.ToString(e.NewValue))
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "There is another zone with the same name.";
                            return;
                        }
                    }
                }
            }
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public ObservableCollection<BridelorCreatorZoneBase> Zones
        {
            get => this.zones;
            set
            {
                // Every assignment rebinds the grid, even when the same collection is assigned
                // again.
                this.zones = value;
                this.InitView(zones);
            }
        }

        private void InitView(ObservableCollection<BridelorCreatorZoneBase> zones)
        {
            RadGridViewSeqZones.ItemsSource = zones;
            RowReorderBehavior.SetIsEnabled(RadGridViewSeqZones, true);
        }

        private void RadGridViewSeqZones_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            if (e.ItemPropertyInfo.PropertyType == typeof(bool))
            {
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding((e.Column as GridViewDataColumn).DataMemberBinding.Path.Path);
                var x = new GridViewCheckBoxColumn
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    Width = 100,
                };
                e.Column = x;
            }

            if (e.ItemPropertyInfo.Name == "ButtonMode")
            {
                var column = e.Column as GridViewComboBoxColumn;
                if (column is not null)
                {
                    // Each row's IsTypeNotBool property decides whether its combo cell is
                    // read-only.
                    column.IsReadOnlyBinding = new System.Windows.Data.Binding("IsTypeNotBool");
                    column.CellStyleSelector = new ParameterButtonModeStyleSelector();
                }
            }

            if (e.Column.UniqueName == "VariableNameFullyQualified")
            {
                // Cancelling keeps the column from being created at all, and the return skips the
                // visibility check below.
                e.Cancel = true;
                return;
            }

            if (e.Column.UniqueName == "IsDriverParameterConnectedImage" || e.Column.UniqueName == "LanguageItems")
            {
                // These columns are still generated but hidden, unlike the cancelled one above.
                e.Column.IsVisible = false;
            }
        }

        private void RadGridViewSeqZones_Grouped(object sender, GridViewGroupedEventArgs e)
        {
        }

        private void RadGridViewSeqZones_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
        }
    }
}
