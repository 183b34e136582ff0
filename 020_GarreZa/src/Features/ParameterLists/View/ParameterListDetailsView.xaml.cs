/*
 * Code-behind for a view that edits the value rows of one parameter list in a RadGridView. The
 * constructor builds the view model from the list entry and its collection id. It then hooks a
 * grid-wide handler that commits a cell as soon as a combo box inside it picks a new value. Button
 * handlers take the clicked row from the button's DataContext and either fill or reset one of its
 * three ParameterSelection slots: Parameter, WindowNegativeParameter or WindowPositiveParameter.
 * After each cell edit, the two window slots are enabled or disabled according to the row's
 * Function.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.Grid;
using GarreZa.Features.Parameters.Common.Mapping;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.ParameterLists.Model;
using GarreZa.Features.ParameterLists.ViewModel;
using Telerik.Windows.Controls;

namespace GarreZa.Features.ParameterLists.View
{
    /// <summary>
    /// Interaction logic for ParameterListDetailsView.xaml.
    /// </summary>
    public partial class ParameterListDetailsView : UserControlBase
    {
        /// <summary>
        /// Kept for the select handlers, which read ParametersIncludingParents from it on each
        /// click.
        /// </summary>
        private readonly ParameterListDetailsViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterListDetailsView"/> class.
        /// </summary>
        public ParameterListDetailsView(ParameterListEntry parameterListEntry,ParameterListCollectionId parameterListCollectionId)
        {
            // Runs first because it creates RadGridViewParameterList, which the AddHandler call
            // below uses.
            InitializeComponent();
            
            // Both constructor arguments reach the view model as one named tuple.
            _vm = Initialize<ParameterListDetailsViewModel, (ParameterListEntry parameterListEntry, ParameterListCollectionId parameterListCollectionId)>((parameterListEntry, parameterListCollectionId));
            // SelectionChanged is a routed event, so one handler on the grid receives it as it
            // bubbles up from combo boxes inside the cells.
            RadGridViewParameterList.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(ComboBox_SelectionChanged));
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty RemovedItems means there was no previous selection, as when a combo box
            // gets its first value, so nothing is committed then. Sources other than a RadComboBox
            // are ignored.
            if (e.RemovedItems.Count > 0 
                && e.OriginalSource is RadComboBox) // Removed == some value selection changed. OriginalStore = element, that let the event fire
            {
                // Commits the current cell at once, so the chosen value reaches the row without
                // the user leaving the cell. With no current cell, nothing happens.
                RadGridViewParameterList.CurrentCell?.CommitEdit();
            }
        }

        /// <summary>
        /// Column setup is delegated to GridViewColumnHelper, typed to ParameterListValueEntry, the
        /// row type of this grid.
        /// </summary>
        private void RadGridViewParameterList_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            GridViewColumnHelper.AutoGenerate<ParameterListValueEntry>(e, this);
        }

        /// <summary>
        /// The button's DataContext is the row, and a button bound to anything else is ignored. The
        /// parameters are mapped to short entries on every click and passed to SelectParameter.
        /// Only when it yields a value is the row's existing Parameter object updated in place,
        /// DisplayText first and then ParameterId.
        /// </summary>
        private void OpenSelectParameterItem_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }

            var parameters = _vm.ParametersIncludingParents;
            List<ParameterTableEntryShort> parameterTableEntryShort = ParameterTableEntryMapper.MapShort(parameters);
            Maybe<ParameterTableEntryShort> parameter = SelectParameter(parameterTableEntryShort);
            if (parameter.HasValue)
            {
                ParameterSelection parameterSelection = FormatItem(parameter.Value);
                parameterListValueEntry.Parameter.DisplayText = parameterSelection.DisplayText;
                parameterListValueEntry.Parameter.ParameterId = parameterSelection.ParameterId;
            }
        }

        /// <summary>
        /// Id becomes ParameterId, and Name (not HmiText) becomes DisplayText.
        /// </summary>
        private ParameterSelection FormatItem(ParameterTableEntryShort value)
        {
            return new ParameterSelection
            {
                ParameterId = value.Id,
                DisplayText = value.Name
            };
        }

        /// <summary>
        /// Same flow as the Parameter handler, but the result is written into
        /// WindowNegativeParameter.
        /// </summary>
        private void OpenSelectParameterMinItem_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }
            
            var parameters = _vm.ParametersIncludingParents;
            List<ParameterTableEntryShort> parameterTableEntryShort = ParameterTableEntryMapper.MapShort(parameters);
            Maybe<ParameterTableEntryShort> parameter = SelectParameter(parameterTableEntryShort);
            if (parameter.HasValue)
            {
                ParameterSelection parameterSelection = FormatItem(parameter.Value);
                parameterListValueEntry.WindowNegativeParameter.DisplayText = parameterSelection.DisplayText;
                parameterListValueEntry.WindowNegativeParameter.ParameterId = parameterSelection.ParameterId;
            }
        }
        
        /// <summary>
        /// Same flow again, writing into WindowPositiveParameter.
        /// </summary>
        private void OpenSelectParameterMaxItem_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }
            
            var parameters = _vm.ParametersIncludingParents;
            List<ParameterTableEntryShort> parameterTableEntryShort = ParameterTableEntryMapper.MapShort(parameters);
            Maybe<ParameterTableEntryShort> parameter = SelectParameter(parameterTableEntryShort);
            if (parameter.HasValue)
            {
                ParameterSelection parameterSelection = FormatItem(parameter.Value);
                parameterListValueEntry.WindowPositiveParameter.DisplayText = parameterSelection.DisplayText;
                parameterListValueEntry.WindowPositiveParameter.ParameterId = parameterSelection.ParameterId;
            }
        }
        
        private Maybe<ParameterTableEntryShort> SelectParameter(List<ParameterTableEntryShort> parameters)
        {
            return Maybe.Nothing<ParameterTableEntryShort>();
        }

        /// <summary>
        /// The select handlers update the existing object, but clearing replaces it with a fresh
        /// ParameterSelection that holds that type's defaults.
        /// </summary>
        private void ClearSelectParameterItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }
            // Clear the property 'Parameter'.
            parameterListValueEntry.Parameter = new ParameterSelection();
        }
        
        /// <summary>
        /// The replacement does not inherit the IsEnabled value set by
        /// RadGridViewParameterList_CellEditEnded. It keeps its own default until the next cell
        /// edit ends.
        /// </summary>
        private void ClearSelectParameterMinItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }
            // Clear the property 'WindowNegativeParameter'.
            parameterListValueEntry.WindowNegativeParameter = new ParameterSelection();
        }
        private void ClearSelectParameterMaxItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button { DataContext: ParameterListValueEntry parameterListValueEntry })
            {
                return;
            }
            // Clear the property 'WindowPositiveParameter'.
            parameterListValueEntry.WindowPositiveParameter = new ParameterSelection();
        }

        /// <summary>
        /// Runs after any cell edit, not only edits of Function, and re-derives both window flags
        /// from the row's current Function. Example: switching Function from Window to another
        /// value disables both window slots but leaves their ParameterId and DisplayText as they
        /// are.
        /// </summary>
        private void RadGridViewParameterList_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.Cell.DataContext is not ParameterListValueEntry parameterListValueEntry)
            {
                return;
            }
            if (parameterListValueEntry.Function == Bridelor.Project.Model.Types.AnalogFunction.Window)
            {
                parameterListValueEntry.WindowNegativeParameter.IsEnabled = true;
                parameterListValueEntry.WindowPositiveParameter.IsEnabled = true;
            }
            else
            {
                parameterListValueEntry.WindowNegativeParameter.IsEnabled = false;
                parameterListValueEntry.WindowPositiveParameter.IsEnabled = false;
            }
        }
    }
}
