/*
 * A dialog view that lists the loaded drivers in a Telerik grid, shows details for the selected
 * row, and hands back the chosen driver. OnLoaded binds the grid to Global.DriversLoaded. Each
 * selection change then rewrites seven text blocks, enables or disables the select action, and
 * stores the row in SelectedDriver. The select action or a double-click both go through
 * ButtonSelect_Clicked, which swaps SelectedDriver for a deep copy, sets DialogResult true and
 * closes. Cancel sets DialogResult false and closes, and OnClosed also sets it false.
 * SelectedDriver is the state shared between the selection handler and the select path.
 */
namespace GarreZa.Pages.Drivers.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Windows;

    using GarreZa.Helper;

    using Bridelor.Core;

    using Telerik.Windows.Controls;
    using Application = System.Windows.Application;

    public partial class SelectDriverView
    {
        /// <summary>
        /// XAML controls are created first, then the base Initialize is called with
        /// SelectDriverViewModel as its type argument.
        /// </summary>
        public SelectDriverView()
        {
            InitializeComponent();
            Initialize<ViewModel.SelectDriverViewModel>();
        }
        /// <summary>
        /// A fixed Guid identifies the select action; SetEnabled toggles it and OnButtonClicked
        /// compares incoming ids against this same static value.
        /// </summary>
        public static UiActionId ButtonSelectClicked { get; } = new UiActionId(Guid.Parse("f4e7d15c-b004-4376-b4c5-39e368acd6eb"));
        /// <summary>
        /// While browsing it holds the grid's own row object; after a confirmed select it holds the
        /// CopyHelper.DeepCopy result; it is null when no driver row is selected.
        /// </summary>
        public BridelorCreatorDriver SelectedDriver { get; set; }

        /// <summary>
        /// Fills the detail panel for the current row; any row that is not a BridelorCreatorDriver
        /// falls through to the reset block at the end.
        /// </summary>
        private void RadGridViewDrivers_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (this.RadGridViewDrivers.SelectedItem != null)
            {
                if (this.RadGridViewDrivers.SelectedItem is BridelorCreatorDriver selectedDriver)
                {
                    this.TextBlockDriverDescription.Text = selectedDriver.Description;
                    this.TextBlockDriverName.Text = selectedDriver.Name;
                    // The lists below are built with +=, so all five blocks are emptied first;
                    // otherwise the previous driver's text would remain in front of the new one.
                    this.TextBlockDriverInputs.Text = string.Empty;
                    this.TextBlockDriverOutputs.Text = string.Empty;
                    this.TextBlockDriverParameters.Text = string.Empty;
                    this.TextBlockDriverInOut.Text = string.Empty;
                    this.TextBlockDriverCMZ.Text = string.Empty;

                    if (selectedDriver.Inputs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverInput input in selectedDriver.Inputs)
                        {
                            // Each entry is the variable name, followed by " (description)" only
                            // when both Description and the variable's documentation InnerText are
                            // non-empty. For example, name Start with description "start pulse"
                            // gives "Start (start pulse)", while empty documentation gives just
                            // "Start".
                            this.TextBlockDriverInputs.Text += input.Variable.name;

                            if (!string.IsNullOrEmpty(input.Description) && !string.IsNullOrEmpty(input.Variable.documentation.InnerText))
                            {
                                this.TextBlockDriverInputs.Text += " (" + input.Description + ")";
                            }

                            // A newline is added after every entry that is not Last(), so there is
                            // no trailing line break; for example, three inputs give two newlines.
                            if (input != selectedDriver.Inputs.Last())
                            {
                                this.TextBlockDriverInputs.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        // An empty list shows "none" instead of a blank block.
                        this.TextBlockDriverInputs.Text += "none"; 
                    }

                    if (selectedDriver.InOuts.Count > 0)
                    {
                        foreach (BridelorCreatorDriverInOut inout in selectedDriver.InOuts)
                        {
                            // The prefix comes from the "hardware" attribute: "in" gives "IN: ",
                            // "out" gives "OUT: ", and a missing key or any other value gives no
                            // prefix. For example, hardware=out with name Valve gives "OUT:
                            // Valve".
                            if (inout.Attributes.ContainsKey("hardware") && inout.Attributes["hardware"] == "in")
                            {
                                this.TextBlockDriverInOut.Text += "IN: ";
                            }

                            if (inout.Attributes.ContainsKey("hardware") && inout.Attributes["hardware"] == "out")
                            {
                                this.TextBlockDriverInOut.Text += "OUT: ";
                            }

                            this.TextBlockDriverInOut.Text += inout.Variable.name;

                            if (!string.IsNullOrEmpty(inout.Description) && !string.IsNullOrEmpty(inout.Variable.documentation.InnerText))
                            {
                                this.TextBlockDriverInOut.Text += " (" + inout.Description + ")";
                            }

                            if (inout != selectedDriver.InOuts.Last())
                            {
                                this.TextBlockDriverInOut.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        this.TextBlockDriverInOut.Text += "none";
                    }

                    // Outputs, parameters and CMZs below use the same name, optional description,
                    // newline and "none" rules as the inputs.
                    if (selectedDriver.Outputs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverOutput output in selectedDriver.Outputs)
                        {
                            this.TextBlockDriverOutputs.Text += output.Variable.name;

                            if (!string.IsNullOrEmpty(output.Description) && !string.IsNullOrEmpty(output.Variable.documentation.InnerText))
                            {
                                this.TextBlockDriverOutputs.Text += " (" + output.Description + ")";
                            }

                            if (output != selectedDriver.Outputs.Last())
                            {
                                this.TextBlockDriverOutputs.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        this.TextBlockDriverOutputs.Text += "none";
                    }

                    if (selectedDriver.Parameters.Count > 0)
                    {
                        foreach (BridelorCreatorDriverParameter parameter in selectedDriver.Parameters)
                        {
                            this.TextBlockDriverParameters.Text += parameter.Variable.name;

                            if (!string.IsNullOrEmpty(parameter.Description) && !string.IsNullOrEmpty(parameter.Variable.documentation.InnerText))
                            {
                                this.TextBlockDriverParameters.Text += " (" + parameter.Description + ")";
                            }

                            if (parameter != selectedDriver.Parameters.Last())
                            {
                                this.TextBlockDriverParameters.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        this.TextBlockDriverParameters.Text += "none";
                    }

                    if (selectedDriver.CMZs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverCMZ cmz in selectedDriver.CMZs)
                        {
                            this.TextBlockDriverCMZ.Text += cmz.Variable.name;

                            if (!string.IsNullOrEmpty(cmz.Description) && !string.IsNullOrEmpty(cmz.Variable.documentation.InnerText))
                            {
                                this.TextBlockDriverCMZ.Text += " (" + cmz.Description + ")";
                            }

                            if (cmz != selectedDriver.CMZs.Last())
                            {
                                this.TextBlockDriverCMZ.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        this.TextBlockDriverCMZ.Text += "none";
                    }

                    // The select action is enabled only here, and the return skips the reset block
                    // so the filled text is kept.
                    WindowBehavior.SetEnabled(ButtonSelectClicked, true);
                    this.SelectedDriver = selectedDriver;
                    return;
                }
            }

            // Reached when there is no selection or the row is not a BridelorCreatorDriver: the
            // select action is disabled, SelectedDriver is cleared, and all seven blocks show
            // placeholder text.
            WindowBehavior.SetEnabled(ButtonSelectClicked, false);
            this.SelectedDriver = null;
            this.TextBlockDriverDescription.Text = "no assembly selected";
            this.TextBlockDriverInputs.Text = "no assembly selected";
            this.TextBlockDriverOutputs.Text = "no assembly selected";
            this.TextBlockDriverParameters.Text = "no assembly selected";
            this.TextBlockDriverName.Text = "no assembly selected";
            this.TextBlockDriverInOut.Text = "no assembly selected";
            this.TextBlockDriverCMZ.Text = "no assembly selected";
        }

        /// <summary>
        /// Sets width, wrapping and header per generated property; columns not named here keep the
        /// grid's defaults, apart from the ellipsis trimming applied below.
        /// </summary>
        private void RadGridViewDrivers_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            if (e.ItemPropertyInfo.Name == "Name")
            {
                e.Column.Width = new GridViewLength(160);
                e.Column.TextWrapping = TextWrapping.NoWrap;
            }

            if (e.ItemPropertyInfo.Name == "FriendlyName")
            {
                e.Column.Width = new GridViewLength(130);
                e.Column.TextWrapping = TextWrapping.NoWrap;
            }

            if (e.ItemPropertyInfo.Name == "CountOfInputs")
            {
                e.Column.Width = new GridViewLength(70);
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "Inputs";
            }

            if (e.ItemPropertyInfo.Name == "CountOfOutputs")
            {
                e.Column.Width = new GridViewLength(70);
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "Outputs";
            }

            // CMZs and InOuts only get a header and wrapping, so they keep the default width.
            if (e.ItemPropertyInfo.Name == "CountOfCMZs")
            {
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "CMZs";
            }

            if (e.ItemPropertyInfo.Name == "CountOfInOuts")
            {
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "External IOs";
            }

            if (e.ItemPropertyInfo.Name == "CountOfParameters")
            {
                e.Column.Width = new GridViewLength(70);
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "Para- meters";
            }

            if (e.ItemPropertyInfo.Name == "BridelorCertified")
            {
                e.Column.Width = new GridViewLength(70);
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "BRIDELOR certified";
            }

            // Applied to every generated column, including ones cancelled just below.
            e.Column.TextTrimming = TextTrimming.CharacterEllipsis;

            // These four properties are never shown; FriendlyName gets a width above but is still
            // cancelled here, because this check runs last.
            if (e.ItemPropertyInfo.Name == "Description" ||
                e.ItemPropertyInfo.Name == "File" ||
                e.ItemPropertyInfo.Name == "FriendlyName" ||
                e.ItemPropertyInfo.Name == "ID")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The grid is bound first, then the main window cursor is set to null, which returns it to
        /// the default cursor.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.UdpateDriverView();

            Global.MainWindow.Cursor = null;
        }

        private void UdpateDriverView()
        {
            // The grid is bound to the shared Global.DriversLoaded collection itself, not a copy;
            // Refresh then redraws it.
            this.RadGridViewDrivers.ItemsSource = Global.DriversLoaded;

            this.RadGridViewDrivers.Refresh();
        }

        /// <summary>
        /// Acts only on a driver row and reuses the same path as the select action, so a
        /// double-click confirms directly.
        /// </summary>
        private void RadGridViewDrivers_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.RadGridViewDrivers.SelectedItem != null)
            {
                if (this.RadGridViewDrivers.SelectedItem is BridelorCreatorDriver selectedDriver)
                {
                    this.ButtonSelect_Clicked();
                }
            }
        }

        private void RadButtonExpand_Click(object sender, RoutedEventArgs e)
        {
            this.RadGridViewDrivers.ExpandAllGroups();
        }

        private void RadButtonCollapse_Click(object sender, RoutedEventArgs e)
        {
            this.RadGridViewDrivers.CollapseAllGroups();
        }

        /// <summary>
        /// Only the select id and the well-known cancel id are handled; any other ButtonId is
        /// ignored.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(ButtonSelectClicked))
            {
                this.ButtonSelect_Clicked();
            }
            else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
                this.ButtonCancel_Clicked();
            }
        }

        private void ButtonCancel_Clicked()
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }

        private void ButtonSelect_Clicked()
        {
            // Checks the grid's current item again, then copies SelectedDriver, which the
            // selection handler set to that same row.
            if (this.RadGridViewDrivers.SelectedItem != null && this.RadGridViewDrivers.SelectedItem is BridelorCreatorDriver)
            {
                BridelorCreatorDriver copiedDriver = CopyHelper.DeepCopy(SelectedDriver);
                SelectedDriver = copiedDriver;
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
        }

        public override void OnClosed()
        {
            // Any close that reaches this handler leaves DialogResult false.
            WindowBehavior.DialogResult = false;
        }

        /// <summary>
        /// Returns an empty list, so this method configures no window buttons.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            List<WindowButtonConfig> buttons = new List<WindowButtonConfig>
            {
            };
            return buttons;
        }
    }
}
