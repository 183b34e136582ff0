/*
 * Handles the main window's own events and the state of its controls. Generate, compile and export
 * controls are shown or collapsed by product level, the project name is marked unsaved, custom
 * title-bar commands are handled, and projects named on the command line are loaded at startup.
 * Four fields (selectedStepBase, selectedZoneIn, selectedZoneOut, selectedZoneBase) hold the
 * objects whose PropertyChanged events are currently subscribed. RadPropertyGridMain_ItemChanged
 * detaches all of them before attaching to the new grid item, so the grid reloads only for the
 * item it is showing.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Windows = System.Windows.Forms;

using Calsavex.Logging;

using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using System.Diagnostics.Eventing.Reader;
using GarreZa.Project.Service;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Pages.Main.View
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : WindowBase
	{
		#region private void ChangeGenerateButtonStateCollapsed() ...
		/// <summary>
		/// Disables every MenuItem under MenuItemGenerate, then disables and collapses the full set
		/// of compile, export, save and close controls, including the compile-only ones.
		/// </summary>
		private void ChangeGenerateButtonStateCollapsed()
		{
			// Only MenuItem children are touched; separators or other item types in Items are
			// skipped.
			foreach (var item in MenuItemGenerate.Items)
			{
				if (item is MenuItem menuItem)
				{
					menuItem.IsEnabled = false;
				}
			}

			SetUiElementActiveState(false,
				ButtonCompile,
				ButtonCompileAndPlay,
				ButtonPlcExport,
				ButtonPlcExportWithoutIOs,
				ButtonCloseProject,
				ButtonSave,
				MenuItemGenerate,
				SeparatorProjectClose,
				SeparatorHmi,
				MenuItemCompile,
				MenuItemCleanOutput,
				MenuItemGenerateSeperator
				);
		}
		#endregion
		#region private void ChangeGenerateButtonStateVisible() ...
		/// <summary>
		/// Re-enables the MenuItem children, then shows controls according to Global.ProductLevel.
		/// ButtonCompile, ButtonCompileAndPlay, MenuItemCompile, MenuItemCleanOutput and
		/// MenuItemGenerateSeperator are made visible only for Professional; for every other level
		/// they are left untouched.
		/// </summary>
		private void ChangeGenerateButtonStateVisible()
		{
			foreach (var item in MenuItemGenerate.Items)
			{
				if (item is MenuItem menuItem)
				{
					menuItem.IsEnabled = true;
				}
			}

			// Express, Standard and the default branch show the same seven elements, and
			// Professional adds the five compile-related ones.
			switch (Global.ProductLevel)
			{
				case BridelorCreatorProductKeyLevel.Express:
					SetUiElementActiveState(true,
							ButtonPlcExport,
							ButtonPlcExportWithoutIOs,
							ButtonCloseProject,
							ButtonSave,
							MenuItemGenerate,
							SeparatorProjectClose,
							SeparatorHmi
							);
					break;
				case BridelorCreatorProductKeyLevel.Standard:
					SetUiElementActiveState(true,
					   ButtonPlcExport,
					   ButtonPlcExportWithoutIOs,
					   ButtonCloseProject,
					   ButtonSave,
					   MenuItemGenerate,
					   SeparatorProjectClose,
					   SeparatorHmi
					   );
					break;
				case BridelorCreatorProductKeyLevel.Professional:
					SetUiElementActiveState(true,
						ButtonCompile,
						ButtonCompileAndPlay,
						ButtonPlcExport,
						ButtonPlcExportWithoutIOs,
						ButtonCloseProject,
						ButtonSave,
						MenuItemGenerate,
						SeparatorProjectClose,
						SeparatorHmi,
						MenuItemCompile,
						MenuItemCleanOutput,
						MenuItemGenerateSeperator
						);
					break;
				default:
					SetUiElementActiveState(true,
					  ButtonPlcExport,
					  ButtonPlcExportWithoutIOs,
					  ButtonCloseProject,
					  ButtonSave,
					  MenuItemGenerate,
					  SeparatorProjectClose,
					  SeparatorHmi
					  );
					break;
			}
		}
		#endregion

		#region private void SetUiElementActiveState(bool isEnabled, params UIElement[] elements) ...
		/// <summary>
		/// Enabled state and visibility move together: true gives enabled and Visible, false gives
		/// disabled and Collapsed, which also removes the element from layout. An empty elements
		/// array does nothing.
		/// </summary>
		private void SetUiElementActiveState(bool isEnabled, params UIElement[] elements)
		{
			Visibility visibility = isEnabled ? Visibility.Visible : Visibility.Collapsed;
			foreach (UIElement element in elements)
			{
				element.IsEnabled = isEnabled;
				element.Visibility = visibility;
			}
		}
		#endregion

		#region public void ProjectSettingsChanged() ...
		/// <summary>
		/// When called off the UI thread, the call is re-run synchronously through
		/// Dispatcher.Invoke and this invocation returns, so the controls below are only touched on
		/// the dispatcher thread.
		/// </summary>
		public void ProjectSettingsChanged()
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() => { this.ProjectSettingsChanged(); });
				return;
			}

			// The unsaved icon is set on every call, while the asterisk prefix depends on
			// ProjectHasUnsavedChanges.
			ImageProjectNameIcon.Source = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/project_unsaved_16px.png"));
			if (_projectService.ProjectHasUnsavedChanges)
			{
				// The StartsWith check keeps repeated calls from stacking prefixes: "Plant"
				// becomes "* Plant" and then stays "* Plant".
				if(!TextBlockProjectName.Text.StartsWith("*"))
				{
					TextBlockProjectName.Text = "* " + TextBlockProjectName.Text;
				}
			}
		}
		#endregion
		/// <summary>
		/// A static constructor runs once, before the first MainWindow instance is created, so the
		/// preset is in place before any window builds its Telerik controls.
		/// </summary>
		static MainWindow()
		{
			//Load the dark VisualStudio2013 palette
			VisualStudio2013Palette.LoadPreset(VisualStudio2013Palette.ColorVariation.Dark);
		}

		#region private void TimerCheckLicense_Tick(object sender, EventArgs e) ...
		/// <summary>
		/// The timer is stopped while CheckLicense runs so further ticks cannot start another check
		/// meanwhile. If CheckLicense throws, Start is not reached and the timer stays stopped.
		/// </summary>
		private void TimerCheckLicense_Tick(object sender, EventArgs e)
		{
			timerCheckLicense.Stop();
			Global.MainApp.CheckLicense(this);
			timerCheckLicense.Start();
		}
		#endregion

		#region private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) ...
		/// <summary>
		/// Every command bound to this handler is always executable.
		/// </summary>
		private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}
		#endregion
		#region private void CommandBinding_Executed_Minimize(object sender, ExecutedRoutedEventArgs e) ...
		private void CommandBinding_Executed_Minimize(object sender, ExecutedRoutedEventArgs e)
		{
			SystemCommands.MinimizeWindow(this);
		}
		#endregion
		#region private void CommandBinding_Executed_Maximize(object sender, ExecutedRoutedEventArgs e) ...
		private void CommandBinding_Executed_Maximize(object sender, ExecutedRoutedEventArgs e)
		{
			SystemCommands.MaximizeWindow(this);
		}
		#endregion
		#region private void CommandBinding_Executed_Restore(object sender, ExecutedRoutedEventArgs e) ...
		private void CommandBinding_Executed_Restore(object sender, ExecutedRoutedEventArgs e)
		{
			SystemCommands.RestoreWindow(this);
		}
		#endregion
		#region private void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e) ...
		/// <summary>
		/// The window unsubscribes from the project service before it is closed.
		/// </summary>
		private void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e)
		{
			UnsubscribeFromProjectService();
			SystemCommands.CloseWindow(this);
		}
		#endregion

		#region private void OnStateChanged(object sender, EventArgs e) ...
		/// <summary>
		/// Maximized adds an 8-unit border and swaps Maximize for Restore. Any other state, Normal
		/// or Minimized, removes the border and shows Maximize.
		/// </summary>
		private void OnStateChanged(object sender, EventArgs e)
		{
			if (WindowState == WindowState.Maximized)
			{
				BorderMainWindow.BorderThickness = new Thickness(8);
				ButtonRestore.Visibility = Visibility.Visible;
				ButtonMaximize.Visibility = Visibility.Collapsed;
			}
			else
			{
				BorderMainWindow.BorderThickness = new Thickness(0);
				ButtonRestore.Visibility = Visibility.Collapsed;
				ButtonMaximize.Visibility = Visibility.Visible;
			}
		}
		#endregion
		#region private void OnLoaded(object sender, RoutedEventArgs e) ...
		/// <summary>
		/// Express and Standard disable compiling and hide the notes tree item; Professional and
		/// any other level leave them as declared. Projects are then loaded from the command-line
		/// arguments and from Global.ArgumentProjectFile.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			switch (Global.ProductLevel)
			{
				case BridelorCreatorProductKeyLevel.Express:
					MenuItemCompile.IsEnabled = false;
					ButtonCompile.IsEnabled = false;
					RadTreeViewItemNotes.Visibility = Visibility.Collapsed;
					break;
				case BridelorCreatorProductKeyLevel.Standard:
					MenuItemCompile.IsEnabled = false;
					ButtonCompile.IsEnabled = false;
					RadTreeViewItemNotes.Visibility = Visibility.Collapsed;
					break;
			}

			// Every argument not ending in ".dll" is treated as a project path, so several
			// arguments load several projects in turn.
			string[] args = Environment.GetCommandLineArgs();
			if (args != null && args.Length > 0)
			{
				foreach (string arg in args)
				{
					if (!arg.EndsWith(".dll"))
					{
						_log.Info("command line arg: " + arg);
						string unescapedArg = Uri.UnescapeDataString(arg);
						string filePrefix = "file:///";
						_projectService.LoadProject(unescapedArg.Replace(filePrefix, "").Replace("%20", " ").Replace("/", "\\"));
						this.HandleRecentProjectFileStorage(unescapedArg);
					}
				}
			}

			// This path is passed to LoadProject and to the recent-file handling as is, without
			// the URI conversion applied to the command-line arguments.
			if (!string.IsNullOrEmpty(Global.ArgumentProjectFile))
			{
				_ = _projectService.LoadProject(Global.ArgumentProjectFile);
				this.HandleRecentProjectFileStorage(Global.ArgumentProjectFile);
			}
		}
		#endregion

		#region private void SelectedStepBase_PropertyChanged(object sender, PropertyChangedEventArgs e) ...
		/// <summary>
		/// Only a TimerParameter change makes the grid re-read the selected step; other property
		/// changes are ignored.
		/// </summary>
		private void SelectedStepBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "TimerParameter")
			{
				this.RadPropertyGridMain.ReloadData();
			}
		}
		#endregion

		#region private void SelectedZoneBase_PropertyChanged(object sender, PropertyChangedEventArgs e) ...
		/// <summary>
		/// Reloads the grid for HmiButton changes on any selected zone, whether it is an input or
		/// an output zone.
		/// </summary>
		private void SelectedZoneBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HmiButton")
			{
				this.RadPropertyGridMain.ReloadData();
			}
		}
		#endregion
		#region private void SelectedZoneOut_PropertyChanged(object sender, PropertyChangedEventArgs e) ...
		/// <summary>
		/// Reloads the grid only when OutputMode changes on the selected output zone.
		/// </summary>
		private void SelectedZoneOut_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "OutputMode")
			{
				this.RadPropertyGridMain.ReloadData();
			}
		}
		#endregion

		#region private void SelectedZoneIn_PropertyChanged(object sender, PropertyChangedEventArgs e) ...
		/// <summary>
		/// Any of these three input-zone properties triggers a full grid reload.
		/// </summary>
		private void SelectedZoneIn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InputMode" || e.PropertyName == "InputAnalogFunction" || e.PropertyName == "GhostMode")
			{
				this.RadPropertyGridMain.ReloadData();
			}
		}
		#endregion

		#region private string GetDirectory(BridelorCreatorZoneBase zone) ...
		/// <summary>
		/// Searches plants, then their hardware zones, then their sequences, for the zone's
		/// ParentSequence, and the first match wins. With plant "P1", hardware zone "H1" and
		/// sequence "S1" the result is "P1\H1\S1\System Layer". If no sequence matches, the zone's
		/// own Name is returned.
		/// </summary>
		private string GetDirectory(BridelorCreatorZoneBase zone)
		{
			foreach (BridelorCreatorPlant bridelorCreatorPlant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
			{
				foreach (BridelorCreatorHwZone bridelorCreatorHwZone in bridelorCreatorPlant.HwZones)
				{
					foreach (BridelorCreatorSequence bridelorCreatorSequence in bridelorCreatorHwZone.Sequences)
					{
						if (bridelorCreatorSequence == zone.ParentSequence)
						{
							return $"{bridelorCreatorPlant.Name}\\{bridelorCreatorHwZone.Name}\\{zone.ParentSequence.Name}\\System Layer";
						}
					}
				}
			}

			return zone.Name;
		}
		#endregion

		#region private void RadPropertyGridMain_ItemChanged(object sender, PropertyGridItemChangedEventArgs e) ...
		/// <summary>
		/// All previous subscriptions are removed and their fields nulled before the new item is
		/// examined. A null or unrelated NewItem therefore leaves nothing subscribed.
		/// </summary>
		private void RadPropertyGridMain_ItemChanged(object sender, Telerik.Windows.Controls.Data.PropertyGrid.PropertyGridItemChangedEventArgs e)
		{
			if (this.selectedStepBase != null)
			{
				this.selectedStepBase.PropertyChanged -= this.SelectedStepBase_PropertyChanged;
				this.selectedStepBase = null;
			}

			if (this.selectedZoneIn != null)
			{
				((BridelorCreatorZoneBase)this.selectedZoneIn).PropertyChanged -= this.SelectedZoneIn_PropertyChanged;
				this.selectedZoneIn = null;
			}
			if (this.selectedZoneOut != null)
			{
				((BridelorCreatorZoneBase)this.selectedZoneOut).PropertyChanged -= this.SelectedZoneOut_PropertyChanged;
				this.selectedZoneOut = null;
			}
			if (this.selectedZoneBase != null)
			{
				this.selectedZoneBase.PropertyChanged -= this.SelectedZoneBase_PropertyChanged;
				this.selectedZoneBase = null;
			}

			// The casts to BridelorCreatorZoneBase throw InvalidCastException for an
			// IBridelorCreatorZoneIn or IBridelorCreatorZoneOut that does not derive from it.
			var newZoneInItem = e.NewItem as IBridelorCreatorZoneIn;
			if (newZoneInItem != null)
			{
				this.selectedZoneIn = newZoneInItem;
				((BridelorCreatorZoneBase)this.selectedZoneIn).PropertyChanged += this.SelectedZoneIn_PropertyChanged;
				this.selectedZoneBase = (BridelorCreatorZoneBase)this.selectedZoneIn;
			}

			var newZoneOutItem = e.NewItem as IBridelorCreatorZoneOut;
			if (newZoneOutItem != null)
			{
				this.selectedZoneOut = newZoneOutItem;
				((BridelorCreatorZoneBase)this.selectedZoneOut).PropertyChanged += this.SelectedZoneOut_PropertyChanged;
				this.selectedZoneBase = (BridelorCreatorZoneBase)this.selectedZoneOut;
			}

			// The base-zone handler is attached once, after both checks, so an item that
			// implements both interfaces is not subscribed twice.
			if (this.selectedZoneBase != null)
			{
				this.selectedZoneBase.PropertyChanged += this.SelectedZoneBase_PropertyChanged;
			}

			// Step subscription is independent of the zone checks, so an item that is both a step
			// and a zone gets both kinds of handlers.
			var newStepItem = e.NewItem as BridelorCreatorStepBase;
			if (newStepItem != null)
			{
				this.selectedStepBase = newStepItem;
				this.selectedStepBase.PropertyChanged += this.SelectedStepBase_PropertyChanged;
			}
		}
		#endregion
		#region private void RadPropertyGridMain_Loaded(object sender, RoutedEventArgs e) ...
		/// <summary>
		/// Finds the first PropertyGridPresenter in the grid's visual tree, then its first
		/// ScrollViewer, and disables horizontal scrolling. If either is not found nothing changes,
		/// and any exception is logged rather than rethrown.
		/// </summary>
		private void RadPropertyGridMain_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				var presenter = this.RadPropertyGridMain.ChildrenOfType<Telerik.Windows.Controls.Data.PropertyGrid.PropertyGridPresenter>().FirstOrDefault();
				if (presenter != null)
				{
					var scrollViewer = presenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
					if (scrollViewer != null)
					{
						scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
					}
				}
			}
			catch (Exception ex)
			{
				_log.Error("Error during loading property window.", ex);
			}
		}
		#endregion
	}
}
