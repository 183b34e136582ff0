/*
 * Hosts the operand matrix editor for one sequence: a grid whose rows are the sequence's steps and
 * whose zone columns each show one slot of a step's ZoneValues list, the slot chosen by the zone's
 * ZoneValueIndex. Assigning BridelorCreatorSequence subscribes to the sequence's events and builds
 * the columns through InitView and AddColumn. The ribbon handlers then add, remove, clone, copy
 * and paste zones, changing the grid column and seq.Zones together so that zone columns after the
 * five fixed columns follow zone order. Header clicks fill selectedColumns and selectedZones,
 * which the zone commands read, while the zone clipboard is a static list shared by all instances.
 * Cell edits pass through CellValidating and CellEditEnded, which turn typed codes into integers.
 * Going online builds an ADS or OPC UA controller and mirrors step, fault, input and output
 * variables, and operands can be compared, downloaded, uploaded, exported to JSON and imported
 * from JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Amarok.Events;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Main.View;
using GarreZa.Pages.SequenceEditors.ViewModel;
using GarreZa.Pages.Zones.View;
using GarreZa.Project.Service;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Documents.Model;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;
using TextBox = System.Windows.Controls.TextBox;
using TextChangedEventArgs = System.Windows.Controls.TextChangedEventArgs;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceSystemLayerView.xaml
    /// </summary>
    public partial class SequenceSystemLayerView : UserControlBase, IBridelorSequenceEditor, IPageEndEdit
    {
        private readonly ILog _log = Log.Create<SequenceSystemLayerView>();
        

        #region Fields

        /// <para>The Bridelor project service.</para>
        private readonly ICurrentProjectService _projectService;
        /// <summary>
        /// Columns whose headers are currently selected, in grid order, filled by SelectColumn. The
        /// add, remove, clone, copy and edit commands read it to decide where a new zone goes and
        /// which zones to act on. SelectedCellsChanged clears it unless a removal is running.
        /// </summary>
        private readonly List<GridViewDataColumn> selectedColumns;
        /// <summary>
        /// Zones tagged on the entries of selectedColumns, in the same order; the system zone
        /// checks and the multiple edit dialog read it.
        /// </summary>
        private readonly List<BridelorCreatorZoneBase> selectedZones;

        /// <summary>
        /// Static, so every instance of this view shares one zone clipboard: zones copied in one
        /// sequence editor can be pasted into another open editor.
        /// </summary>
        private static List<BridelorCreatorZoneBase> selectedZonesForCopying;

        /// <summary>
        /// ADS connection, set only while online with the ADS communication type; disconnect and
        /// ClearResources set it back to null.
        /// </summary>
        private AdsController? controller;
        /// <summary>
        /// OPC UA connection, the counterpart of controller when the target system uses OPC UA; at
        /// most one of the two is created per connect.
        /// </summary>
        private OpcController? controllerOpc;
        /// <summary>
        /// PLC step counter variable; each change in its value marks the matching step row as the
        /// actual step.
        /// </summary>
        private ItemVariable? actStep;
        /// <summary>
        /// PLC flag whose value colors the operand border green or red while online.
        /// </summary>
        private ItemVariable? noInterlockFault;
        /// <summary>
        /// True only while RadRibbonButtonRemoveZone_Click runs its loop, so that
        /// Zones_CollectionChanged does not remove the same columns a second time and cell
        /// selection events do not clear selectedColumns while it is being enumerated.
        /// </summary>
        private bool removingZonesActive;
        /// <summary>
        /// The sequence being edited. Most handlers use it without a null check, so they rely on
        /// the BridelorCreatorSequence setter having run first.
        /// </summary>
        private BridelorCreatorSequence seq;
        /// <summary>
        /// One style selector instance shared by every zone column that AddColumn creates.
        /// </summary>
        private ZoneStyleSelector _cellStyleCollector = new ZoneStyleSelector();
        /// <summary>
        /// Re-entrancy guard: CheckStepGroup raises it while it writes GroupName values, so the
        /// PropertyChanged events these writes cause do not call CheckStepGroup again.
        /// </summary>
        private bool suspendCheckStepGroup;

        /// <summary>
        /// Debounce timer for cell highlighting: HandleAddedCellsForHighlighting restarts it on
        /// every selection change, and its Elapsed event runs on a thread pool thread. AutoReset
        /// keeps its default of true, so once started it raises Elapsed every 1000 ms until
        /// stopped.
        /// </summary>
        private System.Timers.Timer _selectedCellEventReducingTimer = new System.Timers.Timer
        {
            Interval = 1000,
        };

        /// <summary>
        /// Backing field shared by both DissolveRepeater and DissolveRepeaterAndGoOnline; either
        /// setter sets it, and either getter returns it.
        /// </summary>
        private bool _dissolveRepeater = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="SequenceSystemLayerView"/> class.
        /// </summary>
        public SequenceSystemLayerView()
        {
            // Must run first: every named XAML element used below, such as RadGridViewOperands and
            // the ribbon buttons, exists only after this call.
            this.InitializeComponent();
            Initialize<SequenceSystemLayerViewModel>();
            // Project settings come from this service; the connect, download and upload handlers
            // read the target system and generation settings through it.
            _projectService = AppServices.GetService<ICurrentProjectService>();
            selectedColumns = new List<GridViewDataColumn>();
            selectedZones = new List<BridelorCreatorZoneBase>();
            // The static clipboard list is created by the first instance only and then kept, so
            // later instances see zones copied earlier.
            selectedZonesForCopying ??= new List<BridelorCreatorZoneBase>();
            
            // Custom keyboard handling for the operand grid, built around this grid instance.
            RadGridViewOperands.KeyboardCommandProvider = new OperandsKeyboardCommandProvider(RadGridViewOperands);
            // Subscribes the timer callback once for the lifetime of the view.
            InitTimer();
            // Lets the view stop the debounce timer when the dispatcher begins shutting down.
            base.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Last object this view pushed to the main window's property grid: a zone from a header or
        /// cell click, or a step from row selection.
        /// </summary>
        public object LastPropertyGridObject
        {
            get; private set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the OnLoaded event of the <see cref="SequenceSystemLayerView"/> control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Clears a wait cursor the main window may still show after opening this view.
            Global.MainWindow.Cursor = null;

            // Because the clipboard list is static, a view loaded after a copy in another editor
            // starts with Paste already enabled.
            if (selectedZonesForCopying != null && selectedZonesForCopying.Count > 0)
            {
                RadRibbonButtonPaste.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handles the ColumnReordering event of the <see cref="RadGridViewOperands"/> control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ColumnReorderingEventArgs"/> instance containing the event data.</param>
        private void RadGridViewOperands_ColumnReordering(object sender, ColumnReorderingEventArgs e)
        {
            // Reordering a zone column is mirrored in seq.Zones, so zone order keeps following
            // column order; drops among the fixed columns are refused.
            try
            {
                // The first FrozenColumnCount columns plus the actual-step image column are fixed,
                // so with four frozen columns zone columns start at display index 5.
                if (e.NewDisplayIndex >= RadGridViewOperands.FrozenColumnCount + 1)
                {
                    if (e.Column.Tag is BridelorCreatorZoneBase zone)
                    {
                        // Finds the dragged zone by reference in the model collection.
                        var oldDisplayIndex = seq.Zones.IndexOf(zone);
                        // Turns a grid display index into a zone index. Example: four frozen
                        // columns and a drop at display index 7 give 7 - (4 + 1) = 2, the third
                        // zone.
                        var newDisplayIndex = e.NewDisplayIndex - (RadGridViewOperands.FrozenColumnCount + 1);
                        seq.Zones.Move(oldDisplayIndex, newDisplayIndex);
                        e.Handled = true;
                    }
                }
                else
                {
                    // A drop before index FrozenColumnCount + 1 would put a zone among the fixed
                    // columns, so the move is cancelled.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown, and the move is cancelled so grid
                // and model stay as they were.
                _log.Error("Error in RadGridViewOperands_ColumnReordering", ex);
                System.Windows.MessageBox.Show("Error occurred while reordering columns! Error Message: " + ex.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the CellEditEnded event of the RadGridViewOperands control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewCellEditEndedEventArgs" /> instance containing the event data.</param>
        private void RadGridViewOperands_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Applies a committed edit to every selected cell when more than one cell is selected,
            // so one typed value fills a whole block of operands.
            if (e.EditAction == GridViewEditAction.Commit &&
                RadGridViewOperands.SelectedCells.Count > 1)
            {
                foreach (var cell in RadGridViewOperands.SelectedCells)
                {
                    // Hidden columns, for example ones hidden by the zone search or a filter, are
                    // left unchanged even when their cells are selected.
                    if (cell.Column.IsVisible)
                    {
                        // Zone columns carry their zone in Tag; any other column only matches the
                        // GroupName branch below.
                        if (cell.Column.Tag is BridelorCreatorZoneBase zoneBase)
                        {
                            // Rows of absolute jump steps keep their operands. A null item also
                            // passes this test, which is why the item is checked for null again
                            // below.
                            if ((cell.Item as BridelorCreatorStepBase) is not BridelorCreatorStepJumpAbsolute)
                            {
                                if (e.NewData is string newStr)
                                {
                                    // Without ZoneValues there is no slot to write to, so such
                                    // rows are skipped.
                                    if (cell.Item != null && (cell.Item as BridelorCreatorStepBase).ZoneValues != null)
                                    {
                                        var array = (cell.Item as BridelorCreatorStepBase).ZoneValues;
                                        var indx = zoneBase.ZoneValueIndex;
                                        // Text from the editor is turned into an operand code,
                                        // case-insensitive for the letter forms. Examples: "s" or
                                        // "2" gives 2, "D1" gives 11, "j3" gives 23, and any
                                        // unlisted text gives 0.
                                        var newVal = newStr switch
                                        {
                                            "1" or "I" or "i" => 1,
                                            "2" or "S" or "s" => 2,
                                            "3" or "M" or "m" => 3,
                                            "d1" or "D1" => 11,
                                            "d2" or "D2" => 12,
                                            "J" or "j" => 13,
                                            "C" or "c" => 14,
                                            "j1" or "J1" => 21,
                                            "j2" or "J2" => 22,
                                            "j3" or "J3" => 23,
                                            "j4" or "J4" => 24,
                                            "j5" or "J5" => 25,
                                            "j6" or "J6" => 26,
                                            _ => 0
                                        };
                                        // The slot is chosen by the zone's ZoneValueIndex, not by
                                        // the column's position in the grid.
                                        array[indx] = newVal;
                                    }
                                }
                                else if (int.TryParse(e.NewData.ToString(), out int value))
                                {
                                    if (cell.Item != null && (cell.Item as BridelorCreatorStepBase).ZoneValues != null)
                                    {
                                        (cell.Item as BridelorCreatorStepBase).ZoneValues[zoneBase.ZoneValueIndex] = value;
                                    }
                                }
                            }
                        }
                        else if (cell.Column.Header.ToString() == "GroupName" && e.NewData is string StepGroupName)
                        {
                            (cell.Item as BridelorCreatorStepBase).GroupName = e.NewData.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the RadGridViewOperands control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewCellValidatingEventArgs" /> instance containing the event data.</param>
        private void RadGridViewOperands_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // Step names must be unique in the sequence. Another step with the new name marks the
            // cell invalid.
            if (e.Cell.Column.Name == "Step")
            {
                // The row item holds the step being renamed.
                object item = e.Cell.ParentRow.Item;
                // Only step rows are checked; other row types skip the name rule.
                if(item is BridelorCreatorStepBase stepBase)
                {
                    // The step itself is excluded from the comparison, so committing an unchanged
                    // name stays valid; a null new value is compared as null.
                    if (seq.Steps.Any(s=>s != stepBase && s.Name == e.NewValue?.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "There is another step with the same name.";
                    }
                }
            }

            // Zone columns use the zone's Guid as UniqueName (set in AddColumn), so a Guid that
            // parses marks a zone column and the fixed columns skip operand validation.
            if (Guid.TryParse(e.Cell.Column.UniqueName, out Guid zoneGuid))
            {
                // First stage: numeric input from 0 to 3. Values outside that range, or text that
                // is not a number, go to the letter check or the general error below.
                if(int.TryParse(Convert.ToString(e.NewValue), out int newVal) && (newVal >= 0 && newVal <= 3))
                {
                    // Interlock (1) and sequence (2) codes are checked against the paired zones,
                    // because within one pair check group only one zone may hold such a check on a
                    // step.
                    if (newVal is 1 or 2)
                    {
                        foreach (var cell in RadGridViewOperands.SelectedCells)
                        {
                            if (cell.Column.Tag is BridelorCreatorZoneBase zoneBase &&
                                cell.Item is BridelorCreatorStepBase stepBase)
                            {
                                // Check other zone paired zone operands - interlock or sequence has to be checked only in one PCG
                                bool pairedZoneHasInterlockOnSelectedStep = false;
                                // Example: zones A and B are paired and the step has 2 in B's
                                // slot; typing 1 into A sets the flag below and rejects the edit.
                                foreach (var pairedZone in zoneBase.PairedZones)
                                {
                                    var pzvalue = stepBase.ZoneValues[pairedZone.ZoneValueIndex];
                                    if (pzvalue is 1 or 2)
                                    {
                                        pairedZoneHasInterlockOnSelectedStep = true;
                                        break;
                                    }
                                }

                                // Ends validation at once, so the value checks further down never
                                // run for a conflicting pair.
                                if (pairedZoneHasInterlockOnSelectedStep)
                                {
                                    e.IsValid = false;
                                    e.ErrorMessage = "There is another paired zone with the same operand. Please check the operands of the PairCheckGroup.";
                                    return;
                                }
                            }
                        }
                    }

                    // This result is not final: execution goes on to the second stage below, which
                    // sets its own result for every recognized value.
                    e.IsValid = true;
                }
                else if (Convert.ToString(e.NewValue).ToLower() is "s" or "i" or "m")
                {
                    foreach (var cell in RadGridViewOperands.SelectedCells)
                    {
                        if (cell.Column.Tag is BridelorCreatorZoneBase zoneBase &&
                            cell.Item is BridelorCreatorStepBase stepBase)
                        {
                            // Check other zone paired zone operands - interlock or sequence has to be checked only in one PCG
                            bool pairedZoneHasInterlockOnSelectedStep = false;
                            foreach (var pairedZone in zoneBase.PairedZones)
                            {
                                var pzvalue = stepBase.ZoneValues[pairedZone.ZoneValueIndex];
                                if (pzvalue is 1 or 2)
                                {
                                    pairedZoneHasInterlockOnSelectedStep = true;
                                    break;
                                }
                            }

                            if (pairedZoneHasInterlockOnSelectedStep)
                            {
                                e.IsValid = false;
                                e.ErrorMessage = "There is another paired zone with the same operand. Please check the operands of the PairCheckGroup.";
                                return;
                            }

                            // The first selected cell that lies in an output zone column decides:
                            // 'i' and 'm' are rejected, 's' is accepted, and validation ends there
                            // without the second stage.
                            if (zoneBase is BridelorCreatorZoneOut)
                            {
                                switch (e.NewValue.ToString().ToLower())
                                {
                                    case "i":
                                        e.IsValid = false;
                                        e.ErrorMessage = "Interlock checks on output zones have no effect!";
                                        return;
                                    case "m":
                                        e.IsValid = false;
                                        e.ErrorMessage = "Monitoring operands on output zones have no effect!";
                                        return;
                                    default:
                                        e.IsValid = true;
                                        return;
                                }
                            }
                        }
                    }

                    // Reached when no selected cell lies in an output zone column; the second
                    // stage below still runs.
                    e.IsValid = true;
                    
                } else
                {
                    // Any other text is marked invalid here, but the second stage below still runs
                    // and can reset the result for codes such as D1, J or C.
                    e.IsValid = false;
                    e.ErrorMessage = $"Zone/Step operand have to be 0 for no check, 1 or I for interlock check, " + 
                        $"2 or S for sequence check!{Environment.NewLine}D1 for decision path 1 check, D2 for decision path 2 check!" +
                        $"{Environment.NewLine}J for the conditional variable in the Jump step!";
                }


                // Second stage, by exact text: each recognized form sets IsValid and returns,
                // replacing whatever the first stage set. Empty or null text skips this stage and
                // keeps the first stage's result.
                string? value = Convert.ToString(e.NewValue);
                if (!String.IsNullOrEmpty(value))
                {
                    // "0" clears an operand and is valid in every zone and on every step type.
                    if(value == "0")
                    {
                        e.IsValid = true;
                        return;
                    } else if (value == "D1" || value == "D2" || value == "d1" || value == "d2" )
                    {
                        // Decision codes D1 and D2 are rejected on output zones and accepted only
                        // on rows whose DataContext is a decision step.
                        if(e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Decision operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepDecision)
                        {
                            e.IsValid = true;
                            return;
                        } else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Decision operands D1 or D2 are only allowed at decision steps!";
                            return;
                        }
                    }
                    else if (value == "J" || value == "j")
                    {
                        // The plain jump code follows the same rule as the decision codes, with
                        // conditional jump steps as the only allowed rows.
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J' is only allowed at conditional jump steps!";
                            return;
                        }
                    }
                    else if (value == "J1" || value == "j1")
                    {
                        // J1 to J6 each repeat this rule: rejected on output zones, accepted only
                        // on conditional jump step rows, with the code named in the message.
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J1' is only allowed at conditional jump steps!";
                            return;
                        }
                    }
                    else if (value == "J2" || value == "j2")
                    {
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J2' is only allowed at conditional jump steps!";
                            return;
                        }

                    }
                    else if (value == "J3" || value == "j3")
                    {
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J3' is only allowed at conditional jump steps!";
                            return;
                        }

                    } else if (value == "J4" || value == "j4")
                    {
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J4' is only allowed at conditional jump steps!";
                            return;
                        }
                    }
                    else if (value == "J5" || value == "j5")
                    {
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J5' is only allowed at conditional jump steps!";
                            return;
                        }

                    }
                    else if (value == "J6" || value == "j6")
                    {
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Jump operands on output zones have no effect!";
                            return;
                        }
                        else if (e.Row.DataContext is BridelorCreatorStepJump)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'J6' is only allowed at conditional jump steps!";
                            return;
                        }

                    }
                    else if (value == "C" || value == "c")
                    {
                        // The loop code is checked only against the row type, so it is accepted in
                        // any zone column of a repeater step, output zones included.
                        if (e.Row.DataContext is BridelorCreatorStepLoop)
                        {
                            e.IsValid = true;
                            return;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "The operand 'C' is only allowed at repeater steps!";
                            return;
                        }

                    }
                    else if (value == "I" || value == "i" || value == "1")
                    {
                        // Interlock checks are rejected only on output zones and accepted on every
                        // step type.
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Interlock checks on output zones have no effect!";
                            return;
                        }
                        else
                        {
                            e.IsValid = true;
                            return;
                        }
                    }
                    else if (value == "S" || value == "s" || value == "2")
                    {
                        // On cross sequence master setter rows the sequence check is accepted only
                        // in system zone columns; on every other row type it is accepted in any
                        // zone, output zones included.
                        if (e.Row.DataContext is BridelorCreatorStepCrossSequenceMasterSetter)
                        {
                            if (e.Cell.Column.Tag is BridelorCreatorZoneBase zoneBase)
                            {
                                if (zoneBase.IsSystemZone)
                                {
                                    e.IsValid = true;
                                    return;
                                }
                                else
                                {
                                    e.IsValid = false;
                                    e.ErrorMessage = "Sequence checks on a cross sequence master are not allowed!";
                                    return;
                                }
                            }
                            else
                            {
                                e.IsValid = true;
                                return;
                            }
                        }
                        else
                        {
                            e.IsValid = true;
                            return;
                        }
                    }
                    else if (value == "M" || value == "m" || value == "3")
                    {
                        // Monitoring follows the interlock rule: rejected on output zones,
                        // accepted elsewhere.
                        if (e.Cell.Column.Tag is BridelorCreatorZoneOut)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Monitoring operands on output zones have no effect!";
                            return;
                        }
                        else
                        {
                            e.IsValid = true;
                            return;
                        }
                    }
                    else
                    {
                        // Anything unrecognized, for example "5" or "x", ends up invalid with the
                        // general operand message.
                        e.IsValid = false;
                        e.ErrorMessage = $"Zone/Step operand have to be 0 for no check, 1 or I for interlock check, " +
                        $"2 or S for sequence check!{Environment.NewLine}D1 for decision path 1 check, D2 for decision path 2 check!" +
                        $"{Environment.NewLine}J for the conditional variable in the Jump step!";
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the bridelor creator sequence.
        /// </summary>
        /// <value>The bridelor creator sequence.</value>
        public BridelorCreatorSequence BridelorCreatorSequence
        {
            get => seq;
            // Setting a non-null sequence wires the view to it and rebuilds the grid; null only
            // stores the value and leaves the grid as it is.
            set
            {

                // Stored first, because every helper called below reads the field rather than the
                // value.
                seq = value;
                if (seq != null)
                {
                    // The zone add buttons depend on whether the sequence has any steps.
                    CheckStepsCountAndEnableAddingZoneButtons(seq);
                    // Zone, step and parameter changes reach
                    // BridelorCreatorSequence_PropertyChanged through this subscription, sorted
                    // there by sender type.
                    seq.PropertyChanged += BridelorCreatorSequence_PropertyChanged;
                    seq.Zones.CollectionChanged += Zones_CollectionChanged;
                    seq.Steps.CollectionChanged += Steps_CollectionChanged;
                    seq.SystemZoneAdded += BridelorSystemLayerHelper_SystemZoneAdded;
                    seq.SystemZoneRemoved += BridelorSystemLayerHelper_SystemZoneRemoved;
                    // Back reference from the sequence to the view that currently edits it.
                    seq.SequenceSystemLayerUserControl = this;
                    // XAML bindings of this control resolve against the sequence.
                    DataContext = seq;
                    // Columns can only be built once seq and DataContext are in place.
                    InitView();

                    // Runs after the grid is built and only writes warnings to the output window;
                    // nothing in the sequence is changed.
                    CheckForObsoleteFeatures();
                }
            }
        }

        /// <summary>
        /// Writes a breaking-change warning for every input or input/output zone that still has an
        /// input expression or expression input mode; zones of other types are skipped.
        /// </summary>
        private void CheckForObsoleteFeatures()
        {
            foreach (var zone in seq.Zones)
            {
                if (zone is BridelorCreatorZoneIn zoneIn)
                {
                    // Either a stored expression text or the expression mode alone triggers the
                    // warning.
                    if (!string.IsNullOrEmpty(zoneIn.InputExpressionInternal) || zoneIn.InputMode == BridelorCreatorZoneSignalModeIn.Expression)
                    {
                        // The message names the zone by hardware zone, sequence and zone name,
                        // separated by backslashes.
                        Global.MainWindow.OutputWriteLine($" ### WARNING BREAKING CHANGE! {zone.ParentSequence.ParentHwZone.Name}\\{zone.ParentSequence.Name}\\{zone.Name}: " +
                            $"Input Expression mode is no longer supported at" +
                            $" ZoneIn! Please move over to parameter compare for this Zone. After next save the " +
                            $"following expression is no longer saved anymore {zoneIn.InputExpressionInternal}");
                    }
                } else if (zone is BridelorCreatorZoneInOut zoneInOut)
                {
                    if (!string.IsNullOrEmpty(zoneInOut.InputExpressionInternal) || zoneInOut.InputMode == BridelorCreatorZoneSignalModeIn.Expression)
                    {
                        Global.MainWindow.OutputWriteLine($" ### WARNING BREAKING CHANGE! {zone.ParentSequence.ParentHwZone.Name}\\{zone.ParentSequence.Name}\\{zone.Name}: " +
                            $"Input Expression mode is no longer supported at" +
                            $" ZoneIn! Please move over to parameter compare for this Zone. After next save the " +
                            $"following expression is no longer saved anymore {zoneInOut.InputExpressionInternal}");
                    }
                }
            }
        }

        /// <summary>
        /// Zones can only be added when the sequence has at least one step; an empty step list
        /// disables all four add buttons.
        /// </summary>
        private void CheckStepsCountAndEnableAddingZoneButtons(BridelorCreatorSequence seq)
        {
            if (seq.Steps.Count == 0)
            {
                RadRibbonButtonAddZoneIn.IsEnabled = false;
                RadRibbonButtonAddZoneInOut.IsEnabled = false;
                RadRibbonButtonAddZoneMem.IsEnabled = false;
                RadRibbonButtonAddZoneOut.IsEnabled = false;
            }
            else
            {
                RadRibbonButtonAddZoneIn.IsEnabled = true;
                RadRibbonButtonAddZoneInOut.IsEnabled = true;
                RadRibbonButtonAddZoneMem.IsEnabled = true;
                RadRibbonButtonAddZoneOut.IsEnabled = true;
            }
        }

        /// <summary>
        /// Called on every change to the step list, so adding the first step or removing the last
        /// one switches the add buttons.
        /// </summary>
        private void Steps_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CheckStepsCountAndEnableAddingZoneButtons(seq);
        }
        
        /// <summary>
        /// Setting this property, to any value, turns the view into a read-only display of the
        /// sequence with its repeater steps dissolved; OpenDisolvedSystemLayer uses it on a copied
        /// sequence.
        /// </summary>
        public bool DissolveRepeater
        {
            get
            {
                return _dissolveRepeater;
            }
            set
            {
                _dissolveRepeater = value;
                // Hides the editing ribbon groups and locks the grid, so no operand or zone can be
                // changed in this view.
                RadRibbonGroupZones.Visibility = Visibility.Collapsed;
                RadRibbonGroupEdit.Visibility = Visibility.Collapsed;
                RadRibbonGroupOther.Visibility = Visibility.Collapsed;
                RadGridViewOperands.IsReadOnly = true;
                // Object initializers set BridelorCreatorSequence before this property, so seq
                // already holds the copied sequence here; because the flag is set first, any
                // SystemZoneAdded raised while dissolving already sees it.
                BridelorSystemLayerHelper.DissolveRepeaterSteps(seq);
            }
        }

        /// <summary>
        /// Same as DissolveRepeater, then also goes online at once.
        /// </summary>
        public bool DissolveRepeaterAndGoOnline
        {
            get
            {
                return _dissolveRepeater;
            }
            set
            {
                _dissolveRepeater = value;
                RadRibbonGroupZones.Visibility = Visibility.Collapsed;
                RadRibbonGroupEdit.Visibility = Visibility.Collapsed;
                RadRibbonGroupOther.Visibility = Visibility.Collapsed;
                RadGridViewOperands.IsReadOnly = true;
                BridelorSystemLayerHelper.DissolveRepeaterSteps(seq);
                // Checking the toggle raises its Checked handler, which connects; with the shared
                // flag set, that handler no longer redirects to another dissolved copy.
                RadRibbonToggleButtonConnectToPlc.IsChecked = true;
            }
        }

        /// <summary>
        /// Handles the CollectionChanged event of the Zones control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void Zones_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Front handles removing Zones
            if (removingZonesActive)
            {
                return;
            }

            // Only removals are handled here; the add, clone and paste methods create columns
            // themselves.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (BridelorCreatorZoneBase item in e.OldItems)
                {
                    // Plain zones and memory set/reset zones lose their column here; other system
                    // zones lose it in BridelorSystemLayerHelper_SystemZoneRemoved.
                    if (!item.IsSystemZone || item is BridelorCreatorZoneMemSet || item is BridelorCreatorZoneMemReset)
                    {
                        // Columns are found by their Tag holding the removed zone object itself.
                        GridViewDataColumn removingColumn = null;
                        foreach (GridViewDataColumn col in RadGridViewOperands.Columns.OfType<GridViewDataColumn>())
                        {
                            if (col.Tag == item)
                            {
                                removingColumn = col;
                                break;
                            }
                        }
                        if (removingColumn != null)
                        {
                            RadGridViewOperands.Columns.Remove(removingColumn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the BridelorCreatorSequence control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void BridelorCreatorSequence_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sequence forwards property changes of its children, and the branches below pick
            // the child kind by sender type: zone, step or parameter.
            if (sender is BridelorCreatorZoneBase zone)
            {
                if (e.PropertyName == "Visible")
                {
                    try
                    {
                        // Columns are looked up by UniqueName, the zone Guid; a missing column
                        // only breaks into an attached debugger and is otherwise ignored.
                        RadGridViewOperands.Columns[zone.ID.ToString()].IsVisible = zone.Visible;
                    }
                    catch
                    {
                        if (System.Diagnostics.Debugger.IsAttached)
                        {

                            System.Diagnostics.Debugger.Break();
                        }
                    }
                }
                else if (e.PropertyName == "GroupName")
                {
                    // A changed zone group name moves the column into the matching column group,
                    // creating the group if needed.
                    CheckColumnGroup(zone, (GridViewDataColumn)RadGridViewOperands.Columns[zone.ID.ToString()]);
                }
                else if (e.PropertyName == "ShowInputParameterList")
                {
                    // Adds or removes the extra parameter list column next to the zone.
                    CheckParameterListColumnVisibility(zone);
                }
            }

            // Step changes are handled separately from zone changes.
            if (sender is BridelorCreatorStepBase stepBase)
            {
                if (e.PropertyName == "GroupName")
                {
                    // Skipped while CheckStepGroup itself is writing group names, which would
                    // otherwise call it again.
                    if(!suspendCheckStepGroup)
                    {
                        // The step group operands found at the selected zone operand cells are handled also here so that no event (crash) is created
                        CheckStepGroup(stepBase);
                    }
                }
                else if (e.PropertyName == "ShowSystemZones")
                {
                    // A step toggling ShowSystemZones may hide its system zone columns.
                    CheckSystemZonesVisibility();
                }
            }

            if(sender is BridelorCreatorParameter parameter)
            {
                if (e.PropertyName == "InitialValue")
                {
                    // A parameter's initial value can appear in the info text of timer steps, so
                    // every timer step that uses this parameter rebuilds its text.
                    var stepTimersWithTimeParameter = seq.Steps.OfType<BridelorCreatorStepTimer>().Where(s => s.TimerParameter == parameter);
                    foreach (var stepTimerWithTimeParameter in stepTimersWithTimeParameter)
                    {
                        stepTimerWithTimeParameter.UpdateInfoText();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps at most one parameter list switched on across all input and output zones: turning
        /// it on for one zone switches it off for all others; turning it off removes the columns
        /// this zone added.
        /// </summary>
        private void CheckParameterListColumnVisibility(BridelorCreatorZoneBase zoneBase)
        {
            if(zoneBase is IBridelorCreatorZoneIn zoneIn)
            {
                // The zone has just switched its list on, so it is the one to keep.
                if (zoneIn.ShowInputParameterList)
                {
                    // Every other input zone with its list switched on has it switched off; the
                    // zone itself is skipped.
                    foreach (IBridelorCreatorZoneIn inZone in seq.AllInputZones)
                    {
                        if (inZone.ShowInputParameterList && inZone != zoneBase)
                        {
                            inZone.ShowInputParameterList = false;
                        }
                    }
                    foreach (IBridelorCreatorZoneOut outZone in seq.AllOutputZones)
                    {
                        if (outZone.ShowOutputParameterList && outZone != zoneBase)
                        {
                            outZone.ShowOutputParameterList = false;
                        }
                    }

                    // The extra column is read-only, uses the shared parameter list cell template
                    // and carries the zone as its DataContext.
                    Binding binding = new Binding("InputParameterList.Parameter");

                    GridViewDataColumn dataColumn = new GridViewDataColumn();
                    dataColumn.DataContext = zoneIn;
                    dataColumn.CellTemplate = (DataTemplate)System.Windows.Application.Current.FindResource("ParameterListParameterGridViewCell");
                    dataColumn.IsReadOnly = true;

                    dataColumn.DataMemberBinding = binding;
                    // Placed directly right of the zone's own column, found through the zone Guid.
                    dataColumn.DisplayIndex = RadGridViewOperands.Columns[(zoneIn as BridelorCreatorZoneBase).ID.ToString()].DisplayIndex + 1;
                    // The column is also stored on the zone so the else branch can remove it
                    // later.
                    RadGridViewOperands.Columns.Add(dataColumn);
                    (zoneIn as BridelorCreatorZoneBase).SystemLayerParameterListColumns.Add(dataColumn);
                } else
                {
                    // Removes every parameter list column recorded for this zone, then forgets
                    // them.
                    foreach (GridViewColumn column in ((zoneIn as BridelorCreatorZoneBase).SystemLayerParameterListColumns))
                    {
                        RadGridViewOperands.Columns.Remove(column);
                    }
                    (zoneIn as BridelorCreatorZoneBase).SystemLayerParameterListColumns.Clear();
                }
            } else if(zoneBase is IBridelorCreatorZoneOut zoneOut)
            {
                // For output zones the switch only turns off the lists of all other zones; no
                // extra column is added on this path.
                if (zoneOut.ShowOutputParameterList)
                {
                    foreach (IBridelorCreatorZoneIn inZone in seq.AllInputZones)
                    {
                        if (inZone.ShowInputParameterList && inZone != zoneBase)
                        {
                            inZone.ShowInputParameterList = false;
                        }
                    }
                    foreach (IBridelorCreatorZoneOut outZone in seq.AllOutputZones)
                    {
                        if (outZone.ShowOutputParameterList && outZone != zoneBase)
                        {
                            outZone.ShowOutputParameterList = false;
                        }
                    }
                } else
                {
                    // Switching an output zone's list off removes whatever columns are recorded on
                    // the zone.
                    foreach (GridViewColumn column in (zoneOut as BridelorCreatorZoneBase).SystemLayerParameterListColumns)
                    {
                        RadGridViewOperands.Columns.Remove(column);
                    }
                    (zoneOut as BridelorCreatorZoneBase).SystemLayerParameterListColumns.Clear();
                }
            }
        }

        /// <summary>
        /// Holds suspendCheckStepGroup high while it runs its loop, so the PropertyChanged handler
        /// ignores group changes made here.
        /// </summary>
        private void CheckStepGroup(BridelorCreatorStepBase stepBase)
        {
            // Set before and cleared after the loop; an exception inside would leave it set.
            suspendCheckStepGroup = true;

            if(RadGridViewOperands.SelectedCells != null && RadGridViewOperands.SelectedCells.Count > 0)
            {
                foreach (BridelorCreatorStepBase step in RadGridViewOperands.SelectedCells.OfType<BridelorCreatorStepBase>())
                {
                    step.GroupName = stepBase.GroupName;
                }
            }

            suspendCheckStepGroup = false;
        }

  
        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void InitView()
        {
            // Rebuilds the whole grid from seq: fixed columns first, then one column per zone in
            // seq.Zones order, then the step rows. The setter and the zone removal command both
            // call it.
            if (seq != null)
            {
                // Starting from an empty column list, so stale zone columns never survive a
                // rebuild.
                RadGridViewOperands.Columns.Clear();

                // Step number column; read-only and fixed width.
                RadGridViewOperands.Columns.Add(new GridViewDataColumn()
                {
                    Header = "#",
                    DataMemberBinding = new Binding("ID"),
                    IsReadOnly = true,
                    CellStyleSelector = new StepStyleSelector(),
                    IsResizable = false
                });

                // Editable step name, checked for uniqueness in CellValidating.
                RadGridViewOperands.Columns.Add(new GridViewDataColumn()
                {
                    Header = "Step",
                    DataMemberBinding = new Binding("Name"),
                    CellStyleSelector = new StepNameStyleSelector(),
                    EditTriggers = GridViewEditTriggers.Default,
                    MinWidth = 150

                });

                // Header text "GroupName" is the text that CellEditEnded compares to find this
                // column.
                var groupNameColumn = new GridViewDataColumn()
                {
                    Header = "GroupName",
                    DataMemberBinding = new Binding("GroupName"),
                    GroupMemberPath = "GroupName",
                    CellStyleSelector = new StepGroupStyleSelector(),
                    EditTriggers = GridViewEditTriggers.Default
                };                
                RadGridViewOperands.Columns.Add(groupNameColumn);

                // Built hidden when the hide-info toggle is already checked, so a rebuild keeps
                // the user's choice.
                RadGridViewOperands.Columns.Add(new GridViewDataColumn() { 
                    Header = Name = "Info", 
                    DataMemberBinding = new Binding("InfoText"), 
                    IsReadOnly = true, 
                    CellStyleSelector = new StepInfoTextStyleSelector(),
                    CellTemplate = (DataTemplate)base.Resources["GridViewCellImageTextTemplate"],
                    IsVisible = !(RadRibbonToggleButtonHideInfoText.IsChecked ?? false)
                });

                // Narrow image column marking the step the PLC currently runs while online.
                var actualStepIndicator = new GridViewImageColumn()
                {
                    Header = "",
                    DataMemberBinding = new Binding("IsActualStepImage"),
                    ImageStretch = Stretch.Uniform,
                    IsReadOnly = true,
                    Width = 10,
                    IsResizable = false,
                    IsEnabled = false
                };
                // Converts the string from the step's IsActualStepImage into a Uri for the image.
                actualStepIndicator.DataMemberBinding.Converter = new StringToUriConverter();

                RadGridViewOperands.Columns.Add(actualStepIndicator);

                // Freezes #, Step, GroupName and Info. The image column is the fifth fixed column,
                // which is why other code skips FrozenColumnCount + 1 columns, five in all, to
                // reach the zones.
                RadGridViewOperands.FrozenColumnCount = 4;

                // Appending in seq.Zones order makes column index minus five equal the zone index
                // right after a rebuild.
                foreach (var bridelorCreatorZone in seq.Zones)
                {
                    AddColumn(bridelorCreatorZone);
                }

                // Clears highlight flags that a previous selection may have left on the steps.
                foreach (var item in seq.Steps)
                {
                    item.IsOperandSelected = false;
                }
                // Rows are bound only after all columns exist.
                RadGridViewOperands.ItemsSource = seq.Steps;

                // Hides the system zone columns of steps whose ShowSystemZones is off.
                CheckSystemZonesVisibility();
            }
        }

        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <param name="IndexToInsert">Optional zone index position for insert.</param>
        /// <returns></returns>
        private GridViewDataColumn AddColumn(BridelorCreatorZoneBase zone, int IndexToInsert = -1)
        {
            // Each zone column binds the row step's ZoneValues slot at the zone's ZoneValueIndex
            // through SystemLayerOperandConverter. The zone Guid becomes UniqueName, the key used
            // for column lookups throughout this view, and Tag, DataContext and Header all hold
            // the zone. Typing starts an edit.
            var col = new GridViewDataColumn
            {
                Tag = zone,
                UniqueName = zone.ID.ToString(),
                DataContext = zone,
                DataMemberBinding = new Binding($"ZoneValues[{zone.ZoneValueIndex}]")
                {
                    Converter = new SystemLayerOperandConverter(),
                },
                CellStyleSelector = _cellStyleCollector,
                IsVisible = zone.Visible,
                IsResizable = false,
                HeaderCellStyle = base.FindResource("OperandsColumnHeaderStyle") as Style,
                Header = zone,
                EditTriggers = GridViewEditTriggers.TextInput
            };

            // Puts the column into the zone's column group before it is added to the grid.
            CheckColumnGroup(zone, col);

            // IndexToInsert is a zone index, not a grid index; the default -1 appends the column.
            if (IndexToInsert >= 0)
            {
                // Skips the five fixed columns. Example: zone index 2 with four frozen columns
                // gives grid index 2 + 4 + 1 = 7.
                RadGridViewOperands.Columns.Insert(IndexToInsert + RadGridViewOperands.FrozenColumnCount + 1, col);
            }
            else
            {
                RadGridViewOperands.Columns.Add(col);
            }

            // Runs after the column is in the grid, because SetZoneHeaderStyle finds the column
            // through the grid by UniqueName.
            SetZoneHeaderStyle(zone);

            BridelorCreatorSequence_PropertyChanged(zone, new System.ComponentModel.PropertyChangedEventArgs("ShowSystemZone"));

            return col;
        }

        /// <summary>
        /// Sets the column's group name and creates a column group the first time a name appears; a
        /// null name or a null column changes nothing.
        /// </summary>
        private void CheckColumnGroup(BridelorCreatorZoneBase zone, GridViewDataColumn dataColumn)
        {
            // The column can be null when a caller's lookup by Guid found nothing.
            if (zone.GroupName != null && dataColumn != null)
            {
                dataColumn.ColumnGroupName = zone.GroupName;

                // Groups are matched by name, so two zones sharing a name share one group.
                if (RadGridViewOperands.ColumnGroups.All(cg => cg.Name != zone.GroupName))
                {
                    RadGridViewOperands.ColumnGroups.Add(new GridViewColumnGroup()
                    {
                        Name = zone.GroupName,
                        Header = zone.GroupName
                    });
                }
            }
        }

        /// <summary>
        /// Bridelor's the system layer helper_ system zone added.
        /// </summary>
        /// <param name="zone">The zone.</param>
        private void BridelorSystemLayerHelper_SystemZoneAdded(BridelorCreatorZoneBase zone)
        {
            // Repeater set and reset system zones are shown only in dissolved views.
            if (zone.SystemZoneType == BridelorCreatorSystemZoneType.RepeaterSet ||
                zone.SystemZoneType == BridelorCreatorSystemZoneType.RepeaterReset)
            {
                // The getter returns the shared _dissolveRepeater flag, so views opened through
                // either dissolve property show these zones and a normal editor never does.
                if(!DissolveRepeaterAndGoOnline)
                {
                    return;
                }
            }

            // No columns are added while PLC code generation runs; the connect handler may trigger
            // generation for steps without variables.
            if (BridelorSystemLayerHelper.GeneratingPlcCodeActive == true)
            {
                return;
            }

            // Other system zones are appended at the end of the grid.
            AddColumn(zone);
        }

        /// <summary>
        /// Bridelor's the system layer helper_ system zone removed.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void BridelorSystemLayerHelper_SystemZoneRemoved(BridelorCreatorZoneBase obj)
        {
            // Finds the column whose Tag is the removed zone object; no match leaves the grid as
            // it is.
            GridViewDataColumn removingColumn = null;
            foreach (GridViewDataColumn col in RadGridViewOperands.Columns.OfType<GridViewDataColumn>())
            {
                if (col.Tag == obj)
                {
                    removingColumn = col;
                    break;
                }
            }
            if (removingColumn != null)
            {
                RadGridViewOperands.Columns.Remove(removingColumn);
            }
        }

        /// <summary>
        /// Gets the Index for Insert.
        /// </summary>
        /// <param name="bridelorCreatorStepBase">The step.</param>
        /// <returns>
        /// An int.
        /// </returns>
        private int GetIndexInsert(BridelorCreatorStepBase bridelorCreatorStepBase)
        {
            // A null step gives -1, the same result IndexOf gives for a step that is not in the
            // sequence.
            if (bridelorCreatorStepBase == null)
            {
                return -1;
            }

            // Position of the step in the sequence's step list.
            var index = seq.Steps.IndexOf(bridelorCreatorStepBase);

            return index;
        }

        /// <summary>
        /// Handles the RadRibbonButtonAddZoneIn event of the selectedColumns control.
        /// </summary>
        private void RadRibbonButtonAddZoneIn_Click(object sender, RoutedEventArgs e)
        {
            // The next zone id becomes the new zone's ZoneValueIndex and, plus one, its display
            // number. Example: id 4 gives "Zone 5".
            var seqId = seq.GetNextZoneId();
            // The new zone gets no group.
            AddZoneIn(seqId, $"Zone {seqId + 1}", string.Empty);
        }

        /// <summary>
        /// Adds the zone in.
        /// </summary>
        /// <param name="ZoneID">The zone identifier.</param>
        public BridelorCreatorZoneBase AddZoneIn(int ZoneID, string Name, string GroupName)
        {
            #region Input

            // New input zone with a fresh Guid. Lamp takes one call to GetNextLampNumber and
            // LampPair is one above a second call's result; the pair check group is also new. The
            // virtual input name uses the display number, e.g. index 4 gives "i_xZone5".
            BridelorCreatorZoneIn inputZone = new BridelorCreatorZoneIn
            {
                ID = Guid.NewGuid(),
                HmiDisplayText = Name,
                Name = Name,
                ZoneValueIndex = ZoneID,
                Lamp = seq.GetNextLampNumber(),
                LampPair = seq.GetNextLampNumber() + 1,
                PairCheckGroup = seq.GetNextPairCheckGroupNumber(),
                VirtualInput = "i_xZone" + (ZoneID + 1).ToString(),
                GroupName = GroupName
            };

            #endregion

            // Starts the cross interlock list with a single false entry.
            inputZone.ZoneCrossInterlockValues.Add(false);

            // Get list of zones from menu click position and z value
            GridViewDataColumn col;
            // With a zone header selected the new zone goes before that zone, otherwise at the
            // end; the grid column and the model entry use the same index.
            if (selectedColumns.Count > 0)
            {
                var selectedZone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                // If the selected column has no zone, or its zone is not in the sequence, the
                // index falls back to the end of the list.
                int indexPosition = GetZoneIndexInsert(selectedZone);
                col = AddColumn(inputZone, indexPosition);
                // Inserting at the same zone index in the model keeps column order and seq.Zones
                // in step.
                seq.Zones.Insert(indexPosition, inputZone);
            }
            else
            {
                col = AddColumn(inputZone);
                seq.Zones.Add(inputZone);
            }
            // An empty group name leaves the column ungrouped.
            if (!String.IsNullOrEmpty(GroupName))
            {
                col.ColumnGroupName = GroupName;
            }

            // Add 0 for all existing steps
            FillZoneValues(inputZone.ZoneValueIndex);
            
            SetZoneHeaderStyle(inputZone);

            // Registers the language items of the new zone for this sequence.
            LanguageServer.AddZoneLanguageItems(seq, inputZone);
            return inputZone;
        }

        /// <summary>
        /// Adds the zone inout.
        /// </summary>
        /// <param name="ZoneID">The zone identifier.</param>
        public BridelorCreatorZoneBase AddZoneInOut(int ZoneID, string Name, string GroupName)
        {
            #region InOut

            // Like AddZoneIn, but the zone has both a virtual input and a virtual output, e.g.
            // "i_xZone5" and "o_xZone5" for index 4.
            BridelorCreatorZoneInOut inOutZone = new BridelorCreatorZoneInOut()
            {
                ID = Guid.NewGuid(),
                HmiDisplayText = Name,
                Name = Name,
                ZoneValueIndex = ZoneID,
                Lamp = seq.GetNextLampNumber(),
                LampPair = seq.GetNextLampNumber() + 1,
                PairCheckGroup = seq.GetNextPairCheckGroupNumber(),
                VirtualInput = "i_xZone" + (ZoneID + 1).ToString(),
                VirtualOutput = "o_xZone" + (ZoneID + 1).ToString(),
                GroupName = GroupName
            };

            #endregion

            inOutZone.ZoneCrossInterlockValues.Add(false);

            // Get list of zones from menu click position and z value
            GridViewDataColumn col;
            // Same placement rule as for input zones: before the selected zone, or at the end.
            if (selectedColumns.Count > 0)
            {
                var selectedZone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                int indexPosition = GetZoneIndexInsert(selectedZone);
                
                col = AddColumn(inOutZone, indexPosition);
                seq.Zones.Insert(indexPosition, inOutZone);
            }
            else
            {
                col = AddColumn(inOutZone);
                seq.Zones.Add(inOutZone);
            }
            if (!String.IsNullOrEmpty(GroupName))
            {
                col.ColumnGroupName = GroupName;
            }

            // Add 0 for all existing steps
            FillZoneValues(inOutZone.ZoneValueIndex);
            
            SetZoneHeaderStyle(inOutZone);

            LanguageServer.AddZoneLanguageItems(seq, inOutZone);
            return inOutZone;
        }

        /// <summary>
        /// Adds the zone out.
        /// </summary>
        /// <param name="ZoneID">The zone identifier.</param>
        public BridelorCreatorZoneBase AddZoneOut(int ZoneID, string Name, string GroupName)
        {
            #region Output

            // Output zone with only a virtual output name; placement, slot filling and header
            // style follow the input zone path.
            BridelorCreatorZoneOut outputZone = new BridelorCreatorZoneOut()
            {
                ID = Guid.NewGuid(),
                HmiDisplayText = Name,
                Name = Name,
                ZoneValueIndex = ZoneID,
                Lamp = seq.GetNextLampNumber(),
                LampPair = seq.GetNextLampNumber() + 1,
                PairCheckGroup = seq.GetNextPairCheckGroupNumber(),
                VirtualOutput = "o_xZone" + (ZoneID + 1).ToString(),
                GroupName = GroupName
            };

            #endregion

            outputZone.ZoneCrossInterlockValues.Add(false);

            // Get list of zones from menu click position and z value
            GridViewDataColumn col;
            if (selectedColumns.Count > 0)
            {
                var selectedZone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                int indexPosition = GetZoneIndexInsert(selectedZone);
                col = AddColumn(outputZone, indexPosition);
                seq.Zones.Insert(indexPosition, outputZone);
            }
            else
            {
                col = AddColumn(outputZone);
                seq.Zones.Add(outputZone);
            }
            if (!String.IsNullOrEmpty(GroupName))
            {
                col.ColumnGroupName = GroupName;
            }
           
            // Add 0 for all existing steps
            FillZoneValues(outputZone.ZoneValueIndex);

            SetZoneHeaderStyle(outputZone);

            LanguageServer.AddZoneLanguageItems(seq, outputZone);
            return outputZone;
        }

        /// <summary>
        /// Adds the zone mem.
        /// </summary>
        /// <param name="ZoneID">The zone identifier.</param>
        public BridelorCreatorZoneBase  AddZoneMem(int ZoneID, string Name, string GroupName)
        {
            // create BridelorCreatorZoneMemSet
            var memSetZone = new BridelorCreatorZoneMemSet()
            {
                ID = Guid.NewGuid(),
                Name = Name,
                ZoneValueIndex = ZoneID,
                Lamp = seq.GetNextLampNumber(),
                LampPair = seq.GetNextLampNumber() + 1,
                PairCheckGroup = seq.GetNextPairCheckGroupNumber(),
                PairCheck = true,
                VirtualInput = "i_xZoneMem" + (ZoneID + 1).ToString(),
                VirtualOutput = "o_xZoneMem" + (ZoneID + 1).ToString(),
                GroupName = GroupName,
                IsSystemZone = true
            };

            // From here on the set zone goes through the same steps as a plain input zone.
            memSetZone.ZoneCrossInterlockValues.Add(false);

            // Get list of zones from menu click position and z value
            GridViewDataColumn col;
            // With a header selected the set zone goes before the selected zone, which moves one
            // place to the right.
            if (selectedColumns.Count > 0)
            {
                var selectedZone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                int indexPosition = GetZoneIndexInsert(selectedZone);
                col = AddColumn(memSetZone, indexPosition);
                seq.Zones.Insert(indexPosition, memSetZone);
            }
            else
            {
                col = AddColumn(memSetZone);
                seq.Zones.Add(memSetZone);
            }
            if (!String.IsNullOrEmpty(GroupName))
            {
                col.ColumnGroupName = GroupName;
            }

            // Add 0 for all existing steps
            FillZoneValues(memSetZone.ZoneValueIndex);
            
            SetZoneHeaderStyle(memSetZone);

            // The set zone is complete before the reset zone is created.
            LanguageServer.AddZoneLanguageItems(seq, memSetZone);

            // create BridelorCreatorZoneMemReset
            var memResetZone = new BridelorCreatorZoneMemReset()
            {
                ID = Guid.NewGuid(),
                Name = Name,
                ZoneValueIndex = ZoneID + 1,
                Lamp = seq.GetNextLampNumber(),
                LampPair = seq.GetNextLampNumber() + 1,
                PairCheckGroup = memSetZone.PairCheckGroup,
                PairCheck = true,
                VirtualInput = "i_xZoneMem" + (ZoneID + 1).ToString(),
                VirtualOutput = "o_xZoneMem" + (ZoneID + 1).ToString(),
                GroupName = GroupName,
                VirtualInputInverted = true,
                IsSystemZone = true
            };

            // The reset zone shares the set zone's pair check group and virtual names, has an
            // inverted input and takes the next slot, ZoneID + 1, so a memory zone uses two
            // ZoneValues slots.
            memResetZone.ZoneCrossInterlockValues.Add(false);

            // Get list of zones from menu click position and z value
            GridViewDataColumn colReset;
            // The selected zone is looked up again after the set zone moved it. Example: selected
            // zone at index 3; the set zone goes to 3, the selected zone moves to 4 and the reset
            // zone goes to 4, giving set, reset, selected.
            if (selectedColumns.Count > 0)
            {
                var selectedZone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                int indexPosition = GetZoneIndexInsert(selectedZone);
                colReset = AddColumn(memResetZone, indexPosition);
                seq.Zones.Insert(indexPosition, memResetZone);
            }
            else
            {
                colReset = AddColumn(memResetZone);
                seq.Zones.Add(memResetZone);
            }
            if (!String.IsNullOrEmpty(GroupName))
            {
                colReset.ColumnGroupName = GroupName;
            }

            // Add 0 for all existing steps
            FillZoneValues(memResetZone.ZoneValueIndex);

            SetZoneHeaderStyle(memResetZone);

            LanguageServer.AddZoneLanguageItems(seq, memResetZone);

            // set Linked ZoneMemSets
            memResetZone.ZoneMemSet = memSetZone;
            // Links the two halves both ways; zone removal relies on these links to remove the
            // partner as well.
            memSetZone.ZoneMemReset = memResetZone;

            // Returns the set zone as the representative of the pair.
            return memSetZone;
        }


        /// <summary>
        /// Fills the zone values.
        /// </summary>
        /// <param name="zoneValueIndex">Index of the zone value.</param>
        protected void FillZoneValues(int zoneValueIndex)
        {
            // Gives every step a 0 operand in the slot at zoneValueIndex.
            foreach (var arr in seq.Steps.Select(s => s.ZoneValues))
            {
                // A list that is too short gets one 0 appended, which lands at zoneValueIndex only
                // when the list is exactly that long. Example: Count 4 and index 4 append at
                // position 4; a list of 6 has its slot 4 overwritten with 0.
                if (arr.Count <= zoneValueIndex)
                {
                    arr.Add(0);
                }
                else
                {
                    arr[zoneValueIndex] = 0;
                }
            }
        }

        /// <summary>
        /// Handles the RadRibbonButtonAddZoneInOut event of the RadRibbonButtonAddZoneInOut control.
        /// </summary>
        private void RadRibbonButtonAddZoneInOut_Click(object sender, RoutedEventArgs e)
        {
            // Same numbering as the input zone command.
            var seqId = seq.GetNextZoneId();
            AddZoneInOut(seqId, $"Zone {seqId + 1}", string.Empty);
        }

        /// <summary>
        /// Handles the RadRibbonButtonAddZoneMem event of the RadRibbonButtonAddZoneMem control.
        /// </summary>
        private void RadRibbonButtonAddZoneMem_Click(object sender, RoutedEventArgs e)
        {
            // Memory zones are named "Zone Mem n" and grouped as "Mem n"; e.g. next id 4 gives
            // "Zone Mem 5" in group "Mem 5".
            var seqId = seq.GetNextZoneId();
            AddZoneMem(seqId, $"Zone Mem {seqId + 1}", $"Mem {seqId + 1}");
        }

        /// <summary>
        /// Gets the zone index insert.
        /// </summary>
        /// <param name="selectedZone">The selected zone.</param>
        /// <returns></returns>
        private int GetZoneIndexInsert(BridelorCreatorZoneBase selectedZone)
        {
            // Position of the selected zone in the model, used as the insert index.
            int index = seq.Zones.IndexOf(selectedZone);
            // Null or unknown zones give -1, which becomes Count, so the new zone is appended.
            if(index < 0)
            {
                index = seq.Zones.Count;
            }

            return index;
        }

        /// <summary>
        /// Handles the RadRibbonButtonAddZoneOut event of the RadRibbonButtonAddZoneOut control.
        /// </summary>
        private void RadRibbonButtonAddZoneOut_Click(object sender, RoutedEventArgs e)
        {
            // Same numbering as the input zone command.
            var seqId = seq.GetNextZoneId();
            AddZoneOut(seqId, $"Zone {seqId + 1}", string.Empty);
        }

        /// <summary>
        /// Sets the zone header style.
        /// </summary>
        /// <param name="bridelorCreatorZone">The bridelor creator zone.</param>
        private void SetZoneHeaderStyle(BridelorCreatorZoneBase bridelorCreatorZone)
        {
            // Finds the zone's column by Guid; a zone without a column is skipped.
            var col = RadGridViewOperands.Columns[bridelorCreatorZone.ID.ToString()];

            if (col == null)
            {
                return;
            }

            // The new style is based on the column's current header style, so each call adds one
            // more layer on top of the previous style.
            Style style = new Style(typeof(GridViewHeaderCell), col.HeaderCellStyle);

            // Background by zone type; types without a color keep the base background.
            var brush = ColorFromZoneType(bridelorCreatorZone);
            if (brush != null)
            {
                style.Setters.Add(new Setter(BackgroundProperty, brush));
            }

            // The header's DataContext is the zone, which the border binding and the double-click
            // handler rely on.
            style.Setters.Add(new Setter(FrameworkElement.DataContextProperty, bridelorCreatorZone));
            // The zone's IsOperandSelectedHeaderBorderBrush drives the border, so the highlighting
            // of selected cells shows on the header.
            style.Setters.Add(new Setter(BorderBrushProperty, new Binding("IsOperandSelectedHeaderBorderBrush")));
            style.Setters.Add(new Setter(BorderThicknessProperty, new Thickness(1)));
            // Rotated by -90 degrees so zone names read vertically in narrow columns.
            style.Setters.Add(new Setter(LayoutTransformProperty, new RotateTransform(-90)));
            style.Setters.Add(new Setter(MarginProperty, new Thickness(1, 10, 1, 3)));
            // Header clicks select columns through GridViewHeaderCell_PreviewMouseUp.
            style.Setters.Add(new EventSetter(UIElement.PreviewMouseUpEvent, new MouseButtonEventHandler(this.GridViewHeaderCell_PreviewMouseUp)));

            col.HeaderCellStyle = style;
        }

        /// <summary>
        /// Colors from zone type.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <returns></returns>
        private static SolidColorBrush ColorFromZoneType(BridelorCreatorZoneBase zone)
        {
            // Half-transparent colors by zone type; memory set and reset share grey, and any other
            // type gets null.
            return zone switch
            {
                BridelorCreatorZoneIn => new SolidColorBrush(Color.FromArgb(100, 150, 255, 212)),
                BridelorCreatorZoneInOut => new SolidColorBrush(Color.FromArgb(100, 100, 212, 255)),
                BridelorCreatorZoneOut => new SolidColorBrush(Color.FromArgb(80, 248, 200, 206)),
                BridelorCreatorZoneMemSet or BridelorCreatorZoneMemReset => new SolidColorBrush(Color.FromArgb(160, 160, 160, 160)),
                _ => null,
            };
        }

        /// <summary>
        /// GridViews the header cell_ preview mouse up.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void GridViewHeaderCell_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only headers of zone columns start column selection; any other click clears it.
            if (sender is GridViewHeaderCell gridViewHeaderCell && gridViewHeaderCell.Column.Tag is BridelorCreatorZoneBase selectedZone)
            {
                // Shift extends the selection from the first selected column to the clicked one.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    try
                    {
                        // A start index of 0 marks "not set yet"; the loop ends after the first
                        // selected column.
                        int startIndex = 0;
                        int endIndex = 0;
                        // Columns already marked as selected, in grid order.
                        var data = RadGridViewOperands.Columns.OfType<GridViewDataColumn>().Where(col => col.IsSelected);
                        foreach (var item in data)
                        {
                            if (startIndex == 0)
                            {
                                startIndex = item.DisplayIndex;
                                endIndex = gridViewHeaderCell.Column.DisplayIndex;

                                // Marks every column from the start index to the clicked column's
                                // display index. Example: start 6 and click at 9 select 6, 7, 8
                                // and 9; a click left of the start selects nothing more.
                                for (int i = startIndex; i <= endIndex; i++)
                                {
                                    RadGridViewOperands.Columns[i].IsSelected = true;
                                }
                                break;
                            }
                        }
                    }
                    catch(Exception exception)
                    {
                        _log.Error("Error in GridViewHeaderCell_PreviewMouseUp", exception);
                    }

                }
                else
                {
                    ((GridViewHeaderCell)sender).Column.IsSelected = true;
                    ((GridViewHeaderCell)sender).Column.Focus();
                }
                // Rebuilds the selection lists and buttons from the columns' IsSelected flags.
                SelectColumn();
            }
            else
            {
                // nothing selected, clear list
                selectedColumns.Clear();
                // With no zone header clicked, the zone commands that need a selection are
                // disabled.
                RadRibbonButtonRemoveZone.IsEnabled = false;
                RadRibbonButtonEditZone.IsEnabled = false;
                RadRibbonButtonCloneToInverted.IsEnabled = false;
            }
        }

        /// <summary>
        /// Selects the column.
        /// </summary>
        private void SelectColumn()
        {
            // Column selection replaces row selection, so the row-based commands stop acting on
            // rows.
            RadGridViewOperands.SelectedItem = null;
            RadGridViewOperands.Focus();

            // Both lists are rebuilt from scratch from the columns' IsSelected flags.
            selectedColumns.Clear();
            selectedZones.Clear();
            // Every selected data column is recorded; only those with a zone in Tag add to
            // selectedZones.
            var data = RadGridViewOperands.Columns.OfType<GridViewDataColumn>().Where(col => col.IsSelected);
            foreach (var item in data)
            {
                selectedColumns.Add(item);
                if (item.Tag is BridelorCreatorZoneBase zone)
                {
                    selectedZones.Add(zone);
                }
            }

            RadRibbonButtonCopy.IsEnabled = true;
            // Removal is refused as soon as any selected zone is a system zone other than memory
            // set or reset.
            RadRibbonButtonRemoveZone.IsEnabled = !ContainsSystemZone(selectedZones);
            RadRibbonButtonEditZone.IsEnabled = true;
            // Inverted cloning is not offered for output zones or for system zones tied to cross
            // sequences.
            RadRibbonButtonCloneToInverted.IsEnabled = !ContainsOutputZone(selectedZones) && !ContainsCsSystemZone(selectedZones);

            // The first selected zone is shown in the property grid.
            if (selectedColumns.Count >= 1)
            {
                Global.MainWindow.SetPropertyGridObject(selectedZones[0]);
                LastPropertyGridObject = selectedZones[0];
            }
        }

        /// <summary>
        /// True as soon as one zone in the list is an output zone.
        /// </summary>
        private bool ContainsOutputZone(List<BridelorCreatorZoneBase> selectedZones)
        {
            foreach (BridelorCreatorZoneBase zone in selectedZones)
            {
                if (zone is BridelorCreatorZoneOut)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Memory set and reset zones count as deletable even though they are system zones.
        /// </summary>
        private bool ContainsSystemZone(List<BridelorCreatorZoneBase> selectedZones)
        {
            foreach (BridelorCreatorZoneBase zone in selectedZones)
            {
                // True for the first system zone that is neither memory set nor memory reset.
                if (zone.IsSystemZone && !(zone is BridelorCreatorZoneMemSet || zone is BridelorCreatorZoneMemReset))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for a system zone that is a cross sequence master or is linked to a cross sequence
        /// getter or setter step.
        /// </summary>
        private bool ContainsCsSystemZone(List<BridelorCreatorZoneBase> selectedZones)
        {
            foreach (BridelorCreatorZoneBase zone in selectedZones)
            {
                if (zone.IsSystemZone)
                {
                    // All three links are checked; any one of them is enough.
                    if (zone.IsCrossSequenceMaster ||
                        (zone.StepCrossSequenceMasterGetter != null) ||
                        (zone.StepCrossSequenceSlaveSetter != null))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the RadGridViewOperands control.
        /// </summary>
        private void RadGridViewOperands_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Cancels any open cell edit so a half-typed value is not committed into a new
            // selection.
            RadGridViewOperands.CancelEdit();

            // Zone copy is only offered after a header selection.
            RadRibbonButtonCopy.IsEnabled = false;

            // The first added row's step is shown in the property grid; one row or many are
            // handled alike.
            if(e.AddedItems.Count == 1)
            {
                if (e.AddedItems[0] is BridelorCreatorStepBase step)
                {                    
                    SetPropertyGridFromSelection(step);
                }
            } else if(e.AddedItems.Count > 1)
            {
                if(e.AddedItems[0] is BridelorCreatorStepBase step)
                {
                    SetPropertyGridFromSelection(step);
                }
            }

            // Auto fill is enabled only when every selected step has all operands at 0 and the
            // steps just before and just after the selection share a non-zero operand in at least
            // one zone.
            RadRibbonButtonAutoFillOperands.IsEnabled = false;

            // First condition that zones are reset
            if (RadGridViewOperands.SelectedItems != null && RadGridViewOperands.SelectedItems.Count > 0)
            {
                // Any non-zero operand in any selected step clears this flag.
                bool resetOperandSelection = true;
                foreach (BridelorCreatorStepBase step in RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>())
                {
                    foreach (BridelorCreatorZoneBase zone in seq.Zones)
                    {
                        if (step.ZoneValues[zone.ZoneValueIndex] != 0)
                        {
                            resetOperandSelection = false;
                            break;
                        }
                    }
                }

                // The first and last selected steps mark the ends of the gap to fill.
                if (resetOperandSelection)
                {
                    BridelorCreatorStepBase firstStep = RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>().FirstOrDefault();
                    BridelorCreatorStepBase lastStep = RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>().LastOrDefault();
                    bool equalLastAndNextOperands = false;
                    //Second condition that all operands are reseted
                    if (firstStep != null && lastStep != null)
                    {
                        // Step before the first selected step; null when the selection starts at
                        // the first step.
                        BridelorCreatorStepBase lastPreviousStep = seq.Steps.TakeWhile(x => x != firstStep).DefaultIfEmpty().LastOrDefault();
                        // Step after the last selected step; null when the selection ends at the
                        // last step.
                        BridelorCreatorStepBase nextStep = seq.Steps.SkipWhile(x => x != lastStep).Skip(1).DefaultIfEmpty().FirstOrDefault();
                        if (lastPreviousStep != null && nextStep != null)
                        {
                            // A previous step with only zero operands cannot supply anything.
                            if (lastPreviousStep.ZoneValues.Any(i => i != 0))
                            {
                                foreach (BridelorCreatorZoneBase zone in seq.Zones)
                                {
                                    // Stops at the first zone where both neighbours hold the same
                                    // non-zero value. Example: previous A=2 and next A=2 enable
                                    // auto fill even if no other zone matches.
                                    if (lastPreviousStep.ZoneValues[zone.ZoneValueIndex] != 0 &&
                                        lastPreviousStep.ZoneValues[zone.ZoneValueIndex] == nextStep.ZoneValues[zone.ZoneValueIndex])
                                    {
                                        equalLastAndNextOperands = true;
                                        break;
                                    }
                                    else
                                    {
                                        equalLastAndNextOperands = false;
                                    }
                                }
                            }
                        }

                        // Selection operand for step from previous step is possible
                        if (equalLastAndNextOperands && lastPreviousStep != null && nextStep != null)
                        {
                            // UX Stuff
                            RadRibbonButtonAutoFillOperands.IsEnabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the step in the property grid and remembers it; type checks run in the listed
        /// order and the first match wins, so other step types change nothing.
        /// </summary>
        private void SetPropertyGridFromSelection(BridelorCreatorStepBase step)
        {
            if (step == null)
                return;

            // Each branch casts to the concrete type before passing the step to the property grid.
            if (step is BridelorCreatorStep)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStep);
                LastPropertyGridObject = step as BridelorCreatorStep;
            }
            else
            if (step is BridelorCreatorStepTimer)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepTimer);
                LastPropertyGridObject = step as BridelorCreatorStepTimer;
            }
            else
            if (step is BridelorCreatorStepJump)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepJump);
                LastPropertyGridObject = step as BridelorCreatorStepJump;
            } else
            if (step is BridelorCreatorStepJumpAbsolute)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepJumpAbsolute);
                LastPropertyGridObject = step as BridelorCreatorStepJumpAbsolute;
            } else
            if (step is BridelorCreatorStepCrossSequenceSlaveSetter)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepCrossSequenceSlaveSetter);
                LastPropertyGridObject = step as BridelorCreatorStepCrossSequenceSlaveSetter;
            } else
            if (step is BridelorCreatorStepCrossSequenceSlaveGetter)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepCrossSequenceSlaveGetter);
                LastPropertyGridObject = step as BridelorCreatorStepCrossSequenceSlaveGetter; 
            } else
            if (step is BridelorCreatorStepCrossSequenceMasterSetter)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepCrossSequenceMasterSetter);
                LastPropertyGridObject = step as BridelorCreatorStepCrossSequenceMasterSetter;
            } else
            if (step is BridelorCreatorStepCrossSequenceMasterGetter)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepCrossSequenceMasterGetter);
                LastPropertyGridObject = step as BridelorCreatorStepCrossSequenceMasterGetter;
            } else
            if (step is BridelorCreatorStepLoop)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepLoop);
                LastPropertyGridObject = step as BridelorCreatorStepLoop;
            } else
            if (step is BridelorCreatorStepDecision)
            {
                Global.MainWindow.SetPropertyGridObject(step as BridelorCreatorStepDecision);
                LastPropertyGridObject = step as BridelorCreatorStepDecision;
            }
        }

        /// <summary>
        /// Handles the SelectedCellsChanged event of the RadGridViewOperands control.
        /// </summary>
        private void RadGridViewOperands_SelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
            // Cancels any open edit before the selection moves.
            RadGridViewOperands.CancelEdit();

           

            // A single selected cell shows its zone in the property grid, or its step if the
            // column is not a zone column.
            if (e.AddedCells.Count == 1)
            {
                if (e.AddedCells[0].Item is BridelorCreatorStepBase step)
                {
                    // Zone columns show the zone rather than the step.
                    if (e.AddedCells[0].Column.Tag is BridelorCreatorZoneBase zone)
                    {
                        Global.MainWindow.SetPropertyGridObject(zone);

                        LastPropertyGridObject = zone;
                    }                    
                    else
                    {
                        SetPropertyGridFromSelection(step);                                           
                    }                                        
                }
            }
            else
            {
                RadRibbonButtonCopy.IsEnabled = false;
            }

            // Highlighting of the affected headers and rows is delayed through the debounce timer.
            HandleAddedCellsForHighlighting(e);

            // Cells leaving the selection clear the highlight flags of their step and zone at
            // once.
            if (e.RemovedCells.Count > 0)
            {
                foreach (GridViewCellInfo item in e.RemovedCells)
                {
                    if (item.Item is BridelorCreatorStepBase stepBase)
                    {
                        stepBase.IsOperandSelected = false;
                    }
                    if (item.Column.Tag is BridelorCreatorZoneBase bridelorCreatorZoneBase)
                    {
                        bridelorCreatorZoneBase.IsOperandSelected = false;
                    }
                }
            }
            // Cell selection disables all column-based zone commands.
            RadRibbonButtonCopy.IsEnabled = false;
            RadRibbonButtonRemoveZone.IsEnabled = false;
            RadRibbonButtonEditZone.IsEnabled = false;
            RadRibbonButtonCloneToInverted.IsEnabled = false;
            // During removal the loop still iterates selectedColumns, so the list is kept.
            if (!removingZonesActive)
            {
                selectedColumns.Clear();
            }

            // Moves the current row to the first added cell.
            if(e.AddedCells != null && e.AddedCells.Count > 0)
            {
                RadGridViewOperands.CurrentItem = e.AddedCells[0].Item;
            }
        }

        /// <summary>
        /// Last batch of added cells, written on the UI thread and read by the timer callback
        /// inside Dispatcher.Invoke.
        /// </summary>
        private IList<GridViewCellInfo>? _lastAddedCells;

        /// <summary>
        /// Attaches the debounce callback once; the constructor is the only caller.
        /// </summary>
        private void InitTimer()
        {
            _selectedCellEventReducingTimer.Elapsed += (sender, e) =>
            {
                OnSelectedCellEventReducingEvent();
            };
        }

        private void Dispatcher_ShutdownStarted(object? sender, EventArgs e)
        {
            // Stops the debounce timer once the dispatcher shuts down.
            if (_selectedCellEventReducingTimer != null)
            {
                _selectedCellEventReducingTimer.Elapsed -= (object? a, System.Timers.ElapsedEventArgs b) =>
                {
                    OnSelectedCellEventReducingEvent();
                };

                _selectedCellEventReducingTimer.Stop();
            }
        }

        /// <summary>
        /// Runs on the timer's thread and highlights the zones and steps of the last added cells.
        /// </summary>
        private void OnSelectedCellEventReducingEvent()
        {
            if (_lastAddedCells is not null)
            {
                try
                {
                    // Invoke moves the work onto the UI thread that owns the grid and the bound
                    // objects.
                    base.Dispatcher.Invoke(() =>
                    {
                        foreach (var c in _lastAddedCells)
                        {
                            if (c.Column.Tag is BridelorCreatorZoneBase bridelorCreatorZoneBase)
                            {
                                // Highlighting applies only when no row is selected and the cell's
                                // column is not selected as a whole.
                                if (RadGridViewOperands.SelectedItem == null && !c.Column.IsSelected)
                                {
                                    bridelorCreatorZoneBase.IsOperandSelected = true;
                                    if (c.Item is BridelorCreatorStepBase stepBase)
                                    {
                                        if (!c.Column.IsSelected)
                                        {
                                            stepBase.IsOperandSelected = true;
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
                catch (System.Threading.Tasks.TaskCanceledException)
                {

                }
            }
        }

        /// <summary>
        /// Remembers the added cells and restarts the timer, so quick changes collapse into one
        /// highlight pass. Example: changes at 0 ms and 400 ms give one callback at 1400 ms.
        /// </summary>
        private void HandleAddedCellsForHighlighting(GridViewSelectedCellsChangedEventArgs e)
        {
            _lastAddedCells = e.AddedCells;
            // Stop followed by Start resets the interval countdown.
            _selectedCellEventReducingTimer.Stop();
            _selectedCellEventReducingTimer.Start();
        }

        /// <summary>
        /// Handles the RemoveBtn control.
        /// </summary>
        private void RadRibbonButtonRemoveZone_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selected zone header.
            if(selectedColumns.Count == 0)
            {
                return;
            }
            // Protected system zones cannot be removed; memory zones can.
            if (ContainsSystemZone(selectedZones))
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Cannot delete System Zone!");
                return;
            }
            // From here on the collection change handler leaves column removal to this method.
            removingZonesActive = true;
            foreach (var col in selectedColumns)
            {
                // Remove the associated memory zone if it is a memory set zone
                if (col.Tag is BridelorCreatorZoneMemSet item && item.ZoneMemReset != null)
                {
                    // Finds the reset partner of a selected set zone and removes both its zone and
                    // its column.
                    BridelorCreatorZoneMemReset removingItem = null;
                    GridViewDataColumn removingColumn = null;
                    for (int i = 0; i < RadGridViewOperands.Columns.Count; i++)
                    {
                        if (RadGridViewOperands.Columns[i].Tag == item.ZoneMemReset)
                        {
                            removingItem = item.ZoneMemReset;
                            removingColumn = (GridViewDataColumn)RadGridViewOperands.Columns[i];
                            break;
                        }
                    }
                    if (removingItem != null)
                    {
                        // Removed from the model first, then from the grid.
                        seq.Zones.Remove(removingItem);
                    }
                    if (removingColumn != null)
                    {
                        RadGridViewOperands.Columns.Remove(removingColumn);
                    }
                }

                // Remove the associated memory zone if it is a memory reset zone
                if (col.Tag is BridelorCreatorZoneMemReset item2 && item2.ZoneMemSet != null)
                {
                    // The same partner removal for a selected reset zone.
                    BridelorCreatorZoneMemSet removingItem2 = null;
                    GridViewDataColumn removingColumn2 = null;
                    for (int i = 0; i < RadGridViewOperands.Columns.Count; i++)
                    {
                        if (RadGridViewOperands.Columns[i].Tag == item2.ZoneMemSet)
                        {
                            removingItem2 = item2.ZoneMemSet;
                            removingColumn2 = (GridViewDataColumn)RadGridViewOperands.Columns[i];
                            break;
                        }
                    }
                    if (removingItem2 != null)
                    {
                        seq.Zones.Remove(removingItem2);
                    }
                    if (removingColumn2 != null)
                    {
                        RadGridViewOperands.Columns.Remove(removingColumn2);
                    }
                }

                // Remove the system zone from associated step system zone lists
                foreach(BridelorCreatorStepWithSystemZone stepWithSystemZone in seq.Steps.OfType<BridelorCreatorStepWithSystemZone>())
                {
                    // Step system zone lists drop the removed zone so no step keeps a reference to
                    // it.
                    if(stepWithSystemZone.SystemZones.Contains(col.Tag as BridelorCreatorZoneBase))
                    {
                        stepWithSystemZone.SystemZones.Remove(col.Tag as BridelorCreatorZoneBase);
                    }
                }

                // Removes the selected zone itself, then its column.
                seq.Zones.Remove(col.Tag as BridelorCreatorZoneBase);
                RadGridViewOperands.Columns.Remove(col);
            }
            // Lowered only after the loop so the collection change handler skipped every removal
            // above.
            removingZonesActive = false;
            selectedColumns.Clear();   
            
            // A full rebuild makes the grid match the model again.
            InitView();
        }

        /// <summary>
        /// Handles the PreviewKeyUp event of the RadGridViewOperands control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void RadGridViewOperands_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Delete removes the selected zone columns only when column headers are selected.
            if (e.Key == Key.Delete)
            {
                if (selectedColumns.Count > 0)
                {
                    // Reuses the ribbon handler; it does not read its arguments, so null is
                    // passed.
                    RadRibbonButtonRemoveZone_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Copies zones only with columns selected and no rows selected; any other state empties
        /// the shared clipboard.
        /// </summary>
        private void RadRibbonButtonCopy_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            // Row selection takes priority, so the zone copy runs only in pure column mode.
            if (RadGridViewOperands.SelectedItems.Count == 0 && selectedColumns.Count > 0)
            {
                CopyingZone();
            }
            else
            {
                // Emptying the static list makes later pastes do nothing in every view.
                selectedZonesForCopying.Clear();
            }
            Cursor = null;
        }

        /// <summary>
        /// Wraps the paste in a wait cursor.
        /// </summary>
        private void RadRibbonButtonPaste_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            Paste();
            Cursor = null;
        }

        /// <summary>
        /// Returns true when zones were pasted, false when the clipboard is empty.
        /// </summary>
        private bool Paste()
        {            
            // The clipboard is the static list, so zones copied in another view are pasted here.
            if (selectedZonesForCopying.Count > 0)
            {
                PastingZone();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a new zone for each copied input, input/output or output zone and copies its
        /// settings; every other type is skipped.
        /// </summary>
        private void PastingZone()
        {
            foreach (var item in selectedZonesForCopying)
            {
                // Each pasted zone gets a fresh zone id, and so a new operand slot.
                var seqId = seq.GetNextZoneId();
                BridelorCreatorZoneBase copiedZone = null;
                // Placement follows the add methods, so a selected header decides where the copies
                // go.
                switch (item)
                {
                    // Input zones are created without a group here; CopyZoneValues sets the group
                    // afterwards.
                    case BridelorCreatorZoneIn:
                        copiedZone = AddZoneIn(seqId, item.Name, string.Empty);
                        break;
                    case BridelorCreatorZoneInOut:
                        copiedZone = AddZoneInOut(seqId, item.Name, item.GroupName);
                        break;
                    case BridelorCreatorZoneOut:
                        copiedZone = AddZoneOut(seqId, item.Name, item.GroupName);
                        break;
                    // Memory and other zone types are skipped.
                    default:
                        continue;
                }

                // Operands are copied only within the same sequence; in another sequence the
                // source's ZoneValueIndex would point at a different sequence's steps.
                if (seq.ID != item.ParentSequence.ID)
                {
                    CopyZoneValues(copiedZone, item, false);
                }
                else
                {
                    CopyZoneValues(copiedZone, item);
                }
            }
        }
        /// <summary>
        /// Copies the settings of the source zone onto the new zone and, when asked, the source's
        /// operand in every step.
        /// </summary>
        private void CopyZoneValues(BridelorCreatorZoneBase copiedZone, BridelorCreatorZoneBase selectedZoneForCopying, bool CopyOperands = true)
        {
            // Group and HMI settings are copied for every zone type.
            copiedZone.GroupName = selectedZoneForCopying.GroupName;

            copiedZone.HmiButton = selectedZoneForCopying.HmiButton;
            copiedZone.HmiButtonText = selectedZoneForCopying.HmiButtonText;
            copiedZone.HmiDisplayText = selectedZoneForCopying.HmiDisplayText;

            copiedZone.PairCheck = selectedZoneForCopying.PairCheck;
            // The copy joins the source's pair check group.
            copiedZone.PairCheckGroup = selectedZoneForCopying.PairCheckGroup;

            // Input fields, then output fields, by the type of the copy; the source is cast to the
            // same type.
            if (copiedZone is BridelorCreatorZoneIn inputZone)
            {
                inputZone.InputMode = (selectedZoneForCopying as BridelorCreatorZoneIn).InputMode;
                inputZone.DeclarationAsHardwareInput = (selectedZoneForCopying as BridelorCreatorZoneIn).DeclarationAsHardwareInput;
                inputZone.InputAnalogFunction = (selectedZoneForCopying as BridelorCreatorZoneIn).InputAnalogFunction;
                inputZone.InputAnalogSetpoint = (selectedZoneForCopying as BridelorCreatorZoneIn).InputAnalogSetpoint;
                inputZone.InputAnalogSetpointParameter = (selectedZoneForCopying as BridelorCreatorZoneIn).InputAnalogSetpointParameter;
                inputZone.InputDescription = (selectedZoneForCopying as BridelorCreatorZoneIn).InputDescription;
                inputZone.VirtualInput = (selectedZoneForCopying as BridelorCreatorZoneIn).VirtualInput;
                inputZone.VirtualInputDelay = (selectedZoneForCopying as BridelorCreatorZoneIn).VirtualInputDelay;
                inputZone.VirtualInputInverted = (selectedZoneForCopying as BridelorCreatorZoneIn).VirtualInputInverted;
                inputZone.GhostMode = (selectedZoneForCopying as BridelorCreatorZoneIn).GhostMode;
                inputZone.GhostModeDelay = (selectedZoneForCopying as BridelorCreatorZoneIn).GhostModeDelay;
                inputZone.InputParameterList = (selectedZoneForCopying as BridelorCreatorZoneIn).InputParameterList;
                inputZone.InputParameter = (selectedZoneForCopying as BridelorCreatorZoneIn).InputParameter;
                inputZone.WindowNegativeParameter = (selectedZoneForCopying as BridelorCreatorZoneIn).WindowNegativeParameter;
                inputZone.WindowPositiveParameter = (selectedZoneForCopying as BridelorCreatorZoneIn).WindowPositiveParameter;
            }
            else if (copiedZone is BridelorCreatorZoneOut outputZone)
            {
                outputZone.OutputAnalogSetpointParameter = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputAnalogSetpointParameter;
                outputZone.OutputDistribution = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputDistribution;
                outputZone.OutputAnalogValue = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputAnalogValue;
                outputZone.OutputDescription = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputDescription;
                outputZone.OutputMode = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputMode;
                outputZone.VirtualOutput = (selectedZoneForCopying as BridelorCreatorZoneOut).VirtualOutput;
                outputZone.OutputParameterList = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputParameterList;
                outputZone.OutputDistribution = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputDistribution;
                outputZone.OutputDistributionStored = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputDistributionStored;
                outputZone.OutputGroup = (selectedZoneForCopying as BridelorCreatorZoneOut).OutputGroup;
            }
            else if (copiedZone is BridelorCreatorZoneInOut inOutZone)
            {
                inOutZone.InputMode = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputMode;
                inOutZone.DeclarationAsHardwareInput = (selectedZoneForCopying as BridelorCreatorZoneInOut).DeclarationAsHardwareInput;
                inOutZone.InputAnalogFunction = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputAnalogFunction;
                inOutZone.InputAnalogSetpoint = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputAnalogSetpoint;
                inOutZone.InputAnalogSetpointParameter = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputAnalogSetpointParameter;
                inOutZone.InputDescription = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputDescription;
                inOutZone.VirtualInput = (selectedZoneForCopying as BridelorCreatorZoneInOut).VirtualInput;
                inOutZone.VirtualInputDelay = (selectedZoneForCopying as BridelorCreatorZoneInOut).VirtualInputDelay;
                inOutZone.VirtualInputInverted = (selectedZoneForCopying as BridelorCreatorZoneInOut).VirtualInputInverted;
                inOutZone.GhostMode = (selectedZoneForCopying as BridelorCreatorZoneInOut).GhostMode;
                inOutZone.GhostModeDelay = (selectedZoneForCopying as BridelorCreatorZoneInOut).GhostModeDelay;
                inOutZone.InputParameterList = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputParameterList;
                inOutZone.InputParameter = (selectedZoneForCopying as BridelorCreatorZoneInOut).InputParameter;
                inOutZone.WindowNegativeParameter = (selectedZoneForCopying as BridelorCreatorZoneInOut).WindowNegativeParameter;
                inOutZone.WindowPositiveParameter = (selectedZoneForCopying as BridelorCreatorZoneInOut).WindowPositiveParameter;
                inOutZone.OutputDistribution = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputDistribution;
                inOutZone.OutputAnalogSetpointParameter = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputAnalogSetpointParameter;
                inOutZone.OutputAnalogValue = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputAnalogValue;
                inOutZone.OutputDescription = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputDescription;
                inOutZone.OutputMode = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputMode;
                inOutZone.VirtualOutput = (selectedZoneForCopying as BridelorCreatorZoneInOut).VirtualOutput;
                inOutZone.OutputParameterList = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputParameterList;
                inOutZone.OutputDistribution = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputDistribution;
                inOutZone.OutputDistributionStored = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputDistributionStored;
                inOutZone.OutputGroup = (selectedZoneForCopying as BridelorCreatorZoneInOut).OutputGroup;
                inOutZone.KeepAlive = (selectedZoneForCopying as BridelorCreatorZoneInOut).KeepAlive;
            }

            // Copies the operand of each step from the source slot to the new slot. Example:
            // source index 2 and copy index 7 give step.ZoneValues[7] = step.ZoneValues[2] for
            // every step.
            if (CopyOperands)
            {
                for (int i = 0; i < seq.Steps.Count; i++)
                {
                    seq.Steps[i].ZoneValues[copiedZone.ZoneValueIndex] = seq.Steps[i].ZoneValues[selectedZoneForCopying.ZoneValueIndex];
                }
            }
        }

        /// <summary>
        /// Fills the shared clipboard with the zones of the selected columns and enables Paste in
        /// every open editor of this kind.
        /// </summary>
        private void CopyingZone()
        {
            // A new copy replaces the previous clipboard content.
            selectedZonesForCopying.Clear();
            foreach (GridViewDataColumn col in selectedColumns)
            {
                var zone = col.Tag as BridelorCreatorZoneBase;
                selectedZonesForCopying.Add(zone);
            }

            EnableButtonPaste();

            // Walks the main window's document panes and enables Paste in each one that hosts a
            // SequenceSystemLayerView.
            foreach (var docItem in Global.MainWindow.RadPaneGroupDocs.Items)
            {
                RadDocumentPane radDocumentPane = docItem as RadDocumentPane;

                if (radDocumentPane != null && radDocumentPane != null)
                {
                    var systemLayerView = radDocumentPane.Content as SequenceSystemLayerView;
                    if (systemLayerView != null)
                    {
                        systemLayerView.EnableButtonPaste();
                    }
                }
            }
        }

        /// <summary>
        /// Public so other instances can enable their Paste button after a copy.
        /// </summary>
        public void EnableButtonPaste()
        {
            RadRibbonButtonPaste.IsEnabled = true;
        }

        /// <summary>
        /// Handles the CopyingCellClipboardContent event of the RadGridViewOperands control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewCellClipboardEventArgs"/> instance containing the event data.</param>
        private void RadGridViewOperands_CopyingCellClipboardContent(object sender, GridViewCellClipboardEventArgs e)
        {
            // A grid copy also copies the selected zones.
            RadRibbonButtonCopy_Click(null, null);
        }

        private void RadGridViewOperands_Pasting(object sender, GridViewClipboardEventArgs e)
        {
            // Cancelling the grid paste when zones were pasted keeps the grid from also pasting
            // clipboard text into cells; with an empty zone clipboard the grid paste proceeds.
            e.Cancel = Paste();
        }

        /// <summary>
        /// Handles the RadRibbonButtonExportToPdf control.
        /// </summary>
        private void RadRibbonButtonExportToPdf_Click(object sender, RoutedEventArgs e)
        {
            // Exports the grid as it is shown, in landscape with headers and footers.
            var extension = "pdf";
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                DefaultExt = extension,
                Filter = String.Format("{1} files (.{0})|.{0}|All files (.)|.", extension, "Pdf"),
                FilterIndex = 1
            };

            // Nothing is written when the dialog is cancelled.
            if (saveFileDialog.ShowDialog() == true)
            {
                using (System.IO.Stream stream = saveFileDialog.OpenFile())
                {
                    // The stream from the dialog is disposed when the export finishes.
                    RadGridViewOperands.ExportToPdf(stream, new GridViewPdfExportOptions()
                    {
                        ShowColumnFooters = true,
                        ShowColumnHeaders = true,
                        ShowGroupFooters = true,
                        PageOrientation = PageOrientation.Landscape
                    });
                }
            }
        }

        /// <summary>
        /// Handles the CloneZone control.
        /// </summary>
        private void RadRibbonButtonCloneToInverted_Click(object sender, RoutedEventArgs e)
        {
            // Clones each selected zone into an inverted partner.
            Cursor = System.Windows.Input.Cursors.Wait;
            if (selectedColumns.Count > 0)
            {
                // Iterates over a snapshot, so changes to selectedColumns during cloning cannot
                // disturb the loop.
                List<GridViewDataColumn> columnsTempList = selectedColumns.ToList();

                foreach (var col in columnsTempList)
                {
                    var selectedZone = col.Tag as BridelorCreatorZoneBase;

                    CloneZone(selectedZone, col);
                }
            }
            Cursor = null;
        }

        /// <summary>
        /// Clones the zone.
        /// </summary>
        /// <param name="selectedZone">The selected zone.</param>
        /// <param name="sourceColumn">The source column.</param>
        private void CloneZone(BridelorCreatorZoneBase selectedZone, GridViewDataColumn sourceColumn)
        {
            // The clone gets the next zone id as its operand slot.
            var seqId = seq.GetNextZoneId();

            switch (selectedZone)
            {
                case BridelorCreatorZoneIn:

                    #region Input

                    // Input clone: same virtual input with inverted polarity, same pair check
                    // group, name suffix " Inv", and new lamp numbers.
                    BridelorCreatorZoneIn inputZone = new BridelorCreatorZoneIn
                    {
                        ID = Guid.NewGuid(),
                        Name = selectedZone.Name + " Inv",
                        ZoneValueIndex = seqId,
                        Lamp = seq.GetNextLampNumber(),
                        LampPair = seq.GetNextLampNumber() + 1,
                        PairCheckGroup = selectedZone.PairCheckGroup,
                        VirtualInput = (selectedZone as BridelorCreatorZoneIn).VirtualInput,
                        VirtualInputInverted = !(selectedZone as BridelorCreatorZoneIn).VirtualInputInverted,
                        InputDescription = (selectedZone as BridelorCreatorZoneIn).InputDescription,
                        DeclarationAsHardwareInput = (selectedZone as BridelorCreatorZoneIn).DeclarationAsHardwareInput
                    };

                    // The HMI text is set only when the source has one; then " Inverted" is
                    // appended.
                    if (!String.IsNullOrEmpty(selectedZone.HmiDisplayText))
                    {
                        inputZone.HmiDisplayText = selectedZone.HmiDisplayText + " Inverted";
                    }
                    inputZone.InputMode = (selectedZone as BridelorCreatorZoneIn).InputMode;
                    inputZone.InputAnalogFunction = (selectedZone as BridelorCreatorZoneIn).InputAnalogFunction;
                    inputZone.InputAnalogSetpoint = (selectedZone as BridelorCreatorZoneIn).InputAnalogSetpoint;
                    inputZone.InputParameterList = (selectedZone as BridelorCreatorZoneIn).InputParameterList;
                    inputZone.InputAnalogSetpointParameter = (selectedZone as BridelorCreatorZoneIn).InputAnalogSetpointParameter;
                    inputZone.InputParameter = (selectedZone as BridelorCreatorZoneIn).InputParameter;
                    inputZone.WindowNegativeParameter = (selectedZone as BridelorCreatorZoneIn).WindowNegativeParameter;
                    inputZone.WindowPositiveParameter = (selectedZone as BridelorCreatorZoneIn).WindowPositiveParameter;

                    inputZone.ZoneCrossInterlockValues.Add(false);

                    // A cloned system zone keeps the type and parent step of its source, and is
                    // added to that step's system zone list.
                    inputZone.IsSystemZone = (selectedZone as BridelorCreatorZoneIn).IsSystemZone;
                    if (inputZone.IsSystemZone)
                    {
                        inputZone.SystemZoneType = (selectedZone as BridelorCreatorZoneIn).SystemZoneType;
                        inputZone.ParentStepWithSystemZone = (selectedZone as BridelorCreatorZoneIn).ParentStepWithSystemZone;
                        if(inputZone.ParentStepWithSystemZone != null)
                        {
                            inputZone.ParentStepWithSystemZone.SystemZones.Add(inputZone);
                        }
                    }

                    // Source and clone must share a group, so a source without a group gets the
                    // next group number as its name first.
                    if (String.IsNullOrEmpty((selectedZone as BridelorCreatorZoneIn).GroupName))
                    {
                        (selectedZone as BridelorCreatorZoneIn).GroupName = seq.GetNextZoneGroupNameNumber().ToString();
                    }

                    inputZone.GroupName = (selectedZone as BridelorCreatorZoneIn).GroupName;

                    GridViewDataColumn col;
                    if (sourceColumn != null)
                    {
                        // The clone goes directly after its source. Example: source at zone index
                        // 2 puts the clone at 3.
                        int indexPosition = GetZoneIndexInsert(selectedZone as BridelorCreatorZoneIn) + 1;
                        col = AddColumn(inputZone, indexPosition);
                        seq.Zones.Insert(indexPosition, inputZone);
                    } else
                    {
                        col = AddColumn(inputZone);
                        seq.Zones.Add(inputZone);
                    }
                    CheckColumnGroup(inputZone, col);
                    // Puts the source column into the same column group as the clone.
                    sourceColumn.ColumnGroupName = inputZone.GroupName;

                    FillZoneValues(inputZone.ZoneValueIndex);

                    SetZoneHeaderStyle(inputZone);

                    #endregion

                    break;

                case BridelorCreatorZoneInOut:

                    #region Input/Output

                    // Input/output clone: inverted input, virtual output name with "_Inv"
                    // appended, and pair check switched on for both clone and source.
                    BridelorCreatorZoneInOut inOutZone = new BridelorCreatorZoneInOut
                    {
                        ID = Guid.NewGuid(),
                        Name = selectedZone.Name + " Inv",
                        ZoneValueIndex = seqId,
                        Lamp = seq.GetNextLampNumber(),
                        LampPair = seq.GetNextLampNumber() + 1,
                        PairCheckGroup = selectedZone.PairCheckGroup,
                        VirtualInput = (selectedZone as BridelorCreatorZoneInOut).VirtualInput,
                        VirtualOutput = (selectedZone as BridelorCreatorZoneInOut).VirtualOutput + "_Inv",
                        VirtualInputInverted = !(selectedZone as BridelorCreatorZoneInOut).VirtualInputInverted,
                        InputDescription = (selectedZone as BridelorCreatorZoneInOut).InputDescription,
                        OutputDescription = (selectedZone as BridelorCreatorZoneInOut).OutputDescription,
                        HmiDisplayText = (selectedZone as BridelorCreatorZoneInOut).HmiDisplayText + " Inverted",
                        InputAnalogFunction = (selectedZone as BridelorCreatorZoneInOut).InputAnalogFunction,
                        InputAnalogSetpoint = (selectedZone as BridelorCreatorZoneInOut).InputAnalogSetpoint,
                        OutputAnalogValue = (selectedZone as BridelorCreatorZoneInOut).OutputAnalogValue,
                        OutputDistribution = (selectedZone as BridelorCreatorZoneInOut).OutputDistribution,
                        PairCheck = true
                    };
                    (selectedZone as BridelorCreatorZoneInOut).PairCheck = true;

                    // Mode-specific parameters are copied only when the clone's mode uses them.
                    inOutZone.InputMode = (selectedZone as BridelorCreatorZoneInOut).InputMode;
                    if (inOutZone.InputMode == BridelorCreatorZoneSignalModeIn.ParameterList)
                    {
                        inOutZone.InputParameterList = (selectedZone as BridelorCreatorZoneInOut).InputParameterList;
                    }
                    if (inOutZone.InputMode == BridelorCreatorZoneSignalModeIn.AnalogParameter)
                    {
                        inOutZone.InputAnalogSetpointParameter = (selectedZone as BridelorCreatorZoneInOut).InputAnalogSetpointParameter;
                    }
                    inOutZone.OutputMode = (selectedZone as BridelorCreatorZoneInOut).OutputMode;
                    if (inOutZone.OutputMode == BridelorCreatorZoneSignalMode.ParameterList)
                    {
                        inOutZone.OutputParameterList = (selectedZone as BridelorCreatorZoneInOut).OutputParameterList;
                    }
                    if (inOutZone.OutputMode == BridelorCreatorZoneSignalMode.AnalogParameter)
                    {
                        inOutZone.OutputAnalogSetpointParameter = (selectedZone as BridelorCreatorZoneInOut).OutputAnalogSetpointParameter;
                    }

                    inOutZone.ZoneCrossInterlockValues.Add(false);

                    // System zone data is carried over as for input clones.
                    inOutZone.IsSystemZone = (selectedZone as BridelorCreatorZoneInOut).IsSystemZone;

                    if (inOutZone.IsSystemZone)
                    {
                        inOutZone.SystemZoneType = (selectedZone as BridelorCreatorZoneInOut).SystemZoneType;
                        inOutZone.ParentStepWithSystemZone = (selectedZone as BridelorCreatorZoneInOut).ParentStepWithSystemZone;
                        if (inOutZone.ParentStepWithSystemZone != null)
                        {
                            inOutZone.ParentStepWithSystemZone.SystemZones.Add(inOutZone);
                        }
                    }

                    // Same group rule as for input clones.
                    if (String.IsNullOrEmpty((selectedZone as BridelorCreatorZoneInOut).GroupName))
                    {
                        (selectedZone as BridelorCreatorZoneInOut).GroupName = seq.GetNextZoneGroupNameNumber().ToString();
                    }

                    inOutZone.GroupName = (selectedZone as BridelorCreatorZoneInOut).GroupName;

                    GridViewDataColumn colIO;
                    if (sourceColumn != null)
                    {
                        // Placed directly after the source zone.
                        int indexPosition = GetZoneIndexInsert(selectedZone as BridelorCreatorZoneInOut) + 1;
                        colIO = AddColumn(inOutZone, indexPosition);
                        seq.Zones.Insert(indexPosition, inOutZone);
                    } else
                    {
                        colIO = AddColumn(inOutZone);
                        seq.Zones.Add(inOutZone);
                    }
                    CheckColumnGroup(inOutZone, colIO);
                    sourceColumn.ColumnGroupName = inOutZone.GroupName;

                    // Add 0 for all existing steps
                    FillZoneValues(inOutZone.ZoneValueIndex);

                    SetZoneHeaderStyle(inOutZone);

                    #endregion

                    break;

                case BridelorCreatorZoneOut:

                    #region Output

                    // Output clone: virtual output and HMI text get suffixes; there is no input to
                    // invert.
                    BridelorCreatorZoneOut outputZone = new BridelorCreatorZoneOut
                    {
                        ID = Guid.NewGuid(),
                        Name = selectedZone.Name + " Inv",
                        ZoneValueIndex = seqId,
                        Lamp = seq.GetNextLampNumber(),
                        LampPair = seq.GetNextLampNumber() + 1,
                        PairCheckGroup = selectedZone.PairCheckGroup,
                        VirtualOutput = (selectedZone as BridelorCreatorZoneOut).VirtualOutput + "_Inv",
                        OutputDescription = (selectedZone as BridelorCreatorZoneOut).OutputDescription,
                        HmiDisplayText = (selectedZone as BridelorCreatorZoneOut).HmiDisplayText + " Inverted",
                        OutputAnalogValue = (selectedZone as BridelorCreatorZoneOut).OutputAnalogValue,
                        OutputMode = (selectedZone as BridelorCreatorZoneOut).OutputMode,
                        OutputDistribution = (selectedZone as BridelorCreatorZoneOut).OutputDistribution,
                    };

                    // Parameter list and analog parameter are copied only for the matching output
                    // mode.
                    if(outputZone.OutputMode == BridelorCreatorZoneSignalMode.ParameterList)
                    {
                        outputZone.OutputParameterList = (selectedZone as BridelorCreatorZoneOut).OutputParameterList;
                    }
                    if (outputZone.OutputMode == BridelorCreatorZoneSignalMode.AnalogParameter)
                    {
                        outputZone.OutputAnalogSetpointParameter = (selectedZone as BridelorCreatorZoneOut).OutputAnalogSetpointParameter;
                    }

                    outputZone.ZoneCrossInterlockValues.Add(false);

                    // Same group rule as for the other clones.
                    if (String.IsNullOrEmpty((selectedZone as BridelorCreatorZoneOut).GroupName))
                    {
                        (selectedZone as BridelorCreatorZoneOut).GroupName = seq.GetNextZoneGroupNameNumber().ToString();
                    }

                    outputZone.GroupName = (selectedZone as BridelorCreatorZoneOut).GroupName;

                    GridViewDataColumn colO;
                    if (sourceColumn != null)
                    {
                        int indexPosition = GetZoneIndexInsert(selectedZone as BridelorCreatorZoneOut) + 1;
                        colO = AddColumn(outputZone, indexPosition);
                        seq.Zones.Insert(indexPosition, outputZone);
                    } else
                    {
                        colO = AddColumn(outputZone);
                        seq.Zones.Add(outputZone);
                    }
                    CheckColumnGroup(outputZone, colO);
                    sourceColumn.ColumnGroupName = outputZone.GroupName;
                    
                    // Add 0 for all existing steps
                    FillZoneValues(outputZone.ZoneValueIndex);

                    SetZoneHeaderStyle(outputZone);

                    #endregion
                    
                    break;

                // Other zone types are not cloned.
                default:
                    break;
            }
        }

        /// <summary>
        /// Groups step rows by GroupName, in ascending order.
        /// </summary>
        private void RadRibbonToggleButtonGrouping_Checked(object sender, RoutedEventArgs e)
        {
            RadGridViewOperands.GroupDescriptors.Add(new GroupDescriptor
            {
                DisplayContent = "Group",
                Member = "GroupName",
                SortDirection = System.ComponentModel.ListSortDirection.Ascending
            });
        }

        /// <summary>
        /// Removes every row grouping.
        /// </summary>
        private void RadRibbonToggleButtonGrouping_Unchecked(object sender, RoutedEventArgs e)
        {
            RadGridViewOperands.GroupDescriptors.Clear();
        }

        /// <summary>
        /// Handles the RadRibbonToggleButtonConnectToPlc event of the RadRibbonToggleButtonConnectToPlc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonToggleButtonConnectToPlc_Checked(object sender, RoutedEventArgs e)
        {
            // Connect flow: check the target system, redirect repeater sequences to a dissolved
            // copy, create the controller, register variables, connect, probe, compare operands,
            // then switch the UI to online mode.
            Cursor = System.Windows.Input.Cursors.Wait;

            // Measures the time to connect for telemetry.
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // Without a target system there is nothing to connect to; the toggle is reset.
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under the Target System page!");

                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                return;
            }

            // A normal editor whose sequence has repeater steps opens a dissolved copy that goes
            // online instead, and its own toggle is released again.
            if (!DissolveRepeaterAndGoOnline)
            {
                if (seq.Steps.Any(s=> s is BridelorCreatorStepLoop))
                {
                    OpenDisolvedSystemLayer(goOnline: true);
                    RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                    Cursor = null;
                    return;
                }
            }

            // The communication type picks the branch; a type that matches no case skips straight
            // to the common online switch.
            BridelorCreatorTargetSystemCommunication plcType = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType;
            switch (plcType)
            {
                case BridelorCreatorTargetSystemCommunication.ADS:
                    {
                        try
                        {
                            // Only warns about missing connection settings; execution continues to
                            // build the controller.
                            if (!_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal &&
                                string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId)
                                || (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort <= 0))
                            {
                                System.Windows.MessageBox.Show("Please set at first the Target System properties under Target System page!", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                            // A local target needs only the port; a remote target also needs the
                            // AMS Net ID.
                            if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal)
                            {
                                // The interval is at least 333: 100 becomes 333, 500 stays 500.
                                controller = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort,
                                    _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval < 333 ? 333 : _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                            }
                            else
                            {
                                controller = new Bridelor.Core.AdsController(
                                    _projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId,
                                    _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort,
                                    _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval < 333 ? 333 : _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                            }

                            // Symbol names are built from "GVL_" and the sequence's PLC-compliant
                            // name, e.g. "GVL_Seq1.iStepcounter".
                            actStep = new ItemAds(controller, "GVL_" + seq.NamePlcOpenCompliant + ".iStepcounter", typeof(System.Int16));
                            actStep.ValueChanged += ActStep_ValueChanged;

                            // Interlock fault flag of the sequence interface.
                            noInterlockFault = new ItemAds(controller, "GVL_" + seq.NamePlcOpenCompliant + ".stSeqIf.xSeqNoInterlockFault", typeof(System.Boolean));
                            noInterlockFault.ValueChanged += NoInterlockFault_ValueChanged;

                            // After the loop these hold the items of the last visible input and
                            // output zones; the output item is used as a probe after connecting.
                            ItemVariable outputItem = null;
                            ItemVariable inputItem = null;
                            // Only visible columns get online items; a zone that is both input and
                            // output gets one of each.
                            foreach (var col in RadGridViewOperands.Columns.OfType<GridViewColumn>().Where(c => c.IsVisible))
                            {
                                var inZone = col.Tag as IBridelorCreatorZoneIn;
                                if (inZone != null)
                                {
                                    inputItem = BridelorCreatorZoneHelper.ActivateOnlineStateZoneInput(controller, inZone);
                                    inputItem.ValueChanged += Input_ValueChanged;
                                }

                                var outZone = col.Tag as IBridelorCreatorZoneOut;
                                if (outZone != null)
                                {
                                    // The helper creates the output item; its changes update the
                                    // zone's OutputHigh.
                                    outputItem = BridelorCreatorZoneHelper.ActivateOnlineStateZoneOutput(controller, outZone);

                                    outputItem.ValueChanged += Output_ValueChanged;
                                }
                            }

                            // Generate PLC code with ValueInternal variables
                            foreach (var stepItem in seq.Steps)
                            {
                                // Steps without PLC variables trigger code generation, which
                                // creates them.
                                if(stepItem.ZoneValueVariables == null)
                                {
                                    BridelorPlcCodeGeneratorCommon.GeneratePlcCode(_projectService.CurrentProjectSettings.GenerationSettings, seq);
                                }

                                // With one-time operand initialization, every operand variable is
                                // pointed at the new controller.
                                if( _projectService.CurrentProjectSettings.GenerationSettings.OperandsInitalizationOnce)
                                {
                                    foreach(var itemValue in stepItem.ZoneValueVariables)
                                    {
                                        if (itemValue is ItemAds itemAds)
                                        {
                                            itemAds.Controller = controller;
                                        }
                                    }
                                }
                            }

                            try
                            {
                                // Connect failures are reported and the toggle is reset.
                                controller.Connect(true);
                            }
                            catch (Exception ex)
                            {
                                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                                Cursor = null;
                                System.Windows.MessageBox.Show("Connection to Sequence in TwinCAT PLC failed! TcAdsDll.dll not found! Is any Beckhoff TwinCAT (ADS) package installed?", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }

                            // A null step counter after connecting means the PLC does not have
                            // this sequence's code.
                            if (((ItemAds)actStep).ValueRealTimeWithoutErrorHandling == null)
                            {
                                Cursor = null;
                                System.Windows.MessageBox.Show("Connection to Sequence in TwinCAT PLC failed! Has the Sequence-PLC-Code loaded to the PLC?", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }

                            try
                            {
                                // The output item serves as a second probe.
                                if (outputItem != null && ((ItemAds)outputItem).ValueRealTimeWithoutErrorHandling == null)
                                {
                                    Cursor = null;
                                    System.Windows.MessageBox.Show("Connection to Sequence in TwinCAT PLC failed! Has the Sequence-PLC-Code loaded to the PLC?", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                    RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                                Cursor = null;
                                System.Windows.MessageBox.Show($"Error occurred while connecting to Sequence in TwinCAT PLC! " +
                                    $"Has the Sequence-PLC-Code loaded to the PLC? {Environment.NewLine}{Environment.NewLine} " +
                                    $"Output symbol: {(outputItem != null ? outputItem.Name : string.Empty)} " +
                                    $"Error message: {ex.Message}{Environment.NewLine}{Environment.NewLine}" +
                                    $"Stacktrace: {Environment.NewLine}{ex.StackTrace}",
                                    "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure in the ADS branch is logged and shown with its
                            // stack trace, and the toggle is reset.
                            _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                            Cursor = null;
                            System.Windows.MessageBox.Show($"Error occurred while connecting to Sequence in TwinCAT PLC! " +
                                $"Has the Sequence-PLC-Code loaded to the PLC? {Environment.NewLine}{Environment.NewLine} " +
                                $"Error message: {ex.Message}{Environment.NewLine}{Environment.NewLine}" +
                                $"Stacktrace: {Environment.NewLine}{ex.StackTrace}", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                            RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                            return;
                        }
                        break;
                    }
                case BridelorCreatorTargetSystemCommunication.OpcUa:
                    {
                        try
                        {
                            // Only warns about a missing address; execution continues.
                            if (string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress))
                            {
                                System.Windows.MessageBox.Show("Please set at first the Target System properties under Target System page!", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            // The same lower bound of 333 applies to the OPC UA interval.
                            controllerOpc = new OpcController(
                                 _projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress, 
                                 _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval < 333 ? 333 : _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval,
                                 _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityPolicy,
                                 _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityMode,
                                 _projectService.CurrentProjectSettings.GenerationSettings.OpcUaUsername,
                                 _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword,
                                 true
                                 );
                            // Subscription size and browsing settings come from the project;
                            // browsing of variables is turned off.
                            controllerOpc.MonitoredItemsPerSubscription = _projectService.CurrentProjectSettings.GenerationSettings.OpcUaMonitoredItemsPerSubscription;
                            controllerOpc.DoNotBrowseVariables = true;
                            controllerOpc.BaseNamespaceIndex = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
                            controllerOpc.BasePath = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath;
                            controllerOpc.BaseDivider = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.BaseDivider;

                            // Adds browse exceptions for every sequence of every plant, not only
                            // this one.
                            foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                            {
                                foreach (var hwZone in plant.HwZones)
                                {
                                    // This loop variable hides the seq field inside the loop only;
                                    // the items below use the edited sequence again.
                                    foreach(var seq in hwZone.Sequences)
                                    {
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant+ "/" + "_Standard");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "HMI_Msg_aHMIBits");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aCondZ1");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aCrossZ2");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aMatrix");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aPaircheck");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aStep");
                                        controllerOpc.BrowseExceptions.Add(seq.NamePlcOpenCompliant + "/" + "aTemp");
                                    }
                                }
                            }
                            // The same symbols as for ADS, created as OPC items.
                            actStep = new ItemOpc(controllerOpc, "GVL_" + seq.NamePlcOpenCompliant + ".iStepcounter");
                            actStep.ValueChanged += ActStep_ValueChanged;

                            noInterlockFault = new ItemOpc(controllerOpc, "GVL_" + seq.NamePlcOpenCompliant + ".stSeqIf.xSeqNoInterlockFault");
                            noInterlockFault.ValueChanged += NoInterlockFault_ValueChanged;

                            // Holds the first output item, used as the probe after connecting.
                            ItemVariable itemOpcOutputCheckToConnectWith = null;
                            ItemVariable variableItem = null;
                            ItemVariable inputVariableItem = null;
                            for (int i = 0; i < seq.Zones.Count; i++)
                            {
                                foreach (var col in RadGridViewOperands.Columns.OfType<GridViewColumn>().Where(c => c.IsVisible))
                                {
                                    var inZone = col.Tag as IBridelorCreatorZoneIn;
                                    if (inZone != null)
                                    {
                                        // Input zones without a virtual input are skipped.
                                        if (String.IsNullOrEmpty(inZone.VirtualInput))
                                        {
                                            continue;
                                        }
                                        inputVariableItem = BridelorCreatorZoneHelper.ActivateOnlineStateZoneInput(controllerOpc, inZone);
                                        inputVariableItem.ValueChanged += Input_ValueChanged;
                                    }

                                    var outZone = col.Tag as IBridelorCreatorZoneOut;
                                    // Only output zones with a virtual output name get an item.
                                    if (outZone != null && !String.IsNullOrEmpty(outZone.VirtualOutput))
                                    {
                                        variableItem =  BridelorCreatorZoneHelper.ActivateOnlineStateZoneOutput(controllerOpc, outZone);
                                        variableItem.ValueChanged += Output_ValueChanged;

                                        // Only the first output item found is kept as the probe.
                                        if (itemOpcOutputCheckToConnectWith == null)
                                        {
                                            itemOpcOutputCheckToConnectWith = variableItem;
                                        }
                                    }
                                }
                            }

                            // As in the ADS branch, missing step variables trigger code
                            // generation, and the list is read again afterwards.
                            foreach (var step in seq.Steps)
                            {
                                List<ItemVariable> itemVariables = step.ZoneValueVariables;
                                if (itemVariables == null)
                                {
                                    BridelorPlcCodeGeneratorCommon.GeneratePlcCode(_projectService.CurrentProjectSettings.GenerationSettings, seq);
                                    itemVariables = step.ZoneValueVariables;
                                }

                                // Points the operand variables at the OPC controller when operands
                                // are initialized once.
                                if (_projectService.CurrentProjectSettings.GenerationSettings.OperandsInitalizationOnce)
                                {
                                    foreach (var itemValue in itemVariables)
                                    {
                                        if (itemValue is ItemOpc itemAds)
                                        {
                                            itemAds.Controller = controllerOpc;
                                        }
                                    }
                                }
                            }

                            try
                            {
                                // Connect failures are reported and the toggle is reset.
                                controllerOpc.Connect();
                            } catch(Exception ex)
                            {
                                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                                Cursor = null;
                                System.Windows.MessageBox.Show("Connection to Sequence with OPC UA failed! Message: " +
                                    ex.Message, "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }

                            // A null step counter read means the sequence code is missing in the
                            // PLC.
                            if (((ItemOpc)actStep).GetValueSync() == null)
                            {
                                Cursor = null;
                                System.Windows.MessageBox.Show("Connection to Sequence with OPC UA failed! Has the Sequence-PLC-Code loaded to the PLC?", "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }
                            try
                            {
                                // The output probe also hints at a missing OPC UA symbol
                                // configuration.
                                if (itemOpcOutputCheckToConnectWith != null && ((ItemOpc)itemOpcOutputCheckToConnectWith).GetValueSync() == null)
                                {
                                    Cursor = null;
                                    System.Windows.MessageBox.Show("Connection to Sequence with OPC UA failed!" +
                                        Environment.NewLine +
                                        Environment.NewLine + "Has the Sequence-PLC-Code loaded to the PLC?" +
                                        Environment.NewLine + Environment.NewLine +
                                        "Have you added respectively updated the symbol configuration for the OPC UA functionalities?"
                                        , "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                    RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                                Cursor = null;
                                System.Windows.MessageBox.Show("Error occurred while connecting to Sequence with OPC UA! " +
                                    "Has the Sequence-PLC-Code loaded to the PLC?" +
                                    Environment.NewLine + Environment.NewLine +
                                    "Output symbol: " + (variableItem?.Name ?? string.Empty) + " " +
                                    "Error message: " + ex.Message +
                                    Environment.NewLine + Environment.NewLine +
                                    "Stacktrace: " +
                                    Environment.NewLine +
                                    ex.StackTrace, "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                                RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                                return;
                            }
                        } catch (Exception ex)
                        {
                            // Any other failure in the OPC UA branch is logged and shown, and the
                            // toggle is reset.
                            _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                            Cursor = null;
                            System.Windows.MessageBox.Show("Error occurred while connecting to Sequence with OPC UA! " +
                                "Has the Sequence-PLC-Code loaded to the PLC? " +
                                Environment.NewLine + Environment.NewLine +
                                "Error message: " + ex.Message +
                                Environment.NewLine + Environment.NewLine +
                                "Stacktrace: " +
                                Environment.NewLine +
                                ex.StackTrace, "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                            RadRibbonToggleButtonConnectToPlc.IsChecked = false;
                            return;
                        }
                        break;
                    }
            }
            // Blocks the UI thread for 200 ms before the operands are read.
            Thread.Sleep(200);

            // Set when at least one PLC operand differs from the local one.
            bool operandsChanged = false;
            // Compared only when operands are initialized once; otherwise the changed banner stays
            // hidden.
            if (_projectService.CurrentProjectSettings.GenerationSettings.OperandsInitalizationOnce)
            {
                foreach (var zone in seq.Zones)
                {
                    foreach (var step in seq.Steps)
                    {
                        try
                        {
                            // Reads the operand variable for this step and zone synchronously.
                            int read = Convert.ToInt32(step.ZoneValueVariables[zone.ZoneValueIndex].GetValueSync());
                            // Local codes of 10 or more are compared as 0. Example: local 12
                            // against PLC 0 counts as equal, local 2 against PLC 1 as changed.
                            var writeOrNull = step.ZoneValues[zone.ZoneValueIndex] >= 10 ? 0 : step.ZoneValues[zone.ZoneValueIndex];
                            // The first difference ends the inner loop, and the check below ends
                            // the outer one.
                            if (writeOrNull != read)
                            {
                                operandsChanged = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed read is logged and written to the output window, and the
                            // comparison goes on with the next step.
                            _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                            Global.MainWindow.OutputWriteLine($"Error occurred while checking the sequence operands! " +
                                                        $"Step: ID{step.ID} - {step.Name}, " +
                                                        $"Zone: {zone.Name}, " +
                                                        $"Exception: {ex.GetType()}, " +
                                                        $"Message: {ex.Message}");
                        }
                    }

                    // Leaves the zone loop after the first difference.
                    if (operandsChanged)
                    {
                        break;
                    }
                }
            }

            // Shows the operands-changed banner only when a difference was found.
            BorderOperandsChanged.Visibility = operandsChanged ? Visibility.Visible : Visibility.Collapsed;

            // Download and upload need the operand variables, which exist only in this mode.
            if (_projectService.CurrentProjectSettings.GenerationSettings.OperandsInitalizationOnce)
            {
                RadRibbonButtonDownloadOperands.IsEnabled = true;
                RadRibbonButtonUploadOperands.IsEnabled = true;
            }

            sw.Stop();

            // Sends the elapsed connect time in seconds.
            Telemetry.TrackEvent("Operands connected", "OperandsTimeToConnected", sw.Elapsed.TotalSeconds);

            // Zone and edit commands are locked while online.
            RadRibbonGroupZones.IsEnabled = false;
            RadRibbonGroupEdit.IsEnabled = false;
            BorderOperands.BorderThickness = new Thickness(2);
            RadRibbonToggleButtonConnectToPlc.Text = "Disconnect from PLC";
            RadRibbonToggleButtonConnectToPlc.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/connected-40.png"));
            // Marks the sequence online; a dissolved copy forwards this change to its original
            // sequence.
            seq.IsOnline = true;
            // Shows the online status in every zone header.
            foreach (var z in seq.Zones)
            {
                z.HeaderOnlineStatusVisibility = Visibility.Visible;
            }
            // Switches to the online tab and checks its own connect toggle.
            RadRibbonTabOnline.IsSelected = true;
            RadRibbonToggleButtonTabOnlineConnectToPlc.IsChecked = true;
            RadRibbonTabOnline.Visibility = Visibility.Visible;
            Cursor = null;
        }

        /// <summary>
        /// Sets the zone's InputHigh from a boolean input value; items whose Tag is not an input
        /// zone and values that are not boolean are ignored.
        /// </summary>
        private void Input_ValueChanged(object sender, ItemValueChangedEventArgs e)
        {
            // Value changes arrive off the UI thread, so the update goes through the dispatcher.
            base.Dispatcher.Invoke(() =>
            {
                // The item's Tag holds the zone it belongs to.
                if (sender is ItemVariable itemVariable && itemVariable.Tag is IBridelorCreatorZoneIn bridelorCreatorZoneIn)
                {
                    if (e.Value is bool state)
                    {
                        if (state)
                        {
                            (bridelorCreatorZoneIn as BridelorCreatorZoneBase).InputHigh = true;
                        }
                        else
                        {
                            (bridelorCreatorZoneIn as BridelorCreatorZoneBase).InputHigh = false;
                        }
                    }
                }
            });      
        }

        /// <summary>
        /// Sets OutputHigh from the PLC value; memory reset zones invert it.
        /// </summary>
        private void Output_ValueChanged(object sender, ItemValueChangedEventArgs e)
        {
            // Every output change is logged with value and item name.
            _log.Info($"Output_ValueChanged: Value: {e.Value}, Name: {(sender as ItemVariable).Name}");
            base.Dispatcher.Invoke(() =>
            {
                if (sender is ItemVariable itemVariable)
                {
                    if (itemVariable.Tag is BridelorCreatorZoneBase bridelorCreatorZoneBase)
                    {
                        // For a reset zone a true value means the output is low, and false means
                        // high.
                        if(bridelorCreatorZoneBase is BridelorCreatorZoneMemReset)
                        {
                            if(e.Value is bool state)
                            {
                                if(state)
                                {
                                    bridelorCreatorZoneBase.OutputHigh = false;
                                } else
                                {
                                    bridelorCreatorZoneBase.OutputHigh = true;
                                }
                            }
                        } else
                        {
                            if (e.Value is bool state)
                            {
                                if (state)
                                {
                                    bridelorCreatorZoneBase.OutputHigh = true;
                                }
                                else
                                {
                                    bridelorCreatorZoneBase.OutputHigh = false;
                                }
                            }
                        }
                    }
                }
            });          
        }

        /// <summary>
        /// Marks the step whose ID equals the PLC step counter as the actual step and clears the
        /// mark on all others; no step matches when the counter holds an unknown ID.
        /// </summary>
        private void ActStep_ValueChanged(object sender, ItemValueChangedEventArgs e)
        {
            try
            {
                // The update runs on the UI thread.
                base.Dispatcher.Invoke(() =>
                {
                    // The counter value is converted to an integer before comparing with step IDs.
                    int stepNr = Convert.ToInt32(e.Value);
                    if (seq == null)
                        return;

                    foreach (BridelorCreatorStepBase item in seq.Steps)
                    {
                        if (stepNr == item.ID)
                        {
                            item.IsActualStep = true;
                        }
                        else
                        {
                            item.IsActualStep = false;
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                // Failures of the update are only logged.
                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", exception);
            }
        }

        /// <summary>
        /// Colors the operand border green for true and red for false.
        /// </summary>
        private void NoInterlockFault_ValueChanged(object sender, ItemValueChangedEventArgs e)
        {
            base.Dispatcher.Invoke(() =>
            {
                // A null value leaves the border as it is.
                if (e.Value != null)
                {
                    if ((bool)e.Value)
                    {
                        BorderOperands.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LimeGreen);
                    }
                    else
                    {
                        BorderOperands.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    }
                }
            });
        }

        /// <summary>
        /// Disconnects, detaches the event handlers, clears the online marks and restores the
        /// offline UI.
        /// </summary>
        private void RadRibbonToggleButtonConnectToPlc_Unchecked(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                // Each controller is disconnected and dropped if it exists.
                if (controller != null)
                {
                    controller.Disconnect();
                    controller = null;
                }

                if (controllerOpc != null)
                {
                    controllerOpc.Disconnect();
                    controllerOpc = null;
                }

                // Blocks the UI thread for 300 ms between disconnecting and detaching the
                // handlers.
                Thread.Sleep(300);
                // Handlers are detached before the items are dropped.
                if (actStep != null)
                {
                    actStep.ValueChanged -= ActStep_ValueChanged;
                    actStep = null;
                }

                if (noInterlockFault != null)
                {
                    noInterlockFault.ValueChanged -= NoInterlockFault_ValueChanged;
                    noInterlockFault = null;
                }

                // No step stays marked as actual.
                foreach (BridelorCreatorStepBase item in seq.Steps)
                {
                    item.IsActualStep = false;
                }

                // Input and output states are cleared on every zone.
                foreach (var zone in seq.Zones)
                {
                    var addedColumn = RadGridViewOperands.Columns[zone.ID.ToString()];

                    zone.InputHigh = false;
                    zone.OutputHigh = false;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Unchecked", ex);
            }

            Telemetry.TrackEvent("Operands disconnected");

            // Removes the online border and unlocks the editing groups.
            BorderOperands.BorderThickness = new Thickness(0);
            RadRibbonGroupZones.IsEnabled = true;
            RadRibbonGroupEdit.IsEnabled = true;
            RadRibbonButtonDownloadOperands.IsEnabled = false;
            RadRibbonButtonUploadOperands.IsEnabled = false;
            RadRibbonToggleButtonConnectToPlc.Text = "Connect to PLC";
            seq.IsOnline = false;
            foreach (var z in seq.Zones)
            {
                z.HeaderOnlineStatusVisibility = Visibility.Collapsed;
            }
            RadRibbonToggleButtonConnectToPlc.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/disconnected-40.png"));
            RadRibbonTabHome.IsSelected = true;
            RadRibbonTabOnline.Visibility = Visibility.Collapsed;
            BorderOperandsChanged.Visibility = Visibility.Collapsed;
            Cursor = null;
        }

        /// <summary>
        /// Writes all local operands to the PLC in two passes: a read of every operand variable
        /// first, so a missing variable aborts before anything is written.
        /// </summary>
        private void RadRibbonButtonDownloadOperands_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            // First pass: read every step and zone combination.
            foreach (var zone in seq.Zones)
            {
                foreach (var step in seq.Steps)
                {
                    try
                    {
                        // Only the read matters here; its value is not used.
                        var downloadCheck = step.ZoneValueVariables[zone.ZoneValueIndex].GetValueSync();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadRibbonButtonDownloadOperands_Click", ex);
                        Cursor = null;
                        System.Windows.MessageBox.Show($"Error occurred while checking the sequence operands at the TwinCAT PLC!" +
                            $"{Environment.NewLine}{Environment.NewLine}" +
                            $"Has the current Sequence-PLC-Code loaded to the PLC?{Environment.NewLine}{Environment.NewLine}" +
                            $" Error message: {ex.Message}",
                            "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            // Second pass: write each operand, stopping at the first failure; writes done before
            // it remain.
            foreach (var zone in seq.Zones)
            {
                foreach (var step in seq.Steps)
                {
                    try
                    {
                        // Local codes of 10 or more are written as 0. Example: local 23 is written
                        // as 0, local 2 as 2.
                        step.ZoneValueVariables[zone.ZoneValueIndex].Value = step.ZoneValues[zone.ZoneValueIndex] >= 10 ? 0 : step.ZoneValues[zone.ZoneValueIndex];
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadRibbonButtonDownloadOperands_Click", ex);
                        Cursor = null;
                        System.Windows.MessageBox.Show($"Error occurred while downloading the sequence operands to the TwinCAT PLC!" +
                            $"{Environment.NewLine}{Environment.NewLine}" +
                            $"Has the current Sequence-PLC-Code loaded to the PLC?{Environment.NewLine}{Environment.NewLine}" +
                            $" Error message: {ex.Message}",
                            "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            Telemetry.TrackEvent("Operands downloaded");

            BorderOperandsChanged.Visibility = Visibility.Collapsed;
            Cursor = null;
        }

        private void RadRibbonToggleButtonTabOnlineConnectToPlc_Unchecked(object sender, RoutedEventArgs e)
        {
            // Releasing the online tab toggle releases the main toggle, which disconnects.
            RadRibbonToggleButtonConnectToPlc.IsChecked = false;
        }

        /// <summary>
        /// Copies the PLC operands into the local steps after checking that every variable can be
        /// read.
        /// </summary>
        private void RadRibbonButtonUploadOperands_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            foreach (var zone in seq.Zones)
            {
                foreach (var step in seq.Steps)
                {
                    try
                    {
                        // A null read aborts the upload before anything changes.
                        var uploadCheck = step.ZoneValueVariables[zone.ZoneValueIndex].GetValueSync();
                        if (uploadCheck == null)
                        {
                            Cursor = null;
                            BridelorMessageBox.ShowAlertMessage("Error occurred while checking the sequence operands at the TwinCAT PLC! Has the current Sequence-PLC-Code loaded to the PLC? Upload Aborted!");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadRibbonButtonUploadOperands_Click", ex);
                        Cursor = null;
                        BridelorMessageBox.ShowAlertMessage($"Error occurred while checking the sequence operands at the TwinCAT PLC! " +
                            $"Has the current Sequence-PLC-Code loaded to the PLC? Upload Aborted! {Environment.NewLine}{Environment.NewLine} " +
                            $"Error message: {ex.Message}");
                        return;
                    }
                }
            }

            // Second pass: copy the values.
            foreach (var zone in seq.Zones)
            {
                foreach (var step in seq.Steps)
                {
                    try
                    {
                        // Only slots below 10 are overwritten, so local codes of 10 or more stay.
                        // Example: local 11 stays 11, while local 1 with PLC 2 becomes 2.
                        if(step.ZoneValues[zone.ZoneValueIndex] < 10 )
                        {
                            step.ZoneValues[zone.ZoneValueIndex] = Convert.ToInt32(step.ZoneValueVariables[zone.ZoneValueIndex].Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadRibbonButtonUploadOperands_Click", ex);
                        Cursor = null;
                        System.Windows.MessageBox.Show($"Error occurred while uploading the sequence operands to the TwinCAT PLC! " +
                            $"Has the current Sequence-PLC-Code loaded to the PLC? Upload Aborted! {Environment.NewLine}{Environment.NewLine} " +
                            $"Error message: {ex.Message}",
                            "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            Telemetry.TrackEvent("Operands uploaded");

            BorderOperandsChanged.Visibility = Visibility.Collapsed;
            Cursor = null;
        }

        /// <summary>
        /// Saves the steps, with their operands, as indented JSON.
        /// </summary>
        private void RadRibbonButtonExportOperands_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            // The default file name is the sequence name.
            RadSaveFileDialog saveFileDialog = new RadSaveFileDialog();
            saveFileDialog.FileName = seq.Name;
            saveFileDialog.Filter = "GarreZa Sequence operands (*.operands)|*.operands";
            saveFileDialog.InitialDirectory = Global.StudioPath;

            if (saveFileDialog.ShowDialog() == true)
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    using (StreamWriter writer = File.CreateText(saveFileDialog.FileName))
                    {
                        // Type names and preserved references let derived step types and shared
                        // objects come back in the same form on import.
                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(seq.Steps, Formatting.Indented, new JsonSerializerSettings()
                        {
                            TypeNameHandling = TypeNameHandling.Auto,
                            PreserveReferencesHandling = PreserveReferencesHandling.Objects
                        });
                        writer.Write(json);
                        writer.Flush();
                    }
                    Telemetry.TrackEvent("Operands exported");
                }
                catch (Exception ex)
                {
                    _log.Error("Error in RadRibbonButtonExportOperands_Click", ex);
                    System.Windows.MessageBox.Show($"Error occurred while saving sequence operands file! Exception: {ex.GetType()}, Message: {ex.Message}");
                }
            }

            Cursor = null;
        }

        /// <summary>
        /// Reads a JSON operands file and copies operands into matching steps.
        /// </summary>
        private void RadRibbonButtonImportOperands_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            var openFileDialog = new RadOpenFileDialog
            {
                Filter = "GarreZa Sequence operands (*.operands)|*.operands",
                DefaultExt = "operands",
                InitialDirectory = Global.StudioPath
            };

            if (openFileDialog.ShowDialog() == true)
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    using (StreamReader reader = new StreamReader(openFileDialog.FileName))
                    {
                        string json = reader.ReadToEnd();
                        // Every $type entry in the file is checked before deserializing; an
                        // unsupported type throws and the whole import stops.
                        EnsureOperandsTypeNames(JToken.Parse(json));
                        // Uses the same settings as the export.
                        var obs = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<BridelorCreatorStepBase>>(json, new JsonSerializerSettings()
                        {
                            TypeNameHandling = TypeNameHandling.Auto,
                            PreserveReferencesHandling = PreserveReferencesHandling.Objects
                        });
                        Global.MainWindow.OutputWriteLine($"Sequence operands importing started...");

                        foreach (var importedStep in obs)
                        {
                            // Steps are matched by UniqueID; imported steps with no match are
                            // skipped.
                            var step = seq.Steps.SingleOrDefault(s => s.UniqueID == importedStep.UniqueID);
                            if(step != null)
                            {
                                // Copied for each zone of the current sequence by its
                                // ZoneValueIndex.
                                foreach (var zone in seq.Zones)
                                {
                                    try
                                    {
                                        step.ZoneValues[zone.ZoneValueIndex] = importedStep.ZoneValues[zone.ZoneValueIndex];
                                    }
                                    catch
                                    {
                                        // A missing slot is reported in the output window and the
                                        // other slots are still copied.
                                        Global.MainWindow.OutputWriteLine($"Sequence operands importing error: StepBase: {step.Name} ImportedStep: {importedStep.Name} ZoneValueIndex: {zone.ZoneValueIndex}");
                                    }
                                }
                            }
                        }

                        Telemetry.TrackEvent("Operands imported");
                        Global.MainWindow.OutputWriteLine($"Sequence operands importing finished.");
                    }
                }
                catch (Exception ex)
                {
                    // Errors in reading, checking or deserializing the file end the import with a
                    // message.
                    _log.Error("Error in RadRibbonToggleButtonConnectToPlc_Checked", ex);
                    System.Windows.MessageBox.Show($"Error occurred while importing sequence operands file! Exception: {ex.GetType()}, Message: {ex.Message}");
                }
            }

            Cursor = null;
        }

        /// <summary>
        /// Walks the whole JSON tree and throws JsonSerializationException for any $type that does
        /// not resolve to an accepted type.
        /// </summary>
        private static void EnsureOperandsTypeNames(JToken token)
        {
            // A plain value without children has no $type entries.
            if (token is not JContainer container)
            {
                return;
            }

            // Visits the root and every descendant property.
            foreach (var property in container.DescendantsAndSelf().OfType<JProperty>())
            {
                if (property.Name != "$type")
                {
                    continue;
                }

                // A $type whose value is not a string counts as missing.
                string? typeName = property.Value.Type == JTokenType.String ? (string?)property.Value : null;
                // Without an assembly name, Type.GetType resolves only in the calling assembly and
                // the core library; otherwise it returns null and the type is refused.
                Type? type = typeName != null ? Type.GetType(typeName, false) : null;
                // Unresolved and unaccepted types are both refused.
                if (type == null || !IsOperandsType(type))
                {
                    throw new JsonSerializationException($"Type '{typeName}' is not supported in sequence operands files.");
                }
            }
        }

        /// <summary>
        /// Accepts primitives, strings, arrays and closed generics made of accepted types, and
        /// types from the model, item or view assemblies.
        /// </summary>
        private static bool IsOperandsType(Type type)
        {
            // Primitives and strings are always accepted.
            if (type.IsPrimitive || type == typeof(string))
            {
                return true;
            }

            // An array is accepted when its element type is accepted.
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                return elementType != null && IsOperandsType(elementType);
            }

            // Open generic definitions are not accepted directly.
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                var definition = type.GetGenericTypeDefinition();
                // The generic definition must come from the assembly of List<> or of
                // ObservableCollection<>, or be accepted itself. Example:
                // ObservableCollection<BridelorCreatorStepBase> passes both checks.
                bool knownDefinition = definition.Assembly == typeof(List<>).Assembly ||
                                       definition.Assembly == typeof(ObservableCollection<>).Assembly ||
                                       IsOperandsType(definition);
                return knownDefinition && type.GetGenericArguments().All(IsOperandsType);
            }

            // Every other type must come from one of three known assemblies.
            return type.Assembly == typeof(BridelorCreatorStepBase).Assembly ||
                   type.Assembly == typeof(ItemVariable).Assembly ||
                   type.Assembly == typeof(SequenceSystemLayerView).Assembly;
        }

        /// <summary>
        /// Opens a read-only dissolved copy without going online.
        /// </summary>
        private void RadRibbonButtonDissolveRepeater_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            OpenDisolvedSystemLayer(goOnline: false);

            Cursor = null;            
        }

        /// <summary>
        /// Opens a dissolved copy of the sequence in a new document pane; goOnline chooses whether
        /// the copy connects at once.
        /// </summary>
        private void OpenDisolvedSystemLayer(bool goOnline = false)
        {
            // The copy has its repeater steps prepared for dissolving; the original sequence is
            // not changed.
            BridelorCreatorSequence newSeqDissolved = BridelorSystemLayerHelper.CopySequence4dissolve(seq);

            RadDocumentPane doc = new RadDocumentPane();
            doc.Title = newSeqDissolved.Name + ".SystemLayer.Dissolved";

            // The copy keeps the hardware zone and tree item of the original.
            newSeqDissolved.ParentHwZone = seq.ParentHwZone;

            // Forwards the copy's online state to the original sequence.
            newSeqDissolved.PropertyChanged += SeqCopy_PropertyChanged;

            newSeqDissolved.ProjectExplorerTreeViewItem = seq.ProjectExplorerTreeViewItem;
            // The sequence is set first in each initializer, so the dissolve setters find seq
            // assigned.
            if (goOnline)
            {
                // This property also checks the connect toggle, so the new view goes online as
                // soon as it is created.
                doc.Content = new SequenceSystemLayerView() { BridelorCreatorSequence = newSeqDissolved, DissolveRepeaterAndGoOnline = true };
            }
            else
            {
                doc.Content = new SequenceSystemLayerView() { BridelorCreatorSequence = newSeqDissolved, DissolveRepeater = true };
            }
            
            Global.MainWindow.OpenDocumentInCenter(doc);            
        }

        /// <summary>
        /// Forwards only IsOnline from the dissolved copy to the edited sequence, with the copy as
        /// sender.
        /// </summary>
        private void SeqCopy_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes of the copy are ignored.
            if(e.PropertyName == "IsOnline")
            {
                seq.OnPropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Sets a wait cursor on the main window and opens the monitoring page.
        /// </summary>
        private void RadRibbonButtonOpenStepTimeMonitoring_Click(object sender, RoutedEventArgs e)
        {
            // OnLoaded of this view clears the main window cursor.
            Global.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

            OpenStepTimeMonitoring();
        }

        /// <summary>
        /// Opens step time monitoring for the same sequence in a new document pane.
        /// </summary>
        private void OpenStepTimeMonitoring()
        {            
            RadDocumentPane doc = new RadDocumentPane();
            doc.Title = seq.Name + ".StepTimeMonitoring";
            
            doc.Content = new SequenceStepTimeMonitoringView() { BridelorCreatorSequence = seq };
            Global.MainWindow.OpenDocumentInCenter(doc);
        }

        /// <summary>
        /// Clears the resources.
        /// </summary>
        public void ClearResources()
        {
            // Disconnects and detaches the same items as the disconnect handler, without touching
            // the UI.
            if (controller != null)
            {
                controller.Disconnect();
                controller = null;
            }

            if (controllerOpc != null)
            {
                controllerOpc.Disconnect();
                controllerOpc = null;
            }

            // Blocks for 300 ms before the handlers are detached.
            Thread.Sleep(300);

            if (actStep != null)
            {
                actStep.ValueChanged -= ActStep_ValueChanged;
                actStep = null;
            }

            if (noInterlockFault != null)
            {
                noInterlockFault.ValueChanged -= NoInterlockFault_ValueChanged;
                noInterlockFault = null;
            }
        }

        /// <summary>
        /// Keeps at least the four fixed columns frozen.
        /// </summary>
        private void RadGridViewOperands_FrozenColumnsChanged(object sender, Telerik.Windows.Controls.GridView.GridView.FrozenColumnsChangedEventArgs e)
        {
            // Fewer than four frozen columns are set back to four.
            if (e.AllFrozenColumns != null && e.AllFrozenColumns.Count < 4)
            {
                RadGridViewOperands.FrozenColumnCount = 4;
            }
        }

        /// <summary>
        /// Opens a modal edit dialog that matches the selected zones.
        /// </summary>
        private void RadRibbonButtonEditZone_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected zone column there is nothing to edit.
            if(selectedColumns.Count == 0 || selectedColumns[0].Tag == null)
            {
                return;
            }
            // More than one selected zone opens the multiple edit dialog.
            if (selectedColumns.Count > 1 && selectedZones.Count > 1)
            {
                ZoneMultipleEditView zoneMultipleEditView = new ZoneMultipleEditView();
                zoneMultipleEditView.Zones = selectedZones;
                zoneMultipleEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                zoneMultipleEditView.Owner = Global.MainWindow;
                zoneMultipleEditView.ShowDialog();
            } else if(selectedColumns[0].Tag is BridelorCreatorZoneMemSet zoneMemSet)
            {
                // Memory set and reset zones have their own dialogs.
                ZoneSetEditView zoneSetEditView = new ZoneSetEditView();
                zoneSetEditView.Zone = zoneMemSet;
                zoneSetEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                zoneSetEditView.Owner = Global.MainWindow;
                zoneSetEditView.ShowDialog();
            } else if (selectedColumns[0].Tag is BridelorCreatorZoneMemReset zoneMemReset)
            {
                ZoneResetEditView zoneResetEditView = new ZoneResetEditView();
                zoneResetEditView.Zone = zoneMemReset;
                zoneResetEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                zoneResetEditView.Owner = Global.MainWindow;
                zoneResetEditView.ShowDialog();
            } else
            {
                var refWindow = new ZoneEditView();
                refWindow.Zone = selectedColumns[0].Tag as BridelorCreatorZoneBase;
                refWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                refWindow.Owner = Global.MainWindow;
                refWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Changes the header width of every zone, but only when manual width is switched on.
        /// </summary>
        private void RadNumericUpDownHeaderRowHeigth_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            // The sequence flag decides whether the spinner takes effect.
            if(seq.SystemLayerHeaderRowWidthManually)
            {
                foreach (var zone in seq.Zones)
                {
                    zone.SystemLayerHeaderWidth = e.NewValue.Value;
                }
            }
        }

        /// <summary>
        /// Returns every zone header to NaN, the unset width.
        /// </summary>
        private void CheckBoxHeightManually_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var zone in seq.Zones)
            {
                // NaN replaces any manual width.
                zone.SystemLayerHeaderWidth = double.NaN;
            }
        }

        /// <summary>
        /// Applies the spinner value, or the stored sequence width when the spinner is empty.
        /// </summary>
        private void CheckBoxHeightManually_Checked(object sender, RoutedEventArgs e)
        {
            foreach(var zone in seq.Zones)
            {
                // An empty spinner falls back to the sequence setting.
                if(RadNumericUpDownHeaderRowHeigth.Value.HasValue)
                {
                    zone.SystemLayerHeaderWidth = RadNumericUpDownHeaderRowHeigth.Value.Value;
                } else
                {
                    zone.SystemLayerHeaderWidth = (double)seq.SystemLayerHeaderRowWidth;
                }                
            }
        }

        /// <summary>
        /// A double click on a zone header opens the matching edit dialog.
        /// </summary>
        private void RadGridViewOperands_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only with zone columns selected.
            if (selectedColumns.Count == 0 || selectedColumns[0].Tag == null)
            {
                return;
            }
            // Starts from the clicked element and walks up the visual tree.
            DependencyObject d = (DependencyObject)e.OriginalSource;
            do
            {
                // Looks at each parent until a header cell is found or the tree ends.
                d = VisualTreeHelper.GetParent(d);
                if (d is GridViewHeaderCell gridViewHeaderCell)
                {
                    // The dialog choice follows the edit button, but single zones come from the
                    // header's DataContext.
                    if (selectedColumns.Count > 1 && selectedZones.Count > 1)
                    {
                        ZoneMultipleEditView zoneMultipleEditView = new ZoneMultipleEditView();
                        zoneMultipleEditView.Zones = selectedZones;
                        zoneMultipleEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        zoneMultipleEditView.Owner = Global.MainWindow;
                        zoneMultipleEditView.ShowDialog();
                    }
                    else if (gridViewHeaderCell.DataContext is BridelorCreatorZoneMemSet zoneMemSet)
                    {
                        ZoneSetEditView zoneSetEditView = new ZoneSetEditView();
                        zoneSetEditView.Zone = zoneMemSet;
                        zoneSetEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        zoneSetEditView.Owner = Global.MainWindow;
                        zoneSetEditView.ShowDialog();
                    }
                    else if (gridViewHeaderCell.DataContext is BridelorCreatorZoneMemReset zoneMemReset)
                    {
                        ZoneResetEditView zoneResetEditView = new ZoneResetEditView();
                        zoneResetEditView.Zone = zoneMemReset;
                        zoneResetEditView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        zoneResetEditView.Owner = Global.MainWindow;
                        zoneResetEditView.ShowDialog();
                    }
                    else
                    {
                        // A header without a zone ends the search.
                        if (gridViewHeaderCell.DataContext is not BridelorCreatorZoneBase zoneBase)
                        {
                            break;
                        }

                        var refWindow = new ZoneEditView();
                        refWindow.Zone = zoneBase;
                        refWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        refWindow.Owner = Global.MainWindow;
                        refWindow.ShowDialog();
                    }
                    return;
                }
            } while (d != null);
        }

        /// <summary>
        /// The column is looked up by the key "InfoText".
        /// </summary>
        private void RadRibbonToggleButtonHideInfoText_Checked(object sender, RoutedEventArgs e)
        {
            RadGridViewOperands.Columns["InfoText"].IsVisible = false;
        }

        private void RadRibbonToggleButtonHideInfoText_Unchecked(object sender, RoutedEventArgs e)
        {
            RadGridViewOperands.Columns["InfoText"].IsVisible = true;
        }

        /// <summary>
        /// Shows zone columns whose names contain the search text, ignoring case; buildAll shows
        /// all of them.
        /// </summary>
        private void BuildSearchResult(bool buildAll, string value = "")
        {
            foreach (var item in RadGridViewOperands.Columns)
            {
                if (item.Tag is BridelorCreatorZoneBase bridelorCreatorZone)
                {
                    // Shows every zone column.
                    if (buildAll)
                    {
                        item.IsVisible = true;
                    }
                    else
                    {
                        // A semicolon splits the text into terms, and a match with any term shows
                        // the column. Example: "pump;valve" shows "Pump 1" and "Valve A".
                        if (value.Contains(";"))
                        {
                            bool resetVisibility = false;
                            List<string> splitValueNames = value.Split(';').ToList();
                            foreach (var splitValueName in splitValueNames)
                            {
                                // Empty terms, as in "pump;", are skipped.
                                if (!string.IsNullOrEmpty(splitValueName) && bridelorCreatorZone.Name.ToLower().Contains(splitValueName.ToLower()))
                                {
                                    item.IsVisible = true;
                                    resetVisibility = true;
                                }
                            }
                            // A matched column is left visible.
                            if(resetVisibility)
                            {
                                continue;
                            }
                        } else if (bridelorCreatorZone.Name.ToLower().Contains(value.ToLower()))
                        {
                            item.IsVisible = true;
                            continue;
                        }                        

                        // Columns without a match are hidden.
                        item.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Switches ShowSystemZones on for every step that has system zones.
        /// </summary>
        private void RadRibbonButtonShowAllSysZones_Click(object sender, RoutedEventArgs e)
        {
            if(seq != null)
            {
                foreach (var step in seq.Steps)
                {
                    if(step is BridelorCreatorStepWithSystemZone stepWithSystemZone)
                    {
                        stepWithSystemZone.ShowSystemZones = true;
                    }
                }
            }
        }

        private void RadRibbonButtonHideAllSysZones_Click(object sender, RoutedEventArgs e)
        {
            if (seq != null)
            {
                foreach (var step in seq.Steps)
                {
                    if (step is BridelorCreatorStepWithSystemZone stepWithSystemZone)
                    {
                        stepWithSystemZone.ShowSystemZones = false;
                    }
                }
            }
        }

        /// <summary>
        /// Switches every zone header to show the HMI text.
        /// </summary>
        private void RadRibbonToggleButtonZoneHeaderText_Checked(object sender, RoutedEventArgs e)
        {
            if (seq != null)
            {
                foreach (var zone in seq.Zones)
                {
                    zone.SystemLayerHeaderTextHmiText = true;
                }
            }
        }

        private void RadRibbonToggleButtonZoneHeaderText_Unchecked(object sender, RoutedEventArgs e)
        {
            if (seq != null)
            {
                foreach (var zone in seq.Zones)
                {
                    zone.SystemLayerHeaderTextHmiText = false;
                }
            }
        }

        /// <summary>
        /// Skips the first five columns and shows zone columns whose group contains the text.
        /// </summary>
        private void BuildGroupSearchResult(bool buildAll, string value = "")
        {
            int i = 0;
            foreach (var item in RadGridViewOperands.Columns)
            {
                // The first five columns are counted and skipped.
                if (i < 5)
                {
                    i++;
                }
                else
                {
                    // Columns whose group contains the text, ignoring case, stay visible.
                    if (buildAll || (item.DataContext as BridelorCreatorZoneBase).GroupName.ToLower().Contains(value.ToLower()))
                    {
                        item.IsVisible = true;
                    }
                    else
                    {
                        item.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Filters zone columns by the groups selected in the combo box.
        /// </summary>
        private void RadComboBoxGroupsSearch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            // With at least one group selected, only zones in those groups stay visible.
            if (RadComboBoxGroupsSearch.SelectedItems != null && RadComboBoxGroupsSearch.SelectedItems.Count > 0)
            {
                // Hides every column after the five fixed ones.
                for (int i = RadGridViewOperands.FrozenColumnCount + 1; i < RadGridViewOperands.Columns.Count; i++)
                {
                    RadGridViewOperands.Columns[i].IsVisible = false;
                }

                // Then shows each column whose zone group equals a selected group, ignoring case.
                for (int i = RadGridViewOperands.FrozenColumnCount + 1; i < RadGridViewOperands.Columns.Count; i++)
                {
                    foreach (var item in RadComboBoxGroupsSearch.SelectedItems)
                    {
                        var zoneBase = RadGridViewOperands.Columns[i].DataContext as BridelorCreatorZoneBase;
                        if (zoneBase != null)
                        {
                            // Groups must match exactly, not by substring.
                            if (zoneBase.GroupName.ToLower() == item.ToString().ToLower())
                            {
                                RadGridViewOperands.Columns[i].IsVisible = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no group selected, every column after the fixed ones is shown.
                for (int i = RadGridViewOperands.FrozenColumnCount + 1; i < RadGridViewOperands.Columns.Count; i++)
                {
                    RadGridViewOperands.Columns[i].IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Commits any open cell edit so the typed value reaches the step.
        /// </summary>
        public void InvokeEndEdit()
        {
            RadGridViewOperands.CommitEdit();
        }

        /// <summary>
        /// Fills the selected empty steps with the operands that the steps on both sides share.
        /// </summary>
        private void RadRibbonButtonAutoFillOperands_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridViewOperands.SelectedItems != null && RadGridViewOperands.SelectedItems.Count > 0)
            {
                bool resetOperandSelection = true;
                // The same rule as in SelectionChanged decides whether filling is allowed.
                var stepsSelection = RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>();
                foreach (BridelorCreatorStepBase step in stepsSelection)
                {
                    foreach (BridelorCreatorZoneBase zone in seq.Zones)
                    {
                        if (step.ZoneValues[zone.ZoneValueIndex] != 0)
                        {
                            resetOperandSelection = false;
                            break;
                        }
                    }
                }

                // Only selections whose operands are all 0 are filled.
                if (resetOperandSelection)
                {
                    BridelorCreatorStepBase firstStep = RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>().FirstOrDefault();
                    BridelorCreatorStepBase lastStep = RadGridViewOperands.SelectedItems.OfType<BridelorCreatorStepBase>().LastOrDefault();
                    bool equalLastAndNextOperands = false;
                    //Second condition that all operands are not zero so that we do not want to autofill steps with zero now
                    if (firstStep != null && lastStep != null)
                    {
                        // Neighbour step before the selection; null when the selection starts the
                        // sequence.
                        BridelorCreatorStepBase lastPreviousStep = seq.Steps.TakeWhile(x => x != firstStep).DefaultIfEmpty().LastOrDefault();
                        BridelorCreatorStepBase nextStep = seq.Steps.SkipWhile(x => x != lastStep).Skip(1).DefaultIfEmpty().FirstOrDefault();
                        if (lastPreviousStep != null && nextStep != null)
                        {
                            // A previous step with only zero operands has nothing to copy.
                            if (lastPreviousStep.ZoneValues.Any(i => i != 0))
                            {
                                foreach (BridelorCreatorZoneBase zone in seq.Zones)
                                {
                                    if (lastPreviousStep.ZoneValues[zone.ZoneValueIndex] != 0 &&
                                        lastPreviousStep.ZoneValues[zone.ZoneValueIndex] == nextStep.ZoneValues[zone.ZoneValueIndex])
                                    {
                                        equalLastAndNextOperands = true;
                                        break;
                                    }
                                    else
                                    {
                                        equalLastAndNextOperands = false;
                                    }
                                }
                            }
                        }

                        // Selection operand for step from previous step is possible
                        if (equalLastAndNextOperands && lastPreviousStep != null && nextStep != null)
                        {
                            // Copies each shared non-zero value into every selected step. Example:
                            // previous A=2 and next A=2 while B is 1 and 0 gives A=2 only.
                            foreach (var step in stepsSelection)
                            {
                                foreach (BridelorCreatorZoneBase zone in seq.Zones)
                                {
                                    // Zones where the neighbours differ, or hold 0, are left at 0.
                                    if (lastPreviousStep.ZoneValues[zone.ZoneValueIndex] != 0 &&
                                        lastPreviousStep.ZoneValues[zone.ZoneValueIndex] == nextStep.ZoneValues[zone.ZoneValueIndex])
                                    {
                                        step.ZoneValues[zone.ZoneValueIndex] = lastPreviousStep.ZoneValues[zone.ZoneValueIndex];
                                    }
                                }
                            }

                            // UX Stuff
                            RadGridViewOperands.UnselectAll();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grid copy is cancelled while rows are selected.
        /// </summary>
        private void RadGridViewOperands_Copying(object sender, GridViewClipboardEventArgs e)
        {
            if (RadGridViewOperands.SelectedItems.Count > 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows only the zone columns that hold a non-zero operand in any selected row.
        /// </summary>
        private void MenuButtonSetOperandsFilter_Click(object sender, RoutedEventArgs e)
        {
            // Without selected rows the filter is not changed.
            if (!RadGridViewOperands.SelectedItems.Any())
            {
                return;
            }

            List<BridelorCreatorZoneBase> zonesOperands = new List<BridelorCreatorZoneBase>();
            // Collects every zone with an operand above 0 in any selected step.
            foreach (var selectedRecord in RadGridViewOperands.SelectedItems)
            {
                if (selectedRecord is BridelorCreatorStepBase stepOwnerZonValues)
                {
                    foreach (var zone in seq.Zones)
                    {
                        // A zone can be added several times; the visibility check below is not
                        // affected.
                        if (stepOwnerZonValues.ZoneValues[zone.ZoneValueIndex] > 0)
                        {
                            zonesOperands.Add(zone);
                        }
                    }
                }
            }

            // Zone columns outside the list are hidden.
            foreach (var item in RadGridViewOperands.Columns)
            {
                if (item.Tag is BridelorCreatorZoneBase zone)
                {
                    if (zonesOperands.Contains(zone))
                    {
                        item.IsVisible = true;
                    }
                    else
                    {
                        item.IsVisible = false;
                    }
                }
            }

            // Colors the filter glyph to show that the filter is active.
            RadGlyphSetOperandsFilter.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Firebrick);
        }

        /// <summary>
        /// Shows all zone columns again, then hides system zone columns as configured.
        /// </summary>
        private void MenuButtonSetOperandsFilterReset_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in RadGridViewOperands.Columns)
            {
                if (item.Tag is BridelorCreatorZoneBase zone)
                {
                    item.IsVisible = true;
                }
            }

            RadGlyphSetOperandsFilter.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xdd, 0xdd, 0xdd));

            // System zone columns of steps with ShowSystemZones off stay hidden after the reset.
            CheckSystemZonesVisibility();
        }

        /// <summary>
        /// Hides the system zone columns of every step whose ShowSystemZones is off; columns are
        /// never shown here.
        /// </summary>
        private void CheckSystemZonesVisibility()
        {
            foreach (var step in seq.Steps)
            {
                if (step is BridelorCreatorStepWithSystemZone stepWithSystemZone)
                {
                    // Steps that show their system zones are skipped.
                    if (!stepWithSystemZone.ShowSystemZones)
                    {
                        foreach (var zone in stepWithSystemZone.SystemZones)
                        {
                            // Columns are looked up by Guid; a missing one only breaks into an
                            // attached debugger.
                            try
                            {
                                RadGridViewOperands.Columns[zone.ID.ToString()].IsVisible = false;
                            }
                            catch
                            {
                                if (System.Diagnostics.Debugger.IsAttached)
                                {
                                    System.Diagnostics.Debugger.Break();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a name search from two characters on.
        /// </summary>
        private void RadMaskedTextInputSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var value = ((TextBox)e.Source).Text;

            // Shorter text shows all zones again, minus the hidden system zones.
            if (value.Length < 2)
            {
                BuildSearchResult(true);
                CheckSystemZonesVisibility();
            }
            else
            {
                BuildSearchResult(false, value);
            }
        }

        /// <summary>
        /// Clears the search text and hides the system zone columns again.
        /// </summary>
        private void MenuButtonResetZonesFilter_Click(object sender, RoutedEventArgs e)
        {
            RadMaskedTextInputSearch.Text = string.Empty;
            CheckSystemZonesVisibility();
        }

        /// <summary>
        /// Selects the column of the given zone and updates the selection lists; errors are
        /// ignored.
        /// </summary>
        public void TryToSelectZone(BridelorCreatorZoneBase zone)
        {
            try
            {
                foreach(var column in RadGridViewOperands.Columns)
                {
                    // Columns are matched by Tag reference, and only the first match is selected.
                    if(column.Tag == zone)
                    {
                        column.IsSelected = true;
                        SelectColumn();
                        break;
                    }
                }
            }
            catch
            {

            }
        }

        #endregion
    }
}
