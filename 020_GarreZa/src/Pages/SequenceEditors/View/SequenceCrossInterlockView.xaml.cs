/*
 * Shows a sequence's cross-interlock matrix in a Telerik grid. Each row is an item of ZonesMXIC.
 * Each zone that is neither an output zone nor a system zone gets a checkbox column bound to the
 * row's ZoneCrossInterlockValues at that zone's ZoneValueIndex. Assigning BridelorCreatorSequence
 * hooks the zone list and sequence notifications and calls InitView, which rebuilds every column
 * and rebinds the rows; adding or removing a zone, or a HmiButton change, rebuilds the grid again.
 * Headers are tinted by zone type, selecting one row tints the headers of the zones it interlocks
 * with, and clicking a zone header shows that zone in the main window's property grid.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Helper;
using GarreZa.Pages.SequenceEditors.ViewModel;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;
using ValidationResult = GarreZa.Pages.Helper.ValidationResult;

namespace GarreZa.Pages.SequenceEditors.View
{
	/// <summary>
	/// Interaction logic for SequenceCrossInterlockView.xaml
	/// </summary>
	public partial class SequenceCrossInterlockView : UserControlBase, IBridelorSequenceEditor
	{
		/// <summary>
		/// Column whose zone header was last clicked; set back to null when a header click lands on
		/// a column without a zone tag.
		/// </summary>
		GridViewColumn selectedColumn;
		/// <summary>
		/// Row taken from the grid selection; null when the selection holds no zone.
		/// </summary>
		BridelorCreatorZoneBase? selectedZoneRow;
		BridelorCreatorSequence _bridelorCreatorSequence;

		public SequenceCrossInterlockView()
		{
			InitializeComponent();
			this.Initialize<SequenceCrossInterlockViewModel>();
		}

		private void RadGridViewSeqCrossInterlock_SelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
		{
			// Clearing selectedZoneRow first sends every pass of the loop to the outer else
			// branch, so each zone column gets its type-coloured header back and orange marks left
			// by a row selection disappear.
			selectedZoneRow = null;
			for(int i = 0; i < _bridelorCreatorSequence.Zones.Count; ++i)
			{
				// Zone columns are keyed by the zone ID as UniqueName; output and system zones
				// have no column, and the null check skips them.
				GridViewColumn col = RadGridViewSeqCrossInterlock.Columns[_bridelorCreatorSequence.Zones[i].ID.ToString()];

				if(col != null)
				{
					Style newCellStyle = new(typeof(GridViewHeaderCell), col.HeaderCellStyle);
					if(selectedZoneRow != null)
					{
						if(selectedZoneRow.ZoneCrossInterlockValues[_bridelorCreatorSequence.Zones[i].ZoneValueIndex])
						{
							newCellStyle.Setters.Add(new Setter
							{
								Property = Control.BackgroundProperty,
								Value = new SolidColorBrush(Color.FromArgb(255 * 110 / 255, 255, 140, 0))
							});
							col.HeaderCellStyle = newCellStyle;
						}
						else
						{
							SetZoneHeaderStyle(selectedZoneRow);
						}
					}
					else
					{
						SetZoneHeaderStyle(_bridelorCreatorSequence.Zones[i]);
					}
				}
			}
		}

		/// <summary>
		/// Only a single added zone row recolours the headers. When several rows are added, the
		/// first is kept as selectedZoneRow and the headers are left as they were. Any other
		/// selection clears selectedZoneRow.
		/// </summary>
		private void RadGridViewSeqCrossInterlock_SelectionChanged(object sender, SelectionChangeEventArgs e)
		{
			if(e.AddedItems.Count == 1 && e.AddedItems[0] is BridelorCreatorZoneBase)
			{
				selectedZoneRow = (BridelorCreatorZoneBase)e.AddedItems[0]!;
				for(int i = 0; i < _bridelorCreatorSequence.Zones.Count; ++i)
				{
					GridViewColumn col = RadGridViewSeqCrossInterlock.Columns[_bridelorCreatorSequence.Zones[i].ID.ToString()];
					if(col != null)
					{
						// The new style is based on the current header style, so the rotation,
						// margin and click handler from SetZoneHeaderStyle carry over under the
						// added background.
						Style newCellStyle = new(typeof(GridViewHeaderCell), col.HeaderCellStyle);
						// A header turns orange when the selected row's flag for that zone is
						// true; the alpha 255 * 110 / 255 evaluates to 110, so the orange is
						// partly transparent. Otherwise the header returns to its zone-type tint.
						if(selectedZoneRow.ZoneCrossInterlockValues[_bridelorCreatorSequence.Zones[i].ZoneValueIndex])
						{
							newCellStyle.Setters.Add(new Setter
							{
								Property = Control.BackgroundProperty,
								Value = new SolidColorBrush(Color.FromArgb(255 * 110 / 255, 255, 140, 0))
							});
							col.HeaderCellStyle = newCellStyle;
						}
						else
						{
							SetZoneHeaderStyle(_bridelorCreatorSequence.Zones[i]);
						}
					}
				}
			}
			else if(e.AddedItems.Count >= 1 && e.AddedItems[0] is BridelorCreatorZoneBase)
			{
				selectedZoneRow = (BridelorCreatorZoneBase)e.AddedItems[0]!;
				return;
			}
			else
			{
				selectedZoneRow = null;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Clears any cursor override on the main window once this view has loaded.
			Global.MainWindow.Cursor = null;
		}

		public BridelorCreatorSequence BridelorCreatorSequence
		{
			get { return _bridelorCreatorSequence; }
			set
			{
				_bridelorCreatorSequence = value;
				// Assigning null only stores the value; a non-null sequence is hooked for
				// zone-list and property notifications, and the grid is built at once.
				if(_bridelorCreatorSequence != null)
				{
					_bridelorCreatorSequence.Zones.CollectionChanged += Zones_CollectionChanged;
					_bridelorCreatorSequence.PropertyChanged += BridelorCreatorSequence_PropertyChanged;
					InitView(_bridelorCreatorSequence);
				}
			}
		}

		private void BridelorCreatorSequence_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Only a zone sender reporting HmiButton rebuilds the grid; all other notifications
			// are ignored.
			if(sender is BridelorCreatorZoneBase && e.PropertyName == "HmiButton")
			{
				InitView(_bridelorCreatorSequence);
			}
		}

		private void Zones_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			// Add and Remove change the set of zone columns and trigger a rebuild; Replace, Move
			// and Reset do not.
			if(e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
			{
				InitView(_bridelorCreatorSequence);
			}
		}

		private void InitView(BridelorCreatorSequence seq)
		{
			// The grid starts empty on each rebuild, and rows are bound again only after every
			// column exists.
			RadGridViewSeqCrossInterlock.Columns.Clear();
			RadGridViewSeqCrossInterlock.ItemsSource = null;

			// The two read-only text columns come first; BringRowToValidState relies on them
			// holding display indexes 0 and 1.
			RadGridViewSeqCrossInterlock.Columns.Add(new GridViewDataColumn()
			{
				Header = "HMI Button",
				DataMemberBinding = new Binding("Name"),
				IsReadOnly = true,
				CellStyleSelector = new ZoneCrossInterlockStyleSelector()
			});
			RadGridViewSeqCrossInterlock.Columns.Add(new GridViewDataColumn()
			{
				Header = "HMI Button Text",
				DataMemberBinding = new Binding("HmiButtonText"),
				IsReadOnly = true,
				CellStyleSelector = new ZoneCrossInterlockStyleSelector()
			});

			// Pads each zone's flag list with false until its count reaches seq.GetNextZoneId(),
			// keeping existing flags. For example, with GetNextZoneId() at 5, a zone holding 3
			// flags gets two false entries appended.
			for(int i = 0; i < seq.Zones.Count; i++)
			{
				// Add CrossInterlockValues
				while(seq.Zones[i].ZoneCrossInterlockValues.Count < seq.GetNextZoneId())
				{
					seq.Zones[i].ZoneCrossInterlockValues.Add(false);
				}
				// Name and HmiButtonText changes on each zone reach
				// BridelorCreatorZone_PropertyChanged.
				seq.Zones[i].PropertyChanged += BridelorCreatorZone_PropertyChanged;

				if(!(seq.Zones[i] is BridelorCreatorZoneOut) && !seq.Zones[i].IsSystemZone)
				{
					// UniqueName holds the zone ID so lookups by ID find this column. Tag holds
					// the zone itself, which validation and header clicks read back.
					GridViewCheckBoxColumn col = new()
					{
						UniqueName = seq.Zones[i].ID.ToString(),
						Header = seq.Zones[i].Name,
						DataMemberBinding = new Binding("ZoneCrossInterlockValues[" + seq.Zones[i].ZoneValueIndex + "]"),
						AutoSelectOnEdit = true,
						Tag = seq.Zones[i],
						CellStyleSelector = new CrossInterlockStyleSelector()
					};
					RadGridViewSeqCrossInterlock.Columns.Add(col);

					SetZoneHeaderStyle(seq.Zones[i]);

				}
			}

			// Checkbox edits pass through this handler before they are committed.
			RadGridViewSeqCrossInterlock.CellValidating += RadGridViewSeqCrossInterlock_CellValidating;
			RadGridViewSeqCrossInterlock.ItemsSource = seq.ZonesMXIC;
		}

		private void RadGridViewSeqCrossInterlock_CellValidating(object? sender, GridViewCellValidatingEventArgs e)
		{
			GridViewRowItem? rowToValidate = e.Row;
			GridViewCell? cellToValidate = e.Cell;
			// The cast to bool holds because only checkbox columns are editable; the two text
			// columns are read-only.
			bool cellValue = (bool)e.NewValue;
			ValidationResult validationResult = BringRowToValidState(rowToValidate, cellToValidate, cellValue);
			if(validationResult != null && !validationResult.IsValid)
			{
				e.IsValid = false;
				e.ErrorMessage = validationResult.ErrorMessage;
				cellToValidate.IsEnabled = true;
			}
		}

		/// <summary>
		/// Checks only rows whose item is a BridelorCreatorZoneInOut and columns tagged with an
		/// IBridelorCreatorZoneIn; everything else is valid. It examines other zone cells in the
		/// row whose zone shares the edited zone's VirtualInput but differs from the row's own
		/// VirtualInput. Ticking while such a cell is already ticked gives "Zone already in use.";
		/// otherwise that cell is disabled on tick and enabled on untick. Example: A and B share a
		/// virtual input; ticking A while B is clear disables B, unticking A enables B, and ticking
		/// A while B is ticked fails.
		/// </summary>
		private static ValidationResult BringRowToValidState(GridViewRowItem? rowToValidate, GridViewCell? cellToValidate, bool cellValue)
		{
			ValidationResult result = ValidationResult.Valid();

			if(rowToValidate?.DataContext is BridelorCreatorZoneInOut object1FromRow)
			{
				// The flag as it was before this edit, used as the enabled state for sibling
				// cells.
				bool originCellValue = !cellValue;
				if(cellToValidate.Column.Tag is IBridelorCreatorZoneIn currentZoneEntry)
				{
					string originVirtualInput = object1FromRow.VirtualInput;

					foreach(GridViewCellBase cell in rowToValidate.Cells)
					{
						const int CELL_IGNORE_COUNT = 2;  // Cells no. 1-2 are not bool type.
						if(cell.Column.DisplayIndex >= CELL_IGNORE_COUNT && cell.Column.DisplayIndex != cellToValidate.Column.DisplayIndex)
						{
							if(cell.Column.Tag is IBridelorCreatorZoneIn zoneEntry)
							{
								// A zone with a null VirtualInput never matches, so its cell is
								// left alone.
								if(zoneEntry.VirtualInput != null && zoneEntry.VirtualInput.Equals(currentZoneEntry.VirtualInput, StringComparison.InvariantCulture) && !zoneEntry.VirtualInput.Equals(originVirtualInput, StringComparison.InvariantCulture))
								{
									if(cell is GridViewCell gridViewCell)
									{
										// Once the result is invalid it stays invalid, but the
										// loop goes on and may still change other cells.
										if(cellValue && (bool)gridViewCell.Value == cellValue)
										{
											result = ValidationResult.From(false, "Zone already in use.");
										}
										else
										{
											cell.IsEnabled = originCellValue;
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		private void BridelorCreatorZone_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// A rename updates the header text of the zone's column and restyles it; system zones
			// have no column and are skipped.
			if(e.PropertyName == "Name")
			{
				BridelorCreatorZoneBase zone = sender as BridelorCreatorZoneBase;
				if(zone.IsSystemZone) return;
				string colHeader = zone.ID.ToString();
				if(RadGridViewSeqCrossInterlock.Columns[colHeader] != null)
				{
					RadGridViewSeqCrossInterlock.Columns[colHeader].Header = zone.Name;
					SetZoneHeaderStyle(zone);
				}
			}
			else if(e.PropertyName == "HmiButtonText")
			{
				// Reassigns ZonesMXIC as ItemsSource after a row's button text changes.
				RadGridViewSeqCrossInterlock.ItemsSource = _bridelorCreatorSequence.ZonesMXIC;
			}
		}

		/// <summary>
		/// Does nothing for zones without a column. Otherwise it tints the header by zone type,
		/// each with alpha 255 * 45 / 255 = 45: green for input, blue for input-output and red for
		/// output zones. It also rotates the header by -90 degrees so the zone name runs upright,
		/// adds a margin, and hooks the header click handler.
		/// </summary>
		private void SetZoneHeaderStyle(BridelorCreatorZoneBase bridelorCreatorZone)
		{
			GridViewColumn column = RadGridViewSeqCrossInterlock.Columns[bridelorCreatorZone.ID.ToString()];
			if(column != null)
			{
				Style newCellStyle = new(typeof(GridViewHeaderCell), column.HeaderCellStyle);
				if(bridelorCreatorZone is BridelorCreatorZoneIn)
				{
					newCellStyle.Setters.Add(new Setter
					{
						Property = Control.BackgroundProperty,
						Value = new SolidColorBrush(Color.FromArgb(255 * 45 / 255, 196, 245, 212))
					});
				}
				else if(bridelorCreatorZone is BridelorCreatorZoneInOut)
				{
					newCellStyle.Setters.Add(new Setter
					{
						Property = Control.BackgroundProperty,
						Value = new SolidColorBrush(Color.FromArgb(255 * 45 / 255, 194, 232, 255))
					});
				}
				else if(bridelorCreatorZone is BridelorCreatorZoneOut)
				{
					newCellStyle.Setters.Add(new Setter
					{
						Property = Control.BackgroundProperty,
						Value = new SolidColorBrush(Color.FromArgb(255 * 45 / 255, 248, 200, 206))
					});
				}

				newCellStyle.Setters.Add(new Setter
				{
					Property = LayoutTransformProperty,
					Value = new RotateTransform(-90)
				});
				newCellStyle.Setters.Add(new Setter
				{
					Property = MarginProperty,
					Value = new Thickness(1, 10, 1, 3)
				});
				newCellStyle.Setters.Add(new EventSetter(PreviewMouseUpEvent, new MouseButtonEventHandler(GridViewHeaderCell_PreviewMouseUp)));

				column.HeaderCellStyle = newCellStyle;
			}
		}

		private void GridViewHeaderCell_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Clicking a zone header clears the row selection, shows the zone in the property
			// grid, and selects and focuses the column. The cast to GridViewCheckBoxColumn holds
			// because InitView creates every zone-tagged column as one.
			if((sender as GridViewHeaderCell)?.Column.Tag is BridelorCreatorZoneBase)
			{
				RadGridViewSeqCrossInterlock.UnselectAll();
				Global.MainWindow.SetPropertyGridObject((sender as GridViewHeaderCell).Column.Tag as BridelorCreatorZoneBase);
				(sender as GridViewHeaderCell).Column.IsSelected = true;
				(sender as GridViewHeaderCell).Column.Focus();
				selectedColumn = (GridViewCheckBoxColumn)((sender as GridViewHeaderCell).Column);
			}
			else
			{
				selectedColumn = null;
			}
		}

		#region IBridelorSequenceEditor Members

		/// <summary>
		/// Part of IBridelorSequenceEditor; the body does nothing.
		/// </summary>
		public void ClearResources()
		{

		}

		#endregion
	}
}
