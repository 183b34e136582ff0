/*
 * Shows a sequence's steps in an editable grid whose rows can be reordered. Assigning Steps binds
 * the collection to the grid. Column auto-generation turns bool properties into checkbox columns,
 * configures the ButtonMode combo column, and drops or hides some columns. Cell validation rejects
 * commas in InitialValue and names that another step already uses.
 */
using Calsavex.Wpf.View;
using GarreZa.Pages.SequenceEditors.ViewModel;
using Bridelor.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Pages.SequenceEditors.View
{
	/// <summary>
	/// Interaction logic for SequenceStepsView.xaml
	/// </summary>
	public partial class SequenceStepsView : UserControlBase
	{
		private ObservableCollection<BridelorCreatorStepBase> steps;

		/// <summary>
		/// Initializes a new instance of the <see cref="SequenceStepsView"/> class.
		/// </summary>
		public SequenceStepsView()
		{
			this.InitializeComponent();
			this.Initialize<SequenceStepsViewModel>();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Gets or sets the steps.
		/// </summary>
		/// <value>
		/// The steps.
		/// </value>
		public ObservableCollection<BridelorCreatorStepBase> Steps
		{
			get { return this.steps; }
			set
			{
				this.steps = value;
				// Every assignment rebinds the grid and enables row reordering again.
				this.InitView(this.steps);
			}
		}

		private void InitView(ObservableCollection<BridelorCreatorStepBase> steps)
		{
			this.RadGridViewSeqSteps.ItemsSource = steps;
			RowReorderBehavior.SetIsEnabled(RadGridViewSeqSteps, true);
		}

		private void RadGridViewSeqSteps_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
		{
			// Bool columns are replaced by checkbox columns bound to the same property path, 100
			// wide with a wrapping header.
			if (e.ItemPropertyInfo.PropertyType == typeof(bool))
			{
				var columnbind = new Binding((e.Column as GridViewDataColumn).DataMemberBinding.Path.Path);
				GridViewCheckBoxColumn column = new GridViewCheckBoxColumn { DataMemberBinding = columnbind };
				column.AutoSelectOnEdit = true;
				column.HeaderTextWrapping = TextWrapping.Wrap;
				column.Width = 100;
				e.Column = column;

			}

			if (e.ItemPropertyInfo.Name == "ButtonMode")
			{
				var comboBoxColumn = e.Column as GridViewComboBoxColumn;
				if (comboBoxColumn != null)
				{
					// The combo cell becomes read-only according to each row item's IsTypeNotBool
					// property.
					comboBoxColumn.IsReadOnlyBinding = new Binding("IsTypeNotBool");
					comboBoxColumn.CellStyleSelector = new ParameterButtonModeStyleSelector();
				}
			}

			if (e.Column.UniqueName == "VariableNameFullyQualified")
			{
				// Cancelling removes the column entirely, and the return skips the later checks
				// for it.
				e.Cancel = true;
				return;
			}

			if (e.Column.UniqueName == "IsDriverParameterConnectedImage" || e.Column.UniqueName == "LanguageItems")
			{
				// These columns are still generated but hidden, unlike the cancelled one above.
				e.Column.IsVisible = false;
			}
		}

		private void RadGridViewSeqSteps_CellValidating(object sender, GridViewCellValidatingEventArgs e)
		{
			// Convert.ToString gives an empty string for null, so a cleared cell passes; "1,5" is
			// rejected while "1.5" passes.
			if (e.Cell.Column.UniqueName == "InitialValue" && Convert.ToString(e.NewValue).Contains(","))
			{
				e.IsValid = false;
				e.ErrorMessage = "Only . (dot) character is allowed for the decimal point";
			}
			// Matches the column by header text, not by UniqueName. The comparison is
			// case-sensitive, so "Step1" and "step1" both pass.
			if (e.Cell.Column.Header.ToString() == "Name")
			{
				foreach (var step in this.steps)
				{
					// Skipping the edited row's own item lets a step keep its current name.
					if (step != e.Row.Item && step.Name == Convert.ToString(e.NewValue))
					{
						e.IsValid = false;
						e.ErrorMessage = "There is another zone with the same name.";
						return;
					}
				}
			}
		}

		private void RadGridViewSeqSteps_Grouped(object sender, GridViewGroupedEventArgs e)
		{
		}

		private void RadGridViewSeqSteps_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
		{
		}
	}
}
