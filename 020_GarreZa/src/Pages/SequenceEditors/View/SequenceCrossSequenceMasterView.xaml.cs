/*
 * Shows a step's cross-sequence master data in two grids, one for setter entries and one for
 * getter entries. Assigning MasterSetter or MasterGetter stores the collection and passes it to
 * the matching InitView overload. That overload binds it as the ItemsSource of its grid, so later
 * changes to an observable collection show up without assigning it again.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Collections.ObjectModel;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Helper;
using GarreZa.Pages.SequenceEditors.ViewModel;

namespace GarreZa.Pages.SequenceEditors.View
{
	/// <summary>
	/// Interaction logic for SequenceCrossSequenceMasterView.xaml
	/// </summary>
	public partial class SequenceCrossSequenceMasterView :
	UserControlBase
	{
		private ObservableCollection<BridelorCreatorStepCrossSequenceMasterSetter> masterSetter;
		/// <summary>
		/// Assigning null stores null and leaves the setter grid without rows.
		/// </summary>
		public ObservableCollection<BridelorCreatorStepCrossSequenceMasterSetter> MasterSetter
		{
			get { return masterSetter; }
			set
			{
				masterSetter = value;
				InitView(masterSetter);
			}
		}

		private ObservableCollection<BridelorCreatorStepCrossSequenceMasterGetter> masterGetter;
		/// <summary>
		/// Assigning null stores null and leaves the getter grid without rows.
		/// </summary>
		public ObservableCollection<BridelorCreatorStepCrossSequenceMasterGetter> MasterGetter
		{
			get { return masterGetter; }
			set
			{
				masterGetter = value;
				InitView(masterGetter);
			}
		}

		public SequenceCrossSequenceMasterView()
		{
			InitializeComponent();
			this.Initialize<SequenceCrossSequenceMasterViewModel>();
		}

		private void InitView(ObservableCollection<BridelorCreatorStepCrossSequenceMasterSetter> steps)
		{
			RadGridViewSeqMasterSetter.ItemsSource = steps;
		}

		private void InitView(ObservableCollection<BridelorCreatorStepCrossSequenceMasterGetter> steps)
		{
			RadGridViewSeqMasterGetter.ItemsSource = steps;
		}

	}
}
