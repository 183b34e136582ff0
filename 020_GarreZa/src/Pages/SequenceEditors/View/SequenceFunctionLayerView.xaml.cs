/*
 * Shows a sequence's drivers in a Telerik grid and lets the user add, delete, browse and edit them
 * through modal dialogs. Assigning BridelorCreatorSequence stores the sequence in seq and binds
 * the grid to its Drivers collection. The add, delete and reorder handlers all work on that same
 * seq instance. Adding a driver opens a selection dialog and gives the chosen driver a numeric
 * suffix if its friendly name is already taken. Deleting asks whether to remove only the driver or
 * also its linked zones, parameters and CMZ entries. Double-clicking a row opens a driver editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Calsavex.Wpf.View;
using GarreZa.Pages.SequenceEditors.ViewModel;
using GarreZa.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;

namespace GarreZa.Pages.SequenceEditors.View
{
  /// <summary>
  /// Interaction logic for SequenceFunctionLayerView.xaml
  /// </summary>
  public partial class SequenceFunctionLayerView : UserControlBase, IBridelorSequenceEditor
	{
    /// <summary>
    /// Written to only by the delete handler, which logs exceptions through it before showing an
    /// alert.
    /// </summary>
    private readonly Calsavex.Logging.ILog _log = Calsavex.Logging.Log.Create<SequenceDriverLayerView>();
    /// <summary>
    /// Stays null until the BridelorCreatorSequence setter runs, and every handler below reads the
    /// sequence from here.
    /// </summary>
    Bridelor.Core.BridelorCreatorSequence seq = null;

    public SequenceFunctionLayerView()
    {

      this.InitializeComponent();
      this.Initialize<SequenceFunctionLayerViewModel>();

      // Routes RowReorderBehavior drops to DeleteThisShitASAP for the whole lifetime of this
      // control.
      RowReorderBehavior.DropEvent += DeleteThisShitASAP;

    }

    void DeleteThisShitASAP(object sender, DropIndicationDetails e)
    {
      // Drops that happen before a sequence is assigned are ignored.
      if (seq != null)
      {
        RefreshComboboxesForParameters();
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Setting the cursor to null removes any override, such as the wait cursor that the Add and
      // Repository handlers put on the main window.
      Global.MainWindow.Cursor = null;
    }

    public Bridelor.Core.BridelorCreatorSequence BridelorCreatorSequence
    {
      get
      {
        return seq;
      }
      set
      {
        seq = value;
        // InitView receives the new value directly, so a null assignment clears seq but leaves the
        // grid bound to the previous sequence's drivers.
        this.InitView(seq);
      }
    }



    void InitView(Bridelor.Core.BridelorCreatorSequence seq)
    {
      if (seq != null)
      {
        // ItemsSource is assigned for any sequence, with or without drivers. With a null
        // sequence, the grid keeps whatever source it had before.
        RadGridViewFunctions.ItemsSource = seq.Drivers;
      }
    }



    private void RadButtonAddDriver_Click(object sender, RoutedEventArgs e)
    {

      // The wait cursor is set on the main window and is not reset anywhere in this handler.
      Global.MainWindow.Cursor = Cursors.Wait;

      WindowProperties wp = WindowProperties.DefaultResizeByContent();
      ContainerWindowConfig containerWindowConfig = ContainerWindowConfig.Create(Pages.Drivers.DriversResource.SelectDriverView_Title, "", wp);
      containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.SelectDriverView.ButtonSelectClicked, Pages.Drivers.DriversResource.SelectDriverView_Select, Pages.Drivers.DriversResource.SelectDriverView_Select));
      containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

      Pages.Drivers.View.SelectDriverView selectDriverView = new Pages.Drivers.View.SelectDriverView();
      ContainerWindow window = new ContainerWindow(containerWindowConfig, selectDriverView);
      // The Select button starts out disabled in the dialog.
      window.SetEnabled(Pages.Drivers.View.SelectDriverView.ButtonSelectClicked, false);
      window.Owner = Global.MainWindow;
      window.ShowInTaskbar = false;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      bool? dlgResult = window.ShowDialog();
      // A null or false dialog result, for example from Cancel or closing the window, adds
      // nothing.
      if (dlgResult.GetValueOrDefault())
      {
        //Check for uniqueness
        string newName = string.Empty;
        // The suffix counts up from 1 until it finds a free name. For example, if "Pump" and
        // "Pump_1" already exist, the loop tries "Pump_1", then settles on "Pump_2".
        if (seq.Drivers.Any(d => d.FriendlyName == selectDriverView.SelectedDriver.FriendlyName))
        {
          int i = 1;
          newName = selectDriverView.SelectedDriver.FriendlyName + $"_{i}";
          while (seq.Drivers.Any(d => d.FriendlyName == newName))
          {
            i++;
            newName = selectDriverView.SelectedDriver.FriendlyName + $"_{i}";
          }
          // The rename is applied to the selected driver object itself before that object is added
          // to the sequence.
          selectDriverView.SelectedDriver.FriendlyName = newName;
        }

        seq.Drivers.Add(selectDriverView.SelectedDriver);
      }
    }

    private void RadButtonDriverRepo_Click(object sender, RoutedEventArgs e)
    {
      Global.MainWindow.Cursor = Cursors.Wait;

      WindowProperties wp = WindowProperties.DefaultResizeByContent();
      ContainerWindowConfig containerWindowConfig = ContainerWindowConfig.Create(Pages.Drivers.DriversResource.DriverRepositoryView_Title, "", wp);
      containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.DriverRepositoryView.ButtonInstallClicked, Pages.Drivers.DriversResource.DriverRepositoryView_Install, ""));
      containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.DriverRepositoryView.ButtonUninstallClicked, Pages.Drivers.DriversResource.DriverRepositoryView_Uninstall, ""));
      containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.DriverRepositoryView.ButtonExportClicked, Pages.Drivers.DriversResource.DriverRepositoryView_Export, ""));

      Pages.Drivers.View.DriverRepositoryView driverRepositoryView = new Pages.Drivers.View.DriverRepositoryView();
      ContainerWindow window = new ContainerWindow(containerWindowConfig, driverRepositoryView);
      window.Owner = Global.MainWindow;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.ShowInTaskbar = false;
      // The dialog result is not used; any changes are made by DriverRepositoryView itself.
      window.ShowDialog();
    }

    private void RadButtonDeleteDriver_Click(object sender, RoutedEventArgs e)
    {

      Telerik.Windows.Controls.RadButton? rb = sender as Telerik.Windows.Controls.RadButton;
      if (rb != null)
      {
        Bridelor.Core.BridelorCreatorDriver? driver = rb.DataContext as Bridelor.Core.BridelorCreatorDriver;
        if (driver != null)
        {
          // The window has a fixed size of 600 by 180.
          WindowProperties wp = WindowProperties.Create(true, true, true, true, 600, 180);
          ContainerWindowConfig containerWindowConfig = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", wp);

          string BTN_DELETEALL = "Delete function with all attached Items";
          string BTN_DELETEALL_Desc = "Delete function with all attached Items";
          containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.DeleteDriverView.ButtonDeleteAllClicked, BTN_DELETEALL, BTN_DELETEALL_Desc));

          string BTN_DELETETHIS = "Delete only function";
          string BTN_DELETETHIS_Desc = "Delete only function";
          containerWindowConfig.AddButton(WindowButtonConfig.Create(Pages.Drivers.View.DeleteDriverView.ButtonDeleteThisClicked, BTN_DELETETHIS, BTN_DELETETHIS_Desc));

          containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

          Pages.Drivers.View.DeleteDriverView driverDeleteView = new Pages.Drivers.View.DeleteDriverView();
          driverDeleteView.MainText = "Do you want to delete the driver " + driver.FriendlyName + " with all associated zones, parameters and CMZ or only the single driver?";

          ContainerWindow window = new ContainerWindow(containerWindowConfig, driverDeleteView);

          bool? dlgResult = window.ShowDialog();
          if (dlgResult.GetValueOrDefault())
          {
            // The dialog reports the user's choice through Tag: true means delete with all
            // attached items, false means delete only the driver. A Tag that is not a bool deletes
            // nothing.
            if (window.Tag is bool)
            {
              bool del = (bool)window.Tag;
              try
              {
                if (del)
                {
                  // The wait cursor is set on this control only in the delete-all branch, but the
                  // finally block resets it in both branches.
                  this.Cursor = Cursors.Wait;
                  //Delete all
                  //Zones
                  foreach (var zin in driver.Inputs)
                  {
                    // Each removal sits in its own try with an empty catch, so one failing item
                    // does not stop the rest from being removed.
                    try
                    {
                      if (zin.ZoneOut != null)
                      {
                        // The "as" cast yields null when ZoneOut is not a BridelorCreatorZoneBase,
                        // and that null is what gets passed to Remove.
                        seq.Zones.Remove(zin.ZoneOut as Bridelor.Core.BridelorCreatorZoneBase);
                      }
                    }
                    catch { }
                  }
                  // For each output, both the ZoneIn and the ZoneInInv zone are removed when
                  // present.
                  foreach (var zout in driver.Outputs)
                  {
                    try
                    {
                      if (zout.ZoneIn != null)
                      {
                        seq.Zones.Remove(zout.ZoneIn as Bridelor.Core.BridelorCreatorZoneBase);
                      }
                      if (zout.ZoneInInv != null)
                      {
                        seq.Zones.Remove(zout.ZoneInInv as Bridelor.Core.BridelorCreatorZoneBase);
                      }
                    }
                    catch { }
                  }
                  // These are the parameters referenced directly by the driver's own parameter
                  // entries.
                  foreach (var par in driver.Parameters)
                  {
                    try
                    {
                      if (par.Parameter != null)
                      {
                        seq.Parameters.Remove(par.Parameter);
                      }
                    }
                    catch { }
                  }
                  //Parameters
                  System.Collections.Generic.List<Bridelor.Core.BridelorCreatorParameter> ParList = seq.Parameters.Where(driver.IsLinkedTo).ToList();
                  // ToList materialises the matches before any removal, so seq.Parameters is not
                  // changed while Where is still enumerating it. This second pass removes any
                  // parameter that IsLinkedTo reports, including those not listed in
                  // driver.Parameters. It has no inner try, so an exception here goes to the outer
                  // catch.
                  if (ParList != null)
                  {
                    foreach (var p in ParList)
                    {
                      seq.Parameters.Remove(p);
                    }
                  }
                  //CMZ
                  foreach (var c in driver.CMZs)
                  {
                    try
                    {
                      if (c.CMZ != null)
                      {
                        seq.CMZ.Remove(c.CMZ);
                      }
                    }
                    catch { }
                  }

                  // The driver is removed last, after all of its linked items.
                  seq.Drivers.Remove(driver);
                }
                else
                {
                  //Delete only driver
                  seq.Drivers.Remove(driver);
                }


              }
              catch (Exception exc)
              {
                // Only exceptions that escape the inner try blocks reach this catch, and items
                // removed before the exception stay removed. The alert shows the message and the
                // stack trace.
                _log.Error("Error in RadButtonDeleteDriver_Click", exc);
                Telerik.Windows.Controls.DialogParameters dlgParameters = new Telerik.Windows.Controls.DialogParameters();
                dlgParameters.Content = new System.Windows.Controls.TextBlock { Text = "An error is occurred while deleting driver! Message: " + exc.Message + Environment.NewLine + Environment.NewLine + exc.StackTrace, TextWrapping = System.Windows.TextWrapping.Wrap, Width = 350 };

                Telerik.Windows.Controls.RadWindow.Alert(dlgParameters);

              }
              finally
              {
                // Runs whether the deletion succeeded or failed.
                this.Cursor = null;
              }
            }
          }
        }
      }
    }

    public void ClearResources()
    {
    }

    void RefreshComboboxesForParameters()
    {
    }



    /// <summary>
    /// Depth-first search that checks each child before descending into that child's subtree, in
    /// child index order. It returns the first match of type T, or null when depObj is null or
    /// nothing matches.
    /// </summary>
    private T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
    {
      if (depObj != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
          if (child != null && child is T)
          {
            return (T)child;
          }

          T childOfChild = FindVisualChild<T>(child);
          if (childOfChild != null)
            return childOfChild;
        }
      }
      return null;
    }

    /// <summary>
    /// Each listed property's column is made read-only, and four of them also get a minimum width.
    /// For example, the FriendlyName column gets a MinWidth of 150. Columns for any other property
    /// keep their generated settings.
    /// </summary>
    private void RadGridViewFunctions_AutoGeneratingColumn(object? sender, Telerik.Windows.Controls.GridViewAutoGeneratingColumnEventArgs e)
    {
      if (e.ItemPropertyInfo.Name == "Name")
      {
        e.Column.IsReadOnly = true;
        e.Column.MinWidth = 100;
      }
      else if (e.ItemPropertyInfo.Name == "Group")
      {
        e.Column.IsReadOnly = true;
        e.Column.MinWidth = 120;
      }
      else if (e.ItemPropertyInfo.Name == "FriendlyName")
      {
        e.Column.IsReadOnly = true;
        e.Column.MinWidth = 150;
      }
      else if (e.ItemPropertyInfo.Name == "ReferenceGroup")
      {
        e.Column.IsReadOnly = true;
        e.Column.MinWidth = 150;
      }
      else if (e.ItemPropertyInfo.Name == "BridelorCertified")
      {
        e.Column.IsReadOnly = true;
      }
    }

    private void RadGridViewFunctions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // A double-click with no selected row does nothing.
      if (RadGridViewFunctions.SelectedItem != null)
      {

        // The editor opens for the selected row. If the selection is not a BridelorCreatorDriver, the
        // double-click does nothing.
        Bridelor.Core.BridelorCreatorDriver? driver = RadGridViewFunctions.SelectedItem as Bridelor.Core.BridelorCreatorDriver;
        if (driver != null)
        {
          DriverEditView driverEdit = new DriverEditView();
          driverEdit.Driver = driver;
          driverEdit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
          driverEdit.Owner = Global.MainWindow;
          // The editor is modal and is given the selected driver object itself rather than a copy
          // made here.
          driverEdit.ShowDialog();
        }
      }
    }


  }
}
