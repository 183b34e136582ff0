/*
 * Lets the user pick one parameter from a grid, optionally narrowed to a single PLC data type. The
 * typed constructor stores the type before assigning Parameters, so the setter can wrap the
 * collection in a filtered view. Grid selection keeps SelectedParameter and the select button's
 * enabled state in step. Select, or a double-click on a parameter row, closes with DialogResult
 * true only when SelectedParameter is set, and cancel closes with false.
 */
using Bridelor.Core;
using GarreZa.Pages.Parameters.ViewModel;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Pages.Parameters.View
{
    /// <summary>
    /// Interaction logic for SelectParameterView.xaml
    /// </summary>
    public partial class SelectParameterView : ContainerWindowUserControl
    {
        /// <summary>
        /// A fixed Guid gives the select action an identity apart from the well-known window
        /// actions.
        /// </summary>
        public static UiActionId ButtonSelectClicked { get; } = new UiActionId(Guid.Parse("fa61c125-a2c8-4f8e-adc0-84a599785728"));

        private ObservableCollection<BridelorCreatorParameter> parameters;
        /// <summary>
        /// With no collection or no type filter, the grid gets the collection itself. Otherwise it
        /// gets a ListCollectionView that shows only items whose TwinCatDataType equals _dataType;
        /// with BOOL, for example, a BYTE parameter stays hidden. Because _dataType is readonly,
        /// every later assignment reuses the type chosen at construction.
        /// </summary>
        public ObservableCollection<BridelorCreatorParameter> Parameters
        {
            get { return parameters; }
            set
            {
                parameters = value;
                RadGridViewParameters.ItemsSource = parameters == null || _dataType == null
                    ? parameters
                    : new System.Windows.Data.ListCollectionView(parameters) { Filter = p => ((BridelorCreatorParameter)p).TwinCatDataType == _dataType };
            }
        }

        public BridelorCreatorParameter SelectedParameter { get; set; }


        public SelectParameterView()
        {
            InitializeComponent();
            Initialize<SelectParameterViewModel>();
        }

        /// <summary>
        /// Null after the parameterless constructor, which leaves the grid unfiltered.
        /// </summary>
        private readonly ParameterTwinCatType? _dataType;

        /// <summary>
        /// Lists the parameters of the sequence that have the given PLC data type.
        /// </summary>
        public SelectParameterView(BridelorCreatorSequence sequence, ParameterTwinCatType dataType) : this()
        {
            // Must be set before Parameters, or the setter would see a null type and skip the
            // filter. A null sequence leaves the grid with no items source.
            _dataType = dataType;
            Parameters = sequence?.AllParameters;
        }

        /// <summary>
        /// Keeps the select button and SelectedParameter in step. Both are set only when the grid's
        /// selection is a BridelorCreatorParameter, and any other or empty selection disables the
        /// button and clears SelectedParameter.
        /// </summary>
        private void RadGridViewParameters_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (RadGridViewParameters.SelectedItem != null)
            {
                if (RadGridViewParameters.SelectedItem is BridelorCreatorParameter parameter)
                {
                    WindowBehavior.SetEnabled(ButtonSelectClicked, true);
                    SelectedParameter = parameter;
                    return;
                }
            }
            WindowBehavior.SetEnabled(ButtonSelectClicked, false);
            SelectedParameter = null;
        }

        /// <summary>
        /// Every generated column trims overflowing text with an ellipsis, and the five listed
        /// properties get no column at all. Names are matched exactly, so a renamed property would
        /// get its column back.
        /// </summary>
        private void RadGridViewParameters_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            e.Column.TextTrimming = TextTrimming.CharacterEllipsis;
            // Hide
            if (e.ItemPropertyInfo.Name == "VariableNameFullyQualified" || e.ItemPropertyInfo.Name == "VariableName" ||
                e.ItemPropertyInfo.Name == "DriverConnected" || e.ItemPropertyInfo.Name == "LoadedValue" ||
                e.ItemPropertyInfo.Name == "Number")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A double-click acts as the select button. The final check is on SelectedParameter, which
        /// the selection handler has already set, so a double-click with nothing selected does
        /// nothing.
        /// </summary>
        private void RadGridViewParameters_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridViewParameters.SelectedItem != null)
            {
                if (RadGridViewParameters.SelectedItem is BridelorCreatorParameter parameter)
                {
                    ButtonSelect_Clicked();
                }
            }
        }

        /// <summary>
        /// Actions other than select and cancel are ignored here.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.UiAction.Equals(ButtonSelectClicked))
            {
                ButtonSelect_Clicked();
            }
            else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
                WindowBehavior.DialogResult = false;
                WindowBehavior.Close();
            }
        }

        /// <summary>
        /// Without a selection the click is ignored and the dialog stays open.
        /// </summary>
        private void ButtonSelect_Clicked()
        {
            if (SelectedParameter != null)
            {
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
        }

        public override Task OnSaveAsync()
        {
            HasUnsavedChanges = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets DialogResult to false each time it runs, without checking what a select may have
        /// set before.
        /// </summary>
        public override Task OnClosedAsync()
        {
            WindowBehavior.DialogResult = false;
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            return new List<WindowButtonConfig>
            {
            };
        }
    }
}
