/*
 * Code-behind for a Telerik grid that lists driver template entries held by a view model and turns
 * grid and context-menu actions into Amarok events for outside subscribers. Double-clicks, grid
 * additions and deletions, and menu Edit and Delete each find the affected entry and pass it to a
 * Raise method, which invokes the matching event source. Selection changes instead pass the view
 * model's current selection. Outside code reads the entries through GetData and
 * SelectedDriverTemplate, while saving, closing, reloading and commands do no work here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Dto;
using System;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Driver.DriverEditor.View
{
	public partial class FunctionManagementView : EditorElementUserControl
	{
		/// <summary>
		/// Set once in the constructor; the selection, the Delete action and GetData all read from
		/// it.
		/// </summary>
		private readonly FunctionManagementViewModel _vm;

		/// <summary>
		/// Subscribers attach here, and each event is fired only through the Raise method of the
		/// same name.
		/// </summary>
		internal Event<DriverTemplateTableEntry> SelectionChanged => _eventSourceSelectionChanged.Event;
		internal Event<DriverTemplateTableEntry> ItemDoubleClicked => _eventSourceItemDoubleClicked.Event;
		internal Event<DriverTemplateTableEntry> ItemAdded => _eventSourceItemAdded.Event;
		internal Event<DriverTemplateTableEntry> ItemDeleted => _eventSourceItemDeleted.Event;
		internal Event<DriverTemplateTableEntry> ItemEditClicked => _eventSourceItemEditClicked.Event;

		internal readonly EventSource<DriverTemplateTableEntry> _eventSourceSelectionChanged = new EventSource<DriverTemplateTableEntry>();
		internal readonly EventSource<DriverTemplateTableEntry> _eventSourceItemDoubleClicked = new EventSource<DriverTemplateTableEntry>();
		internal readonly EventSource<DriverTemplateTableEntry> _eventSourceItemAdded = new EventSource<DriverTemplateTableEntry>();
		internal readonly EventSource<DriverTemplateTableEntry> _eventSourceItemDeleted = new EventSource<DriverTemplateTableEntry>();
		internal readonly EventSource<DriverTemplateTableEntry> _eventSourceItemEditClicked = new EventSource<DriverTemplateTableEntry>();


		internal FunctionManagementView(List<DriverTemplateTableEntry> functions)
		{
			InitializeComponent();

			// The list passed in becomes the view model's data.
			_vm = Initialize<FunctionManagementViewModel, List<DriverTemplateTableEntry>>(functions);
		}

		private void RadGridViewFunctionManagement_SelectionChanged(object sender, SelectionChangeEventArgs e)
		{
			RaiseSelectionChanged();
		}
		private void RadGridViewFunctionManagement_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// OriginalSource is the innermost element hit, so the code walks up to its row; clicks
			// on headers or empty space find no entry and raise nothing.
			if (e.OriginalSource is FrameworkElement sourceElement)
			{
				var row = sourceElement.ParentOfType<GridViewRow>();
				if (row?.DataContext is DriverTemplateTableEntry driverTemplate)
				{
					RaiseItemDoubleClicked(driverTemplate);
				}
			}
		}


		[ExitLockSynchronization]
		private void RaiseSelectionChanged()
		{
			// Passes the view model's selection rather than anything from the event args, so
			// subscribers may receive null when nothing is selected.
			_eventSourceSelectionChanged.Invoke(_vm.SelectedDriverTemplate);
		}

		[ExitLockSynchronization]
		private void RaiseItemDeleted(DriverTemplateTableEntry item)
		{
			_eventSourceItemDeleted.Invoke(item);
		}

		[ExitLockSynchronization]
		private void RaiseItemAdded(DriverTemplateTableEntry item)
		{
			_eventSourceItemAdded.Invoke(item);
		}
		[ExitLockSynchronization]
		private void RaiseItemDoubleClicked(DriverTemplateTableEntry item)
		{
			_eventSourceItemDoubleClicked.Invoke(item);
		}
		[ExitLockSynchronization]
		private void RaiseItemEditClicked(DriverTemplateTableEntry item)
		{
			_eventSourceItemEditClicked.Invoke(item);
		}

		internal DriverTemplateTableEntry SelectedDriverTemplate => _vm.SelectedDriverTemplate;
		internal void Collapse()
		{
			RadGridViewFunctionManagement.CollapseAllGroups();
		}
		internal void Expand()
		{
			RadGridViewFunctionManagement.ExpandAllGroups();
		}

		private void RadGridViewFunctionManagement_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{

			if (e.OriginalSource is FrameworkElement content)
			{
				// Right-clicks that start on any other element leave the current selection as it
				// is.
				if (content is TextBlock) // do not select row, when right click on the icon column
				{
					var row = content.ParentOfType<GridViewRow>();
					if (row != null)
					{
						row.IsSelected = true;
					}
				}
			}
		}

		private void RadGridViewFunctionManagement_AddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
		{
			// Every new entry gets a fresh Guid, so repeated adds never share an id, even though
			// they all start with the same name and version.
			e.NewObject = new DriverTemplateTableEntry
			{
				Id = new FunctionTemplateId(Guid.NewGuid()),
				Name = "new_driver_template",
				Version = "1.0.0",
				BridelorCertified = false,
				Details = new DriverDetails(),
				ConnectionPoints = new List<FunctionConnectionPointDefinitionDto>()
			};

			// Raised as soon as the grid creates the object, before the user has edited any of its
			// cells.
			RaiseItemAdded(e.NewObject as DriverTemplateTableEntry);
		}

		private void RadGridViewFunctionManagement_Deleted(object sender, GridViewDeletedEventArgs e)
		{
			// When several rows are deleted at once, only the first entry is reported.
			if(e.Items.Any())
			{
				var deleteItem = e.Items.ElementAt(0) as DriverTemplateTableEntry;
				
				if(deleteItem != null)
				{
					RaiseItemDeleted(deleteItem);
				}
			}
		}

		private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Closing the menu over empty space or the new-row placeholder means Edit and Delete
			// only run for an existing entry.
			if (ClickedRow == null || ClickedRow is GridViewNewRow)
			{
				RadContextMenu.IsOpen = false;
			}
		}

		private void RadMenuItemDelete_Click(object sender, Telerik.Windows.Controls.RadRoutedEventArgs e)
		{
			if (ClickedRow != null)
			{
				var driverTemplate = ClickedRow.DataContext as DriverTemplateTableEntry;
				if (driverTemplate != null)
				{
					// Removes the entry from the view model, notifies subscribers, then refreshes
					// the grid so the row disappears. The grid's own delete path only notifies.
					_vm.Delete(driverTemplate);
					RaiseItemDeleted(driverTemplate);
					RadGridViewFunctionManagement.Items.Refresh();
				}
			}
		}

		private void RadMenuItemEdit_Click(object sender, Telerik.Windows.Controls.RadRoutedEventArgs e)
		{
			if (ClickedRow != null)
			{
				var driverTemplate = ClickedRow.DataContext as DriverTemplateTableEntry;
				if (driverTemplate != null)
				{
					RaiseItemEditClicked(driverTemplate);
				}
			}
		}

		internal List<DriverTemplateTableEntry> GetData()
		{
			// ToList returns a new list, so callers can add or remove items without changing the
			// view model's collection, though the entries themselves are shared.
			return _vm.DriverTemplates.ToList();
		}

		/// <summary>
		/// Looked up on every access from the element the menu was opened on, and null when that
		/// was not a row.
		/// </summary>
		private GridViewRow ClickedRow => RadContextMenu.GetClickedElement<GridViewRow>();

		/// <summary>
		/// Nothing is saved here, and the method finishes at once.
		/// </summary>
		public override async Task OnSaveAsync()
		{
		}

		public override Task OnClosedAsync()
		{
			return Task.CompletedTask;
		}

		public override Task ReloadAsync()
		{

			return Task.CompletedTask;
		}

		public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
		{
			// Every command gets the same empty response.
			return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
		}
	}
}
