/*
 * Shows a step's cross-sequence slave data in two grids, one for getter entries and one for setter
 * entries. Assigning SlaveGetter or SlaveSetter stores the collection and passes it to the
 * matching InitView overload. That overload binds it as the ItemsSource of its grid, so later
 * changes to an observable collection show up without assigning it again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Helper;
using GarreZa.Pages.SequenceEditors.ViewModel;


namespace GarreZa.Pages.SequenceEditors.View
{
	/// <summary>
	/// Interaction logic for SequenceCrossSequenceSlaveView.xaml
	/// </summary>
	public partial class SequenceCrossSequenceSlaveView :
	UserControlBase
	{
		private ObservableCollection<BridelorCreatorStepCrossSequenceSlaveGetter> slaveGetter;
		/// <summary>
		/// Assigning null stores null and leaves the getter grid without rows.
		/// </summary>
		public ObservableCollection<BridelorCreatorStepCrossSequenceSlaveGetter> SlaveGetter
		{
			get { return slaveGetter; }
			set
			{
				slaveGetter = value;
				InitView(slaveGetter);
			}
		}

		private ObservableCollection<BridelorCreatorStepCrossSequenceSlaveSetter> slaveSetter;
		/// <summary>
		/// Assigning null stores null and leaves the setter grid without rows.
		/// </summary>
		public ObservableCollection<BridelorCreatorStepCrossSequenceSlaveSetter> SlaveSetter
		{
			get { return slaveSetter; }
			set
			{
				slaveSetter = value;
				InitView(slaveSetter);
			}
		}
		public SequenceCrossSequenceSlaveView()
		{
			InitializeComponent();
			this.Initialize<SequenceCrossSequenceSlaveViewModel>();
		}

		private void InitView(ObservableCollection<BridelorCreatorStepCrossSequenceSlaveGetter> steps)
		{
			RadGridViewSeqSlaveGetter.ItemsSource = steps;
		}

		private void InitView(ObservableCollection<BridelorCreatorStepCrossSequenceSlaveSetter> steps)
		{
			RadGridViewSeqSlaveSetter.ItemsSource = steps;
		}
	}
}
